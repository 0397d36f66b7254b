/*
 * Rebuilds the list of users offered as minigame helpers from help_user_list. Each entry's leader
 * animal is looked up in MasterAnimalModel to derive Power, Speed and Rarity, so the stored helper
 * record carries computed stats. The method returns the server's help_user_count, which can differ
 * from the number of entries written.
 */
using Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden
{
    public class MinigameFriendModule
    {
        public const int OFFSET_LENGTH = 20;

        public MinigameFriendModule()
        {
        }

        /// <summary>
        /// Returns 0 for a null or empty root before Truncate, so the old helper records stay.
        /// </summary>
        public int LoadMinigameFriendModel(JsonData jsonRoot) {
            if (jsonRoot == null || jsonRoot.Count <= 0) {
                return 0;
            }
            MinigameFriendModel.Truncate(false);

            JsonData jsonHelpUserList = jsonRoot["help_user_list"];
            // Read before the loop; this is the value returned, not the loop count.
            int helpUserCount = System.Convert.ToInt32(jsonRoot["help_user_count"].ToString());
            for (int i = 0; i < jsonHelpUserList.Count; i++){
                long userId = System.Convert.ToInt64(jsonHelpUserList[i]["user_id"].ToString());
                MinigameFriendModel minigameFriendModel = MinigameFriendModel.Get(userId,true);
                minigameFriendModel.UserId = userId;
                minigameFriendModel.Level  = System.Convert.ToInt32(jsonHelpUserList[i]["level"].ToString());
                minigameFriendModel.Nickname = jsonHelpUserList[i]["nickname"].ToString();
                minigameFriendModel.Incentive = System.Convert.ToInt32(jsonHelpUserList[i]["help_point"].ToString());
                
                // animal
                JsonData animalRootNode = jsonHelpUserList[i]["leader_animal"];
                // leader_animal is read without a null check, so every helper entry needs one with
                // instance_id, step and animal_master_id.
                int animalInstanceId = System.Convert.ToInt32(animalRootNode["instance_id"].ToString());
                int animalStep = System.Convert.ToInt32(animalRootNode["step"].ToString());
                int animalMasterId = System.Convert.ToInt32(animalRootNode["animal_master_id"].ToString());
                int animalCharm = animalRootNode["charm_master_id"] != null ? System.Convert.ToInt32(animalRootNode["charm_master_id"].ToString()) : 0;
                
                minigameFriendModel.AnimalInstanceId = animalInstanceId;
                minigameFriendModel.AnimalMasterId = animalMasterId;
                minigameFriendModel.Step = animalStep;
                minigameFriendModel.AnimalCharmMasterId = animalCharm;
                
                MasterAnimalModel animalMaster = MasterAnimalModel.Get(animalMasterId);
                
                // A charm id above 0 uses the charm-aware formulas; a missing charm_master_id
                // becomes 0 and takes the plain step-based ones.
                if(animalCharm > 0){
                    minigameFriendModel.Power = animalMaster.CalculatePowerWithCharm(animalStep,animalCharm);
                    minigameFriendModel.Speed = animalMaster.CalculateSpeedWithCharm(animalStep,animalCharm);
                }
                else{
                    minigameFriendModel.Power = animalMaster.CalculatePower(animalStep);
                    minigameFriendModel.Speed = animalMaster.CalculateSpeed(animalStep);
                }
                minigameFriendModel.Rarity = animalMaster.Rarity;
                minigameFriendModel.Save(false);
            }

            return helpUserCount;
        }

    }
}
