/*
 * Shows a server page inside an LWF window. Init selects combined-mesh rendering, makes the window
 * escapable and prepares the shared WebViewEngine. OnPostLoad then sizes the web view from a
 * Hashtable flag, requests the page and hands the response to the engine before showing it.
 * Destroy shuts down the engine before the base teardown. The static margin properties center a
 * fixed-width view on the current screen width, for both the normal and the full layout.
 */
using System;
using System.Collections;
using UnityEngine;
using Jalsato.Ville;
using Jalsato.Service.Eden;
using static Jalsato.Service.Eden.Main;

public class LwfCommonInformation : LwfIntegration {
	// ウェブビューの表示位置
	public const int WEBVIEW_INFO_MARGIN_TOP = 88;
	public const int WEBVIEW_INFO_MARGIN_BOTTOM = 89;
	public const int WEBVIEW_INFO_WIDTH = 720;
	
	public const int WEBVIEW_INFO_MARGIN_LEFT_IPAD = 131;
	public const int WEBVIEW_INFO_MARGIN_TOP_IPAD = 139;
	public const int WEBVIEW_INFO_MARGIN_RIGHT_IPAD = 131;
	public const int WEBVIEW_INFO_MARGIN_BOTTOM_IPAD = 139;
	public const int FULL_WEBVIEW_INFO_MARGIN_LEFT_IPAD = 29;
	public const int FULL_WEBVIEW_INFO_MARGIN_TOP_IPAD = 53;
	public const int FULL_WEBVIEW_INFO_MARGIN_RIGHT_IPAD = 27;
	public const int FULL_WEBVIEW_INFO_MARGIN_BOTTOM_IPAD = 55;
	
	public const int WEBVIEW_INFO_MARGIN_LEFT_IPAD_RETINA = 262;
	public const int WEBVIEW_INFO_MARGIN_TOP_IPAD_RETINA = 278;
	public const int WEBVIEW_INFO_MARGIN_RIGHT_IPAD_RETINA = 262;
	public const int WEBVIEW_INFO_MARGIN_BOTTOM_IPAD_RETINA = 278;
	public const int FULL_WEBVIEW_INFO_MARGIN_LEFT_IPAD_RETINA = 57;
	public const int FULL_WEBVIEW_INFO_MARGIN_TOP_IPAD_RETINA = 105;
	public const int FULL_WEBVIEW_INFO_MARGIN_RIGHT_IPAD_RETINA = 54;
	public const int FULL_WEBVIEW_INFO_MARGIN_BOTTOM_IPAD_RETINA = 110;
	
	public const int WEBVIEW_FULL_MARGIN_TOP = 11;
	public const int WEBVIEW_FULL_MARGIN_BOTTOM = 11;
	public const int  WEBVIEW_FULL_WIDTH = 907;

	public LwfCommonInformation()
		:base()
	{
	}
	
	// ****************************** オーバーライド ******************************
	/**
     *	POSTメソッド時の処理
     *
     *	@param	obj	各自で設定したパラメータ
     *	@return	なし
     */
	public override void OnPostLoad (object obj)
	{
		base.OnPostLoad (obj);
		
		Hashtable hash = (Hashtable)obj;
		// The "open_url" entry is required: a missing key gives null from the Hashtable, and
		// ToString then throws. Its value is appended to ServerURL.
		string strOpenUrl =  hash["open_url"].ToString();
		
		// The null check lets callers leave the flag out. When present, it must be a boxed bool or
		// the cast throws. Absent or false picks the 720-wide layout.
		if (hash["isWebviewFullDisplay"] != null && ((bool)hash["isWebviewFullDisplay"])) {
			WebViewEngine.Instance.Init ((float)WEBVIEW_FULL_WIDTH, WEBVIEW_FULL_MARGIN_TOP , WEBVIEW_FULL_MARGIN_BOTTOM);
		} else {
			WebViewEngine.Instance.Init ((float)WEBVIEW_INFO_WIDTH, WEBVIEW_INFO_MARGIN_TOP, WEBVIEW_INFO_MARGIN_BOTTOM);
		}
		
		var module = new Jalsato.Service.Eden.CommunicationModule();
		string url = AnimalMain.Instance.ServerURL + strOpenUrl;
		// The view is made visible only inside this callback, so it stays hidden until the GET
		// response has been set.
		module.SendWebContentsRequest(url, str =>
		{
			WebViewEngine.Instance.SetResponse(str);
			WebViewEngine.Instance.SetVisibility(true);
			return;
		}, "GET");
	}
	
	public static int LeftMargin {
		get {
			// Integer division splits the spare width evenly: a 1136-pixel screen gives (1136 -
			// 720) / 2 = 208. Screens narrower than 720 give a negative margin.
			return (Screen.width - WEBVIEW_INFO_WIDTH) / 2;
		}
	}
	
	public static int TopMargin {
		get {
			return WEBVIEW_INFO_MARGIN_TOP;
		}
	}
	
	public static int RightMargin {
		get {
			return (Screen.width - WEBVIEW_INFO_WIDTH) / 2;
		}
	}
	
	public static int BottomMargin {
		get {
			return WEBVIEW_INFO_MARGIN_BOTTOM;
		}
	}
	
	public static int FullLeftMargin {
		// This uses the same centering for the 907-wide layout: a 1136-pixel screen gives 229 / 2
		// = 114, and the odd pixel is dropped.
		get { return (Screen.width - WEBVIEW_FULL_WIDTH) / 2; }
	}
	public static int FullTopMargin {
		get { return WEBVIEW_FULL_MARGIN_TOP; }
	}
	public static int FullRightMargin {
		get { return (Screen.width - WEBVIEW_FULL_WIDTH) / 2; }

	}
	public static int FullBottomMargin {
		get { return WEBVIEW_FULL_MARGIN_BOTTOM; }
	}

	public static int FullWidth {
		get { return WEBVIEW_FULL_WIDTH; }
	}
	
	public override void Destroy ()
	{
		WebViewEngine.Instance.Destroy ();
		base.Destroy ();
	}
	

	public override void Init (Database db, string lwfName, object pData, Action pOnEnterFrameCallback)
	{
		// The render type is set before base.Init so the base setup uses it.
		lwfRenderType = LwfIntegration.LWF_RENDER_TYPE.COMBINED_MESH;
		
		base.Init (db, lwfName, pData, pOnEnterFrameCallback);
		CanEscape = true;
		WebViewEngine.Instance.Init ();
	}
}
