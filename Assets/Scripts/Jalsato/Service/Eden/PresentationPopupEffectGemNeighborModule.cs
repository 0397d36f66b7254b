/*
 * Copies the berry color and gem amount that NeighborMapTap holds in static fields into the
 * neighbor gem popup model, so those fields must be set before Init runs.
 */
using Jalsato.Ville;
using UnityEngine;
using Jalsato.CarrotServer.Api.Dto;

namespace Jalsato.Service.Eden
{
	public class PresentationPopupEffectGemNeighborModule : Module
	{
        private const int GEM_NEIGHBOR_EFFECT_MAX_NUMBER_DIGITS = 4;

		public override void Init(object obj)
		{

            PresentationPopupEffectGemNeighborModel model = PresentationPopupEffectGemNeighborModel.Get(true);
            model.Magicberry = model.MagicberryWhite = NeighborMapTap.currentGemNeighborColor;
            int gemsToAdd = NeighborMapTap.currentGemsToAdd;
            // The label is D plus the digit count of the amount; 7 gems give D1 and 120 give D3.
            model.GemCount = "D" + gemsToAdd.ToString().Length;
            model.Gem = new DigitNum(gemsToAdd, GEM_NEIGHBOR_EFFECT_MAX_NUMBER_DIGITS, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
            
            model.Save(true);
		}
		
	}
}
