/*
 * Plays the Magicberry top-up effect. UpdateView ties the white and main Magicberry effect frames
 * to keys of PresentationPopupEffectMagicberryModel, and OnPostLoad forwards the load data to
 * PresentationPopupEffectMagicberryModule after the base handling. Unlike the gem effect views, it
 * binds no counters.
 */
using UnityEngine;

using Jalsato.Ville;
using Jalsato.Service.Eden;

/// <summary>
/// マジベリ補填演出画面LWF
/// </summary>
public class LwfPopupEffectMagicberry : LwfIntegration
{
	/// <summary>
	/// 表示物更新
	/// </summary>
	public override void UpdateView()
	{
		base.UpdateView();

		SetTextMovieData<PresentationPopupEffectMagicberryModel> setTextMovieData = new SetTextMovieData<PresentationPopupEffectMagicberryModel>(this, PresentationPopupEffectMagicberryModel.Get);
		setTextMovieData.SetFrame( "PopupEffectMagicberry_MagicberryWhite_Frame", "MagicberryWhite" ); // マジベリ演出の白いエフェクト
		setTextMovieData.SetFrame( "PopupEffectMagicberry_Magicberry_Frame", "Magicberry" ); // マジベリ演出のエフェクト
	}

	/// <summary>
	/// 使用しているModelの取得
	/// </summary>
	/// <returns>表示データModel</returns>
	public override System.Type[] GetUsePresentationModels()
	{
		return new System.Type[]
		{
			typeof(PresentationPopupEffectMagicberryModel)
		};
	}

	/// <summary>
	/// LWF読み込み後の処理
	/// </summary>
	/// <param name='obj'>objのデータ</param>
	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);

        new PresentationPopupEffectMagicberryModule().Init(obj);
	}
}
