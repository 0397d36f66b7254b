/*
 * Binds the share frame window's LWF movie to PresentationWindowShareFrameModel. OnPostLoad
 * initializes the module from the caller's parameter. UpdateView places three animal thumbnails
 * and the background, decoration and pattern frames through SetTextMovieData, reading values via
 * the model's Get accessor. GetUsePresentationModels reports that single model type to the base
 * class.
 */
using System;
using UnityEngine;
using Jalsato.Ville;
using Jalsato.Service.Eden;
using static Jalsato.Service.Eden.Main;

public class LwfWindowShareFrame : LwfIntegration
{
	public LwfWindowShareFrame ():
		base()
	{
	}
	
	// ****************************** LwfIntegration ******************************
	
	/**
     *	テキストのセット処理
     *	
     *	@param	なし
     *	@return	なし
     */
	public override void UpdateView ()
	{
		base.UpdateView ();
		var SetData
			= new SetTextMovieData<PresentationWindowShareFrameModel>(
				this, PresentationWindowShareFrameModel.Get);
				
		// The three thumbnails are bound independently, each from its own model key.
		SetData.SetUIAnimal ( "WindowShareFrame_AnimalThumbnail1_Animal", "AnimalThumbnail1");
		SetData.SetUIAnimal ( "WindowShareFrame_AnimalThumbnail2_Animal", "AnimalThumbnail2");
		SetData.SetUIAnimal ( "WindowShareFrame_AnimalThumbnail3_Animal", "AnimalThumbnail3");
		SetData.SetFrame ( "WindowShareFrame_Bg_Frame", "Bg");
		SetData.SetFrame ( "WindowShareFrame_Decoration_Frame", "Decoration");
		SetData.SetFrame ( "WindowShareFrame_Pattern_Frame", "Pattern");
	}
	

	
	/**
     *	プレゼンテーションデータ種別をセットしたクラスを返す
     *
     *	@param	なし
     *	@return	プレゼンテーションデータ種別をセットしたクラス
     */
	public override  Type[] GetUsePresentationModels ()
	{
		return new Type[] { typeof(PresentationWindowShareFrameModel) };
	}
	
	/**
     *	POSTメソッド時の処理
     *
     *	@param	obj	各自で設定したパラメータ
     *	@return	なし
     */
	public override void OnPostLoad (object obj)
	{
		base.OnPostLoad (obj);
		new PresentationWindowShareFrameModule ().Init (obj);
	}
	
}
