/*
 * Shows the decoration shop as a vertical list: the header model drives only the special sale
 * toggle, and the list model fills each row. OnPostLoad follows the item-box pattern (initialise
 * only when not cached, then play a show label) and can also scroll to a given shop entry. Notify
 * removes the whole view when unlock or shop data changes.
 */
using UnityEngine;
using System;
using LWF;
using System.Collections;
using System.Linq;
using Jalsato.Ville;
using Jalsato.Service.Eden;

public class LwfMenuMainShopDecoration : LwfList
{
	public override void UpdateView()
	{
		base.UpdateView();
		new SetTextMovieData<PresentationMenuMainShopDecorationModel>(this, PresentationMenuMainShopDecorationModel.Get)
			.SetVisible("MenuMainShopDecoration_SpecialSale_Toggle", "SpecialSale");
	}

	/// <summary>
	/// Uses the same keys as OnPostInitList; both must be kept in step.
	/// </summary>
	public override void List(LWF.Movie pMovie, int pIndex)
	{
		base.List(pMovie, pIndex);
		new SetListTextMovieData<PresentationMenuMainShopDecorationListModel>(this, pMovie, pIndex, ElementAt)
			.SetDigitNum("MenuMainShopDecorationList_Discount_DigitNum", "Discount")
			.SetVisible("MenuMainShopDecorationList_EventIcon_Toggle", "EventIcon")
			.SetVisible("MenuMainShopDecorationList_HealingIcon_Toggle", "HealingIcon")
			.SetText("MenuMainShopDecorationList_Healing_Text", "Healing", "MenuMainShopDecorationList_Healing")
			.SetVisible("MenuMainShopDecorationList_Locked_Toggle", "Locked")
			.SetText("MenuMainShopDecorationList_Name_Text", "Name", "MenuMainShopDecorationList_Name")
			.SetVisible("MenuMainShopDecorationList_NewIcon_Toggle", "NewIcon")
			.SetFrame("MenuMainShopDecorationList_PriceIcon_Frame", "PriceIcon")
			.SetDigitNum("MenuMainShopDecorationList_Price_DigitNum", "Price")
			.SetText("MenuMainShopDecorationList_Reward_Text", "Reward", "MenuMainShopDecorationList_Reward")
			.SetVisible("MenuMainShopDecorationList_SaleIcon_Toggle", "SaleIcon")
			.SetDigitNum("MenuMainShopDecorationList_SalePrice_DigitNum", "SalePrice")
			.SetUIDecoration("MenuMainShopDecorationList_Thumbnail_Decoration", "Thumbnail")
			.SetText("MenuMainShopDecorationList_UnlockLevelText_Text", "UnlockLevelText", "MenuMainShopDecorationList_UnlockLevelText");
	}

	public override void OnPostInitList()
	{
		base.OnPostInitList();
		new SetListInitTextMovieData<PresentationMenuMainShopDecorationListModel>(this, ElementAt)
			.SetDigitNum("MenuMainShopDecorationList_Discount_DigitNum", "Discount")
			.SetVisible("MenuMainShopDecorationList_EventIcon_Toggle", "EventIcon")
			.SetVisible("MenuMainShopDecorationList_HealingIcon_Toggle", "HealingIcon")
			.SetText("MenuMainShopDecorationList_Healing_Text", "Healing", "MenuMainShopDecorationList_Healing")
			.SetVisible("MenuMainShopDecorationList_Locked_Toggle", "Locked")
			.SetText("MenuMainShopDecorationList_Name_Text", "Name", "MenuMainShopDecorationList_Name")
			.SetVisible("MenuMainShopDecorationList_NewIcon_Toggle", "NewIcon")
			.SetFrame("MenuMainShopDecorationList_PriceIcon_Frame", "PriceIcon")
			.SetDigitNum("MenuMainShopDecorationList_Price_DigitNum", "Price")
			.SetText("MenuMainShopDecorationList_Reward_Text", "Reward", "MenuMainShopDecorationList_Reward")
			.SetVisible("MenuMainShopDecorationList_SaleIcon_Toggle", "SaleIcon")
			.SetDigitNum("MenuMainShopDecorationList_SalePrice_DigitNum", "SalePrice")
			.SetUIDecoration("MenuMainShopDecorationList_Thumbnail_Decoration", "Thumbnail")
			.SetText("MenuMainShopDecorationList_UnlockLevelText_Text", "UnlockLevelText", "MenuMainShopDecorationList_UnlockLevelText");
	}

	public override Type[] GetUsePresentationModels()
	{
		return new Type[] {
			typeof(PresentationMenuMainShopDecorationModel),
			typeof(PresentationMenuMainShopDecorationListModel),
		};
	}

	/// <summary>
	/// The row count comes straight from the list model's Count.
	/// </summary>
	public override int ItemCount()
	{
		return PresentationMenuMainShopDecorationListModel.Count;
	}

	public override bool ScrollHorizontal()
	{
		return false;
	}
	
	/// <summary>
	/// The row accessor shared by List and OnPostInitList.
	/// </summary>
	public PresentationMenuMainShopDecorationListModel ElementAt(int pIndex)
	{
		return PresentationMenuMainShopDecorationListModel.ElementAt(
				pIndex, null, true);
	}
	
	/**
	  * <summary>初期化時に呼ばれるメソッド</summary>
	  * 
	  * <param name="obj">パラメータ(Hashtable型) initParam : イニシャルデータ</param>
	  */
	public override void OnPostLoad(object obj)
	{
		// obj must be a non-null Hashtable; absent keys read as null.
		Hashtable initParam = (Hashtable)obj;
		
		bool isCached = false;
		if (initParam ["isCached"] != null) {
			isCached = (bool)initParam ["isCached"];
		}
		// A cached reload skips base.OnPostLoad, module Init and alignment, and does not switch
		// modes.
		if (!isCached) {
			base.OnPostLoad ((object)null);
			var presentation = new PresentationMenuMainShopDecorationModule ();
			presentation.Init(obj);
			ClientCapability.AlignTopRight(lwf);
		}
		if (lwf != null && lwf.rootMovie != null) {
			string frame = "SHOW_END";
			// SHOW is used only when isShown is present and false; otherwise the label is
			// SHOW_END.
			if (initParam ["isShown"] != null && (bool)initParam ["isShown"] == false) {
				frame = "SHOW";
			}
			lwf.rootMovie.GotoLabel (frame);
		}
		if (initParam ["shopMasterId"] != null) {
			var models = DecorationShopModel.Find ();
			// Takes the first shop model whose ShopMasterId equals the requested one. The value
			// must be a boxed int, and FirstOrDefault yields null when nothing matches, so no
			// scroll happens.
			var index = models.Where (m => m.ShopMasterId == (int)initParam ["shopMasterId"]).FirstOrDefault();
			if (index != null) {
				// Scrolls to the match's Id plus one. For example, Id 4 gives position 5.
				SetScrollPosition (index.Id + 1);
				// AdjustScroll is called after setting the position only on a cached reload.
				if (isCached) {
					AdjustScroll ();
				}
			}
		}
		CanEscape = true;
		// Unlike the item-box screen, the iPad indicator label and scroll extension are applied on
		// cached reloads too.
		if (ClientCapability.IsiPad ()) {
			SetMovieEventHandler(
				"ListIndicator", 
				(movie) => {
					movie.GotoLabel("IPAD");
				},
				null,
				null,
				null,
				null,
				null);
			mScrollAreaBottomRightExtend = EdenConstants.LIST_EXTEND_IPAD;
		}
	}
	
	/// <summary>
	/// models変更通知受け取り
	/// </summary>
	/// <param name="pObj">使用するmodel名</param>
	///
	
	public override void Notify(object pObj)
	{
		base.Notify (pObj);
		
		ModelNotifier notifier = (ModelNotifier)pObj;

		// Any unlock or decoration shop change removes this view by name, rather than redrawing
		// single rows.
		if (notifier.ModelType == typeof(UserUnlockModel) || notifier.ModelType == typeof(DecorationShopModel)) {
			ViewEngine.GetInstance ().RemoveView ("Menu.Main.Shop.Decoration", true);
		}
	}
}
