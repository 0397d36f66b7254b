// Stands in for the game's server: the actions of islands and minigames (the move to another island, the harvest
// puzzle, concentration).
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
            AddAction("api_minigame_check", minigameCheck);
            AddAction("api_minigame_help_load", minigameHelpLoad);
            AddAction("api_minigame_start", minigameStart);
            AddAction("api_minigame_end", minigameEnd);
            AddAction("api_gem_continue_minigame", minigameContinue);
            AddAction("api_minigame_restart", minigameRestart);
            AddAction("api_gem_purchase_heart", gemPurchaseHeart);
            AddAction("api_concentration_start", concentrationStart);
            AddAction("api_concentration_open", concentrationOpen);
            AddAction("api_concentration_end", concentrationEnd);
            AddAction("api_gem_continue_concentration", concentrationContinue);
        }

        /// <summary>MinigameModel.GameState: a play under way, one ended by its time (to be continued), one continued for
        /// magicberries (to be restarted), one over.</summary>
        private const int MINIGAME_START = 1, MINIGAME_TIMEUP = 2, MINIGAME_RETRY = 3, MINIGAME_END = 5;
        /// <summary>MinigameModel.ScoreGrade.</summary>
        private const int GRADE_S = 1, GRADE_A = 2, GRADE_B = 3, GRADE_C = 4;
        /// <summary>MasterMinigameIncentive.condition_type: the stage's item (first clear), a treasure for a score.</summary>
        private const int INCENTIVE_ITEM = 1, INCENTIVE_SCORE = 2;
        /// <summary>MasterUnlockModel: an island as the unlock's target, playing a stage as its condition.</summary>
        private const int UNLOCK_ISLAND = 6, UNLOCK_PLAY_MINIGAME = 6;
        /// <summary>The help points a helper's player earns.</summary>
        private const int HELP_POINT = 1;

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

        /// <summary>The player's hearts (minigame_heart.count), one more each minigame_balance.recovery_heart_interval seconds up
        /// to recovery_heart_max (unless skip_heart_recovery=1); remains_time till the next.</summary>
        private JObject minigameHeart(bool pRecover)
        {
            var tHeart = (JObject)Player.State["minigame_heart"];
            var tBalance = Player.State["minigame_balance"];
            int tInterval = tBalance.Value<int>("recovery_heart_interval"), tMax = tBalance.Value<int>("recovery_heart_max");
            DateTime tSince = DateTime.ParseExact(tHeart.Value<string>("recovered_at"), TIME_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
            int tCount = tHeart.Value<int>("count");
            if (pRecover && tCount < tMax) {
                int tRecovered = (int)((DateTime.Now - tSince).TotalSeconds / tInterval);
                tCount = Math.Min(tMax, tCount + tRecovered);
                tSince = tCount < tMax ? tSince.AddSeconds(tRecovered * tInterval) : DateTime.Now;
            }
            tHeart["count"] = tCount;
            tHeart["recovered_at"] = tSince.ToString(TIME_FORMAT);
            int tRemains = tCount < tMax ? Math.Max(0, tInterval - (int)(DateTime.Now - tSince).TotalSeconds) : 0;
            return new JObject { { "count", tCount }, { "remains_time", tRemains } };
        }

        /// <summary>The player's hearts, recovered as time went.</summary>
        private JToken minigameCheck(ServerRequest pRequest)
        {
            return new JObject { { "minigame_heart", minigameHeart(pRequest["skip_heart_recovery"] != "1") } };
        }

        /// <summary>The neighbours who can help (those with a leader animal who do not ignore the player), limit from offset.</summary>
        private JToken minigameHelpLoad(ServerRequest pRequest)
        {
            int tLimit, tOffset;
            int.TryParse(pRequest["limit"], out tLimit);
            int.TryParse(pRequest["offset"], out tOffset);
            var tHelpers = Neighbors.Where(n => n["leader_animal"].HasValues && !(bool)n["ignores_player"]).ToList();
            var tList = new JArray(tHelpers.Skip(tOffset).Take(tLimit).Select(n => new JObject {
                { "user_id", n["user_id"] }, { "level", n["level"] }, { "nickname", n["nickname"] }, { "help_point", HELP_POINT },
                { "leader_animal", new JObject {
                    // a neighbour's leader is the first animal of their garden
                    { "instance_id", 1 }, { "step", n["leader_animal"]["step"] },
                    { "animal_master_id", n["leader_animal"]["animal_master_id"] }, { "charm_master_id", n["leader_animal"]["charm_master_id"] },
                } },
            }));
            return new JObject { { "help_user_list", tList }, { "help_user_count", tHelpers.Count } };
        }

        /// <summary>Starts stage minigame_master_id with the five animal_instance_ids (the player's, on an island or in the house, kept as the deck) and the
        /// helper help_user_id, for the stage's required_heart hearts; the play is kept in the state (api_boot resumes it).</summary>
        private JToken minigameStart(ServerRequest pRequest)
        {
            var tStage = Masters.Table("master_minigame")[pRequest["minigame_master_id"] ?? string.Empty];
            var tAnimals = pRequest.List("animal_instance_ids").Select(long.Parse).ToList();
            var tOwned = Player.State["user_island"].SelectMany(i => i["object_list"]["animal"]).Concat(Player.State["user_animal_stored"]).Select(a => a.Value<long>("id")).ToList();
            if (tStage == null || tAnimals.Count != 5 || tAnimals.Distinct().Count() != 5 || tAnimals.Any(a => !tOwned.Contains(a))) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "api_minigame_start without a stage and five of the player's animals");
            }
            var tHelper = Neighbors.FirstOrDefault(n => n.Value<string>("user_id") == pRequest["help_user_id"] && n["leader_animal"].HasValues);
            JObject tHeart = minigameHeart(true);
            if (tHeart.Value<int>("count") < tStage.Value<int>("required_heart")) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "api_minigame_start without the hearts the stage needs");
            }
            if (tHeart.Value<int>("count") >= Player.State["minigame_balance"].Value<int>("recovery_heart_max")) {
                Player.State["minigame_heart"]["recovered_at"] = DateTime.Now.ToString(TIME_FORMAT);
            }
            Player.State["minigame_heart"]["count"] = tHeart.Value<int>("count") - tStage.Value<int>("required_heart");
            for (int i = 0; i < 5; i++) {
                Player.State["user_deck"]["slot" + (i + 1)] = tAnimals[i];
            }
            var tPlay = new JObject {
                { "minigame_instance_id", Guid.NewGuid().ToString("N") }, { "minigame_master_id", tStage["id"] },
                { "time_left", tStage["play_time"] }, { "score", 0 }, { "continue_count", 0 }, { "state", MINIGAME_START },
            };
            if (tHelper != null) {
                tPlay["help_info"] = new JObject {
                    { "user_id", tHelper["user_id"] }, { "level", tHelper["level"] }, { "nickname", tHelper["nickname"] },
                    { "animal_master_id", tHelper["leader_animal"]["animal_master_id"] }, { "step", tHelper["leader_animal"]["step"] },
                    { "charm_master_id", tHelper["leader_animal"]["charm_master_id"] }, { "can_follow", (bool)tHelper["followed"] ? 0 : 1 },
                };
            }
            Player.State["minigame"] = tPlay;
            return new JObject {
                { "minigame", tPlay.DeepClone() }, { "minigame_heart", minigameHeart(false) }, { "user_deck", Player.State["user_deck"].DeepClone() },
            };
        }

        /// <summary>Ends the play minigame_instance_id with its score: cleared at the stage's score_b, graded S/A/B by
        /// score_s/score_a/score_b; the treasures (incentives of condition_type 2) whose score it reaches and, on the first
        /// clear, the stage's item (condition_type 1) become presents. A clear ends the play and counts (user_minigame); a
        /// score short of it leaves the play to be continued (time up), unless force_end. A clear also unlocks what waits on
        /// playing that stage (master_unlock condition_type 6); an island so unlocked is the player's, new.</summary>
        private JToken minigameEnd(ServerRequest pRequest)
        {
            var tPlay = Player.State["minigame"] as JObject;
            int tScore;
            if (tPlay == null || tPlay.Value<string>("minigame_instance_id") != pRequest["minigame_instance_id"] || !int.TryParse(pRequest["score"], out tScore) || tScore < 0) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "api_minigame_end of no such play: " + pRequest["minigame_instance_id"]);
            }
            var tStage = Masters.Table("master_minigame")[tPlay.Value<string>("minigame_master_id")];
            bool tClear = tScore >= tStage.Value<int>("score_b");
            tPlay["score"] = tScore;
            tPlay["time_left"] = 0;
            tPlay["is_clear"] = tClear ? 1 : 0;
            tPlay["grade"] = tScore >= tStage.Value<int>("score_s") ? GRADE_S : tScore >= tStage.Value<int>("score_a") ? GRADE_A : tClear ? GRADE_B : GRADE_C;
            tPlay["state"] = tClear || pRequest["force_end"] == "1" ? MINIGAME_END : MINIGAME_TIMEUP;
            var tResponse = new JObject { { "minigame", tPlay.DeepClone() } };
            int tStageId = tStage.Value<int>("id");
            var tRecords = (JArray)Player.State["user_minigame"];
            var tRecord = tRecords.FirstOrDefault(r => r.Value<int>("minigame_master_id") == tStageId);
            if (tRecord == null) {
                tRecords.Add(tRecord = new JObject { { "minigame_master_id", tStageId }, { "play_count", 0 }, { "clear_count", 0 }, { "max_score", 0 } });
            }
            if (tPlay.Value<int>("state") == MINIGAME_END) {
                tRecord["play_count"] = tRecord.Value<int>("play_count") + 1;
                tRecord["max_score"] = Math.Max(tRecord.Value<int>("max_score"), tScore);
                Player.State.Remove("minigame");
            }
            if (tClear) {
                tRecord["clear_count"] = tRecord.Value<int>("clear_count") + 1;
            }
            if (tPlay.Value<int>("state") == MINIGAME_END) {
                var tPresents = (JArray)Player.State["user_present"];
                var tGiven = new JArray();
                foreach (var tIncentive in Masters.Table("master_minigame_incentive").Values()
                        .Where(i => i.Value<int>("minigame_master_id") == tStageId && (i.Value<int>("condition_type") == INCENTIVE_SCORE ? i.Value<int>("condition_value") <= tScore
                            : i.Value<int>("condition_type") == INCENTIVE_ITEM && tClear && tRecord.Value<int>("clear_count") == 1))) {
                    var tPresent = new JObject {
                        { "id", tPresents.Select(p => p.Value<int>("id")).DefaultIfEmpty(0).Max() + 1 },
                        { "item_type", tIncentive["item_type"] }, { "item_value", tIncentive["item_value"] }, { "quantity", 1 },
                        { "text_master_name", "Present_Minigame" }, { "ctime", DateTime.Now.ToString(TIME_FORMAT) },
                    };
                    tPresents.Add(tPresent);
                    tGiven.Add(tPresent.DeepClone());
                    ((JArray)(tResponse["minigame"]["acquire_incentive"] ?? (tResponse["minigame"]["acquire_incentive"] = new JArray()))).Add(tIncentive["id"]);
                }
                tResponse["user_present"] = tGiven;
            }
            tResponse["user_minigame"] = tRecord.DeepClone();
            if (tClear) {
                unlockByMinigame(tStageId, tResponse);
            }
            return tResponse;
        }

        /// <summary>The unlocks of playing stage pStageId the player has not yet, as unlock_list; an island among them is added
        /// to the player's islands (not expanded yet, nothing on it) and answered as user_island.</summary>
        private void unlockByMinigame(int pStageId, JObject pResponse)
        {
            var tUnlocks = new JArray();
            foreach (var tRow in Masters.Table("master_unlock").Properties().Select(p => p.Value)) {
                int tType = tRow.Value<int>("target_type"), tValue = tRow.Value<int>("target_value");
                if (tRow.Value<int>("condition_type") != UNLOCK_PLAY_MINIGAME || tRow.Value<int>("condition_value") != pStageId
                        || Player.State["user_unlock"].Any(u => u.Value<int>("target_type") == tType && u.Value<int>("target_value") == tValue)) {
                    continue;
                }
                var tUnlock = new JObject { { "target_type", tType }, { "target_value", tValue } };
                ((JArray)Player.State["user_unlock"]).Add(tUnlock.DeepClone());
                tUnlocks.Add(tUnlock);
                if (tType == UNLOCK_ISLAND && !Player.State["user_island"].Any(i => i.Value<int>("island_master_id") == tValue)) {
                    var tIsland = (JObject)Player.State["user_island"][0].DeepClone();
                    tIsland["island_master_id"] = tValue;
                    tIsland["expand_num"] = 0;
                    foreach (JProperty tList in tIsland["object_list"].Children<JProperty>()) {
                        tList.Value = new JArray();
                    }
                    ((JArray)Player.State["user_island"]).Add(tIsland);
                    pResponse["user_island"] = tIsland.DeepClone();
                }
            }
            pResponse["unlock_list"] = tUnlocks;
        }

        /// <summary>Continues the play minigame_instance_id, ended by its time short of a clear, for minigame_balance.continue_gem
        /// magicberries: it is to be restarted with its score.</summary>
        private JToken minigameContinue(ServerRequest pRequest)
        {
            var tPlay = playedMinigame(pRequest["minigame_instance_id"], MINIGAME_TIMEUP);
            int tGem = pay("gem", Player.State["minigame_balance"].Value<int>("continue_gem"));
            tPlay["state"] = MINIGAME_RETRY;
            tPlay["continue_count"] = tPlay.Value<int>("continue_count") + 1;
            return new JObject { { "minigame", tPlay.DeepClone() }, { "gem", new JObject { { "after_point", tGem } } } };
        }

        /// <summary>Restarts the continued play minigame_instance_id with minigame.play_time seconds.</summary>
        private JToken minigameRestart(ServerRequest pRequest)
        {
            var tPlay = playedMinigame(pRequest["minigame_instance_id"], MINIGAME_RETRY);
            tPlay["state"] = MINIGAME_START;
            tPlay["time_left"] = Masters.Table("master_minigame")[tPlay.Value<string>("minigame_master_id")].Value<int>("play_time");
            return new JObject { { "minigame", tPlay.DeepClone() } };
        }

        /// <summary>The player's play of that instance, in that state.</summary>
        private JObject playedMinigame(string pInstanceId, int pState)
        {
            var tPlay = Player.State["minigame"] as JObject;
            if (tPlay == null || tPlay.Value<string>("minigame_instance_id") != pInstanceId || tPlay.Value<int>("state") != pState) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "no such minigame play in state " + pState + ": " + pInstanceId);
            }
            return tPlay;
        }

        /// <summary>Buys minigame_balance.recovery_heart_for_gem hearts for exchange_heart_for_gem magicberries, up to stored_heart_max.</summary>
        private JToken gemPurchaseHeart(ServerRequest pRequest)
        {
            var tBalance = Player.State["minigame_balance"];
            int tCount = minigameHeart(true).Value<int>("count") + tBalance.Value<int>("recovery_heart_for_gem");
            if (tCount > tBalance.Value<int>("stored_heart_max")) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "api_gem_purchase_heart beyond stored_heart_max");
            }
            int tGem = pay("gem", tBalance.Value<int>("exchange_heart_for_gem"));
            Player.State["minigame_heart"]["count"] = tCount;
            return new JObject { { "minigame_heart", minigameHeart(false) }, { "gem", new JObject { { "after_point", tGem } } } };
        }
    }
}
