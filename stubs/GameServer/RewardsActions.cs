// Stands in for the game's server: the actions of the rewards and the profile (presents, serial codes, nickname).
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace EdenServer
{
    public partial class GameServer
    {
        public const int CODE_NICKNAME_TOO_SHORT = 32701;
        public const int CODE_NICKNAME_TOO_LONG = 32702;
        public const int CODE_SERIALCODE_NOT_EXIST = 32801;
        public const int CODE_SERIALCODE_ALREADY_USED = 32802;
        public const int NICKNAME_MAX_LENGTH = 10;

        /// <summary>The serial codes of Data/serialcode.json: code → the present it gives.</summary>
        private JObject mSerialcodes;

        private void addRewardsActions()
        {
            mSerialcodes = JObject.Parse(File.ReadAllText(Path.Combine(DataDirectory, "serialcode.json")));
            AddAction("api_present_load", presentLoad);
            AddAction("api_serialcode_commit", serialcodeCommit);
            AddAction("api_user_nickname_put", nicknamePut);
        }

        /// <summary>The player's present box.</summary>
        private JToken presentLoad(ServerRequest pRequest)
        {
            return new JObject { { "user_present", Player.State["user_present"].DeepClone() } };
        }

        /// <summary>A known code, once per player, puts its present into the present box.</summary>
        private JToken serialcodeCommit(ServerRequest pRequest)
        {
            string tCode = pRequest["code"] ?? string.Empty;
            var tPresent = mSerialcodes[tCode] as JObject;
            if (tPresent == null) {
                throw new ActionException(CODE_SERIALCODE_NOT_EXIST, "no serial code " + tCode);
            }
            var tUsed = (JArray)(Player.State["used_serialcode"] ?? (Player.State["used_serialcode"] = new JArray()));
            if (tUsed.Any(c => (string)c == tCode)) {
                throw new ActionException(CODE_SERIALCODE_ALREADY_USED, "serial code " + tCode + " used already");
            }
            tUsed.Add(tCode);
            var tPresents = (JArray)Player.State["user_present"];
            var tNew = (JObject)tPresent.DeepClone();
            tNew["id"] = tPresents.Select(p => p.Value<int>("id")).DefaultIfEmpty(0).Max() + 1;
            tNew["ctime"] = DateTime.Now.ToString(TIME_FORMAT);
            tPresents.Add(tNew);
            return new JObject();
        }

        /// <summary>Sets the nickname of 1 to NICKNAME_MAX_LENGTH characters.</summary>
        private JToken nicknamePut(ServerRequest pRequest)
        {
            string tNickname = (pRequest["nickname"] ?? string.Empty).Trim();
            if (tNickname.Length == 0) {
                throw new ActionException(CODE_NICKNAME_TOO_SHORT, "empty nickname");
            }
            if (tNickname.Length > NICKNAME_MAX_LENGTH) {
                throw new ActionException(CODE_NICKNAME_TOO_LONG, "nickname longer than " + NICKNAME_MAX_LENGTH);
            }
            Player.State["user"]["nickname"] = tNickname;
            return new JObject { { "user", new JObject { { "nickname", tNickname } } } };
        }
    }
}
