/*
 * Lists up to three animals tied to one plant master id on the gimmick plant info panel. Init
 * reads the id from obj, puts the number of matching plant-gimmick master rows into AnimalInfo,
 * and copies the name and rarity of the first three matches into numbered slots.
 */
using System;
using System.Linq;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationMenuSubInfoGimmickPlantModule : global::Jalsato.Ville.Module
    {
        public void Init(object obj)
        {
			if (obj == null) {
				ErrorEngine.LogError ("dont set plantMaseterId");
			}
			int plantMasterId = (int)obj;
			
			PresentationMenuSubInfoGimmickPlantModel tModel = PresentationMenuSubInfoGimmickPlantModel.Get(true);
			
			// テキストメッセージの表示
			tModel.Caption = MasterTextModel.GetMessage("MenuSubInfoGimmickPlant_Caption");
			
			// ペンギン情報
			var tList = MasterPlantGimmickModel.Find().Where(lm => lm.PlantMasterId == plantMasterId).ToArray();
			
			// アニマルカウント
			tModel.AnimalInfo = "ANIMALS" + tList.Count();

			// アニマルの名前をセットする
			int counter = 0;
			foreach(var item in tList){
				var tmpModel = MasterAnimalModel.Get(item.AnimalMasterId);
				// Rows after the third are still looked up but not stored. Slots beyond the match
				// count are not cleared, so they keep any earlier values.
				if(counter == 0){
					tModel.AnimalName1 = tmpModel.Name;
					tModel.Rarity1 = tmpModel.Rarity;
				}else if(counter == 1){
					tModel.AnimalName2 = tmpModel.Name;
					tModel.Rarity2 = tmpModel.Rarity;
				}else if(counter == 2){
					tModel.AnimalName3 = tmpModel.Name;
					tModel.Rarity3 = tmpModel.Rarity;
				}
				counter++;
			}
			
            tModel.Save(true);
        }
    }
}
