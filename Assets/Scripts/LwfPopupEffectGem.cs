/*
 * Plays the gem purchase effect. UpdateView ties the counting frame, the final gem digit display
 * and two Magicberry effect frames to keys of PresentationPopupEffectGemModel. OnPostLoad passes
 * its load data to the matching presentation module after the base load handling.
 */
using UnityEngine;

using Jalsato.Ville;
using Jalsato.Service.Eden;

/// <summary>
/// マジベリ課金演出画面LWF
/// </summary>
public class LwfPopupEffectGem : LwfIntegration
{
	/// <summary>
	/// 表示物更新
	/// </summary>
	public override void UpdateView()
	{
		base.UpdateView();

		SetTextMovieData<PresentationPopupEffectGemModel> setTextMovieData = new SetTextMovieData<PresentationPopupEffectGemModel>(this, PresentationPopupEffectGemModel.Get);
		setTextMovieData.SetFrame( "PopupEffectGem_GemCount_Frame", "GemCount" ); // 加算中のジェムカウント
		setTextMovieData.SetDigitNum( "PopupEffectGem_Gem_DigitNum", "Gem" ); // 加算後のジェムカウント
		setTextMovieData.SetFrame( "PopupEffectGem_MagicberryWhite_Frame", "MagicberryWhite" ); // マジベリ演出の白いエフェクト
		setTextMovieData.SetFrame( "PopupEffectGem_Magicberry_Frame", "Magicberry" ); // マジベリ演出のエフェクト
	}

	/// <summary>
	/// 使用しているModelの取得
	/// </summary>
	/// <returns>表示データModel</returns>
	public override System.Type[] GetUsePresentationModels()
	{
		return new System.Type[]
		{
			typeof(PresentationPopupEffectGemModel)
		};
	}
	
	/// <summary>
	/// LWF読み込み後の処理
	/// </summary>
	/// <param name='obj'>objのデータ</param>
	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);
		
        // The module gets the same obj that OnPostLoad received.
        new PresentationPopupEffectGemModule().Init(obj);
	}
}
