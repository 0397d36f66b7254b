/*
 * Plays the island move effect. UpdateView drives a single effect frame from the Effect key of
 * PresentationPopupEffectIslandTransitionModel, and OnPostLoad passes the load data to the
 * matching presentation module after the base handling.
 */
using UnityEngine;

using Jalsato.Ville;
using Jalsato.Service.Eden;
using static Jalsato.Service.Eden.Gacha;

/// <summary>
/// 島移動演出画面LWF
/// </summary>
public class LwfPopupEffectIslandTransition : LwfIntegration
{
	/// <summary>
	/// 表示物更新
	/// </summary>
	public override void UpdateView()
	{
		base.UpdateView();

		SetTextMovieData<PresentationPopupEffectIslandTransitionModel> setTextMovieData = new SetTextMovieData<PresentationPopupEffectIslandTransitionModel>(this, PresentationPopupEffectIslandTransitionModel.Get);
		setTextMovieData.SetFrame( "PopupEffectIslandTransition_Effect_Frame", "Effect" ); // 演出のフレーム移動
	}

	/// <summary>
	/// 使用しているModelの取得
	/// </summary>
	/// <returns>表示データModel</returns>
	public override System.Type[] GetUsePresentationModels()
	{
		return new System.Type[]
		{
			typeof(PresentationPopupEffectIslandTransitionModel)
		};
	}
	
	/// <summary>
	/// LWF読み込み後の処理
	/// </summary>
	/// <param name='obj'>objのデータ</param>
	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);

        // Uses the same obj that OnPostLoad received.
        new PresentationPopupEffectIslandTransitionModule().Init(obj);
	}
}
