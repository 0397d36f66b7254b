// Stands in for the game's server: the actions of follows and neighbours (follow lists, follow and unfollow, the ignore check)
// over the other players it keeps in Data/neighbors.json.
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
        /// <summary>api_follow_load's list_type that pages no list (the first load).</summary>
        public const int LIST_ALL = 0, LIST_FOLLOW = 1, LIST_FOLLOWER = 2;

        /// <summary>The other players: user_id, nickname, level, leader_animal, and followed (by the player), follows_player, ignores_player.</summary>
        public JArray Neighbors { get; private set; }

        private void addFriendsActions()
        {
            Neighbors = JArray.Parse(File.ReadAllText(Path.Combine(DataDirectory, "neighbors.json")));
            AddAction("api_follow_load", followLoad);
            AddAction("api_follow_add", followAdd);
            AddAction("api_follow_remove", followRemove);
            AddAction("api_ignorecheck", ignoreCheck);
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
