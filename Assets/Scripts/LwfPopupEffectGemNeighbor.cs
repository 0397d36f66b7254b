/*
 * Plays the effect for gems received from a neighbor; the code mirrors the gem purchase view, with
 * its own movie prefix, model and module. UpdateView binds a counting frame, the final digit
 * display and two Magicberry effect frames. OnPostLoad forwards the load data to
 * PresentationPopupEffectGemNeighborModule after the base handling.
 */
using UnityEngine;

using Jalsato.Ville;
using Jalsato.Service.Eden;

/// <summary>
/// ネイバーからの受け取りジェム演出画面
/// </summary>
public class LwfPopupEffectGemNeighbor : LwfIntegration
{
	/// <summary>
	/// 表示物更新
	/// </summary>
	public override void UpdateView()
	{
		base.UpdateView();

		SetTextMovieData<PresentationPopupEffectGemNeighborModel> setTextMovieData = new SetTextMovieData<PresentationPopupEffectGemNeighborModel>(this, PresentationPopupEffectGemNeighborModel.Get);
		setTextMovieData.SetFrame( "PopupEffectGemNeighbor_GemCount_Frame", "GemCount" ); // 加算中のジェムカウント
		setTextMovieData.SetDigitNum( "PopupEffectGemNeighbor_Gem_DigitNum", "Gem" ); // 加算後のジェムカウント
		setTextMovieData.SetFrame( "PopupEffectGemNeighbor_MagicberryWhite_Frame", "MagicberryWhite" ); // マジベリ演出の白いエフェクト
		setTextMovieData.SetFrame( "PopupEffectGemNeighbor_Magicberry_Frame", "Magicberry" ); // マジベリ演出のエフェクト		
	}

	/// <summary>
	/// 使用しているModelの取得
	/// </summary>
	/// <returns>表示データModel</returns>
	public override System.Type[] GetUsePresentationModels()
	{
		return new System.Type[]
		{
			typeof(PresentationPopupEffectGemNeighborModel)
		};
	}

	/// <summary>
	/// LWF読み込み後の処理
	/// </summary>
	/// <param name='obj'>objのデータ</param>
	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);
			
        // Runs after base.OnPostLoad and receives the unchanged obj.
        new PresentationPopupEffectGemNeighborModule().Init(obj);
	}
}
