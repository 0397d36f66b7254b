/*
 * Announcement screen that combines an LWF movie with a web view. Init selects combined-mesh
 * rendering, allows escaping the screen and initialises the web view engine. After load,
 * OnPostLoad reads "open_url" from the data hashtable and sends a GET request for ServerURL plus
 * that path. The response is handed to the web view and the URL is pushed to its history.
 * UpdateView binds the BackButton, Loading and Title model fields. Destroy tears down the web view
 * before the base view.
 */
using System;
using System.Collections;
using UnityEngine;
using Jalsato.Ville;
using Jalsato.Service.Eden;

public class LwfCommonAnnounce : LwfIntegration {
	/// <summary>
	/// The non-iPad width and margins, 867, 77 and 25, equal the literals passed to
	/// WebViewEngine.Init in OnPostLoad.
	/// </summary>
	public const int WEBVIEW_ANNOUNCE_MARGIN_TOP = 77;
	public const int WEBVIEW_ANNOUNCE_MARGIN_BOTTOM = 25;
	public const int WEBVIEW_ANNOUNCE_WIDTH = 867;
	public const int WEBVIEW_ANNOUNCE_MARGIN_LEFT_IPAD = 49;
	public const int WEBVIEW_ANNOUNCE_MARGIN_TOP_IPAD = 123;
	public const int WEBVIEW_ANNOUNCE_MARGIN_RIGHT_IPAD = 49;
	public const int WEBVIEW_ANNOUNCE_MARGIN_BOTTOM_IPAD = 69;
	public const int WEBVIEW_ANNOUNCE_MARGIN_LEFT_IPAD_RETINA = 98;
	public const int WEBVIEW_ANNOUNCE_MARGIN_TOP_IPAD_RETINA = 246;
	public const int WEBVIEW_ANNOUNCE_MARGIN_RIGHT_IPAD_RETINA = 98;
	public const int WEBVIEW_ANNOUNCE_MARGIN_BOTTOM_IPAD_RETINA = 138;
	public const int WEBVIEW_FULL_MARGIN_TOP = 11;
	public const int WEBVIEW_FULL_MARGIN_BOTTOM = 11;
	public const int WEBVIEW_FULL_WIDTH = 907;

	public LwfCommonAnnounce() {
	}

	public override void UpdateView() {
		base.UpdateView();
		Jalsato.Ville.SetTextMovieData<Jalsato.Service.Eden.PresentationCommonAnnounceModel> data = new Jalsato.Ville.SetTextMovieData<Jalsato.Service.Eden.PresentationCommonAnnounceModel>(
			this, Jalsato.Service.Eden.PresentationCommonAnnounceModel.Get
		);
		data.SetVisible("CommonAnnounce_BackButton_Toggle", "BackButton");
		data.SetFrame("CommonAnnounce_Loading_Frame", "Loading");
		data.SetFrame("CommonAnnounce_Title_Frame", "Title");
	}
	
    public override System.Type[] GetUsePresentationModels() {
		return new System.Type[]{
			typeof(Jalsato.Service.Eden.PresentationCommonAnnounceModel),
		};
    }
	
    public override void OnPostLoad(object obj) {
        base.OnPostLoad(obj);
		new Jalsato.Service.Eden.PresentationCommonAnnounceModule().Init(obj);
		// obj must be a Hashtable with an "open_url" entry; a missing entry gives null, and
		// ToString then throws.
		Hashtable hash = (Hashtable)obj;
		string openUrl = hash["open_url"].ToString();
		// Width 867 and top/bottom margins 77 and 25 match WEBVIEW_ANNOUNCE_WIDTH, MARGIN_TOP and
		// MARGIN_BOTTOM.
		Jalsato.Ville.WebViewEngine.Instance.Init(867f, 77f, 25f);
		new Jalsato.Service.Eden.CommunicationModule().SendWebContentsRequest(
			AnimalMain.Instance.ServerURL + openUrl,
			delegate(string response) {
				Jalsato.Ville.WebViewEngine.Instance.SetResponse(response);
				Jalsato.Ville.WebViewEngine.Instance.PushUrlHistory(AnimalMain.Instance.ServerURL + openUrl);
			},
			"GET"
		);
		// The view is made visible here, while the content is delivered through the response
		// callback above.
		Jalsato.Ville.WebViewEngine.Instance.SetVisibility(true);
    }
    public override void Destroy() {
        // The web view is torn down before the base view is destroyed.
        Jalsato.Ville.WebViewEngine.Instance.Destroy();
        base.Destroy();
    }
	
	public override void Init(Jalsato.Ville.Database db, string lwfName, object pData, Action pOnEnterFrameCallback) {
		// Set before base.Init so the render type is in place when base initialisation runs.
		lwfRenderType = LwfIntegration.LWF_RENDER_TYPE.COMBINED_MESH;
		base.Init(db, lwfName, pData, pOnEnterFrameCallback);
		CanEscape = true;
		Jalsato.Ville.WebViewEngine.Instance.Init();
	}
}
