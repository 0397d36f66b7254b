/*
 * Binds the quest-complete message window's LWF movie to
 * PresentationWindowMessageQuestCompleteModel. OnPostLoad casts its parameter to UserEvent before
 * handing it to the module, so callers must pass a UserEvent. UpdateView then pushes the Mc frame,
 * two message texts, two reward texts and two reward icon frames into the movie through
 * SetTextMovieData.
 */
using System;
using UnityEngine;
using Jalsato.Ville;
using Jalsato.Service.Eden;
using static Jalsato.Service.Eden.Main;

public class LwfWindowMessageQuestComplete : LwfIntegration
{
	public LwfWindowMessageQuestComplete () : base()
	{
	}
	
	// ****************************** LwfIntegration ******************************

	/**
     *	テキストのセット処理
     *	
     *	@param  なし
     *	@return なし
     */
	public override void UpdateView ()
	{
		base.UpdateView ();
		var SetData = new SetTextMovieData<PresentationWindowMessageQuestCompleteModel>(
				this, PresentationWindowMessageQuestCompleteModel.Get);
		SetData.SetFrame  ( "WindowMessageQuestComplete_Mc_Frame", "Mc" );
		SetData.SetText   ( "WindowMessageQuestComplete_Message1Text_Text", "Message1Text", "WindowMessageQuestComplete_Message1Text" );
		SetData.SetText   ( "WindowMessageQuestComplete_Message2Text_Text", "Message2Text", "WindowMessageQuestComplete_Message2Text" );
		// Reward texts and icons are bound as pairs 1 and 2, each from its own model key.
		SetData.SetText   ( "WindowMessageQuestComplete_Reward1Text_Text" , "Reward1Text" , "WindowMessageQuestComplete_Reward1Text" );
		SetData.SetText   ( "WindowMessageQuestComplete_Reward2Text_Text" , "Reward2Text" , "WindowMessageQuestComplete_Reward2Text" );
		SetData.SetFrame  ( "WindowMessageQuestComplete_RewardIcon1_Frame"  , "RewardIcon1" );
		SetData.SetFrame  ( "WindowMessageQuestComplete_RewardIcon2_Frame"  , "RewardIcon2" );
	}
	
	/**
     * プレゼンテーションデータ種別をセットしたクラスを返す
     *
     * @param  なし
     * @return プレゼンテーションデータ種別をセットしたクラス
     */
	public override  Type[] GetUsePresentationModels ()
	{
		return new Type[] { typeof(PresentationWindowMessageQuestCompleteModel) };
	}

	/**
     *	POSTメソッド時の処理
     *
     *	@param  obj 各自で設定したパラメータ
     *	@return なし
     */
	public override void OnPostLoad ( object obj )
	{
		base.OnPostLoad ( obj );
		// A parameter of any other type throws InvalidCastException here, after base.OnPostLoad
		// has already run.
		new PresentationWindowMessageQuestCompleteModule ().Init ( (UserEvent)obj );
	}
	
}
