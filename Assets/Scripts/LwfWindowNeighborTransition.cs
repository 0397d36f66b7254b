/*
 * Drives the neighbor transition animation window. OnPostLoad initializes the module and captures
 * the optional "closedAction" and "fadeOutAction" delegates from the Hashtable parameter. The
 * movie later calls FadeOutEnd and CloseEnd, which invoke those delegates when present. OpenEnd
 * asks ViewEngine to remove the transition view, and the two sound methods each play a fixed sound
 * effect.
 */
using System;
using System.Collections;
using UnityEngine;
using Jalsato.Ville;
using Jalsato.Service.Eden;
using static Jalsato.Service.Eden.Main;

public class LwfWindowNeighborTransition : LwfIntegration
{
	private Action mFadeOutAction =  null;
	private Action mClosedAction  =  null;
	
	public LwfWindowNeighborTransition () : base()
	{
	}
	
	// ****************************** LwfIntegration ******************************

	/**
     *	テキストのセット処理
     *	
     *	@param　なし
     *	@return なし
     */
	public override void UpdateView ()
	{
		base.UpdateView ();
		var SetData
			= new SetTextMovieData<PresentationWindowNeighborTransitionModel>(
				this, PresentationWindowNeighborTransitionModel.Get);

		SetData.SetFrame ( "WindowNeighborTransition_Box_Frame", "Box" );
		SetData.SetFrame ( "WindowNeighborTransition_Mc_Frame", "Mc" );
	}
	

	
	/**
     *	プレゼンテーションデータ種別をセットしたクラスを返す
     *
     *	@param	　なし
     *	@return プレゼンテーションデータ種別をセットしたクラス
     */
	public override  Type[] GetUsePresentationModels ()
	{
		return new Type[] { typeof(PresentationWindowNeighborTransitionModel) };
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
		new PresentationWindowNeighborTransitionModule ().Init (obj);
		
		// The parameter must be a Hashtable; it is cast only after the module has already received
		// it.
		Hashtable objHash = (Hashtable)obj;

 		// A missing key leaves the field null, and a non-Action value throws InvalidCastException.
 		if(objHash["closedAction"] != null) {
			mClosedAction = (Action)objHash["closedAction"];
		}
		
		if(objHash["fadeOutAction"] != null) {
			mFadeOutAction = (Action)objHash["fadeOutAction"];
		}
	}
	
	/**
	 *	移動終了時の処理
	 *
	 *	@param	obj 各自で設定したパラメータ
	**/
	
	public void CloseEnd ( object obj )
	{
		// With no stored action, CloseEnd does nothing.
		if ( mClosedAction != null ) {
			mClosedAction.Invoke();
		}
	}
	
	public void OpenEnd ( object obj )
	{
		ViewEngine.GetInstance().RemoveNeighborTransitionView();
	}
	
	/**
	 *	フェードアウト完了時の処理
	 *
	 *	@param	obj 各自で設定したパラメータ
	**/
	
	public void FadeOutEnd ( object obj )
	{
		if ( mFadeOutAction != null ) {
			mFadeOutAction.Invoke();
		}
	}
	
	/**
	 *	音処理
	 *
	 *	@param	obj 各自で設定したパラメータ
	**/
	
	public void BoxCloseSound( object obj ) {
		SoundEngine.GetInstance().PlaySE( "Code.NeighborTransitionBoxClose" );
	}
	
	public void RoomTransitionSound( object obj ) {
		SoundEngine.GetInstance().PlaySE( "Code.NeighborTransitionRoomMove" );
	}
}
