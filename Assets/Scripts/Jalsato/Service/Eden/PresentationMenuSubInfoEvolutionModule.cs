/*
 * Fills the information panel for an evolution breeding entry, identified by its breeding instance
 * id. Init sets the show state, the time-dependent fields through updateByTime, and the static
 * name, rarity, thumbnail and collection lock. UpdateTimer re-runs only updateByTime on the same
 * shared model. The breeding master record maps the entry to the animal that will be born.
 */
using System.Linq;
using System;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationMenuSubInfoEvolutionModule : global::Jalsato.Ville.Module
    {
        /// <summary>
        ///  進化ペンギンの誕生を進化ペンギンのタブで行った際の演出（インフォメーション）
        /// </summary>
        public void Init(long instanceId, bool isAnimation = true)
        {
            PresentationMenuSubInfoEvolutionModel tModel = PresentationMenuSubInfoEvolutionModel.Get(true);

            // 表示状態により動きを変える
            UserBreedingModel breedingModel = UserBreedingModel.Get(instanceId, true);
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
            // The breeding master's BreedAnimalId decides which animal is shown, so the name,
            // rarity and thumbnail describe the animal to be born rather than the breeding entry.
            int animalMasterId = MasterAnimalBreedingModel.Get(breedingModel.BreedingMasterId).BreedAnimalId;
            var tMasterAnimal = MasterAnimalModel.Get(animalMasterId);//ペンギンマスタID
            tModel.Title = tMasterAnimal.Name; // ペンギン名
            tModel.Rarity = tMasterAnimal.Rarity; // レアリティ
            tModel.Stamp = "SHOW";
            // サムネイルの生成
            tModel.Thumbnail = new UIAnimalData(animalMasterId,1,false,true,0);
            // 成長ステップ名称
            tModel.Growth = MasterTextModel.GetMessage("MenuSubInfoEvolution_Growth");
            
            // このプレゼンテーションでは図鑑にページが無い場合のみ「NEWLOCK」を表示する。
            bool tLocked = true;
            // Locked stays true unless at least one collection entry has the same animal master
            // id.
            if (UserAnimalCollectionModel.Find().Where(m => m.AnimalMasterId == animalMasterId).Any())
            {
                tLocked = false;
            }
            
            // 図鑑にページが無い場合、NEWの吹き出しは表示されない。
            tModel.Locked = tLocked;

            tModel.Save(true);
        }

        /// <summary>
        ///  進化ペンギンの誕生をタイマーで更新する際の処理.
        /// </summary>
        /// <param name='instanceId'>
        /// Instance ID of breeding data.
        /// </param>
        public void UpdateTimer(long instanceId)
        {
			PresentationMenuSubInfoEvolutionModel tModel = PresentationMenuSubInfoEvolutionModel.Get(true);

            updateByTime(instanceId, tModel);

            // Only the time fields and berry values change here. All other fields keep the values
            // Init wrote into the shared model.
            tModel.Save(false);
        }

        /// <summary>
        /// 魔法いちごの使用やタイマーの更新による変動をModelに反映する.
        /// </summary>
        /// <param name="instanceId">
        /// Instance ID of breeding data.
        /// </param>
        /// <param name="tModel">
        /// A model of Presentation.
        /// </param>
        private void updateByTime(long instanceId, PresentationMenuSubInfoEvolutionModel tModel)
        {
            // If the breeding record is missing, the method returns without touching the model,
            // and the caller still saves the previous values.
            UserBreedingModel breedingModel = UserBreedingModel.Get(instanceId, false);
            if (breedingModel == null)
            {
                return;
            }
            // 魔法いちごボタン
            if (breedingModel.Step != 2)
            {
                tModel.MagicberryButton = "ENABLED";
            }
            else
            {
                tModel.MagicberryButton = "DISABLED";
            }

            AnimalBreedingModule animalBreedingModule = new AnimalBreedingModule();

            // 残り時間
            int smallEggRequiredTime = animalBreedingModule.GetRestTime(breedingModel.Ptime, breedingModel.Reduction, MasterAnimalBreedingModel.Get(breedingModel.BreedingMasterId).BreedTime);

            // The seconds are split into zero-padded two-digit fields. For example, 3725 gives
            // 3725/3600 = 1 hour, 3725%3600 = 125 and 125/60 = 2 minutes, and 3725%60 = 5 seconds,
            // shown as 01 02 05.
            tModel.TimeHour = new DigitNum(smallEggRequiredTime / 3600, 2, DigitNum.BlankDigitType.Zero, DigitNum.AlignType.RIGHT);
            tModel.TimeMinute = new DigitNum(smallEggRequiredTime % 3600 / 60, 2, DigitNum.BlankDigitType.Zero, DigitNum.AlignType.RIGHT);
            tModel.TimeSecond = new DigitNum(smallEggRequiredTime % 60, 2, DigitNum.BlankDigitType.Zero, DigitNum.AlignType.RIGHT);

            // The berry cost is looked up by instance id through the breeding module, separately
            // from the remaining time computed above.
            tModel.Magicberry = animalBreedingModule.GetRequiredGemToBorn(instanceId);
        }        
    }
}
