/*
 * Shows a popup window movie driven by a static Data object, which holds the popup's text,
 * numbers, thumbnails and callbacks. The Data constructor grows the window size to fit the message
 * and, when a URL is given, sets up the web view. Init stores the data and blocks interaction, and
 * OnPostLoad hands the data to the presentation module. The public handlers then act on that
 * shared data: ShowEnd moves the label to its *_END state and unblocks interaction, OkPress and
 * CancelPress choose a callback, Done runs it, and HidePrev hides the window and tears down the
 * web view.
 */
using UnityEngine;
using System;
using Jalsato.Ville;
using Jalsato.Service.Eden;

public class LwfPopupWindow : LwfIntegration
{
	/// <summary>
	/// Each value is a column index into WEBVIEW_WINDOW_INFO, so the order here must match that
	/// table's column order.
	/// </summary>
	private enum WebviewWindowInfo
	{
		// 枠の上下左右 再計算の為必要
		MARGIN_TOP,
		MARGIN_BOTTOM,

		// OKボタンの高さ
		OK_HEIGHT,

		// 枠の幅
		WIDTH,
	}

	/// <summary>
	/// Carries everything one popup needs; the constructor normalizes the inputs and chooses the
	/// final window size before storing the enum values as strings.
	/// </summary>
	public class Data
	{
		public String WindowType;
		public String BackgroundType;
		public String Label;
		public String Message;
		public String Message2;
		public String Message3;
		public String Message4;
		public Int32 Value1;
		public Int32 Value2;
		public Int32 Value3;
		public Int32 Value4;
		public Int32 Level;
		public Int32 Rarity;
		public Int32 CharmCount1;
		public Int32 CharmCount2;
		public UIAnimalData UiAnimalData;
		public Boolean IsWebView;
		public Boolean IsDisplayBanner;
		public PostPopupDelegator PostPopup;
		public PrePopupDelegator PrePopup;
		/// <summary>
		/// These three are private and set only by the constructor and the press methods;
		/// TappedPopup holds the chosen button callback until ButtonPress runs it.
		/// </summary>
		ButtonDelegator OkPopup;
		ButtonDelegator CancelPopup;
		ButtonDelegator TappedPopup;
		public object ThumbnailData;
		public object ThumbnailCharm1;
		public object ThumbnailCharm2;

		/// <summary>
		/// Rows are indexed by (int)WindowType, so they must stay in SS, S, M, ML, L order; ML and
		/// L share identical values.
		/// </summary>
		readonly int[,] WEBVIEW_WINDOW_INFO = new int[,] {
			// MARGIN_TOP, MARGIN_BOTTOM, OK_HEIGHT, WIDTH
			{ 311, 291, 13, 418 }, // SS
			{ 275, 275, 24, 368 }, // S
			{ 255, 255, 27, 368 }, // M
			{ 167, 167, 60, 430 }, // ML
			{ 167, 167, 60, 430 }, // L
		};

		/// <summary>
		/// Passing a non-null openUrl has a side effect: it calls WebViewEngine.Instance.Init
		/// during construction, before the popup is shown.
		/// </summary>
		public Data(
			WindowType windowType = global::LwfPopupWindow.WindowType.SS,
			BackgroundType backgroundType = global::LwfPopupWindow.BackgroundType.NORMAL,
			Label label = global::LwfPopupWindow.Label.SHOW,
			String message = "An unknown error occurred.",
			String message2 = "",
			String message3 = "",
			String message4 = "",
			Int32 value1 = 0,
			Int32 value2 = 0,
			Int32 value3 = 0,
			Int32 value4 = 0,
			Int32 level = 0,
			Int32 rarity = 0,
			Int32 charmCount1 = -1,
			Int32 charmCount2 = -1,
			UIAnimalData uiAnimalData = null,
			String openUrl = null,
			Boolean isDisplayBanner = false,
			// コールバック
			PrePopupDelegator prePopup = null,
			PostPopupDelegator postPopup = null,
			ButtonDelegator okPopup = null,
			ButtonDelegator cancelPopup = null,
			// サムネイル
			object thumbnailData = null,
			object thumbnailCharm1 = null,
			object thumbnailCharm2 = null
		)
		{
			// Null messages become empty strings, so the Length and Replace calls below never see
			// null.
			Message = (message != null)? message : String.Empty;
			Message2 = (message2 != null)? message2 : String.Empty;
			Message3 = (message3 != null)? message3 : String.Empty;
			Message4 = (message4 != null)? message4 : String.Empty;
			Value1 = value1;
			Value2 = value2;
			Value3 = value3;
			Value4 = value4;
			Level = level;
			Rarity = rarity;
			CharmCount1 = charmCount1;
			CharmCount2 = charmCount2;
			UiAnimalData = uiAnimalData;
			PrePopup = prePopup;
			PostPopup = postPopup;
			OkPopup = okPopup;
			CancelPopup = cancelPopup;
			// Label keeps the enum name as text, and later code finds button labels by searching
			// it for the substring "OK".
			Label = label.ToString();
			IsWebView = false;
			IsDisplayBanner = isDisplayBanner;
			ThumbnailData = thumbnailData;
			ThumbnailCharm1 = thumbnailCharm1;
			ThumbnailCharm2 = thumbnailCharm2;

			// 背景タイプ
			if (backgroundType == global::LwfPopupWindow.BackgroundType.NORMAL) {
				// ボタン表示用
				Int32 lineNum = Message.Length - Message.Replace(
					System.Environment.NewLine, String.Empty).Length + 1;
				// ボタン数チェック
				if (Label.Length - Label.Replace(
					"OK", String.Empty).Length >= 1)
				{
					// Any label containing "OK" (SHOW_OK, SHOW_OK_CANCEL_END, SHOW_OK_STOP_DONE,
					// ...) counts one extra line for the button row.
					lineNum++;
				}
				// 1以下
				if ((windowType == global::LwfPopupWindow.WindowType.SS) && (lineNum > WINDOWTYPE_MAX_NEWLINE_SS)) {
					// The checks run in sequence, so one call can step up several sizes: 2 lines
					// plus OK gives 3, so SS becomes S and stays there because 3 is not above 3; 6
					// lines goes SS to S to M to L. M steps straight to L, so ML only appears when
					// passed in, and non-NORMAL backgrounds keep the requested size.
					windowType = global::LwfPopupWindow.WindowType.S;
				}
				// 3以下
				if ((windowType == global::LwfPopupWindow.WindowType.S)  && (lineNum > WINDOWTYPE_MAX_NEWLINE_S)) {
					windowType = global::LwfPopupWindow.WindowType.M;
				}
				// 5以下
				if ((windowType == global::LwfPopupWindow.WindowType.M)  && (lineNum > WINDOWTYPE_MAX_NEWLINE_M)) {
					windowType = global::LwfPopupWindow.WindowType.L;
				}
			}
			// Stored after any size upgrade, so the movie and the web view table both use the
			// final size.
			WindowType = windowType.ToString();
			BackgroundType = backgroundType.ToString();

			// WebViewモードへの切り替え
			if (openUrl != null) {
				// Only Message and Message2 are cleared for web view mode; Message3 and Message4
				// keep their values.
				Message = String.Empty;
				Message2 = String.Empty;
				IsWebView = true;

				// ウィンドウ表示位置を調整
				var webviewTopOffset = WEBVIEW_WINDOW_INFO[(Int32)windowType,(Int32)WebviewWindowInfo.MARGIN_BOTTOM];

				if (Label.Contains("OK")) {
					webviewTopOffset += WEBVIEW_WINDOW_INFO[(Int32)windowType,(Int32)WebviewWindowInfo.OK_HEIGHT];
				}

				// Passes the width, the MARGIN_TOP value and the computed offset from the same
				// row.
				WebViewEngine.Instance.Init(openUrl,
				                            WEBVIEW_WINDOW_INFO[(Int32)windowType,(Int32)WebviewWindowInfo.WIDTH],
				                            WEBVIEW_WINDOW_INFO[(Int32)windowType,(Int32)WebviewWindowInfo.MARGIN_TOP],
				                            webviewTopOffset);
			}
		}

		// OKボタンを押した
		public void OkPress() {
			// Only records the callback; it runs later, when Done calls ButtonPress.
			TappedPopup = OkPopup;
		}

		// キャンセルボタンを押した
		public void CancelPress() {
			TappedPopup = CancelPopup;
		}

		// ボタンを押した
		public void ButtonPress(){
			// POPUPを閉じる前にボタンのPOP処理を行う
			if (TappedPopup != null) {
				// Cleared after the call, so a repeated ButtonPress does nothing until another
				// press records a callback.
				TappedPopup();
				TappedPopup = null;
			}
		}
	}

	public delegate void ButtonDelegator();
	public delegate void PrePopupDelegator();
	public delegate void PostPopupDelegator();

	public enum BackgroundType
	{
		NORMAL,
		MAGICBERRY,
		MAGICBERRY_USE2,
		MAGICBERRY_USE3,
		MAGICBERRY_TO_ANIMAL_MAX_SALE,
		MAGICBERRY_TO_HOUSE_MAX_SALE,
		MAGICBERRY_TO_ITEM_MAX_SALE,
		MAGICBERRY_TO_PLANT_MAX_SALE,
		MAGICBERRY_TO_BREEDING_MAX_SALE,
		MAGICBERRY_TO_ANIMAL_MAX,
		MAGICBERRY_TO_HOUSE_MAX,
		MAGICBERRY_TO_ITEM_MAX,
		MAGICBERRY_TO_PLANT_MAX,
		MAGICBERRY_TO_BREEDING_MAX,
		MAGICBERRY_USE,
		ANIMAL_ENCOUNTER,
		ANIMAL_DROP,
		EVOLUTION_BOX,
		ALERT,
		ALERT2,
		FOLLOW_AFTER_MINIGAME,
		GET_ITEM,
		CHARM,
	}

	public enum WindowType
	{
		SS,
		S,
		M,
		ML,
		L,
	}

	public enum Label
	{
		SHOW,
		SHOW_OK,
		SHOW_OK_CANCEL,
		SHOW_END,
		SHOW_OK_END,
		SHOW_OK_CANCEL_END,
		SHOW_STOP,
		SHOW_STOP_END,
		SHOW_OK_STOP,
		SHOW_OK_STOP_END,
		SHOW_OK_STOP_DONE,
		HIDE,
	}

	/// <summary>
	/// lineNum must be strictly greater than these limits before the window grows to the next size.
	/// </summary>
	const Int32 WINDOWTYPE_MAX_NEWLINE_SS		= 1;
	const Int32 WINDOWTYPE_MAX_NEWLINE_S		= 3;
	const Int32 WINDOWTYPE_MAX_NEWLINE_M		= 5;

	const Int32 DISPLAY_BANNER_OFFSET_Y			= 30;

	/// <summary>
	/// Static and shared: Init and OnPostLoad overwrite it, so every handler on any instance acts
	/// on the most recently loaded popup's data.
	/// </summary>
	public static Data mData;

	/// <summary>
	/// Binds each named movie object to the PresentationPopupWindowModel property of the same name;
	/// renaming either side breaks that binding.
	/// </summary>
	public override void UpdateView()
	{
		base.UpdateView();
		var p = new SetTextMovieData<PresentationPopupWindowModel>(
			this, PresentationPopupWindowModel.Get);
		p.SetFrame		("PopupWindow_BgL_Frame", "BgL");
		p.SetFrame		("PopupWindow_BgML_Frame", "BgML");
		p.SetFrame		("PopupWindow_BgM_Frame", "BgM");
		p.SetFrame		("PopupWindow_BgSS_Frame", "BgSS");
		p.SetFrame		("PopupWindow_BgS_Frame", "BgS");
		p.SetDigitNum	("PopupWindow_BirthRarity_DigitNum", "BirthRarity");
		p.SetFrame		("PopupWindow_BirthStamp_Frame", "BirthStamp");
		p.SetUIAnimal	("PopupWindow_BirthThumbnail_Animal", "BirthThumbnail");
		p.SetDigitNum	("PopupWindow_CharmCount1_DigitNum", "CharmCount1");
		p.SetDigitNum	("PopupWindow_CharmCount2_DigitNum", "CharmCount2");
		p.SetDigitNum	("PopupWindow_LevelFollow_DigitNum", "LevelFollow");
		p.SetDigitNum	("PopupWindow_Magicberry1_DigitNum", "Magicberry1");
		p.SetDigitNum	("PopupWindow_Magicberry2_DigitNum", "Magicberry2");
		p.SetDigitNum	("PopupWindow_Magicberry3_DigitNum", "Magicberry3");
		p.SetDigitNum	("PopupWindow_Magicberry4_DigitNum", "Magicberry4");
		p.SetFrame		("PopupWindow_Mc_Frame", "Mc");
		p.SetText		("PopupWindow_MessageL_Text", "MessageL", "PopupWindow_MessageL");
		p.SetText		("PopupWindow_MessageM2_Text", "MessageM2", "PopupWindow_MessageM2");
		p.SetText		("PopupWindow_MessageM3_Text", "MessageM3", "PopupWindow_MessageM3");
		p.SetText		("PopupWindow_MessageML2_Text", "MessageML2", "PopupWindow_MessageML2");
		p.SetText		("PopupWindow_MessageML3_Text", "MessageML3", "PopupWindow_MessageML3");
		p.SetText		("PopupWindow_MessageML4_Text", "MessageML4", "PopupWindow_MessageML4");
		p.SetText		("PopupWindow_MessageML_Text", "MessageML", "PopupWindow_MessageML");
		p.SetText		("PopupWindow_MessageM_Text", "MessageM", "PopupWindow_MessageM");
		p.SetText		("PopupWindow_MessageSS_Text", "MessageSS", "PopupWindow_MessageSS");
		p.SetText		("PopupWindow_MessageS_Text", "MessageS", "PopupWindow_MessageS");
		p.SetDigitNum	("PopupWindow_RarityFollow_DigitNum", "RarityFollow");
		p.SetDigitNum	("PopupWindow_SalePercent_DigitNum", "SalePercent");
		p.SetText		("PopupWindow_SaleTitle_Text", "SaleTitle", "PopupWindow_SaleTitle");
		p.SetUIAnimal	("PopupWindow_ThumbnailAnimalFollow_Animal", "ThumbnailAnimalFollow");
		p.SetUIEdenImage("PopupWindow_ThumbnailCharm1_Image", "ThumbnailCharm1");
		p.SetUIEdenImage("PopupWindow_ThumbnailCharm2_Image", "ThumbnailCharm2");
		p.SetUIDecoration("PopupWindow_ThumbnailDecoration_Decoration", "ThumbnailDecoration");
		p.SetUIEdenImage("PopupWindow_ThumbnailImage_Image", "ThumbnailImage");
		p.SetUIPlant	("PopupWindow_ThumbnailPlant_Plant", "ThumbnailPlant");
		p.SetFrame		("PopupWindow_TutorialArrow1_Frame", "TutorialArrow1");
		p.SetFrame		("PopupWindow_TutorialButton1_Frame", "TutorialButton1");
		p.SetFrame		("PopupWindow_Window_Frame", "Window");
	}

	public override Type[] GetUsePresentationModels()
	{
		return new [] { typeof(PresentationPopupWindowModel) };
	}

	// ボタン押下を通知
	public void OkPress(object pData) {
		mData.OkPress ();
	}

	// ボタン押下を通知
	public void CancelPress(object pData) {
		mData.CancelPress ();
	}

	// アニメーションが終了したとき
	public void Done(object pData)
	{
		// 次のPopupを開く
		if (mData.PostPopup != null) {
			mData.PostPopup();
		}
		// ボタンのPOP処理が存在する場合はそのPOPを実行
		mData.ButtonPress();
	}

	/// <summary>
	/// Maps each SHOW* label to its *_END form and leaves other labels unchanged, shows the web
	/// view, saves, runs PrePopup, and only then lifts the interaction block that Init set.
	/// </summary>
	public void ShowEnd(object pData)
	{
		var pm = PresentationPopupWindowModel.Get(true);
		if (pm.Window == LwfPopupWindow.Label.SHOW.ToString()) {
			pm.Window = LwfPopupWindow.Label.SHOW_END.ToString();
		}else if (pm.Window == LwfPopupWindow.Label.SHOW_OK.ToString()){
			pm.Window = LwfPopupWindow.Label.SHOW_OK_END.ToString();
		}else if (pm.Window == LwfPopupWindow.Label.SHOW_OK_CANCEL.ToString()){
			pm.Window = LwfPopupWindow.Label.SHOW_OK_CANCEL_END.ToString();
		}else if (pm.Window == LwfPopupWindow.Label.SHOW_STOP.ToString()){
			pm.Window = LwfPopupWindow.Label.SHOW_STOP_END.ToString();
		}else if (pm.Window == LwfPopupWindow.Label.SHOW_OK_STOP.ToString()){
			pm.Window = LwfPopupWindow.Label.SHOW_OK_STOP_END.ToString();
		}
		if (mData.IsWebView)
		{
			WebViewEngine.Instance.SetVisibility(true);
		}
		pm.Save(true);
		if (mData.PrePopup != null) {
			mData.PrePopup();
		}
		ViewEngine.GetInstance().UnlockInteraction(EdenConstants.POPUP);
	}

	public void HidePrev(object pData)
	{
		// Hides the window and destroys the web view that the Data constructor created.
		var pm = PresentationPopupWindowModel.Get(true);
		pm.Window = LwfPopupWindow.Label.HIDE.ToString();
		pm.Save(true);
		if (mData.IsWebView)
		{
			WebViewEngine.Instance.Destroy();
		}
	}

	/// <summary>
	/// Stores the data and picks the render type before base.Init, since the base setup follows;
	/// interaction stays blocked until ShowEnd runs.
	/// </summary>
	public override void Init( Database db, string lwfPath, object pData, System.Action pOnEnterFrameCallback ) {
		mData = (Data)pData;
		if (mData.BackgroundType != BackgroundType.FOLLOW_AFTER_MINIGAME.ToString()) {
			lwfRenderType = LWF_RENDER_TYPE.COMBINED_MESH;
		}

		base.Init( db, lwfPath, pData, pOnEnterFrameCallback );
		ViewEngine.GetInstance().BlockInteraction(EdenConstants.POPUP);
	}

	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);
		// Replaces the shared data with the object passed to load, which may differ from the one
		// passed to Init.
		mData = (Data)obj;
		new PresentationPopupWindowModule().Init(obj);

		// バナー追従
		if(mData.IsDisplayBanner){
			// Shifts the whole movie down by DISPLAY_BANNER_OFFSET_Y when a banner is shown.
			lwf.property.Move(0f, DISPLAY_BANNER_OFFSET_Y);
		}
	}
}
