/*
 * Drives the sub menu's quest button: its post box state, letter fill, unread badge and tutorial
 * markers. Init, PlayNotice and UpdateNotReadCount each rebuild these from the quest notification
 * count and the user quests whose IsClear is not 1. The tutorial setters change one marker on the
 * same shared model. UpdateNotReadCount leaves the model untouched while
 * Game.Current.IsQuestNotice is set.
 */
using System.Linq;
using System;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationMenuSubQuestTopModule : global::Jalsato.Ville.Module
    {
        public void Init()
        {
            PresentationMenuSubQuestTopModel tModel = PresentationMenuSubQuestTopModel.Get(true);
            tModel.Mc = "SHOW";
            
            tModel.Post = "EXIST";
            int notificationCount  = new EdenNotificationModule().GetQuestCount();
            // This counts user quests whose IsClear is anything other than 1.
            int completeNotReceiveQuests = UserQuestModel.Find().Where(m => m.IsClear != 1).Count();
            // While a tutorial is running, the letter is EMPTY even when such quests exist.
            if( completeNotReceiveQuests > 0 && !TutorialEngine.GetInstance().IsBusy) {
                tModel.PostLetter = "FILL";
            } else {
                tModel.PostLetter = "EMPTY";
            }
            // NotRead picks the badge size and NotReadDouble holds the raw count; for example, 12
            // gives DOUBLE and 12.
            tModel.NotRead = getNotReadLabel(notificationCount);
            tModel.NotReadDouble = notificationCount;
            
            // フレーム
            if(String.IsNullOrEmpty(tModel.TutorialFrame1)) {
                tModel.TutorialFrame1 = "HIDDEN"; 
            }

            // 吹き出し
            if(String.IsNullOrEmpty(tModel.TutorialArrow1)) {
                tModel.TutorialArrow1 = "HIDDEN";
            }
            
            tModel.Save(true);
        }

        /// <summary>
        /// チュートリアルに合わせて、クエストを閉じるためのボタン
        /// </summary>
        /// <param name="enable">If set to <c>true</c> show.</param>
        public void SetTutorialArrow(bool enable)
        {
            PresentationMenuSubQuestTopModel tModel = PresentationMenuSubQuestTopModel.Get(true);
            tModel.Mc           = "SHOW_STOP";
            tModel.TutorialArrow1 = enable? "BOUND" : "HIDDEN";
            tModel.Save(true);
        }

        /// <summary>
        /// チュートリアルに合わせて、クエストを表示する
        /// </summary>
        /// <param name="enable">If set to <c>true</c> show.</param>
        public void SetTutorialEffect(bool enable)
        {
            PresentationMenuSubQuestTopModel tModel = PresentationMenuSubQuestTopModel.Get(true);
            tModel.Mc           = "SHOW_STOP";
            tModel.TutorialFrame1 = enable? "SHOW" : "HIDDEN";
            tModel.Save(true);
        }
        
        public void PlayNotice() 
        {
            PresentationMenuSubQuestTopModel tModel = PresentationMenuSubQuestTopModel.Get(true);
            tModel.Mc = "SHOW_STOP";

            // PlayNotice sets Post to LETTER and hides the unread badge instead of labelling it.
            // NotReadDouble is left unchanged.
            tModel.Post = "LETTER";
            int notificationCount  = new EdenNotificationModule().GetQuestCount();
            int completeNotReceiveQuests = UserQuestModel.Find().Where(m => m.IsClear != 1).Count();
            // Here the letter fills only when uncleared quests outnumber notifications. For
            // example, 3 uncleared quests with 2 notifications give FILL, while 2 and 2 give
            // EMPTY.
            tModel.PostLetter = completeNotReceiveQuests > notificationCount ? "FILL" : "EMPTY";
            tModel.NotRead = "HIDDEN";
            
            // フレーム
            if (String.IsNullOrEmpty(tModel.TutorialFrame1)) {
                tModel.TutorialFrame1 = "HIDDEN"; 
            }
            
            // 吹き出し
            if (String.IsNullOrEmpty(tModel.TutorialArrow1)) {
                tModel.TutorialArrow1 = "HIDDEN";
            }

            tModel.Save(true);
        }
		
        /// <summary>
        /// 未読数の更新
        /// </summary>
        public void UpdateNotReadCount()
        {
            // 考察演出を優先的に表示するための処理
            if (Game.Current.IsQuestNotice) {
                return;
            }
            
            PresentationMenuSubQuestTopModel tModel = PresentationMenuSubQuestTopModel.Get(true);
            tModel.Mc = "SHOW_STOP";

            // INIT通信発行時に取得する値を利用する
            int notificationCount = new EdenNotificationModule().GetQuestCount();
            // Unlike Init, this fills the letter for any uncleared quest even while a tutorial is
            // running.
            tModel.PostLetter = UserQuestModel.Find().Where(m => m.IsClear != 1).Count() > 0 ? "FILL" : "EMPTY";
            tModel.NotRead = getNotReadLabel(notificationCount);
            tModel.NotReadDouble = notificationCount;

            tModel.Post = "EXIST";
            
            // フレーム
            if (String.IsNullOrEmpty(tModel.TutorialFrame1)) {
                tModel.TutorialFrame1 = "HIDDEN"; 
            }
            
            // 吹き出し
            if(String.IsNullOrEmpty(tModel.TutorialArrow1)) {
                tModel.TutorialArrow1 = "HIDDEN";
            }
            
            tModel.Save(true);
        }
        
        /// <summary>
        /// Maps the count to a badge size: 0 gives HIDDEN, 1 to 9 give SINGLE, 10 to 99 give DOUBLE
        /// and above 99 gives MAX. A negative count falls through to SINGLE.
        /// </summary>
        private string getNotReadLabel(int notificationCount)
        {
            string notReadLabel = String.Empty;

            if (notificationCount == 0) {
                notReadLabel = "HIDDEN";
            } else if (notificationCount > 99) {
                notReadLabel = "MAX";
            } else if (notificationCount >= 10) {
                notReadLabel = "DOUBLE";
            } else {
                notReadLabel = "SINGLE";
            }
            
            return notReadLabel;
        }
    }
}
