// Stands in for the game's server: the actions of follows and neighbours (follow lists, follow and unfollow, the ignore check,
// the visit of a neighbour's garden, the opening of its box and the pickup of its magicberries) over the other players it
// keeps in Data/neighbors.json, and the shares of an animal and of a fortune.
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
        public const int CODE_NO_GEM = 31904;
        /// <summary>api_follow_load's list_type that pages no list (the first load).</summary>
        public const int LIST_ALL = 0, LIST_FOLLOW = 1, LIST_FOLLOWER = 2;

        /// <summary>The other players: user_id, nickname, level, leader_animal, and followed (by the player), follows_player, ignores_player;
        /// active_island_id, user_island (api_boot's shape), a random_box (x, y, island_master_id, is_friend_animal and its present)
        /// and a gem_neighbor (x, y, island_master_id and the quantity of magicberries).</summary>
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
            AddAction("api_neighbor_incentive_pickup", gemPickup);
            AddAction("api_share_animal", shareAnimal);
            AddAction("api_share_fortune", shareFortune);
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

        /// <summary>Whether target_user_id ignores the player; 0 (the next of the recommended gardens) is no one.</summary>
        private JToken ignoreCheck(ServerRequest pRequest)
        {
            if (pRequest["target_user_id"] == "0") {
                return new JObject { { "is_ignored", false } };
            }
            return new JObject { { "is_ignored", (bool)neighborOf(pRequest, "target_user_id")["ignores_player"] } };
        }

        /// <summary>The garden of visited_user_id (not of one who ignores the player), whether the player follows them, the box and
        /// the magicberries the player has not taken yet there, and the next neighbour of the round: the next in the list who does
        /// not ignore the player.</summary>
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
            foreach (string tKind in new[] { "random_box", "gem_neighbor" }) {
                JToken tLeft = leftFor(pNeighbor, tKind);
                if (tLeft != null) {
                    tResponse[tKind] = tLeft.DeepClone();
                }
            }
            return tResponse;
        }

        /// <summary>Opens the box in neighbor_user_id's garden once: its present goes into the player's present box.</summary>
        private JToken boxOpen(ServerRequest pRequest)
        {
            var tPresents = (JArray)Player.State["user_present"];
            var tPresent = (JObject)take(neighborOf(pRequest, "neighbor_user_id"), "random_box", CODE_NO_BOX)["present"].DeepClone();
            tPresent["id"] = tPresents.Select(p => p.Value<int>("id")).DefaultIfEmpty(0).Max() + 1;
            tPresent["ctime"] = DateTime.Now.ToString(TIME_FORMAT);
            tPresents.Add(tPresent);
            return new JObject { { "user_present", tPresent.DeepClone() } };
        }

        /// <summary>The first share of an animal (animal_master_id at step) puts the player's share_incentive.animal gems (if it has any) into
        /// the present box; a share of the same again gives nothing.</summary>
        private JToken shareAnimal(ServerRequest pRequest)
        {
            JObject tPresent = shareIncentive("animal", pRequest["animal_master_id"] + "_" + pRequest["step"]);
            return tPresent == null ? new JObject() : new JObject { { "user_present", tPresent } };
        }

        /// <summary>The first share of a fortune (fortune_id) puts the player's share_incentive.fortune gems (if it has any) into the
        /// present box.</summary>
        private JToken shareFortune(ServerRequest pRequest)
        {
            JObject tPresent = shareIncentive("fortune", pRequest["fortune_id"]);
            return new JObject { { "user_present", tPresent == null ? new JArray() : new JArray(tPresent) } };
        }

        /// <summary>The present of the first share of pWhat (kept in the state's shared_<kind>), or null.</summary>
        private JObject shareIncentive(string pKind, string pWhat)
        {
            var tShared = (JArray)(Player.State["shared_" + pKind] ?? (Player.State["shared_" + pKind] = new JArray()));
            int tGems = (int?)Player.State.SelectToken("share_incentive." + pKind) ?? 0;
            if (tGems == 0 || tShared.Any(a => (string)a == pWhat)) {
                return null;
            }
            tShared.Add(pWhat);
            var tPresents = (JArray)Player.State["user_present"];
            var tPresent = new JObject {
                { "id", tPresents.Select(p => p.Value<int>("id")).DefaultIfEmpty(0).Max() + 1 },
                { "item_type", PRESENT_GEM }, { "item_value", tGems }, { "quantity", 1 },
                { "text_master_name", "Present_Share_" + pKind }, { "ctime", DateTime.Now.ToString(TIME_FORMAT) },
            };
            tPresents.Add(tPresent);
            return (JObject)tPresent.DeepClone();
        }

        /// <summary>Picks up the magicberries in neighbor_user_id's garden once: their quantity goes to the player's.</summary>
        private JToken gemPickup(ServerRequest pRequest)
        {
            int tGem = take(neighborOf(pRequest, "neighbor_user_id"), "gem_neighbor", CODE_NO_GEM).Value<int>("quantity");
            return new JObject { { "gem", new JObject { { "after_point", pay("gem", -tGem) } } } };
        }

        /// <summary>The neighbour's pKind (random_box, gem_neighbor) the player has not taken yet, or null (the neighbours the
        /// player has taken it from are kept in the state's taken_&lt;pKind&gt;).</summary>
        private JToken leftFor(JToken pNeighbor, string pKind)
        {
            var tTaken = (JArray)(Player.State["taken_" + pKind] ?? (Player.State["taken_" + pKind] = new JArray()));
            return tTaken.Any(i => (long)i == (long)pNeighbor["user_id"]) ? null : pNeighbor[pKind];
        }

        /// <summary>Takes the neighbour's pKind once; with none left, refuses with pCode.</summary>
        private JToken take(JToken pNeighbor, string pKind, int pCode)
        {
            JToken tLeft = leftFor(pNeighbor, pKind);
            if (tLeft == null) {
                throw new ActionException(pCode, "no " + pKind + " left at " + pNeighbor["user_id"]);
            }
            ((JArray)Player.State["taken_" + pKind]).Add(pNeighbor["user_id"]);
            return tLeft;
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
