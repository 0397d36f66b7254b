// Stands in for the game's server: the actions of follows and neighbours (follow lists, follow and unfollow, the ignore check,
// the visit of a neighbour's garden and the opening of its box) over the other players it keeps in Data/neighbors.json, and the
// share of an animal.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace EdenServer
{
    public partial class GameServer
    {
        public const int CODE_FOLLOW_MAX = 31503;
        public const int CODE_FOLLOW_ALREADY = 31506;
        public const int CODE_IGNORED = 31901;
        public const int CODE_NO_USER = 31902;
        public const int CODE_NO_BOX = 31903;
        /// <summary>api_follow_load's list_type that pages no list (the first load).</summary>
        public const int LIST_ALL = 0, LIST_FOLLOW = 1, LIST_FOLLOWER = 2;

        /// <summary>The other players: user_id, nickname, level, leader_animal, and followed (by the player), follows_player, ignores_player;
        /// active_island_id, user_island (api_boot's shape) and a random_box (x, y, island_master_id, is_friend_animal and its present).</summary>
        public JArray Neighbors { get; private set; }

        private void addFriendsActions()
        {
            Neighbors = JArray.Parse(File.ReadAllText(Path.Combine(DataDirectory, "neighbors.json")));
            AddAction("api_follow_load", followLoad);
            AddAction("api_follow_add", followAdd);
            AddAction("api_follow_remove", followRemove);
            AddAction("api_ignorecheck", ignoreCheck);
            AddAction("api_island_load", islandLoad);
            AddAction("api_recommend_island_load", recommendIslandLoad);
            AddAction("api_neighbor_box_open", boxOpen);
            AddAction("api_share_animal", shareAnimal);
        }

        /// <summary>The follow, follower and recommended (neither way) lists, the one of list_type from offset, limit rows each, and the counts.</summary>
        private JToken followLoad(ServerRequest pRequest)
        {
            int tType = intOf(pRequest, "list_type");
            int tOffset = intOf(pRequest, "offset");
            int tLimit = intOf(pRequest, "limit");
            Func<Func<JToken, bool>, int, JArray> tList = (pWhich, pType) => new JArray(Neighbors.Where(pWhich)
                .Skip(tType == pType ? tOffset : 0).Take(tLimit).Select(friendOf));
            var tFollows = Neighbors.Where(n => (bool)n["followed"]).ToList();
            return new JObject {
                { "follow_list", tList(n => (bool)n["followed"], LIST_FOLLOW) },
                { "follower_list", tList(n => (bool)n["follows_player"], LIST_FOLLOWER) },
                { "recommend_list", tList(n => !(bool)n["followed"] && !(bool)n["follows_player"], -1) },
                { "follow_count", tFollows.Count },
                { "follower_count", Neighbors.Count(n => (bool)n["follows_player"]) },
            };
        }

        /// <summary>Follows follow_user_id unless the player follows friend_max already, follows them already, or they ignore the player.</summary>
        private JToken followAdd(ServerRequest pRequest)
        {
            JToken tNeighbor = neighborOf(pRequest, "follow_user_id");
            if ((bool)tNeighbor["followed"]) {
                throw new ActionException(CODE_FOLLOW_ALREADY, "already following " + tNeighbor["user_id"]);
            }
            if (Neighbors.Count(n => (bool)n["followed"]) >= Player.State["user"].Value<int>("friend_max")) {
                throw new ActionException(CODE_FOLLOW_MAX, "following friend_max already");
            }
            if ((bool)tNeighbor["ignores_player"]) {
                throw new ActionException(CODE_IGNORED, tNeighbor["user_id"] + " ignores the player");
            }
            tNeighbor["followed"] = true;
            return new JObject { { "follow", friendOf(tNeighbor) } };
        }

        private JToken followRemove(ServerRequest pRequest)
        {
            neighborOf(pRequest, "follow_user_id")["followed"] = false;
            return new JObject();
        }

        private JToken ignoreCheck(ServerRequest pRequest)
        {
            return new JObject { { "is_ignored", (bool)neighborOf(pRequest, "target_user_id")["ignores_player"] } };
        }

        /// <summary>The garden of visited_user_id (not of one who ignores the player), whether the player follows them, the box the
        /// player has not opened yet there, and the next neighbour of the round: the next in the list who does not ignore the player.</summary>
        private JToken islandLoad(ServerRequest pRequest)
        {
            JToken tNeighbor = neighborOf(pRequest, "visited_user_id");
            if ((bool)tNeighbor["ignores_player"]) {
                throw new ActionException(CODE_IGNORED, tNeighbor["user_id"] + " ignores the player");
            }
            var tRound = Neighbors.Where(n => !(bool)n["ignores_player"]).ToList();
            JObject tResponse = gardenOf(tNeighbor, "visited_");
            tResponse["next_user_id"] = tRound[(tRound.IndexOf(tNeighbor) + 1) % tRound.Count]["user_id"];
            return tResponse;
        }

        /// <summary>The garden of the first player who neither follows nor is followed by the player and does not ignore them.</summary>
        private JToken recommendIslandLoad(ServerRequest pRequest)
        {
            return gardenOf(Neighbors.First(n => !(bool)n["followed"] && !(bool)n["follows_player"] && !(bool)n["ignores_player"]), "recommend_");
        }

        private JObject gardenOf(JToken pNeighbor, string pPrefix)
        {
            JObject tUser = friendOf(pNeighbor);
            tUser.Remove("is_mutual");
            tUser["active_island_id"] = pNeighbor["active_island_id"];
            var tResponse = new JObject {
                { pPrefix + "user", tUser },
                { pPrefix + "user_island", pNeighbor["user_island"].DeepClone() },
                { "is_follow", (bool)pNeighbor["followed"] ? 1 : 0 },
            };
            if (pNeighbor["random_box"] != null && !openedBoxes().Any(i => (long)i == (long)pNeighbor["user_id"])) {
                tResponse["random_box"] = pNeighbor["random_box"].DeepClone();
            }
            return tResponse;
        }

        /// <summary>Opens the box in neighbor_user_id's garden once: its present goes into the player's present box.</summary>
        private JToken boxOpen(ServerRequest pRequest)
        {
            JToken tNeighbor = neighborOf(pRequest, "neighbor_user_id");
            if (tNeighbor["random_box"] == null || openedBoxes().Any(i => (long)i == (long)tNeighbor["user_id"])) {
                throw new ActionException(CODE_NO_BOX, "no box to open at " + tNeighbor["user_id"]);
            }
            openedBoxes().Add(tNeighbor["user_id"]);
            var tPresents = (JArray)Player.State["user_present"];
            var tPresent = (JObject)tNeighbor["random_box"]["present"].DeepClone();
            tPresent["id"] = tPresents.Select(p => p.Value<int>("id")).DefaultIfEmpty(0).Max() + 1;
            tPresent["ctime"] = DateTime.Now.ToString(TIME_FORMAT);
            tPresents.Add(tPresent);
            return new JObject { { "user_present", tPresent.DeepClone() } };
        }

        /// <summary>The first share of an animal (animal_master_id at step) puts the player's share_incentive.animal gems (if it has any) into
        /// the present box; a share of the same again gives nothing.</summary>
        private JToken shareAnimal(ServerRequest pRequest)
        {
            string tAnimal = pRequest["animal_master_id"] + "_" + pRequest["step"];
            var tShared = (JArray)(Player.State["shared_animal"] ?? (Player.State["shared_animal"] = new JArray()));
            int tGems = (int?)Player.State.SelectToken("share_incentive.animal") ?? 0;
            if (tGems == 0 || tShared.Any(a => (string)a == tAnimal)) {
                return new JObject();
            }
            tShared.Add(tAnimal);
            var tPresents = (JArray)Player.State["user_present"];
            var tPresent = new JObject {
                { "id", tPresents.Select(p => p.Value<int>("id")).DefaultIfEmpty(0).Max() + 1 },
                { "item_type", PRESENT_GEM }, { "item_value", tGems }, { "quantity", 1 },
                { "text_master_name", "Present_ShareAnimal" }, { "ctime", DateTime.Now.ToString(TIME_FORMAT) },
            };
            tPresents.Add(tPresent);
            return new JObject { { "user_present", tPresent.DeepClone() } };
        }

        /// <summary>The neighbours whose box the player has opened.</summary>
        private JArray openedBoxes()
        {
            return (JArray)(Player.State["opened_neighbor_box"] ?? (Player.State["opened_neighbor_box"] = new JArray()));
        }

        /// <summary>A row of the follow lists; is_mutual when both follow each other.</summary>
        private static JObject friendOf(JToken pNeighbor)
        {
            var tLeader = pNeighbor["leader_animal"];
            return new JObject {
                { "user_id", pNeighbor["user_id"] },
                { "nickname", pNeighbor["nickname"] },
                { "level", pNeighbor["level"] },
                { "is_mutual", (bool)pNeighbor["followed"] && (bool)pNeighbor["follows_player"] ? 1 : 0 },
                { "leader_animal", tLeader.Type == JTokenType.Null ? new JObject() : tLeader.DeepClone() },
            };
        }

        private JToken neighborOf(ServerRequest pRequest, string pKey)
        {
            long tId;
            long.TryParse(pRequest[pKey], out tId);
            JToken tNeighbor = Neighbors.FirstOrDefault(n => n.Value<long>("user_id") == tId);
            if (tNeighbor == null) {
                throw new ActionException(CODE_NO_USER, "no user " + pRequest[pKey]);
            }
            return tNeighbor;
        }
    }
}
