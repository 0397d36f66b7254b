/*
 * Fills the plant information panel for one user plant and keeps its timer fields current. Init
 * sets the show state and refreshes the time fields through updateByTime. It then sets the title,
 * thumbnail, animal icon, ribbon and default tutorial markers. UpdateTimer repeats only
 * updateByTime. SetTutorialArrow and SetTutorialFrame let a tutorial switch those markers on the
 * shared model, and Init keeps any values they have already set.
 */
using System.Linq;
using System;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationMenuSubInfoPlantModule : global::Jalsato.Ville.Module
    {
        public void Init(long instanceId, bool isAnimation = true)
        {
            PlantConfirmModule plantConfirmModule = new PlantConfirmModule();
            UserPlantModel tUserPlantModel       = UserPlantModel.Get(instanceId, true);

            PresentationMenuSubInfoPlantModel tModel = PresentationMenuSubInfoPlantModel.Get(true);

            // 表示状態により動きを変える
            if (isAnimation)
            {
                tModel.Mc = "SHOW";
            }
            else
            {
                tModel.Mc = "SHOW_STOP";
            }
            
            // 時間を更新.
            updateByTime(instanceId, tModel);
            
            // テキストメッセージの表示
            tModel.Window = String.Empty;
            tModel.Title = plantConfirmModule.GetPlantName(instanceId);
            tModel.Thumbnail = new UIPlantData(tUserPlantModel.PlantMasterId);
            
            // ペンギン情報
            if (MasterPlantGimmickModel.Find().Where(lm => lm.PlantMasterId == tUserPlantModel.PlantMasterId).Count() > 0) {
                tModel.AnimalIcon = "SHOW";
            } else {
                tModel.AnimalIcon = "HIDE";
            }
            
            // 吹き出し
            tModel.TutorialArrow1 = String.IsNullOrEmpty(tModel.TutorialArrow1)? "HIDDEN" : tModel.TutorialArrow1;

            // フレーム
            tModel.TutorialFrame1 = String.IsNullOrEmpty(tModel.TutorialFrame1)? "HIDDEN" : tModel.TutorialFrame1;

            // リボン
            if (plantConfirmModule.GetBorderCount(instanceId) <= plantConfirmModule.GetTotalCount(instanceId)) {
                tModel.Stamp = "MASTER";
            } else {
                tModel.Stamp = "NORMAL";
            }
            
            tModel.Save(true);
        }

        /// <summary>
        /// プレゼンテーションを更新する際に呼ばれる。
        /// </summary>
        /// <param name="instanceId">Instance ID of plant data.</param>
        public void UpdateTimer(long instanceId)
        {
            PresentationMenuSubInfoPlantModel tModel = PresentationMenuSubInfoPlantModel.Get(true);

            updateByTime(instanceId, tModel);

            // Only the time and berry fields change here; all other fields keep their Init values.
            tModel.Save(false);
        }

        /// <summary>
        /// 魔法いちごの使用やタイマーの更新による変動をModelに反映する.
        /// </summary>
        /// <param name="instanceId">Instance ID of plant data.</param>
        /// <param name="tModel">A model of Presentation.</param>
        private void updateByTime(long instanceId, PresentationMenuSubInfoPlantModel tModel)
        {
            // A fresh PlantConfirmModule supplies both the max check and the remaining time for
            // this instance.
            PlantConfirmModule plantConfirmModule = new PlantConfirmModule();
            
            // 魔法いちごボタン
            if (plantConfirmModule.IsPlantMax(instanceId)) {
                tModel.MagicberryButton = "DISABLED";
            } else {
                tModel.MagicberryButton = "ENABLED";
            }

            // 残り時間
            int prefectTime = plantConfirmModule.GetRestTime(instanceId);

            // This uses the same hour, minute and second split as elsewhere; for example, 59
            // seconds gives 00 00 59.
            tModel.TimeHour = new DigitNum(prefectTime / 3600, 2, DigitNum.BlankDigitType.Zero, DigitNum.AlignType.RIGHT);
            tModel.TimeMinute = new DigitNum(prefectTime % 3600 / 60, 2, DigitNum.BlankDigitType.Zero, DigitNum.AlignType.RIGHT);
            tModel.TimeSecond = new DigitNum(prefectTime % 60, 2, DigitNum.BlankDigitType.Zero, DigitNum.AlignType.RIGHT);

            // The berry count comes from PlantModule, while the max check and the remaining time
            // come from PlantConfirmModule.
            tModel.Magicberry = new PlantModule().GetMagicberryNumForGrowth(instanceId);

            // 植物詳細を表示して、時間が進んだならスキップを投げる
            if(TutorialEngine.GetInstance().IsBusy){
                TutorialEngine.GetInstance().ShouldSkip(TutorialEvent.MenuSubInfoPlant_UpdateByTime, tModel);
            }
        }
        
        /// <summary>
        /// チュートリアルに合わせて、植物詳細画面の吹き出しを切り替える
        /// </summary>
        /// <param name="show">If set to <c>true</c> show.</param>
        public void SetTutorialArrow(bool show)
        {
            PresentationMenuSubInfoPlantModel tModel = PresentationMenuSubInfoPlantModel.Get(true);
            // Mc is also forced to SHOW_STOP, the same value Init uses when isAnimation is false.
            tModel.TutorialArrow1 = show ? "BOUND" : "HIDDEN";
            tModel.Mc = "SHOW_STOP";
            tModel.Save(true);
        }

        /// <summary>
        /// チュートリアルに合わせて、植物詳細画面のフレームを切り替える
        /// </summary>
        /// <param name="show">If set to <c>true</c> show.</param>
        public void SetTutorialFrame(bool show)
        {
            PresentationMenuSubInfoPlantModel tModel = PresentationMenuSubInfoPlantModel.Get(true);
            // The frame uses SHOW where the arrow uses BOUND; both use HIDDEN when switched off.
            tModel.TutorialFrame1 = show ? "SHOW" : "HIDDEN";
            tModel.Mc = "SHOW_STOP";
            tModel.Save(true);
        }
    } 
}
