/*
 * Runs the birth popup for a newly born animal given by its master id. Init fills the name and the
 * rarity-based box labels, saves the model, and then plays a rare or normal birth sound. Close
 * only switches Effect to CLOSE. JudgeRarity replaces Effect with NORMAL or RARE using the same
 * rarity check.
 */
using System;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationPopupEffectBirthModule : global::Jalsato.Ville.Module
    {
        public void Init(int animalMasterId)
        {
            MasterAnimalModel mam = MasterAnimalModel.Get(animalMasterId);
            
            PresentationPopupEffectBirthModel tModel = PresentationPopupEffectBirthModel.Get(true);
            tModel.Effect = "SHOW";
            tModel.RarityStar   = String.Empty;
            tModel.GetSuccessRareNameText= tModel.GetSuccessNameText = mam.Name;
            // The lid and body share one rarity label; for example, rarity 4 gives RARITY4. Both
            // name texts receive the same master name.
            tModel.BoxLid       = tModel.BoxBody    = "RARITY" + mam.Rarity;
            tModel.Save(true);
            //レアリティに応じた効果音
            if(mam.IsRare()){
                SoundEngine.GetInstance().PlaySE("Code.RareAnimalBirth");
            } else {
                SoundEngine.GetInstance().PlaySE("Code.NormalAnimalBirth");
            }
        }
        
        /// <summary>
        /// 誕生演出を閉じるボタン
        /// </summary>
        public void Close()
        {
            PresentationPopupEffectBirthModel tModel = PresentationPopupEffectBirthModel.Get(true);
            tModel.Effect = "CLOSE";
            tModel.Save(true);
        }
        
        /// <summary>
        /// チュートリアルの為の変更
        /// </summary>
        /// <param name="animalMasterId">Animal master index.</param>
        public void JudgeRarity(int animalMasterId)
        {
            MasterAnimalModel mam = MasterAnimalModel.Get(animalMasterId);
            
            PresentationPopupEffectBirthModel tModel = PresentationPopupEffectBirthModel.Get(true);
            // Effect defaults to NORMAL and becomes RARE only for a rare master. This overwrites
            // the SHOW value set by Init.
            tModel.Effect = "NORMAL";
            if(mam.IsRare()){
                tModel.Effect = "RARE";
            }
            tModel.Save(true);
        }
    }
}
