// Stands in for the game's server: the actions of islands and minigames (the move to another island).
using System.Linq;
using Newtonsoft.Json.Linq;

namespace EdenServer
{
    public partial class GameServer
    {
        private void addMinigameActions()
        {
            AddAction("api_island_move", islandMove);
        }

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
    }
}
