// Stands in for the game's server: the shops' actions (the wallet's balance, magicberries exchanged for coins).
using Newtonsoft.Json.Linq;

namespace EdenServer
{
    public partial class GameServer
    {
        /// <summary>Shop.category of the coin packs bought with magicberries (MasterShopModel.CategoryType.LP).</summary>
        public const int CATEGORY_LP = 3;

        private void addShopsActions()
        {
            AddAction("api_coin_balance", coinBalance);
            AddAction("api_gem_purchase_lp", purchaseLp);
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
    }
}
