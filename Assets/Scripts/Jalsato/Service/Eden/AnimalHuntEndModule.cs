/*
 * Ends the current hunt through the communication module and copies the server's hunt state into
 * AnimalHuntModel. Any incentive local points are added to the user's status, and the present's
 * name is recorded. The hunt model is then saved, and a "HuntEnd" event is pushed to the encounter
 * window.
 */
using System;
using Jalsato.Ville.LitJson;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// 動物狩猟終了モジュールクラス
    /// </summary>
    public class AnimalHuntEndModule
    {
        /// <summary>
        /// The hunt id comes from the saved hunt model and the end type is passed on as given; the
        /// response data is parsed as it arrives, and no failure callback is supplied.
        /// </summary>
        public void HuntEnd(int hundEndType)
        {
            var model = AnimalHuntModel.Get();
            new CommunicationModule().AnimalHuntEnd(model.HuntId, hundEndType, delegate(Response res)
            {
                this.parseAnimalHuntEnd(res.Data);
            }, null);
        }
        
        private void parseAnimalHuntEnd(JsonData json)
        {
            JsonData animalHunt = json["animal_hunt"];

            // Get the data from the server
            string huntId = animalHunt["hunt_id"].ToString();
            int animalMasterId = Convert.ToInt32(animalHunt["animal_master_id"].ToString());
            long plantInstanceId = Convert.ToInt64(animalHunt["plant_instance_id"].ToString());
            int requiredRemains = Convert.ToInt32(animalHunt["required_remains"].ToString());
            int isEscaping = Convert.ToInt32(animalHunt["is_escaping"].ToString());
            int plantGimmickPropertyMasterId = Convert.ToInt32(animalHunt["plant_gimmick_property_master_id"].ToString());

            // Update the data
            AnimalHuntModel model = AnimalHuntModel.Get();
            model.HuntId = huntId;
            model.AnimalMasterId = animalMasterId;
            model.PlantInstanceId = plantInstanceId;
            model.RequiredRemains = requiredRemains;
            model.IsEscaping = isEscaping;
            model.PlantGimmickPropertyMasterId = plantGimmickPropertyMasterId;

            // When incentive is not an object the point is set to 0; IncentiveName is left as it
            // was.
            var incentive = json["incentive"];
            if (incentive.IsObject)
            {
                // Get the data from the server
                int point = Convert.ToInt32 (incentive["local_point"].ToString() );
                model.IncentivePoint = point;

                // Update our local point
                UserStatusModel tUserStatusEdenModel = UserStatusModel.Get();
                // The points are added to the stored total and saved with notification before the
                // hunt model itself is saved.
                tUserStatusEdenModel.Point += point;
                tUserStatusEdenModel.Save (true);

                var incentivePresent = incentive["present"];
                if (incentivePresent.IsObject)
                {
                    new UserCommonModule().UpdatePresent(incentivePresent);

                    // The present's item_value is looked up as a plant master id to get the name
                    // shown.
                    model.IncentiveName = MasterPlantModel.Get( Convert.ToInt32( incentivePresent["item_value"].ToString() ) ).Name;
                }
            }
            else
            {
                model.IncentivePoint = 0;
            }


            // Save the data
            model.Save (false);
            // The event is pushed after the save so that the window reads the updated hunt model.
            ViewEngine.GetInstance().PushEvent("Window.Animal.Encounter", new EventInfo("HuntEnd"));
        }
    } 
}
