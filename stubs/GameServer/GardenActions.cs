// Stands in for the game's server: the garden's actions (plants and decorations put, bought with magicberries,
// harvested, sped up, moved, sold or stored, and the capacities expanded with magicberries or their sales ended).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace EdenServer
{
    public partial class GameServer
    {
        public const int CODE_LP_INSUFFICIENT = 30201;
        public const int CODE_GEM_INSUFFICIENT = 30202;
        public const int CODE_PLANT_STORED_SHORTAGE = 30302;
        public const int CODE_OVER_PLANT_MAX = 30304;
        public const int CODE_PLANT_NOT_BLOSSOM = 30305;
        public const int CODE_PLANT_ALREADY_GROWTH = 30306;
        public const int CODE_DECORATION_OVER_STORED_MAX = 30401;
        public const int CODE_DECORATION_STORED_SHORTAGE = 30402;
        public const int CODE_EXPAND_LIMIT_ANIMAL_STORED = 30705;

        /// <summary>Shop.purchase_type of the plants and decorations, paid in coins (MasterShopModel.PurchaseCategoryType.LP).</summary>
        public const int PURCHASE_LP = 2;
        /// <summary>The put requests' type: 1 bought from the shop, 2 taken from the item box.</summary>
        public const int PUT_BUY = 1;

        // the capacities api_gem_expand_* raise: the action's suffix, the balance key, whether the island holds it (else the user), the code at its limit,
        // the route codes (Logger.Trace.Gem.RouteCode) of the offers to expand it
        private static readonly string[][] sCapacities = {
            new[] { "plantmax", "plant_max", "island", CODE_INVALID_ARGUMENT.ToString(), "10 15 31" },
            new[] { "animalmax", "animal_max", "island", CODE_INVALID_ARGUMENT.ToString(), "11 12 23 28" },
            new[] { "storedmax", "stored_max", "user", CODE_INVALID_ARGUMENT.ToString(), "13 14 29" },
            new[] { "breedingmax", "breeding_max", "island", CODE_INVALID_ARGUMENT.ToString(), "22 30" },
            new[] { "animalstoredmax", "animal_stored_max", "user", CODE_EXPAND_LIMIT_ANIMAL_STORED.ToString(), "26 27" },
        };

        private void addGardenActions()
        {
            AddAction("api_plant_put", r => put(r, "plant", intOf(r, "type") == PUT_BUY, false));
            AddAction("api_gem_purchase_plant", r => put(r, "plant", true, true));
            AddAction("api_decoration_put", r => put(r, "decoration", intOf(r, "type") == PUT_BUY, false));
            AddAction("api_gem_purchase_decoration", r => put(r, "decoration", true, true));
            AddAction("api_plant_stored_sell", r => storedSell(r, "plant"));
            AddAction("api_decoration_stored_sell", r => storedSell(r, "decoration"));
            AddAction("api_plant_remove", harvest);
            AddAction("api_gem_reduce_plantgrowth", reducePlantGrowth);
            AddAction("api_animal_move", r => move(r, "animal"));
            AddAction("api_decoration_move", r => move(r, "decoration"));
            AddAction("api_animal_breeding_move", r => move(r, "breeding"));
            AddAction("api_decoration_sell", decorationSell);
            AddAction("api_decoration_stored", decorationStored);
            foreach (string[] tCapacity in sCapacities) {
                string[] tThis = tCapacity;
                AddAction("api_gem_expand_" + tThis[0], r => expand(r, tThis));
            }
            AddAction("api_gem_saleend", saleEnd);
        }

        /// <summary>An int parameter; a missing or broken one is refused.</summary>
        private static int intOf(ServerRequest pRequest, string pKey)
        {
            int tValue;
            if (!int.TryParse(pRequest[pKey], out tValue)) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "no int " + pKey);
            }
            return tValue;
        }

        private JObject island(int pIslandMasterId)
        {
            var tIsland = (JObject)Player.State["user_island"].FirstOrDefault(i => i.Value<int>("island_master_id") == pIslandMasterId);
            if (tIsland == null) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "no island " + pIslandMasterId);
            }
            return tIsland;
        }

        private JArray objects(JObject pIsland, string pKind)
        {
            return (JArray)pIsland["object_list"][pKind];
        }

        /// <summary>The placed object of the kind with the instance id, on any island.</summary>
        private JObject placed(string pKind, long pId)
        {
            var tObject = (JObject)Player.State["user_island"].SelectMany(i => i["object_list"][pKind]).FirstOrDefault(o => o.Value<long>("id") == pId);
            if (tObject == null) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "no " + pKind + " " + pId);
            }
            return tObject;
        }

        private long nextId(string pKind)
        {
            return Player.State["user_island"].SelectMany(i => i["object_list"][pKind]).Select(o => o.Value<long>("id")).DefaultIfEmpty(0).Max() + 1;
        }

        /// <summary>The item box row of a master (plant or decoration), or null.</summary>
        private JObject stored(string pKind, int pMasterId)
        {
            return (JObject)Player.State["user_" + pKind + "_stored"].FirstOrDefault(s => s.Value<int>(pKind + "_master_id") == pMasterId);
        }

        /// <summary>Takes the price from the player's coins (local_point) or magicberries (gem); the after_point given back.</summary>
        private int pay(string pCurrency, int pPrice)
        {
            int tHave = Player.State.Value<int>(pCurrency);
            if (tHave < pPrice) {
                throw new ActionException(pCurrency == "gem" ? CODE_GEM_INSUFFICIENT : CODE_LP_INSUFFICIENT, "not enough " + pCurrency);
            }
            Player.State[pCurrency] = tHave - pPrice;
            return tHave - pPrice;
        }

        /// <summary>
        /// Puts plants or decorations at x_list/y_list: bought (master_id of type 1 paid in coins, or shop_master_id when the
        /// coins fall short: all the coins and the rest in magicberries at the balance's exchange_lp rate) or taken from the
        /// item box (master_id of type 2). Growing plants count against plant_max.
        /// </summary>
        private JToken put(ServerRequest pRequest, string pKind, bool pBuy, bool pWithGem)
        {
            JObject tIsland = island(intOf(pRequest, "island_master_id"));
            List<string> tX = pRequest.List("x_list"), tY = pRequest.List("y_list");
            int tMasterId = intOf(pRequest, pWithGem ? "shop_master_id" : "master_id");
            JObject tShop = null;
            if (pBuy) {
                tShop = (JObject)Masters.Table("master_shop")[tMasterId.ToString()];
                if (tShop == null || tShop.Value<int>("purchase_type") != PURCHASE_LP) {
                    throw new ActionException(CODE_INVALID_ARGUMENT, "no shop item " + tMasterId);
                }
                tMasterId = tShop.Value<int>("master_id");
            }
            if (tX.Count == 0 || tX.Count != tY.Count || Masters.Table("master_" + pKind)[tMasterId.ToString()] == null) {
                throw new ActionException(CODE_INVALID_ARGUMENT, pKind + " put without a master or places");
            }
            JArray tPlaced = objects(tIsland, pKind);
            if (pKind == "plant" && tPlaced.Count(p => p.Value<int>("step") == 0) + tX.Count > tIsland.Value<int>("plant_max")) {
                throw new ActionException(CODE_OVER_PLANT_MAX, "plant max reached");
            }
            var tExecution = new JObject();
            if (pBuy) {
                int tPrice = tShop.Value<int>(tShop.Value<int>("is_discount") == 1 ? "discount_price" : "purchase_price") * tX.Count;
                if (pWithGem) {
                    tExecution["after_gem"] = pay("gem", gemForShortage(tPrice - Player.State.Value<int>("local_point")));
                    tPrice = Player.State.Value<int>("local_point");
                }
                tExecution["after_point"] = pay("local_point", tPrice);
            } else {
                JObject tStored = stored(pKind, tMasterId);
                if (tStored == null || tStored.Value<int>("remains") < tX.Count) {
                    throw new ActionException(pKind == "plant" ? CODE_PLANT_STORED_SHORTAGE : CODE_DECORATION_STORED_SHORTAGE, "not in the item box");
                }
                tStored["remains"] = tStored.Value<int>("remains") - tX.Count;
                tExecution["after_remains"] = tStored["remains"];
            }
            var tNew = new JArray();
            for (int i = 0; i < tX.Count; i++) {
                var tObject = new JObject {
                    { "id", nextId(pKind) },
                    { "island_master_id", tIsland["island_master_id"] },
                    { "x", int.Parse(tX[i]) },
                    { "y", int.Parse(tY[i]) },
                    { pKind + "_master_id", tMasterId },
                };
                if (pKind == "plant") {
                    tObject["bonus_exp"] = 0;
                    tObject["bonus_lp"] = 0;
                    tObject["ptime"] = DateTime.Now.ToString(TIME_FORMAT, CultureInfo.InvariantCulture);
                    tObject["reduction"] = 0;
                    tObject["step"] = 0;
                } else {
                    tObject["direction"] = intOf(pRequest, "direction");
                }
                tPlaced.Add(tObject);
                tNew.Add(tObject.DeepClone());
            }
            var tResponse = new JObject { { "user_" + pKind, tNew } };
            if (pKind == "decoration") {
                tResponse["quest"] = new JArray();
            }
            if (pWithGem) {
                tResponse["lp"] = new JObject { { "after_point", tExecution["after_point"] } };
                tResponse["gem"] = new JObject { { "after_point", tExecution["after_gem"] } };
            } else {
                tResponse["execution"] = tExecution;
            }
            return tResponse;
        }

        /// <summary>
        /// The magicberries for the seconds a growth still needs, as the client counts them (UserBalanceModel.GetGemNumByRestTime:
        /// 1 up to 5 minutes, 2 up to 20, 3 up to 30, 4 up to an hour, else 1 and gem_per_hour a started hour).
        /// </summary>
        private int gemForRest(int pRest)
        {
            return pRest <= 300 ? 1 : pRest <= 1200 ? 2 : pRest <= 1800 ? 3 : pRest <= 3600 ? 4 : 1 + (pRest + 3599) / 3600 * Player.State["balance"].Value<int>("gem_per_hour");
        }

        /// <summary>The magicberries for coins short (at least 1): the shortage over the lp_per_gem of the first exchange_lp threshold it is within.</summary>
        private int gemForShortage(int pShortage)
        {
            var tRate = Player.State["balance"]["exchange_lp"].FirstOrDefault(e => pShortage <= e.Value<int>("threshold"));
            if (pShortage <= 0 || tRate == null) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "no coin shortage to pay with magicberries: " + pShortage);
            }
            return Math.Max(1, (int)Math.Round((double)pShortage / tRate.Value<int>("lp_per_gem")));
        }

        /// <summary>Sells every stored item of the masters (&lt;kind&gt;_master_ids) for coins: plants at the balance's price, decorations at their sale price.</summary>
        private JToken storedSell(ServerRequest pRequest, string pKind)
        {
            List<string> tIds = pRequest.List(pKind + "_master_ids");
            if (tIds.Count == 0) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "nothing to sell");
            }
            int tEarned = 0;
            foreach (string tId in tIds) {
                JObject tStored = stored(pKind, int.Parse(tId));
                if (tStored == null || tStored.Value<int>("remains") == 0) {
                    throw new ActionException(pKind == "plant" ? CODE_PLANT_STORED_SHORTAGE : CODE_DECORATION_STORED_SHORTAGE, "not in the item box");
                }
                int tPrice = pKind == "plant" ? Player.State["balance"].Value<int>("plant_stored_sale_price") : Masters.Table("master_decoration")[tId].Value<int>("sale_price");
                tEarned += tPrice * tStored.Value<int>("remains");
                tStored.Remove();
            }
            return new JObject { { "local_point", new JObject { { "after_point", pay("local_point", -tEarned) } } } };
        }

        /// <summary>The player's collection row of the plant (made when missing).</summary>
        private JObject plantCollection(int pPlantMasterId)
        {
            var tCollection = (JObject)Player.State["user_plant_collection"].FirstOrDefault(c => c.Value<int>("plant_master_id") == pPlantMasterId);
            if (tCollection == null) {
                tCollection = new JObject { { "plant_master_id", pPlantMasterId }, { "total_count", 0 }, { "gimmick_animal1", 0 }, { "gimmick_animal2", 0 }, { "gimmick_animal3", 0 } };
                ((JArray)Player.State["user_plant_collection"]).Add(tCollection);
            }
            return tCollection;
        }

        /// <summary>
        /// Harvests blossomed plants (instance_ids; step 1, or 2 once their animal came): their coins and experience, the
        /// level reached (Balance's exp is where a level starts) with its unlocks, and the plant collection counted up to its
        /// border.
        /// </summary>
        private JToken harvest(ServerRequest pRequest)
        {
            List<string> tIds = pRequest.List("instance_ids");
            if (tIds.Count == 0) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "nothing to harvest");
            }
            JObject tUser = (JObject)Player.State["user"], tStatus = (JObject)Player.State["user_status"];
            JObject tBalance = Masters.Table("master_balance"), tPlants = Masters.Table("master_plant");
            int tBeforeLevel = tUser.Value<int>("level"), tBeforeRate = tStatus.Value<int>("exp_rate");
            int tLp = 0, tExp = 0;
            var tCollections = new JArray();
            foreach (string tId in tIds) {
                JObject tPlant = placed("plant", long.Parse(tId));
                if (tPlant.Value<int>("step") == 0) {
                    throw new ActionException(CODE_PLANT_NOT_BLOSSOM, "plant " + tId + " has not blossomed");
                }
                var tMaster = tPlants[tPlant.Value<string>("plant_master_id")];
                tLp += tMaster.Value<int>("aquire_lp") + tPlant.Value<int>("bonus_lp");
                tExp += tMaster.Value<int>("aquire_exp") + tPlant.Value<int>("bonus_exp");
                tPlant.Remove();
                int tMasterId = tMaster.Value<int>("id");
                JObject tCollection = plantCollection(tMasterId);
                int tBorder = Masters.Table("master_plant_growth")[tMaster.Value<string>("growth_master_id")].Value<int>("border_count");
                bool tIsMaster = tCollection.Value<int>("total_count") + 1 == tBorder;
                if (tCollection.Value<int>("total_count") < tBorder) {
                    tCollection["total_count"] = tCollection.Value<int>("total_count") + 1;
                }
                tCollections.Add(new JObject { { "plant_master_id", tMasterId }, { "is_master", tIsMaster } });
            }
            int tAfterExp = tStatus.Value<int>("exp") + tExp, tLevel = tBeforeLevel;
            while (tLevel < tUser.Value<int>("level_max") && tBalance[(tLevel + 1).ToString()] != null && tAfterExp >= tBalance[(tLevel + 1).ToString()].Value<int>("exp")) {
                tLevel++;
            }
            var tUnlocks = new JArray();
            foreach (var tRow in Masters.Table("master_unlock").Properties().Select(p => p.Value)) {
                int tAt = tRow.Value<int>("condition_value");
                if (tRow.Value<int>("condition_type") == 1 && tAt > tBeforeLevel && tAt <= tLevel) {
                    var tUnlock = new JObject { { "target_type", tRow["target_type"] }, { "target_value", tRow["target_value"] } };
                    ((JArray)Player.State["user_unlock"]).Add(tUnlock.DeepClone());
                    tUnlocks.Add(tUnlock);
                }
            }
            tUser["level"] = tLevel;
            tUser["friend_max"] = tBalance[tLevel.ToString()].Value<int>("friend_max");
            tStatus["exp"] = tAfterExp;
            JToken tFrom = tBalance[tLevel.ToString()], tTo = tBalance[(tLevel + 1).ToString()];
            tStatus["exp_rate"] = tTo == null ? 0 : Math.Min(100, 100 * (tAfterExp - tFrom.Value<int>("exp")) / (tTo.Value<int>("exp") - tFrom.Value<int>("exp")));
            JArray tQuests = questsMet(QUEST_HARVEST_PLANT, tCollections.Select(c => c.Value<int>("plant_master_id")));
            return new JObject {
                { "after_point", pay("local_point", -tLp) },
                { "before_level", tBeforeLevel },
                { "after_level", tLevel },
                { "is_level_up", tLevel > tBeforeLevel },
                { "after_friend_max", tUser["friend_max"] },
                { "after_exp", tAfterExp },
                { "before_exp_rate", tBeforeRate },
                { "after_exp_rate", tStatus["exp_rate"] },
                { "plant_collection", tCollections },
                { "quest", tQuests },
                { "unlock_list", tUnlocks },
            };
        }

        /// <summary>
        /// Makes a growing plant (instance_id) blossom for the magicberries the client asks for its growth left.
        /// </summary>
        private JToken reducePlantGrowth(ServerRequest pRequest)
        {
            JObject tPlant = placed("plant", long.Parse(pRequest["instance_id"] ?? "0"));
            if (tPlant.Value<int>("step") != 0) {
                throw new ActionException(CODE_PLANT_ALREADY_GROWTH, "plant already grown");
            }
            var tMaster = Masters.Table("master_plant")[tPlant.Value<string>("plant_master_id")];
            DateTime tPlanted = DateTime.ParseExact(tPlant.Value<string>("ptime"), TIME_FORMAT, CultureInfo.InvariantCulture);
            double tLeft = (tPlanted.AddSeconds(tMaster.Value<int>("growth_time") - tPlant.Value<int>("reduction")) - DateTime.Now).TotalSeconds;
            int tRest = Math.Max(0, (int)Math.Ceiling(tLeft));
            int tGem = pay("gem", gemForRest(tRest));
            tPlant["reduction"] = tPlant.Value<int>("reduction") + tRest;
            tPlant["step"] = 1;
            var tNewCollection = new JArray();
            int tMasterId = tPlant.Value<int>("plant_master_id");
            var tCollection = (JArray)Player.State["user_plant_collection"];
            if (!tCollection.Any(c => c.Value<int>("plant_master_id") == tMasterId)) {
                tCollection.Add(new JObject { { "plant_master_id", tMasterId }, { "total_count", 0 }, { "gimmick_animal1", 0 }, { "gimmick_animal2", 0 }, { "gimmick_animal3", 0 } });
                tNewCollection.Add(tMasterId);
            }
            return new JObject {
                { "gem", new JObject { { "after_point", tGem } } },
                { "plant_growth", new JObject { { "quest", new JArray() }, { "blossom", new JArray(tPlant.DeepClone()) }, { "new_collection", tNewCollection } } },
                { "id", tPlant["id"] },
            };
        }

        /// <summary>Moves a placed animal, decoration or breeding box (instance_id) to x, y and turns it to direction; answers the object.</summary>
        private JToken move(ServerRequest pRequest, string pKind)
        {
            JObject tObject = placed(pKind, long.Parse(pRequest["instance_id"] ?? "0"));
            if (tObject.Value<int>("island_master_id") != intOf(pRequest, "island_master_id")) {
                throw new ActionException(CODE_INVALID_ARGUMENT, pKind + " not on the island");
            }
            tObject["x"] = intOf(pRequest, "x");
            tObject["y"] = intOf(pRequest, "y");
            if (pRequest["direction"] != null) {
                tObject["direction"] = intOf(pRequest, "direction");
            }
            return tObject.DeepClone();
        }

        /// <summary>Sells placed decorations (instance_ids) at their sale price.</summary>
        private JToken decorationSell(ServerRequest pRequest)
        {
            int tBefore = Player.State.Value<int>("local_point"), tEarned = 0;
            foreach (string tId in pRequest.List("instance_ids")) {
                JObject tDecoration = placed("decoration", long.Parse(tId));
                tEarned += Masters.Table("master_decoration")[tDecoration.Value<string>("decoration_master_id")].Value<int>("sale_price");
                tDecoration.Remove();
            }
            return new JObject { { "local_point", new JObject { { "before_point", tBefore }, { "after_point", pay("local_point", -tEarned) } } } };
        }

        /// <summary>Puts a placed decoration (instance_id) away into the item box, within the user's stored_max.</summary>
        private JToken decorationStored(ServerRequest pRequest)
        {
            JObject tDecoration = placed("decoration", long.Parse(pRequest["instance_id"] ?? "0"));
            int tInBox = Player.State["user_plant_stored"].Concat(Player.State["user_decoration_stored"]).Sum(s => s.Value<int>("remains"));
            if (tInBox >= Player.State["user"].Value<int>("stored_max")) {
                throw new ActionException(CODE_DECORATION_OVER_STORED_MAX, "item box full");
            }
            int tMasterId = tDecoration.Value<int>("decoration_master_id");
            JObject tStored = stored("decoration", tMasterId);
            if (tStored == null) {
                tStored = new JObject { { "decoration_master_id", tMasterId }, { "remains", 0 } };
                ((JArray)Player.State["user_decoration_stored"]).Add(tStored);
            }
            tStored["remains"] = tStored.Value<int>("remains") + 1;
            tDecoration.Remove();
            return new JObject { { "execution", new JObject { { "after_remains", tStored["remains"] } } } };
        }

        /// <summary>Ends the sale of the capacity the offer (route_code) was for; is_success when there was one.</summary>
        private JToken saleEnd(ServerRequest pRequest)
        {
            string tRoute = intOf(pRequest, "route_code").ToString();
            string[] tCapacity = sCapacities.FirstOrDefault(c => c[4].Split(' ').Contains(tRoute));
            if (tCapacity == null) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "no capacity offered at route " + tRoute);
            }
            var tBalance = (JObject)Player.State["balance"];
            bool tOnSale = tBalance.Value<bool>("is_discount_" + tCapacity[1]);
            tBalance["is_discount_" + tCapacity[1]] = false;
            return new JObject { { "is_success", tOnSale } };
        }

        /// <summary>
        /// Raises a capacity to the balance's next value for its magicberries (the discount price when is_discount and the
        /// balance offers one); the next step is as large as this one, up to the balance's limit.
        /// </summary>
        private JToken expand(ServerRequest pRequest, string[] pCapacity)
        {
            string tKey = pCapacity[1];
            var tBalance = (JObject)Player.State["balance"];
            JObject tHolder = pCapacity[2] == "island" ? island(Player.State["user"].Value<int>("active_island_id")) : (JObject)Player.State["user"];
            int tNow = tHolder.Value<int>(tKey), tNext = tBalance.Value<int>("next_" + tKey), tLimit = tBalance.Value<int>("limit_for_" + tKey);
            if (tNow >= tLimit) {
                throw new ActionException(int.Parse(pCapacity[3]), tKey + " at its limit");
            }
            bool tDiscount = (pRequest["is_discount"] == "1" || pRequest["is_discount"] == "true") && tBalance.Value<bool>("is_discount_" + tKey);
            int tGem = pay("gem", tBalance.Value<int>((tDiscount ? "discount_gem_to_expand_" : "gem_to_expand_") + tKey));
            tHolder[tKey] = tNext;
            tBalance["next_" + tKey] = Math.Min(tLimit, tNext + (tNext - tNow));
            if (tDiscount) {
                tBalance["is_discount_" + tKey] = false;
            }
            return new JObject {
                { "gem", new JObject { { "after_point", tGem } } },
                { "execution", new JObject { { "after_" + tKey, tNext } } },
                { "balance", new JObject {
                    { "next_" + tKey, tBalance["next_" + tKey] },
                    { "gem_to_expand_" + tKey, tBalance["gem_to_expand_" + tKey] },
                    { "is_discount_" + tKey, tBalance["is_discount_" + tKey] },
                    { "discount_gem_to_expand_" + tKey, tBalance["discount_gem_to_expand_" + tKey] },
                } },
            };
        }
    }
}
