// Stands in for the game's server: the shops' actions (the wallet's balance, magicberries exchanged for coins, the gacha
// drawn with gacha points or magicberries from the gachas of Data/gacha.json).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace EdenServer
{
    public partial class GameServer
    {
        /// <summary>Shop.category of the coin packs bought with magicberries (MasterShopModel.CategoryType.LP).</summary>
        public const int CATEGORY_LP = 3;
        public const int CODE_GACHA_IS_NOT_OPENED = 33001;
        public const int CODE_GACHA_USER_POINT_SHORTAGE = 33002;
        public const int CODE_GACHA_USER_GEM_SHORTAGE = 33003;
        /// <summary>Gacha.PriceType: a draw paid with the player's gacha points (state "gacha_point") or magicberries.</summary>
        public const int GACHA_PRICE_POINT = 1, GACHA_PRICE_GEM = 2;

        /// <summary>The gachas of Data/gacha.json: gacha_master_id → its term, texts, conditions (one a price type) and weighted prizes.</summary>
        private JObject mGachas;
        private readonly Random mLottery = new Random();

        private void addShopsActions()
        {
            AddAction("api_coin_balance", coinBalance);
            AddAction("api_gem_purchase_lp", purchaseLp);
            mGachas = JObject.Parse(File.ReadAllText(Path.Combine(DataDirectory, "gacha.json")));
            AddAction("api_gacha_load", gachaLoad);
            AddAction("api_gacha_validate", gachaValidate);
            AddAction("api_gacha_lottery", gachaLottery);
        }

        /// <summary>The player's coins in the platform's wallet (none unless the state holds "coin") and magicberries.</summary>
        private JToken coinBalance(ServerRequest pRequest)
        {
            return new JObject { { "balance", Player.State.Value<int?>("coin") ?? 0 }, { "gem", Player.State.Value<int>("gem") } };
        }

        /// <summary>The coin pack master_id (a Shop row of category LP): its price in magicberries taken, its quantity of coins added.</summary>
        private JToken purchaseLp(ServerRequest pRequest)
        {
            int tShopId = intOf(pRequest, "master_id");
            intOf(pRequest, "route_code");
            var tShop = Masters.Table("master_shop")[tShopId.ToString()];
            if (tShop == null || tShop.Value<int>("category") != CATEGORY_LP) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "no coin pack " + tShopId);
            }
            int tPrice = tShop.Value<int>(tShop.Value<int>("is_discount") == 1 ? "discount_price" : "purchase_price");
            int tGem = pay("gem", tPrice);
            int tPoint = Player.State.Value<int>("local_point") + tShop.Value<int>("quantity");
            Player.State["local_point"] = tPoint;
            return new JObject {
                { "gem", new JObject { { "after_point", tGem } } },
                { "lp", new JObject { { "after_point", tPoint } } },
            };
        }

        /// <summary>The gacha gacha_master_id while its term lasts, else 33001.</summary>
        private JObject openGacha(ServerRequest pRequest)
        {
            var tGacha = mGachas[intOf(pRequest, "gacha_master_id").ToString()] as JObject;
            if (tGacha == null || DateTime.ParseExact(tGacha.Value<string>("closed_at"), TIME_FORMAT, CultureInfo.InvariantCulture) <= DateTime.Now) {
                throw new ActionException(CODE_GACHA_IS_NOT_OPENED, "gacha " + pRequest["gacha_master_id"] + " is not open");
            }
            return tGacha;
        }

        private int gachaPoint()
        {
            return Player.State.Value<int?>("gacha_point") ?? 0;
        }

        /// <summary>The gacha's condition of the request's price_type, refused (33002 points, 33003 magicberries) when the player has too little.</summary>
        private JObject affordable(JObject pGacha, ServerRequest pRequest)
        {
            int tPriceType = intOf(pRequest, "price_type");
            var tCondition = (JObject)pGacha["conditions"].Values().FirstOrDefault(c => c.Value<int>("price_type") == tPriceType);
            if (tCondition == null) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "gacha without price type " + tPriceType);
            }
            int tPrice = tCondition.Value<int>("price_value");
            if (tPriceType == GACHA_PRICE_POINT && gachaPoint() < tPrice) {
                throw new ActionException(CODE_GACHA_USER_POINT_SHORTAGE, "not enough gacha points");
            }
            if (tPriceType == GACHA_PRICE_GEM && Player.State.Value<int>("gem") < tPrice) {
                throw new ActionException(CODE_GACHA_USER_GEM_SHORTAGE, "not enough gem");
            }
            return tCondition;
        }

        /// <summary>The gacha's texts, its conditions and the player's gacha points.</summary>
        private JToken gachaLoad(ServerRequest pRequest)
        {
            JObject tGacha = openGacha(pRequest);
            var tConditions = new JObject();
            foreach (var tPair in (JObject)tGacha["conditions"]) {
                tConditions[tPair.Key] = new JObject { { "lottery_type", tPair.Value["lottery_type"] }, { "price_type", tPair.Value["price_type"] }, { "lottery_count", tPair.Value["lottery_count"] } };
            }
            return new JObject {
                { "term_text", tGacha["term_text"] }, { "point_text", tGacha["point_text"] }, { "message", tGacha["message"] },
                { "current_point", gachaPoint() }, { "conditions", tConditions },
            };
        }

        /// <summary>Whether the player can draw at the price_type: the draw and its price.</summary>
        private JToken gachaValidate(ServerRequest pRequest)
        {
            JObject tCondition = affordable(openGacha(pRequest), pRequest);
            return new JObject {
                { "error_code", CODE_OK }, { "lottery_type", tCondition["lottery_type"] }, { "price_type", tCondition["price_type"] },
                { "lottery_count", tCondition["lottery_count"] }, { "price_value", tCondition["price_value"] },
            };
        }

        /// <summary>
        /// Draws lottery_count prizes by their weights, paid with gacha points or magicberries; each prize goes to the present
        /// box (the reply's user_present is the last).
        /// </summary>
        private JToken gachaLottery(ServerRequest pRequest)
        {
            JObject tGacha = openGacha(pRequest);
            JObject tCondition = affordable(tGacha, pRequest);
            if (intOf(pRequest, "lottery_type") != tCondition.Value<int>("lottery_type") || intOf(pRequest, "lottery_count") != tCondition.Value<int>("lottery_count")) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "gacha draw unlike its condition");
            }
            var tResponse = new JObject();
            if (tCondition.Value<int>("price_type") == GACHA_PRICE_GEM) {
                tResponse["point_result"] = new JObject { { "gem", new JObject { { "after_point", pay("gem", tCondition.Value<int>("price_value")) } } } };
            } else {
                Player.State["gacha_point"] = gachaPoint() - tCondition.Value<int>("price_value");
            }
            var tPrizes = new JArray();
            var tPresents = (JArray)Player.State["user_present"];
            for (int i = 0; i < tCondition.Value<int>("lottery_count"); i++) {
                JToken tPrize = draw((JArray)tGacha["prizes"]);
                tPrizes.Add(new JObject { { "rarity", tPrize["rarity"] }, { "item_type", tPrize["item_type"] }, { "item_value", tPrize["item_value"] }, { "item_name", tPrize["item_name"] } });
                var tPresent = new JObject {
                    { "id", tPresents.Select(p => p.Value<int>("id")).DefaultIfEmpty(0).Max() + 1 },
                    { "item_type", tPrize["item_type"] }, { "item_value", tPrize["item_value"] }, { "quantity", tPrize["quantity"] },
                    { "text_master_name", "Present_Gacha" }, { "ctime", DateTime.Now.ToString(TIME_FORMAT, CultureInfo.InvariantCulture) },
                };
                tPresents.Add(tPresent);
                tResponse["user_present"] = tPresent.DeepClone();
            }
            tResponse["prizes"] = tPrizes;
            return tResponse;
        }

        private JToken draw(JArray pPrizes)
        {
            int tRoll = mLottery.Next(pPrizes.Sum(p => p.Value<int>("weight")));
            return pPrizes.First(p => (tRoll -= p.Value<int>("weight")) < 0);
        }
    }
}
