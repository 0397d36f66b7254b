// Stands in for the game's server: the actions of the rewards and the profile (presents, serial codes, nickname).
using System;
using System.Collections.Generic;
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

        /// <summary>UserPresentModel.PresentType and PresentStatus.</summary>
        public const int PRESENT_PLANT = 1, PRESENT_DECORATION = 2, PRESENT_GEM = 3, PRESENT_LOCAL_POINT = 4;
        public const int PRESENT_SUCCESS = 1, PRESENT_INVALID = 2, PRESENT_ITEM_OVER_LIMIT = 5;

        /// <summary>MasterQuestModel.Condition and IncentiveType.</summary>
        public const int QUEST_HARVEST_PLANT = 1;
        public const int QUEST_POINT = 1, QUEST_GEM = 5, QUEST_PLANT = 3, QUEST_DECORATION = 4;

        /// <summary>The serial codes of Data/serialcode.json: code → the present it gives.</summary>
        private JObject mSerialcodes;

        private void addRewardsActions()
        {
            mSerialcodes = JObject.Parse(File.ReadAllText(Path.Combine(DataDirectory, "serialcode.json")));
            AddAction("api_present_load", presentLoad);
            AddAction("api_present_get", presentGet);
            AddAction("api_serialcode_commit", serialcodeCommit);
            AddAction("api_user_nickname_put", nicknamePut);
        }

        /// <summary>The player's present box.</summary>
        private JToken presentLoad(ServerRequest pRequest)
        {
            return new JObject { { "user_present", Player.State["user_present"].DeepClone() } };
        }

        /// <summary>Receives the presents p[i]: each answers its received_status; plants and decorations go to the item box
        /// while it holds at most user.stored_max, gems and LP to the wallet; a received present leaves the box.</summary>
        private JToken presentGet(ServerRequest pRequest)
        {
            var tPresents = (JArray)Player.State["user_present"];
            var tResponse = new JObject();
            foreach (string tId in pRequest.List("p")) {
                var tPresent = tPresents.FirstOrDefault(p => p.Value<string>("id") == tId);
                tResponse[tId] = new JObject { { "received_status", tPresent == null ? PRESENT_INVALID : receive(tPresent) } };
                if (tPresent != null && tResponse[tId].Value<int>("received_status") == PRESENT_SUCCESS) {
                    tPresent.Remove();
                }
            }
            return tResponse;
        }

        private int receive(JToken pPresent)
        {
            int tQuantity = pPresent.Value<int>("quantity");
            int tValue = pPresent.Value<int>("item_value");
            switch (pPresent.Value<int>("item_type")) {
            case PRESENT_GEM:
                Player.State["gem"] = Player.State.Value<int>("gem") + tValue * tQuantity;
                return PRESENT_SUCCESS;
            case PRESENT_LOCAL_POINT:
                Player.State["local_point"] = Player.State.Value<int>("local_point") + tValue * tQuantity;
                return PRESENT_SUCCESS;
            case PRESENT_PLANT:
                return store("user_plant_stored", "plant_master_id", tValue, tQuantity);
            case PRESENT_DECORATION:
                return store("user_decoration_stored", "decoration_master_id", tValue, tQuantity);
            default:
                return PRESENT_INVALID;
            }
        }

        private int store(string pBox, string pKey, int pMasterId, int pQuantity)
        {
            var tBox = (JArray)Player.State[pBox];
            int tStored = Player.State["user_plant_stored"].Concat(Player.State["user_decoration_stored"]).Sum(i => i.Value<int>("remains"));
            if (tStored + pQuantity > Player.State["user"].Value<int>("stored_max")) {
                return PRESENT_ITEM_OVER_LIMIT;
            }
            var tItem = tBox.FirstOrDefault(i => i.Value<int>(pKey) == pMasterId);
            if (tItem == null) {
                tBox.Add(tItem = new JObject { { pKey, pMasterId }, { "remains", 0 } });
            }
            tItem["remains"] = tItem.Value<int>("remains") + pQuantity;
            return PRESENT_SUCCESS;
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
            addPresent((JObject)tPresent.DeepClone());
            return new JObject();
        }

        /// <summary>Puts a present (item_type, item_value, quantity, text_master_name) into the player's box, dated now.</summary>
        private JObject addPresent(JObject pPresent)
        {
            var tPresents = (JArray)Player.State["user_present"];
            pPresent["id"] = tPresents.Select(p => p.Value<int>("id")).DefaultIfEmpty(0).Max() + 1;
            pPresent["ctime"] = DateTime.Now.ToString(TIME_FORMAT);
            tPresents.Add(pPresent);
            return pPresent;
        }

        /// <summary>
        /// The player's open quests of condition pCondition (MasterQuestModel.Condition) count the values met (e.g. the plant
        /// masters harvested) that are their condition_value; one reaching condition_count is cleared and its incentives
        /// given: coins and magicberries to the wallet, seeds and decorations as presents. Answers the reply's "quest" rows.
        /// </summary>
        private JArray questsMet(int pCondition, IEnumerable<int> pValues)
        {
            var tRows = new JArray();
            JObject tMasters = Masters.Table("master_quest");
            foreach (JObject tQuest in Player.State["user_quest"].Where(q => q.Value<int>("is_clear") == 0)) {
                var tMaster = tMasters[tQuest.Value<string>("quest_master_id")];
                int tMet = pValues.Count(v => v == tMaster.Value<int>("condition_value"));
                if (tMaster.Value<int>("condition_type") != pCondition || tMet == 0) {
                    continue;
                }
                tQuest["progress"] = Math.Min(tQuest.Value<int>("progress") + tMet, tMaster.Value<int>("condition_count"));
                var tRow = (JObject)tQuest.DeepClone();
                if (tQuest.Value<int>("progress") == tMaster.Value<int>("condition_count")) {
                    tQuest["is_clear"] = tRow["is_clear"] = 1;
                    var tResult = new JArray();
                    for (int i = 1; i <= 2; i++) {
                        int tType = tMaster.Value<int>("incentive_type" + i), tValue = tMaster.Value<int>("incentive_value" + i);
                        JToken tGiven = tValue;
                        if (tType == QUEST_POINT || tType == QUEST_GEM) {
                            string tWallet = tType == QUEST_POINT ? "local_point" : "gem";
                            Player.State[tWallet] = Player.State.Value<int>(tWallet) + tValue;
                        } else if (tType == QUEST_PLANT || tType == QUEST_DECORATION) {
                            tGiven = addPresent(new JObject { { "item_type", tType == QUEST_PLANT ? PRESENT_PLANT : PRESENT_DECORATION },
                                { "item_value", tValue }, { "quantity", 1 }, { "text_master_name", "Present_Quest" } }).DeepClone();
                        } else {
                            continue;
                        }
                        tResult.Add(new JObject { { "incentive_type", tType }, { "incentive_value", tGiven } });
                    }
                    tRow["incentive_result"] = tResult;
                    tRow["unlock_list"] = new JArray();
                }
                tRows.Add(tRow);
            }
            return tRows;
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
