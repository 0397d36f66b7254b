/*
 * Binds the share message window's LWF movie to PresentationWindowMessageShareModel. OnPostLoad
 * initializes the module from the caller's parameter and makes the window escapable. UpdateView
 * shows an animal thumbnail and two text fields through SetTextMovieData. Init selects
 * combined-mesh rendering before the base setup.
 */
using System;
using UnityEngine;
using Jalsato.Ville;
using Jalsato.Service.Eden;
using static Jalsato.Service.Eden.Main;

public class LwfWindowMessageShare : LwfIntegration
{
	public LwfWindowMessageShare ():
		base()
	{
	}
	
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
			= new SetTextMovieData<PresentationWindowMessageShareModel>(
				this, PresentationWindowMessageShareModel.Get);

		SetData.SetUIAnimal ( "WindowMessageShare_AnimalThumbnail_Animal", "AnimalThumbnail");
		SetData.SetText     ( "WindowMessageShare_Attention_Text", "Attention", "WindowMessageShare_Attention" );
		SetData.SetText     ( "WindowMessageShare_Content_Text", "Content", "WindowMessageShare_Content" );
	}
	

	
	/**
     * プレゼンテーションデータ種別をセットしたクラスを返す
     *
     * @param   なし
     * @return  プレゼンテーションデータ種別をセットしたクラス
     */
	public override  Type[] GetUsePresentationModels ()
	{
		return new Type[] { typeof(PresentationWindowMessageShareModel) };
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
		new PresentationWindowMessageShareModule ().Init (obj);
		// CanEscape is set only after the module is initialized, so it keeps its base value until
		// post-load finishes.
		CanEscape = true;
	}
	
	/**
     *	初期化
     *
     *	@param	db 
     *	@param	lwfName
     *	@param	pData
     *  @pOnEnterFrameCallback
     *	@return なし
     */
	public override void Init (Jalsato.Ville.Database db, string lwfPath, object pData, Action pOnEnterFrameCallback)
	{
		// This is assigned before base.Init so the base setup uses combined-mesh rendering.
		lwfRenderType = LwfIntegration.LWF_RENDER_TYPE.COMBINED_MESH;
		
		base.Init (db, lwfPath, pData, pOnEnterFrameCallback);
	}
}
