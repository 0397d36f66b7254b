/*
 * Sets the island transition popup's effect label. Init takes the label from an optional
 * Hashtable, and FinishCloudsEffect switches it to IN.
 */
using System.Collections;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// PopupEffectIslandTransition用モジュール
	/// </summary>
	public class PresentationPopupEffectIslandTransitionModule : Module
	{
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="obj">Hashtable</param>
		public override void Init(object obj)
		{
			var model = PresentationPopupEffectIslandTransitionModel.Get(true);

			if (obj == null)
			{
				model.Effect = string.Empty;
			}
			else
			{
				Hashtable table = (Hashtable)obj;
				// A Hashtable without a label key yields null here, so Effect becomes null rather
				// than empty; a non-string value makes the cast throw.
				string label = (string)table["label"];
				model.Effect = label;
			}
            
			model.Save(true);
		}

		/// <summary>
		/// 雲の演出のフェードインが終わった時に呼ばれる
		/// </summary>
		public void FinishCloudsEffect()
		{
			var model = PresentationPopupEffectIslandTransitionModel.Get(true);

			model.Effect = "IN";

			model.Save(true);
		}
	}
}
