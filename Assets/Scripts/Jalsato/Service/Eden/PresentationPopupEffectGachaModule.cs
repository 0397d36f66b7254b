/*
 * Drives the gacha popup effect by writing a label into its model. Init clears the label,
 * StartEffect sets START, and JudgeRarity picks RARE or NORMAL; each change is saved at once.
 */
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// PopupEffectGacha用モジュール
	/// </summary>
	public class PresentationPopupEffectGachaModule : Module
	{
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="obj">null</param>
		public override void Init(object obj)
		{
			var presentationPopupEffect = PresentationPopupEffectGachaModel.Get(true);

			presentationPopupEffect.Effect = string.Empty;

			presentationPopupEffect.Save(true);
		}

        public void StartEffect()
        {
            var presentationPopupEffect = PresentationPopupEffectGachaModel.Get(true);
            presentationPopupEffect.Effect = "START";
            presentationPopupEffect.Save(true);
        }

        public void JudgeRarity(int rarity)
        {
            var presentationPopupEffect = PresentationPopupEffectGachaModel.Get(true);
            // Only rarity 2 counts as rare; any other value, such as 1 or 3, falls to NORMAL.
            if(rarity == 2)
            {
                presentationPopupEffect.Effect = "RARE";
            }
            else
            {
                presentationPopupEffect.Effect = "NORMAL";
            }
            presentationPopupEffect.Save(true);
        }
	}
}
