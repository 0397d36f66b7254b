// Stands in for the game's server: the actions of islands and minigames (the move to another island, concentration).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace EdenServer
{
    public partial class GameServer
    {
        private void addMinigameActions()
        {
            AddAction("api_island_move", islandMove);
            AddAction("api_concentration_start", concentrationStart);
            AddAction("api_concentration_open", concentrationOpen);
            AddAction("api_concentration_end", concentrationEnd);
            AddAction("api_gem_continue_concentration", concentrationContinue);
        }

        /// <summary>ConcentrationModel's box states: opened_ids[i] of box i.</summary>
        private const int BOX_CLOSE = 0, BOX_TEMPORARY_OPEN = 1, BOX_OPEN = 2;
        /// <summary>Concentration's boxes, in pairs of the same incentive.</summary>
        private const int CONCENTRATION_BOX_COUNT = 12;

        private readonly Random mRandom = new Random();

        /// <summary>Makes island_master_id, one of the player's islands, the active one; answers the balance and that island.</summary>
        private JToken islandMove(ServerRequest pRequest)
        {
            int tIslandId;
            int.TryParse(pRequest["island_master_id"], out tIslandId);
            var tIsland = Player.State["user_island"].FirstOrDefault(i => i.Value<int>("island_master_id") == tIslandId);
            if (tIsland == null) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "api_island_move to an island the player has not: " + pRequest["island_master_id"]);
            }
            Player.State["user"]["active_island_id"] = tIslandId;
            return new JObject { { "balance", Player.State["balance"].DeepClone() }, { "user_island", tIsland.DeepClone() } };
        }

        /// <summary>Spends one of the player's medal_master_id medals on a play of concentration kept in the state (what a
        /// reload of api_boot resumes): the medal's incentives, each twice, shuffled into the boxes, all closed, and
        /// concentration_balance.life lives.</summary>
        private JToken concentrationStart(ServerRequest pRequest)
        {
            if (Player.State["concentration"] != null) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "api_concentration_start while a concentration is played");
            }
            int tMedalId;
            int.TryParse(pRequest["medal_master_id"], out tMedalId);
            var tMedal = Player.State["user_animal_medal_stored"].FirstOrDefault(m => m.Value<int>("medal_master_id") == tMedalId && m.Value<int>("remains") > 0);
            var tIncentives = Masters.Table("master_concentration_incentive").Values().Where(i => i.Value<int>("medal_master_id") == tMedalId)
                .Select(i => i.Value<int>("id")).Take(CONCENTRATION_BOX_COUNT / 2).ToList();
            if (tMedal == null || tIncentives.Count < CONCENTRATION_BOX_COUNT / 2) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "api_concentration_start with a medal the player has not: " + pRequest["medal_master_id"]);
            }
            tMedal["remains"] = tMedal.Value<int>("remains") - 1;
            Player.State["concentration"] = new JObject {
                { "concentration_instance_id", Guid.NewGuid().ToString("N") },
                { "medal_master_id", tMedalId },
                { "life", Player.State["concentration_balance"].Value<int>("life") },
                { "continue_count", 0 },
                { "incentive_ids", new JArray(tIncentives.Concat(tIncentives).OrderBy(i => mRandom.Next())) },
                { "opened_ids", new JArray(Enumerable.Repeat(BOX_CLOSE, CONCENTRATION_BOX_COUNT)) },
            };
            return new JObject {
                { "concentration", Player.State["concentration"].DeepClone() },
                { "execution", new JObject { { "after_remains", tMedal["remains"] } } },
            };
        }

        /// <summary>Opens the closed box selected_id: the first of a pair stays open for now; the second opens both for good
        /// when they hold the same incentive, else closes both and costs a life. With every box open the play ends.</summary>
        private JToken concentrationOpen(ServerRequest pRequest)
        {
            var tPlay = playedConcentration(null);
            var tOpened = (JArray)tPlay["opened_ids"];
            int tBox;
            if (!int.TryParse(pRequest["selected_id"], out tBox) || tBox < 0 || tBox >= tOpened.Count || (int)tOpened[tBox] != BOX_CLOSE || tPlay.Value<int>("life") <= 0) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "api_concentration_open of a box not to be opened: " + pRequest["selected_id"]);
            }
            int tFirst = tOpened.Select(o => (int)o).ToList().IndexOf(BOX_TEMPORARY_OPEN);
            if (tFirst < 0) {
                tOpened[tBox] = BOX_TEMPORARY_OPEN;
            } else if ((int)tPlay["incentive_ids"][tFirst] == (int)tPlay["incentive_ids"][tBox]) {
                tOpened[tFirst] = tOpened[tBox] = BOX_OPEN;
            } else {
                tOpened[tFirst] = BOX_CLOSE;
                tPlay["life"] = tPlay.Value<int>("life") - 1;
            }
            var tResponse = new JObject { { "concentration", tPlay.DeepClone() } };
            if (tOpened.All(o => (int)o == BOX_OPEN)) {
                tResponse["user_present"] = endConcentration(tPlay);
            }
            return tResponse;
        }

        /// <summary>Ends the play concentration_instance_id: the incentives of the pairs found go to the present box.</summary>
        private JToken concentrationEnd(ServerRequest pRequest)
        {
            return new JObject { { "user_present", endConcentration(playedConcentration(pRequest["concentration_instance_id"])) } };
        }

        /// <summary>Gives the play concentration_instance_id, out of lives, its lives again for concentration_balance.continue_gem magicberries.</summary>
        private JToken concentrationContinue(ServerRequest pRequest)
        {
            var tPlay = playedConcentration(pRequest["concentration_instance_id"]);
            if (tPlay.Value<int>("life") > 0) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "api_gem_continue_concentration with lives left");
            }
            int tGem = pay("gem", Player.State["concentration_balance"].Value<int>("continue_gem"));
            tPlay["life"] = Player.State["concentration_balance"].Value<int>("life");
            tPlay["continue_count"] = tPlay.Value<int>("continue_count") + 1;
            return new JObject { { "gem", new JObject { { "after_point", tGem } } }, { "concentration", tPlay.DeepClone() } };
        }

        /// <summary>The play under way (the one named, unless null).</summary>
        private JObject playedConcentration(string pInstanceId)
        {
            var tPlay = Player.State["concentration"] as JObject;
            if (tPlay == null || (pInstanceId != null && tPlay.Value<string>("concentration_instance_id") != pInstanceId)) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "no such concentration played: " + pInstanceId);
            }
            return tPlay;
        }

        /// <summary>Ends the play: each incentive found (both of its boxes open) becomes a present; the presents given.</summary>
        private JArray endConcentration(JObject pPlay)
        {
            var tPresents = (JArray)Player.State["user_present"];
            var tGiven = new JArray();
            var tIncentives = Masters.Table("master_concentration_incentive");
            var tFound = pPlay["opened_ids"].Select((o, i) => (int)o == BOX_OPEN ? (int)pPlay["incentive_ids"][i] : 0).Where(i => i != 0).Distinct();
            foreach (int tId in tFound) {
                var tIncentive = tIncentives[tId.ToString()];
                var tPresent = new JObject {
                    { "id", tPresents.Select(p => p.Value<int>("id")).DefaultIfEmpty(0).Max() + 1 },
                    { "item_type", tIncentive["item_type"] }, { "item_value", tIncentive["item_value"] }, { "quantity", 1 },
                    { "text_master_name", "Present_Concentration" }, { "ctime", DateTime.Now.ToString(TIME_FORMAT) },
                };
                tPresents.Add(tPresent);
                tGiven.Add(tPresent.DeepClone());
            }
            Player.State.Remove("concentration");
            return tGiven;
        }
    }
}
