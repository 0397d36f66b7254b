using System;
using UnityEngine;
using Jalsato.Ville;
using Jalsato.Service.Eden;
using static Jalsato.Service.Eden.Main;

public class LwfWindowUser : LwfIntegration
{
	public LwfWindowUser ():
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
			= new SetTextMovieData<PresentationWindowUserModel>(
				this, PresentationWindowUserModel.Get);

		SetData.SetFrame ( "WindowUser_UserUpgradeButton_Frame", "UserUpgradeButton");
	}
	

	
	/**
     * プレゼンテーションデータ種別をセットしたクラスを返す
     *
     * @param   なし
     * @return  プレゼンテーションデータ種別をセットしたクラス
     */
	public override  Type[] GetUsePresentationModels ()
	{
		// This must list the same model type that UpdateView reads through
		// PresentationWindowUserModel.Get.
		return new Type[] { typeof(PresentationWindowUserModel) };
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
		new PresentationWindowUserModule ().Init (obj);
		// Escape is enabled only once the module has been initialized from the load parameter.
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
		// Set before base.Init so that the base initialization already uses COMBINED_MESH.
		lwfRenderType = LwfIntegration.LWF_RENDER_TYPE.COMBINED_MESH;
		
		base.Init (db, lwfPath, pData, pOnEnterFrameCallback);
	}
}
