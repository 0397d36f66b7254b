/*
 * Shows the island expansion effect, whose content is ten text fields. UpdateView binds Message1
 * to Message10 of PresentationPopupEffectIslandExpandModel to their text movies. OnPostLoad hands
 * the load data to the matching presentation module after the base handling.
 */
using UnityEngine;

using Jalsato.Ville;
using Jalsato.Service.Eden;
using static Jalsato.Service.Eden.Gacha;

/// <summary>
/// 島拡張演出画面LWF
/// </summary>
public class LwfPopupEffectIslandExpand : LwfIntegration
{
	/// <summary>
	/// 表示物更新
	/// </summary>
	public override void UpdateView()
	{
		base.UpdateView();

		SetTextMovieData<PresentationPopupEffectIslandExpandModel> setTextMovieData = new SetTextMovieData<PresentationPopupEffectIslandExpandModel>(this, PresentationPopupEffectIslandExpandModel.Get);
		// SetText takes the movie name, the model key, and a third name built from the view prefix
		// and the key, such as "PopupEffectIslandExpand_Message10". Message10 is bound here before
		// Message1 to Message9.
		setTextMovieData.SetText( "PopupEffectIslandExpand_Message10_Text", "Message10", "PopupEffectIslandExpand_Message10" );
		setTextMovieData.SetText( "PopupEffectIslandExpand_Message1_Text", "Message1", "PopupEffectIslandExpand_Message1" );
		setTextMovieData.SetText( "PopupEffectIslandExpand_Message2_Text", "Message2", "PopupEffectIslandExpand_Message2" );
		setTextMovieData.SetText( "PopupEffectIslandExpand_Message3_Text", "Message3", "PopupEffectIslandExpand_Message3" );
		setTextMovieData.SetText( "PopupEffectIslandExpand_Message4_Text", "Message4", "PopupEffectIslandExpand_Message4" );
		setTextMovieData.SetText( "PopupEffectIslandExpand_Message5_Text", "Message5", "PopupEffectIslandExpand_Message5" );
		setTextMovieData.SetText( "PopupEffectIslandExpand_Message6_Text", "Message6", "PopupEffectIslandExpand_Message6" );
		setTextMovieData.SetText( "PopupEffectIslandExpand_Message7_Text", "Message7", "PopupEffectIslandExpand_Message7" );
		setTextMovieData.SetText( "PopupEffectIslandExpand_Message8_Text", "Message8", "PopupEffectIslandExpand_Message8" );
		setTextMovieData.SetText( "PopupEffectIslandExpand_Message9_Text", "Message9", "PopupEffectIslandExpand_Message9" );
	}
	
	/// <summary>
	/// 使用しているModelの取得
	/// </summary>
	/// <returns>表示データModel</returns>
	public override System.Type[] GetUsePresentationModels()
	{
		// Lists only the island expansion model, the one UpdateView reads.
		return new System.Type[]
		{
			typeof(PresentationPopupEffectIslandExpandModel)
		};
	}
	
	/// <summary>
	/// LWF読み込み後の処理
	/// </summary>
	/// <param name='obj'>objのデータ</param>
	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);
		// The module receives the same obj passed to OnPostLoad.
		new PresentationPopupEffectIslandExpandModule().Init(obj);
		
	}
}
