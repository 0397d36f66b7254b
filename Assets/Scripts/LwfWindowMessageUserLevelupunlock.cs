/*
 * Binds the user level-up unlock window's LWF movie and fills up to eight unlock stamps.
 * OnPostLoad stores the UserEvent it receives and initializes the module with it. UpdateView binds
 * the tutorial arrow and the unlock message. The movie calls SetThumbnail1 to SetThumbnail8, and
 * each draws a plant or decoration thumbnail from the matching "unlock_models" entry, then plays
 * that stamp's SHOW label. These callbacks need OnPostLoad to have stored the event first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Jalsato.Ville;
using Jalsato.Service.Eden;
using static Jalsato.Service.Eden.Main;

public class LwfWindowMessageUserLevelupunlock : LwfIntegration
{

	private UserEvent mUserEvent;
	
	public LwfWindowMessageUserLevelupunlock () : base()
	{
	}
	
	// ****************************** LwfIntegration ******************************
	
	
	private static readonly string BASE_STAMP_NAME = "_root.levelup.Unlock.Stamps.Stamp";
	/// <summary>
	/// This is joined with an index into a path such as
	/// "_root.levelup.Unlock.Stamps.Stamp3.Stamp.Thumbnail" for stamp 3.
	/// </summary>
	private static readonly string TO_THUMBNAIL_NAME = ".Stamp.Thumbnail";
	
	/**
     *	テキストのセット処理
     *	
     *	@param  なし
     *	@return なし
     */
	public override void UpdateView ()
	{
		base.UpdateView ();
		var SetData
			= new SetTextMovieData<PresentationWindowMessageUserLevelupunlockModel>(
				this, PresentationWindowMessageUserLevelupunlockModel.Get);
		SetData.SetFrame  ( "WindowMessageUserLevelupunlock_TutorialArrow1_Frame", "TutorialArrow1" );
		SetData.SetText   ( "WindowMessageUserLevelupunlock_UnlockMessage_Text", "UnlockMessage", "WindowMessageUserLevelupunlock_UnlockMessage" );
	}
	
	/**
     * プレゼンテーションデータ種別をセットしたクラスを返す
     *
     * @param   なし
     * @return  プレゼンテーションデータ種別をセットしたクラス
     */
	public override  Type[] GetUsePresentationModels ()
	{
		return new Type[] { typeof(PresentationWindowMessageUserLevelupunlockModel) };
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
		mUserEvent = (UserEvent)obj;
		new PresentationWindowMessageUserLevelupunlockModule ().Init (mUserEvent);
	}

	/// <summary>
	/// The object argument is ignored; each method only fixes the 1-based stamp index.
	/// </summary>
	public void SetThumbnail1(object obj) { setThumbnail(1); }
	public void SetThumbnail2(object obj) { setThumbnail(2); }
	public void SetThumbnail3(object obj) { setThumbnail(3); }
	public void SetThumbnail4(object obj) { setThumbnail(4); }
	public void SetThumbnail5(object obj) { setThumbnail(5); }
	public void SetThumbnail6(object obj) { setThumbnail(6); }
	public void SetThumbnail7(object obj) { setThumbnail(7); }
	public void SetThumbnail8(object obj) { setThumbnail(8); }
	
	private void setThumbnail(int index) {
		if (checkUnlock(index)) {
			var baseStampName = "Stamp" + index;
			// SHOW plays only when checkUnlock drew a thumbnail, so stamps past the list or of
			// other unlock types stay hidden.
			lwf.rootMovie["levelup"]["Unlock"]["Stamps"][baseStampName].GotoAndPlay("SHOW");
		}
	}
	
	private bool checkUnlock(int index) {
		List<Hashtable> unlockModels = (List<Hashtable>)mUserEvent.Data["unlock_models"];
		var result = false;
		// Indexes are 1-based: index 3 reads unlockModels[2], and any index above Count returns
		// false. A missing "unlock_models" key casts to null, and Count then throws.
		if (index > 0 && index <= unlockModels.Count) {
			Hashtable unlockModel = unlockModels[index - 1];
			
			if (unlockModel != null) {
				string baseName = "Thumbnail" + index;
				var unlockType = (int)unlockModel["unlock_type"];
				var unlockMasterId = (int)unlockModel["master_id"];
				// Type 1 draws a plant and type 2 a decoration; any other value leaves result
				// false.
				switch (unlockType) {
				case 1:
					UIPlantData plantData = new UIPlantData(unlockMasterId);
					LwfMovieUtility.SetUIPlantCommon(plantData, this, baseName, BASE_STAMP_NAME + index + TO_THUMBNAIL_NAME, false);
					result = true;
					break;
				case 2:
					UIDecorationData decorationData = new UIDecorationData(unlockMasterId, 1f);
					LwfMovieUtility.SetUIDecorationCommon(decorationData, this, baseName, BASE_STAMP_NAME + index + TO_THUMBNAIL_NAME, false);
					result = true;
					break;
				}
			}
		}
		return result;
	}
}
