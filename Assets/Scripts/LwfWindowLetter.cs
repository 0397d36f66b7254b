/*
 * Fills the letter window's LWF with ten lines of text from PresentationWindowLetterModel.
 * UpdateView runs the base refresh, then makes one SetText call per line. Each call joins an
 * element, a model value and a text key that share one index from 1 to 10, so adding a line means
 * adding all three names together. GetUsePresentationModels reports the single model this view
 * reads. OnPostLoad hands the load parameter to a new PresentationWindowLetterModule after the
 * base has handled it.
 */
using System;
using UnityEngine;
using Jalsato.Ville;
using Jalsato.Service.Eden;

public class LwfWindowLetter : LwfIntegration
{
	// ****************************** LwfIntegration ******************************
	
	/**
     *	テキストのセット処理
     *	
     *	@param  	なし
     *	@return なし
     */
	public override void UpdateView ()
	{
		base.UpdateView ();
		// Get is handed over as a delegate, so SetTextMovieData decides when the model is read.
		var SetData
			= new SetTextMovieData<PresentationWindowLetterModel>(
				this, PresentationWindowLetterModel.Get);

		SetData.SetText ( "WindowLetter_Message1_Text", "Message1", "WindowLetter_Message1");
		SetData.SetText ( "WindowLetter_Message2_Text", "Message2", "WindowLetter_Message2");
		SetData.SetText ( "WindowLetter_Message3_Text", "Message3", "WindowLetter_Message3");
		SetData.SetText ( "WindowLetter_Message4_Text", "Message4", "WindowLetter_Message4");
		SetData.SetText ( "WindowLetter_Message5_Text", "Message5", "WindowLetter_Message5");
		SetData.SetText ( "WindowLetter_Message6_Text", "Message6", "WindowLetter_Message6");
		SetData.SetText ( "WindowLetter_Message7_Text", "Message7", "WindowLetter_Message7");
		SetData.SetText ( "WindowLetter_Message8_Text", "Message8", "WindowLetter_Message8");
		SetData.SetText ( "WindowLetter_Message9_Text", "Message9", "WindowLetter_Message9");
		SetData.SetText ( "WindowLetter_Message10_Text", "Message10", "WindowLetter_Message10");
	}
	
	/**
     * プレゼンテーションデータ種別をセットしたクラスを返す
     *
     * @param   なし
     * @return  プレゼンテーションデータ種別をセットしたクラス
     */
	public override  Type[] GetUsePresentationModels ()
	{
		return new Type[] { typeof(PresentationWindowLetterModel) };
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
		new PresentationWindowLetterModule ().Init (obj);
	}
}
