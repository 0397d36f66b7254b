// Stands in for the game's server: the animals' actions (an animal called to a blossomed plant).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace EdenServer
{
    public partial class GameServer
    {
        public const int CODE_OVER_ANIMAL_MAX = 30501;
        public const int CODE_NOT_FOUND_GIMMICK = 30503;

        private void addAnimalActions()
        {
            AddAction("api_animal_come", animalCome);
        }

        /// <summary>
        /// The animal of a blossomed plant's gimmick (instance_id) comes and a hunt starts (animal_hunt, hunt_status not yet a
        /// result); refused when the island (island_master_id) already holds animal_max animals.
        /// </summary>
        private JToken animalCome(ServerRequest pRequest)
        {
            JObject tIsland = island(intOf(pRequest, "island_master_id"));
            JObject tPlant = placed("plant", long.Parse(pRequest["instance_id"] ?? "0"));
            if (tPlant.Value<int>("step") != 1) {
                throw new ActionException(CODE_PLANT_NOT_BLOSSOM, "plant not blossomed");
            }
            if (objects(tIsland, "animal").Count >= tIsland.Value<int>("animal_max")) {
                throw new ActionException(CODE_OVER_ANIMAL_MAX, "animal_max reached");
            }
            var tGimmick = Masters.Table("master_plant_gimmick").Values().FirstOrDefault(g => g.Value<int>("plant_master_id") == tPlant.Value<int>("plant_master_id"));
            if (tGimmick == null) {
                throw new ActionException(CODE_NOT_FOUND_GIMMICK, "no animal for plant " + tPlant["plant_master_id"]);
            }
            int tAnimalId = tGimmick.Value<int>("animal_master_id");
            var tHunt = new JObject {
                { "hunt_id", Guid.NewGuid().ToString("N") },
                { "animal_master_id", tAnimalId },
                { "plant_instance_id", tPlant["id"] },
                { "required_remains", Masters.Table("master_animal")[tAnimalId.ToString()].Value<int>("required_count") },
                { "is_escaping", 0 },
                { "plant_gimmick_property_master_id", 0 },
            };
            Player.State["animal_hunt"] = tHunt;
            return new JObject { { "hunt_status", false }, { "animal_hunt", tHunt.DeepClone() }, { "user_plant", tPlant.DeepClone() } };
        }
    }
}
