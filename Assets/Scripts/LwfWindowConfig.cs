/*
 * Binds the settings window: on load it initializes the config module, and each UpdateView moves
 * the BgmButton, NotificationButton and SeButton movies to the frame or label given by the
 * matching model property.
 */
using System;
using UnityEngine;
using Jalsato.Ville;
using Jalsato.Service.Eden;

public class LwfWindowConfig : LwfIntegration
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
		var SetData
			= new SetTextMovieData<PresentationWindowConfigModel>(
				this, PresentationWindowConfigModel.Get);

		// A model value that is an int selects a frame, any other value a label, and a null
		// property leaves the button unchanged.
		SetData.SetFrame ( "WindowConfig_BgmButton_Frame", "BgmButton");
		SetData.SetFrame ( "WindowConfig_NotificationButton_Frame", "NotificationButton");
		SetData.SetFrame ( "WindowConfig_SeButton_Frame", "SeButton");
	}
	
	/**
     * プレゼンテーションデータ種別をセットしたクラスを返す
     *
     * @param   なし
     * @return  プレゼンテーションデータ種別をセットしたクラス
     */
	public override  Type[] GetUsePresentationModels ()
	{
		return new Type[] { typeof(PresentationWindowConfigModel) };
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
		new PresentationWindowConfigModule ().Init (obj);
	}
}
