/*
 * Loads the current minigame session and the player's heart stock from server JSON into local
 * models. LoadMinigameData fills the single MinigameModel and keeps only non-item rewards in
 * AcquireIncentive. It writes MinigameHelperModel only when a helper is attached.
 * LoadMinigameHeartData stores the heart count and remaining time together with the time they were
 * received.
 */
using System.Collections.Generic;

using Jalsato.Ville.LitJson;
using Jalsato.Ville.LitJson.Extension;
namespace Jalsato.Service.Eden
{
    public class MinigameModule
    {
        public MinigameModule()
        {
        }

        public void LoadMinigameData(JsonData minigame){
            if (minigame == null || minigame.Count == 0) {
                return;
            }

            // is_clear is optional: absent means not cleared, and any non-zero value becomes true.
            int isClear = 0;
            if (minigame["is_clear"] != null) {
                isClear = System.Convert.ToInt32 (minigame["is_clear"].ToString());
            }

            // grade falls back to 4 when the server omits it.
            int grade = 4;
            if (minigame["grade"] != null) {
                grade = System.Convert.ToInt32(minigame["grade"].ToString());
            }

            MinigameModel minigameModel = MinigameModel.Get(true);
            // These fields are read without checks, so the response must contain all of them.
            minigameModel.MinigameInstanceId = minigame["minigame_instance_id"].ToString();
            minigameModel.MinigameMasterId = System.Convert.ToInt32(minigame["minigame_master_id"].ToString());
            minigameModel.TimeLeft = System.Convert.ToInt32(minigame["time_left"].ToString());
            minigameModel.Score = System.Convert.ToInt32(minigame["score"].ToString());
            minigameModel.ContinueCount = System.Convert.ToInt32(minigame["continue_count"].ToString());
            minigameModel.State = System.Convert.ToInt32(minigame["state"].ToString());
            minigameModel.Grade = grade;
            minigameModel.IsClear = (isClear != 0) ? true : false;
            // A new list on each load drops the previous session's rewards, even when
            // acquire_incentive is absent or empty.
            minigameModel.AcquireIncentive = new List<int>();

            if ((minigame["acquire_incentive"] != null) &&
                (minigame["acquire_incentive"].Count > 0)) {
                foreach (JsonData incentive in minigame["acquire_incentive"]) {
                    // Each entry is a reward master id, and its master row decides whether it is
                    // shown.
                    MasterMinigameIncentiveModel incentiveItemModel =
                        MasterMinigameIncentiveModel.Get(
                            System.Convert.ToInt32(incentive.ToString()));
                    if (incentiveItemModel.ConditionType == 1) {
                        // "1:item", we do not show item
                        continue;
                    }
                    minigameModel.AcquireIncentive.Add(incentiveItemModel.Id);
                }
            }
            minigameModel.Save (false);

            // Without help_info the helper record is not written, so it keeps whatever an earlier
            // load stored.
            if (minigame["help_info"] != null && minigame["help_info"].Count > 0) {
                JsonData helpInfo = minigame["help_info"];
                MinigameHelperModel minigameHelperModel = MinigameHelperModel.Get(true);
                minigameHelperModel.UserId = System.Convert.ToInt64(helpInfo["user_id"].ToString());
                minigameHelperModel.Level  = System.Convert.ToInt32(helpInfo["level"].ToString());
                minigameHelperModel.Nickname = helpInfo["nickname"].ToString();
                minigameHelperModel.AnimalMasterId = System.Convert.ToInt32(helpInfo["animal_master_id"].ToString());
                minigameHelperModel.Step = System.Convert.ToInt32(helpInfo["step"].ToString());
                if (helpInfo["charm_master_id"] == null) {
                    minigameHelperModel.AnimalCharmMasterId = 0;
                } else {
                    minigameHelperModel.AnimalCharmMasterId = System.Convert.ToInt32(helpInfo["charm_master_id"].ToString());
                }
                // An absent can_follow leaves CanFollow at its stored value; when present,
                // non-zero means true.
                if (helpInfo["can_follow"] != null) {
                    minigameHelperModel.CanFollow = ((System.Convert.ToInt32(helpInfo["can_follow"].ToString()) != 0) ? true : false);
                }
                minigameHelperModel.Save (false);
            }
        }

        public void LoadMinigameHeartData(JsonData heartData) {
            if (heartData == null || heartData.Count == 0) {
                return;
            }
            
            // count and remains_time are read without checks; a null or empty object returns
            // before this point.
            int count = System.Convert.ToInt32(heartData["count"].ToString());
            int remainsTime = System.Convert.ToInt32(heartData["remains_time"].ToString());

            
            UserStatusModel userStatusModel = UserStatusModel.Get(true);
            userStatusModel.HeartCount = count;
            userStatusModel.HeartRemainstime = remainsTime;
            // Records when count and remains_time were received, in the same save as those values.
            userStatusModel.HeartCheckDateTime = new TimeModule().GetCurrentTime();
            userStatusModel.Save (false);
        }
    }
}
