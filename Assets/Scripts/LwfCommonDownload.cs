/*
 * Download and login screen. UpdateView binds the buttons, toggles, gauge and texts to
 * PresentationCommonDownloadModel. Notify reacts only to that model: it sets alpha to 1 and moves
 * the status text left according to its length. OnPostLoad initialises the module, applies the
 * current alpha, removes any "Splash" object, adjusts the camera and starts updateStatus. Every
 * 0.5 seconds, updateStatus rewrites the status text with one to three trailing dots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;
using LWF;
using UnityEngine;

public class LwfCommonDownload : LwfIntegration {
	private const float STATUS_UPDATE_INTERVAL = 0.5f;
	private const float STATUS_STRING_HALF_WIDTH = 6.50f;
	private const float STATUS_BASE_POS_X = -5.05f;
	private const float STATUS_BASE_POS_Y = -47.00f;
	/// <summary>
	/// Cycles through 1, 2, 3 to give the number of trailing dots.
	/// </summary>
	private int mStatusPeriodNum = 0;
	private int mIndex = 0;
	/// <summary>
	/// Stays 0 until the first download-model notification, so OnPostLoad applies alpha 0 if none
	/// has arrived yet.
	/// </summary>
	private int mAlpha = 0;
	public LwfCommonDownload() {
	}

	public override void UpdateView() {
		base.UpdateView();
		Jalsato.Ville.SetTextMovieData<Jalsato.Service.Eden.PresentationCommonDownloadModel> data = new Jalsato.Ville.SetTextMovieData<Jalsato.Service.Eden.PresentationCommonDownloadModel>(
			this, Jalsato.Service.Eden.PresentationCommonDownloadModel.Get
		);
		data.SetFrame("CommonDownload_GuestButton_Frame", "GuestButton");
		data.SetFrame("CommonDownload_InquiryButton_Frame", "InquiryButton");
		data.SetVisible("CommonDownload_Loading_Toggle", "Loading");
		data.SetFrame("CommonDownload_LoginButton_Frame", "LoginButton");
		data.SetText("CommonDownload_LoginNotice_Text", "LoginNotice", "CommonDownload_LoginNotice");
		data.SetVisible("CommonDownload_Login_Toggle", "Login");
		data.SetFrame("CommonDownload_PercentGauge_Gauge", "PercentGauge");
		data.SetText("CommonDownload_ProgressText_Text", "ProgressText", "CommonDownload_ProgressText");
		data.SetText("CommonDownload_Status_Text", "Status", "CommonDownload_Status");
	}
	
	public override System.Type[] GetUsePresentationModels() {
		return new System.Type[]{
			typeof(Jalsato.Service.Eden.PresentationCommonDownloadModel),
		};
	}
	
	public override void Notify(object pObj) {
		base.Notify(pObj);
		// Runs after base.Notify; pObj must be a ModelNotifier.
		Jalsato.Ville.ModelNotifier mn = (Jalsato.Ville.ModelNotifier)pObj;
		if (mn.ModelType != typeof(Jalsato.Service.Eden.PresentationCommonDownloadModel)) {
			return;
		}
		// Set before the lwf check, so a notification that arrives before loading still makes
		// OnPostLoad apply alpha 1.
		mAlpha = 1;
		if (lwf == null) {
			return;
		}

		lwf.property.SetAlpha((float)mAlpha);
		
		Jalsato.Service.Eden.PresentationCommonDownloadModel model = Jalsato.Service.Eden.PresentationCommonDownloadModel.Get();

		Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(
			this, "CommonDownload_Status", (LWF.Movie movie) => {
				// Example: a status of length 7 gives x = -5.05 - 7 * 6.5 = -50.55, with y = -47.
				movie.MoveTo (STATUS_BASE_POS_X - (model.Status.Length * STATUS_STRING_HALF_WIDTH), STATUS_BASE_POS_Y);
			}
		);
	}

	public override void OnPostLoad(object pData) {
		new Jalsato.Service.Eden.PresentationCommonDownloadModule().Init(pData);
			
		mIndex++;
		lwf.property.SetAlpha((float)mAlpha);

		GameObject splash = GameObject.Find("Splash");
		if (splash != null) {
			UnityEngine.Object.Destroy(splash);
		}
		LWFCamera.SharedInstance().AdjustOrthographicSize();
		
		// Started by name, so the string must match the coroutine method updateStatus.
		StartCoroutine("updateStatus");
	}
	
	public override void Init(Jalsato.Ville.Database db, string lwfPath, object pData, Action pOnEnterFrameCallback) {
		lwfRenderType = LwfIntegration.LWF_RENDER_TYPE.COMBINED_MESH;
		base.Init(db, lwfPath, pData, pOnEnterFrameCallback);
	}
	
	private IEnumerator updateStatus() {
		while(true) {
			mStatusPeriodNum++;
			// Example: 3 becomes 4 and resets to 1, so the text ends in ".", "..", "...", then "."
			// again.
			if (mStatusPeriodNum > 3) {
				mStatusPeriodNum = 1;
			}
			string statusPeriod = new string('.', mStatusPeriodNum);
			
			// The dot count still advances while no LWF is loaded; only the text write is skipped.
			if(lwf != null) {
				Jalsato.Service.Eden.PresentationCommonDownloadModel model = Jalsato.Service.Eden.PresentationCommonDownloadModel.Get();
				Jalsato.Ville.LwfMovieUtility.SetText(this, "CommonDownload_Status_Text", model.Status + statusPeriod);
			}
			// Loops forever; it ends only when Unity stops the coroutine, for example when its
			// object is destroyed.
			yield return new WaitForSeconds(STATUS_UPDATE_INTERVAL);
		}
	}
}
