/*
 * Copies minigame event progress from the server into UserMinigameEventModel and applies any
 * presents that arrive with it.
 */
using Jalsato.Ville.LitJson;
using static Jalsato.Service.Eden.Main;

namespace Jalsato.Service.Eden
{
    public class MinigameEventModule
    {
        public MinigameEventModule()
        {
        }

        public void LoadMinigameEventData(JsonData json){
            if (json == null || json.Count == 0) {
                return;
            }
            
            // Either field missing stores 0 rather than keeping the earlier value.
            int minigameMasterId = 0;
            if (json["event_master_id"] != null) {
                minigameMasterId = System.Convert.ToInt32 (json["event_master_id"].ToString());
            }
            
            int eventPoint = 0;
            if (json["event_point"] != null) {
                eventPoint = System.Convert.ToInt32 (json["event_point"].ToString());
            }
            
            UserMinigameEventModel model = UserMinigameEventModel.Get(true);
            model.MinigameMasterId = minigameMasterId;
            model.EventPoint = eventPoint;
            model.Save(true);
        }

        public void UpdateModel(JsonData objectData){
            if (objectData == null || objectData.Count == 0) {
                return;
            }

            // Event fields are written before the presents are applied, through the same path as a
            // full load.
            LoadMinigameEventData(objectData);
            if (objectData["user_present"] != null) {
                UserCommonModule module = new UserCommonModule();
                JsonData presentData = objectData["user_present"];
                for (int i = 0; i < presentData.Count; i++) {
                    module.UpdatePresent(presentData[i], true);
                }

                // The user event is pushed once per update, and only when at least one present
                // arrived, not once per present.
                if (presentData.Count > 0) {
                    Game.Current.PushUserEvent(UserEvent.EVENT_TYPE.MINIGAME_EVENT, null, false);
                }
            }
        }
    }
}
