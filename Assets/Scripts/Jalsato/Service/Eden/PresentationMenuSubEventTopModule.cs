/*
 * Prepares the sub menu's event button from the current user minigame event and its master record.
 * The model starts at HIDE_STOP. When the master record exists and no tutorial is running, the
 * button gets a banner and either a points text or the closed text. It is shown without animation
 * only inside the open window.
 */
using System;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationMenuSubEventTopModule : global::Jalsato.Ville.Module
    {
        /// <summary>
        /// 飼育メニューの右下イベントボタンの演出の初期化
        /// </summary>
        public void Init(object obj)
        {
            PresentationMenuSubEventTopModel tModel = PresentationMenuSubEventTopModel.Get(true);
            tModel.Mc = "HIDE_STOP";

            // 処理対象のイベントを取得
            UserMinigameEventModel eventModel = UserMinigameEventModel.Get(true);
            var masterMinigameModel = MasterMinigameEventModel.Get(eventModel.MinigameMasterId);
            // If the master record is missing or a tutorial is running, Mc stays at HIDE_STOP and
            // Banner and Point keep whatever values they had before.
            if (masterMinigameModel != null && !TutorialEngine.GetInstance().IsBusy) {
                // イベントのバナー画像を指定する
                tModel.Banner = new UIEdenBannerData("minigame/event/icon/banner_minigame_event_icon", masterMinigameModel.Id);
                
                // 開催時間なら表示アニメ付きで表示
                
                System.DateTime systemCurrentTime = new TimeModule().GetCurrentTime();
                
                // イベント開催期間は終了していたら「閉鎖中の文言」を表示させる
                if (masterMinigameModel.ClosedTime < systemCurrentTime) {
                    tModel.Point = MasterTextModel.GetMessage("ButtonEvent_Closed_Text"); // 「閉鎖中」
                } else {
                    tModel.Point = eventModel.EventPoint + "pt";
                }
                
                // Both bounds are strict, so at exactly OpenedTime or HiddenTime the button stays
                // hidden. The closed label and visibility are decided separately, so between
                // ClosedTime and HiddenTime the button is shown with the closed text.
                if (masterMinigameModel.OpenedTime < systemCurrentTime &&
                    systemCurrentTime < masterMinigameModel.HiddenTime) {
                        tModel.Mc = "SHOW_STOP";
                }
            }
            
            tModel.Save(true);
        }       
    }
}
