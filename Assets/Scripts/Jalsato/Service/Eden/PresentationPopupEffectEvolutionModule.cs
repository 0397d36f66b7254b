/*
 * Fills and saves the evolution popup effect model. Init seeds it from the first breeding entry's
 * master data and the user's gem total. SetEffect and PlayRetry then change the effect label on
 * the same model. Each method fetches the model with Get(true) and ends with Save(true).
 */
using System;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
  public class PresentationPopupEffectEvolutionModule : Module
  {
    public static readonly int MAX_MAGIC_BERRY_COLOR = 5;
    override public void Init(object obj)
    {
      var presentationPopupEffect = PresentationPopupEffectEvolutionModel.Get(true);

      var animalBreedingList = AnimalBreedingModel.Get(true);
      // Only the first breeding id is read, so BreedingMasterIds must hold at least one entry
      // before Init runs.
      var masterBreedingId = animalBreedingList.BreedingMasterIds[0];
      var masterBreedingDate = MasterAnimalBreedingModel.Get(masterBreedingId);
      // Init always starts both berry fields at COLOR1; only PlayRetry picks a random color.
      presentationPopupEffect.Magicberry = presentationPopupEffect.MagicberryWhite = "COLOR1";

      presentationPopupEffect.MagicberrySpend = masterBreedingDate.BreedGem;
      presentationPopupEffect.MagicberryStock = UserStatusModel.Get(true).Gem;

      presentationPopupEffect.Effect = "INIT";
      presentationPopupEffect.Save(true);
    }

    public void SetEffect(string label)
    {
      var presentationPopupEffect = PresentationPopupEffectEvolutionModel.Get(true);
      presentationPopupEffect.Effect = label;
      presentationPopupEffect.Save(true);
    }

    public void PlayRetry(string label)
    {
      var presentationPopupEffect = PresentationPopupEffectEvolutionModel.Get(true);
      presentationPopupEffect.Effect = label;

      var random = new System.Random(); 
      // Next(5) returns 0 to 4, so the label runs from COLOR1 to COLOR5; a roll of 2 gives COLOR3.
      var magicberryNum = random.Next(MAX_MAGIC_BERRY_COLOR);
      presentationPopupEffect.Magicberry = presentationPopupEffect.MagicberryWhite = "COLOR" + (magicberryNum + 1);
      presentationPopupEffect.MagicberryStock = UserStatusModel.Get(true).Gem;

      presentationPopupEffect.Save(true);
    }
  }
}
