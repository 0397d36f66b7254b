/*
 * Applies the notification block of an API response to local notification models, and answers menu
 * and inventory badge queries from those models. Set reads up to seven optional sections. Quest,
 * plant collection, animal collection, follower, minigame and island each save one model per
 * listed entry, and reboot may restart the game. GetQuestCount and AnyNewMinigame later read the
 * quest and minigame models that Set saved and check them against user and master data, so their
 * answers reflect only what Set has stored so far.
 */
using System;
using System.Linq;

namespace Jalsato.Service.Eden
{
public class EdenNotificationModule : Jalsato.Ville.Module
{
    public EdenNotificationModule() : base()
    {
    }

    // API response
    public void Set(Jalsato.Ville.LitJson.JsonData notification)
    {
        // A null or empty notification leaves every model untouched and also skips the reboot
        // check.
        if (notification == null || notification.Count == 0) {
            return;
        }

        // quest
        if (notification["quest"] != null &&
            !TutorialEngine.GetInstance().ShouldSkip(TutorialEvent.QuestNotification)) {
            // Quest entries are recorded only when the tutorial does not ask to skip quest
            // notifications. Every id in the section gets the same last_update string.
            Jalsato.Ville.LitJson.JsonData json = notification["quest"];
            Jalsato.Ville.LitJson.JsonData targetIdArray = json["target_ids"];
            string lastUpdate = json["last_update"].ToString();
            for (int i = 0; i < targetIdArray.Count; i++) {
                // Each id is converted through its string form, so a non-numeric id throws
                // FormatException and stops the rest of Set, while sections handled earlier stay
                // saved.
                int targetId = Convert.ToInt32(targetIdArray[i].ToString());
                NotificationQuestModel model = NotificationQuestModel.Get(targetId, true);
                model.TargetId = targetId;
                model.LastUpdate = lastUpdate;
                model.Save(false);
            }
        }

        // plant_collection
        if (notification["plant_collection"] != null) {
            Jalsato.Ville.LitJson.JsonData json = notification["plant_collection"];
            Jalsato.Ville.LitJson.JsonData targetIdArray = json["target_ids"];
            string lastUpdate = json["last_update"].ToString();
            for (int i = 0; i < targetIdArray.Count; i++) {
                int targetId = Convert.ToInt32(targetIdArray[i].ToString());
                NotificationPlantCollectionModel model = NotificationPlantCollectionModel.Get(targetId, true);
                model.TargetId = targetId;
                model.LastUpdate = lastUpdate;
                model.Save(false);
            }
        }

        // animal_collection
        if (notification["animal_collection"] != null) {
            Jalsato.Ville.LitJson.JsonData json = notification["animal_collection"];
            // Unlike the other sections, animal collection entries are objects under data. Each
            // model is looked up by its master_id and step pair rather than by a single id.
            Jalsato.Ville.LitJson.JsonData targetIdArray = json["data"];
            string lastUpdate = json["last_update"].ToString();
            for (int i = 0; i < targetIdArray.Count; i++) {
                int masterId = System.Convert.ToInt32(targetIdArray[i]["master_id"].ToString());
                int step = System.Convert.ToInt32(targetIdArray[i]["step"].ToString());
                NotificationAnimalCollectionModel model = NotificationAnimalCollectionModel.Get(masterId, step, true);
                model.MasterId = masterId;
                model.Step = step;
                model.LastUpdate = lastUpdate;
                model.Save(false);
            }
        }

        // follower
        if (notification["follower"] != null) {
            Jalsato.Ville.LitJson.JsonData json = notification["follower"];
            // Follower ids are user ids parsed as 64-bit values, and this section carries no
            // last_update.
            Jalsato.Ville.LitJson.JsonData targetIdArray = json["target_ids"];
            for (int i = 0; i < targetIdArray.Count; i++) {
                long userId = Convert.ToInt64(targetIdArray[i].ToString());
                NotificationFollowerModel model = NotificationFollowerModel.Get(userId, true);
                model.UserId = userId;
                model.Save(false);
            }
        }

        // minigame
        if (notification["minigame"] != null) {
            // Like follower, the minigame and island sections store only the id, with no
            // last_update.
            Jalsato.Ville.LitJson.JsonData json = notification["minigame"];
            Jalsato.Ville.LitJson.JsonData targetIdArray = json["target_ids"];
            for (int i = 0; i < targetIdArray.Count; i++) {
                int targetId = Convert.ToInt32(targetIdArray[i].ToString());
                NotificationMinigameModel model = NotificationMinigameModel.Get(targetId, true);
                model.TargetId = targetId;
                model.Save(false);
            }
        }

        // island
        if (notification["island"] != null) {
            Jalsato.Ville.LitJson.JsonData json = notification["island"];
            Jalsato.Ville.LitJson.JsonData targetIdArray = json["target_ids"];
            for (int i = 0; i < targetIdArray.Count; i++) {
                int targetId = Convert.ToInt32(targetIdArray[i].ToString());
                NotificationIslandModel model = NotificationIslandModel.Get(targetId, true);
                model.TargetId = targetId;
                model.Save(false);
            }
        }

        // reboot
        if (notification["reboot"] != null) {
            Jalsato.Ville.LitJson.JsonData json = notification["reboot"];
            // Only a count of exactly 1 triggers the server-requested restart; 0, 2 or any other
            // value is ignored. This section is handled last, so every section above is saved
            // before a restart.
            int count = Convert.ToInt32(json["count"].ToString());
            if (count == 1) {
                AnimalMain.Instance.RestartForServerRequest();
            }
        }
    }

    // menu
    public int GetQuestCount()
    {
        // Counts notified quests that are still open. Ids with no user quest record are skipped,
        // and a quest counts unless IsClear equals 1. For example, three notified ids, one with no
        // record and one cleared, give 1.
        int count = 0;
        foreach (int targetId in NotificationQuestModel.GetAllTargetId()) {
            UserQuestModel userQuestModel = UserQuestModel.Get(targetId, false);
            if (userQuestModel == null) {
                continue;
            }
            if (userQuestModel.IsClear != 1) {
                count++;
            }
        }
        return count;
    }

    // inventory
    public bool AnyNewMinigame()
    {
        // Returns true at the first notified minigame that is currently reachable. Ids missing
        // from master data are skipped, and false means no entry qualified.
        foreach (int targetId in NotificationMinigameModel.GetAllTargetId()) {
            MasterMinigameModel masterMinigameModel = MasterMinigameModel.Get(targetId);
            if (masterMinigameModel == null) {
                continue;
            }
            // Type 4 minigames are reached through an event, so the event whose Id equals TypeAttr
            // must exist and be open. Any other type qualifies only when it belongs to the
            // player's active island.
            if (masterMinigameModel.Type == 4) {
                var masterMinigameEventModel = MasterMinigameEventModel.Find().Where(m => m.Id == masterMinigameModel.TypeAttr).FirstOrDefault();
                if (masterMinigameEventModel != null && masterMinigameEventModel.IsOpen()) {
                    return true;
                }
            } else {
                if (masterMinigameModel.IslandMasterId == EdenUserModel.Get(true).ActiveIslandId) {
                    return true;
                }
            }
        }
        return false;
    }
}

}
