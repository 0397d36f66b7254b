/*
 * Init expects obj to be a boxed int gem count. It fills the gem popup model with a random berry
 * color and that count, then saves it.
 */
using System;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class PresentationPopupEffectGemModule : Module
	{
		private readonly int MAX_MAGIC_BERRY_COLOR = 5;

		public override void Init(object obj)
		{
			int beforeGem = (int)obj;

			// マジックベリーをランダムにセットする
			var random = new System.Random();
			// Next(5) returns 0 to 4, so the color label runs from COLOR1 to COLOR5.
			var magicberryNum = random.Next(MAX_MAGIC_BERRY_COLOR);

			var presentationPopupEffect = PresentationPopupEffectGemModel.Get(true);
			presentationPopupEffect.Magicberry = presentationPopupEffect.MagicberryWhite = "COLOR" + (magicberryNum + 1);
			// The label is D plus the digit count of the value; 250 gives D3.
			presentationPopupEffect.GemCount = "D" + beforeGem.ToString().Length;
			presentationPopupEffect.Gem = new DigitNum(beforeGem, 4, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
			presentationPopupEffect.Save(true);
		}
	}
}
