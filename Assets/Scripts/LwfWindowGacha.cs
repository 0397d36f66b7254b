/*
 * Binds the gacha window's LWF movie to PresentationWindowGachaModel. UpdateView runs the base
 * refresh first, then fills the banner, the draw-button group, the gacha list frame and three
 * texts from that model. GetUsePresentationModels reports that model as the only one the view
 * reads. OnPostLoad lets the base finish the load before the module is started with the load
 * parameter.
 */
using System;

using UnityEngine;

using Jalsato.Ville;
using Jalsato.Service.Eden;

/// <summary>
/// ガチャ画面LWF
/// </summary>
public class LwfWindowGacha : LwfIntegration
{
	/// <summary>
	/// 表示物更新
	/// </summary>
	public override void UpdateView()
	{
		base.UpdateView();

		// PresentationWindowGachaModel.Get is passed as a method group, not called here, so the
		// helper fetches the model itself each time it needs it.
		SetTextMovieData<PresentationWindowGachaModel> setTextMovieData = new SetTextMovieData<PresentationWindowGachaModel>(this, PresentationWindowGachaModel.Get);
		setTextMovieData.SetUIEdenBanner( "WindowGacha_Banner_Banner", "Banner" ); // ガチャのバナー
		setTextMovieData.SetFrame( "WindowGacha_BtnGroup_Frame", "BtnGroup" ); // 抽選ボタンの組
		setTextMovieData.SetFrame( "WindowGacha_GachaList_Frame", "GachaList" ); // ガチャリスト
		setTextMovieData.SetText( "WindowGacha_Message_Text", "Message", "WindowGacha_Message" ); // 抽選種類テキスト
		setTextMovieData.SetText( "WindowGacha_Point_Text", "Point", "WindowGacha_Point" ); // ポイントテキスト
		setTextMovieData.SetText( "WindowGacha_Term_Text", "Term", "WindowGacha_Term" ); // 期間テキスト
	}

	/// <summary>
	/// 使用しているModelの取得
	/// </summary>
	/// <returns>表示データModel</returns>
	public override System.Type[] GetUsePresentationModels()
	{
		return new System.Type[]
		{
			typeof(PresentationWindowGachaModel)
		};
	}
	
	/// <summary>
	/// LWF読み込み後の処理
	/// </summary>
	/// <param name='obj'>objのデータ</param>
	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);

        // A new module is made on every load, and obj is passed through unchanged after the base
        // step.
        new PresentationWindowGachaModule().Init(obj);
	}
}
