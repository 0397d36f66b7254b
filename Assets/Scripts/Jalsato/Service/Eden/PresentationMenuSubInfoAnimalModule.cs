/*
 * Fills the animal information panel for one user animal: its master name, growth step name,
 * thumbnail, rarity labels, power and speed, and leader state. The user animal is looked up by
 * instance id. When the animal is missing, the method logs an error and returns before changing or
 * saving the model.
 */
using System;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationMenuSubInfoAnimalModule : global::Jalsato.Ville.Module
    {
        public void Init(long instanceId, bool isAnimation)
        {
            PresentationMenuSubInfoAnimalModel tModel = PresentationMenuSubInfoAnimalModel.Get(true);

            int animalMasterId = 1;
            UserAnimalModel aModel = UserAnimalModel.Get(instanceId, true);
            // The default of 1 never reaches the display, because a null animal returns early.
            if (aModel != null) {
                animalMasterId = aModel.AnimalMasterId;
            }else{
                ErrorEngine.LogError("UserAnimalModel is Null" );
                return;
            }

            // 動物マスタの取得
            MasterAnimalModel ma = MasterAnimalModel.Get(animalMasterId);

            // 表示状態により動きを変える
            if (isAnimation)
            {
                tModel.Mc = "SHOW";
            }
            else
            {
                tModel.Mc = "SHOW_STOP";
            }
            
            // テキストメッセージの表示
            tModel.Window = String.Empty;
            tModel.Title = ma.Name;
            tModel.Growth = aModel.StepName;  // 成長ステップ名称
            // サムネイルの生成
            tModel.Thumbnail = new UIAnimalData(animalMasterId, aModel.Step, false, true, aModel.CharmMasterId);
            // RarityStar and Stamp share one label built from the rarity; for example, rarity 3
            // gives RARITY3.
            tModel.RarityStar = tModel.Stamp = "RARITY" + ma.Rarity;
            tModel.Rarity = ma.Rarity;
            // 能力値
            int power = aModel.CalculatePower();
            int speed = aModel.CalculateSpeed();            
            tModel.Power = power.ToString();
            // Power is stored as a bare number string, while speed becomes a state label; for
            // example, speed 2 gives SPEED2.
            tModel.Speed = "SPEED" + speed;
            // リーダーならON
            EdenUserModel edenUserModel = EdenUserModel.Get(true);
            // The current leader animal shows the leader icon and gets a DISABLED leader button.
            // Any other animal hides the icon and gets ENABLED.
            if (edenUserModel.LeaderAnimalId == aModel.Id) {
                tModel.LeaderIcon = true;
                tModel.LeaderButton = "DISABLED";
            } else {
                tModel.LeaderIcon = false;
                tModel.LeaderButton = "ENABLED"; 
            }
            
            tModel.Save(true);
        }
    }
}
