/*
 * Binds the present-message window's LWF movie to PresentationWindowMessagePresentModel.
 * OnPostLoad passes the caller's parameter object to the matching module's Init. UpdateView then
 * copies the model's frames and texts into the movie through SetTextMovieData, which reads values
 * via the model's Get accessor. GetUsePresentationModels reports that model type to the base
 * class.
 */
using System;
using UnityEngine;
using Jalsato.Ville;
using Jalsato.Service.Eden;
using static Jalsato.Service.Eden.Main;

public class LwfWindowMessagePresent : LwfIntegration
{
	public LwfWindowMessagePresent ():
		base()
	{
	}

	// ****************************** LwfIntegration ******************************
	
	/**
     *	テキストのセット処理
     *	
     *	@param  	なし
     *	@return 	なし
     */
	public override void UpdateView ()
	{
		base.UpdateView ();
		// The wrapper is built anew on every refresh, so each call reapplies all four bindings
		// from the current model.
		var SetData
			= new SetTextMovieData<PresentationWindowMessagePresentModel>(
				this, PresentationWindowMessagePresentModel.Get);
		SetData.SetFrame ( "WindowMessagePresent_Mc_Frame", "Mc" );
		SetData.SetText ( "WindowMessagePresent_Message1Text_Text", "Message1Text", "WindowMessagePresent_Message1Text" );
		SetData.SetText ( "WindowMessagePresent_Message2Text_Text", "Message2Text", "WindowMessagePresent_Message2Text" );
		SetData.SetFrame ( "WindowMessagePresent_TutorialArrow1_Frame", "TutorialArrow1" );

	
	}
	
	/**
     *	プレゼンテーションデータ種別をセットしたクラスを返す
     *
     *	@param	なし
     *	@return プレゼンテーションデータ種別をセットしたクラスを返す
     */
	public override  Type[] GetUsePresentationModels ()
	{
		return new Type[] { typeof(PresentationWindowMessagePresentModel) };
	}

	/**
     *	POSTメソッド時の処理
     *
     *	@param	obj 各自で設定したパラメータ
     *	@return なし
     */
	public override void OnPostLoad (object obj)
	{
		base.OnPostLoad (obj);
		new PresentationWindowMessagePresentModule ().Init (obj);
	}
}
