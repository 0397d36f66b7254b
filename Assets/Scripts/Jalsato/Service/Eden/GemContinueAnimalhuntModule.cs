/*
 * Spends gems to continue an animal hunt and applies the server's result to local state. While a
 * tutorial is busy, the request is simulated locally. Otherwise a successful response updates, in
 * order, the hunt model, the hunt result data, the gem balance and, when the hunt has a plant
 * gimmick id above zero, presents; then onSuccess runs. On failure, an error popup is shown before
 * onFailure.
 */
using System;
using System.Collections.Generic;
namespace Jalsato.Service.Eden
{
public class GemContinueAnimalhuntModule{

    public GemContinueAnimalhuntModule (){}

    public void Request(string huntId, int routeCode, Action onSuccess = null, Action onFailure = null)
    {
        // The tutorial path makes no server call. The hunt gets status 99, and the RequiredGem of
        // a fixed master animal entry is deducted through the tutorial user module before
        // onSuccess runs. huntId and routeCode are not used on this path.
        if(TutorialEngine.GetInstance().IsBusy){
            AnimalHuntModel animalHuntModel = AnimalHuntModel.Get(true);
            animalHuntModel.HuntStatus = 99;
            animalHuntModel.Save(false);

            MasterAnimalModel masterAnimalModel = MasterAnimalModel.Get(22);
            new TutorialUserModule().SubGem(masterAnimalModel.RequiredGem);

            if (onSuccess != null) {
                onSuccess();
            }
            return;
        }

        CommunicationModule communicationModule = new CommunicationModule();
        // 30202 is passed as the only watched error code, the same code the other gem requests
        // label as not enough gem.
        communicationModule.GemContinueAnimalhunt(huntId, routeCode,
                (Response res) => {
                    if (res.IsStatusOK) {
                        Jalsato.Ville.LitJson.JsonData data = res.Data;
                        AnimalHuntModel animalHuntModel;

                        {
                            Jalsato.Ville.LitJson.JsonData json = data["animal_hunt"];
                            string    newHuntId                  = json["hunt_id"].ToString();
                            int       animalMasterId             = Convert.ToInt32(json["animal_master_id"].ToString());
                            long      plantInstanceId            = Convert.ToInt64(json["plant_instance_id"].ToString());
                            int       requiredRemains            = Convert.ToInt32(json["required_remains"].ToString());
                            int       isEscaping                 = Convert.ToInt32(json["is_escaping"].ToString());
                            int       plantMasterGimmickId       = Convert.ToInt32(json["plant_gimmick_property_master_id"].ToString());
                            // The hunt model is overwritten with the continued hunt's fields,
                            // including the new hunt id, and set to status 99 as on the tutorial
                            // path.
                            animalHuntModel = AnimalHuntModel.Get(true);
                            animalHuntModel.HuntStatus     = 99;
                            animalHuntModel.HuntId         = newHuntId;
                            animalHuntModel.AnimalMasterId = animalMasterId;
                            animalHuntModel.PlantInstanceId= plantInstanceId;
                            // One is added to the server's required_remains before it is stored;
                            // for example, 2 from the server is saved as 3.
                            animalHuntModel.RequiredRemains= requiredRemains+1;
                            animalHuntModel.IsEscaping     = isEscaping;
                            animalHuntModel.PlantGimmickPropertyMasterId = plantMasterGimmickId;
                            animalHuntModel.Save(false);
                        }

                        {
                            Jalsato.Ville.LitJson.JsonData json = data["hunt_result"];
                            // hunt_result, and each of its user_animal, minigame_event and
                            // user_plant_collection parts, is applied only when it is a JSON
                            // object.
                            if (json.IsObject) {
                                new UserCommonModule().UpdateAnimalCollection(json, false);
                                new UserCommonModule().UpdateUserUnlockData(json["unlock_list"]);
                                {
                                    Jalsato.Ville.LitJson.JsonData obj = json["user_animal"];
                                    if (obj.IsObject) {
                                        new AnimalModule().UpdateModel(obj, true);
                                        // Quest updates come from the quest field nested inside
                                        // user_animal.
                                        new UserCommonModule().UpdateQuest(obj["quest"]);
                                    }
                                }

                                {
                                    Jalsato.Ville.LitJson.JsonData obj = json["minigame_event"];
                                    if (obj.IsObject) {
                                        new MinigameEventModule().UpdateModel(obj);
                                    }
                                }

                                // update plant_collection
                                {
                                    Jalsato.Ville.LitJson.JsonData obj = json["user_plant_collection"];
                                    if (obj.IsObject) {
                                        AnimalHuntModule.UpdateUserPlantCollectionData(obj);
                                    }
                                }
                            }
                        }
                        // The gem balance is replaced only when the response carries
                        // gem.after_point.
                        if(data["gem"] != null && data["gem"]["after_point"] != null) {
                            UserStatusModel userStatusModel = UserStatusModel.Get(true);
                            userStatusModel.Gem = Convert.ToInt32(data["gem"]["after_point"].ToString());
                            userStatusModel.Save(true);
                        }
                        {   
                            // animalHuntModel is the model filled in above, so presents are read
                            // only for hunts with a plant gimmick id above zero. The thumbnail is
                            // shown once, after every user_present entry has been applied.
                            if(animalHuntModel.PlantGimmickPropertyMasterId > 0){
                                Jalsato.Ville.LitJson.JsonData obj = data["user_present"];
                                if (obj != null && obj.IsArray) {
                                    UserCommonModule module = new UserCommonModule();
                                    for (int i = 0; i < obj.Count; i++) {
                                        module.UpdatePresent(obj[i], true);
                                    }
                                    AnimalHuntModule.ShowPresentThumbnail();
                                }
                            }
                        }

                        if (onSuccess != null) {
                            onSuccess();
                        }
                    } else {
                        // A failure shows an OK popup with the message for the error code, then
                        // runs onFailure, which receives no code.
                        ViewEngine.GetInstance().ShowPopup(
                            LwfPopupWindow.WindowType.M,
                            LwfPopupWindow.BackgroundType.NORMAL,
                            LwfPopupWindow.Label.SHOW_OK,
                            MasterTextModel.GetErrorMessage(res.ErrorCode)
                        );
                        if (onFailure != null) {
                            onFailure();
                        }
                    }
                },
                new List<int>{
                    30202
                }
        );
    }
}
}
