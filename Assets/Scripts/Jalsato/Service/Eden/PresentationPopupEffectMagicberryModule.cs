/*
 * Init picks one of five berry colors at random and writes it to both berry fields of the popup
 * model before saving.
 */
using System;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class PresentationPopupEffectMagicberryModule : Module
	{
		public static readonly int MAX_MAGIC_BERRY_COLOR = 5;

		public override void Init(object obj)
		{
			var presentationPopupEffect = PresentationPopupEffectMagicberryModel.Get(true);

			// マジックベリーをランダムにセットする
			var random = new System.Random();
			// Next(5) returns 0 to 4, so labels run from COLOR1 to COLOR5.
			var magicberryNum = random.Next(MAX_MAGIC_BERRY_COLOR);
			presentationPopupEffect.Magicberry = presentationPopupEffect.MagicberryWhite = "COLOR" + (magicberryNum + 1);

			presentationPopupEffect.Save(true);
		}
	}
}
