/*
 * Binds an item-box plant screen's LWF movie to two presentation models: a header model fills the
 * screen-wide counters, frames and texts, and a list model fills each row through the LwfList
 * base. OnPostLoad reads a Hashtable. On a first load it initialises the module and aligns the
 * movie top-right; on a cached reload it only switches between sell and put mode. In both cases it
 * then jumps the root movie to a show label. Notify recomputes the Max and Box counters, removes
 * the whole view, or redraws one list cell, depending on which model changed. The four mode and
 * price methods write stop labels into the header model and save it.
 */
using UnityEngine;
using System;
using LWF;
using System.Collections;
using Jalsato.Ville;
using Jalsato.Service.Eden;

public class LwfMenuMainItemboxPlant : LwfList {
	/// <summary>
	/// Each chained call pairs a movie identifier with a property name on the header model, which
	/// is fetched through PresentationMenuMainItemboxPlantModel.Get. SetText also takes a third
	/// key. base.UpdateView runs first.
	/// </summary>
	public override void UpdateView()
	{
		base.UpdateView();
		new SetTextMovieData<PresentationMenuMainItemboxPlantModel>(this, PresentationMenuMainItemboxPlantModel.Get)
			.SetDigitNum("MenuMainItemboxPlant_Box_DigitNum", "Box")
			.SetFrame("MenuMainItemboxPlant_ChangeAnimation_Frame", "ChangeAnimation")
			.SetFrame("MenuMainItemboxPlant_ChangeModeButton_Frame", "ChangeModeButton")
			.SetText("MenuMainItemboxPlant_EmptyMessageText_Text", "EmptyMessageText", "MenuMainItemboxPlant_EmptyMessageText")
			.SetVisible("MenuMainItemboxPlant_EmptyMessage_Toggle", "EmptyMessage")
			.SetDigitNum("MenuMainItemboxPlant_Max_DigitNum", "Max")
			.SetDigitNum("MenuMainItemboxPlant_SalePriceDigit_DigitNum", "SalePriceDigit")
			.SetFrame("MenuMainItemboxPlant_SellPanel_Frame", "SellPanel")
			.SetFrame("MenuMainItemboxPlant_SellingPrice_Frame", "SellingPrice")
			.SetFrame("MenuMainItemboxPlant_TitleMessageBg_Frame", "TitleMessageBg")
			.SetText("MenuMainItemboxPlant_TitleMessageText_Text", "TitleMessageText", "MenuMainItemboxPlant_TitleMessageText")
			.SetVisible("MenuMainItemboxPlant_TitleMessage_Toggle", "TitleMessage");
	}

	/// <summary>
	/// Fills one list cell pMovie with the element that ElementAt returns for pIndex. Its keys are
	/// the same as those in OnPostInitList, so a field added here must also be added there.
	/// </summary>
	public override void List(LWF.Movie pMovie, int pIndex)
	{
		base.List(pMovie, pIndex);
		new SetListTextMovieData<PresentationMenuMainItemboxPlantListModel>(this, pMovie, pIndex, ElementAt)
			.SetVisible("MenuMainItemboxPlantList_AnimalIcon_Toggle", "AnimalIcon")
			.SetVisible("MenuMainItemboxPlantList_ItemGrayout_Toggle", "ItemGrayout")
			.SetFrame("MenuMainItemboxPlantList_ItemListBg_Frame", "ItemListBg")
			.SetVisible("MenuMainItemboxPlantList_ItemSell_Toggle", "ItemSell")
			.SetText("MenuMainItemboxPlantList_Master_Text", "Master", "MenuMainItemboxPlantList_Master")
			.SetText("MenuMainItemboxPlantList_Name_Text", "Name", "MenuMainItemboxPlantList_Name")
			.SetText("MenuMainItemboxPlantList_Reward_Text", "Reward", "MenuMainItemboxPlantList_Reward")
			.SetFrame("MenuMainItemboxPlantList_Stamp_Frame", "Stamp")
			.SetDigitNum("MenuMainItemboxPlantList_Stock_DigitNum", "Stock")
			.SetUIPlant("MenuMainItemboxPlantList_Thumbnail_Plant", "Thumbnail")
			.SetText("MenuMainItemboxPlantList_Time_Text", "Time", "MenuMainItemboxPlantList_Time")
			.SetFrame("MenuMainItemboxPlantList_X_Frame", "X");
	}

	public override void OnPostInitList()
	{
		base.OnPostInitList();
		new SetListInitTextMovieData<PresentationMenuMainItemboxPlantListModel>(this, ElementAt)
			.SetVisible("MenuMainItemboxPlantList_AnimalIcon_Toggle", "AnimalIcon")
			.SetVisible("MenuMainItemboxPlantList_ItemGrayout_Toggle", "ItemGrayout")
			.SetFrame("MenuMainItemboxPlantList_ItemListBg_Frame", "ItemListBg")
			.SetVisible("MenuMainItemboxPlantList_ItemSell_Toggle", "ItemSell")
			.SetText("MenuMainItemboxPlantList_Master_Text", "Master", "MenuMainItemboxPlantList_Master")
			.SetText("MenuMainItemboxPlantList_Name_Text", "Name", "MenuMainItemboxPlantList_Name")
			.SetText("MenuMainItemboxPlantList_Reward_Text", "Reward", "MenuMainItemboxPlantList_Reward")
			.SetFrame("MenuMainItemboxPlantList_Stamp_Frame", "Stamp")
			.SetDigitNum("MenuMainItemboxPlantList_Stock_DigitNum", "Stock")
			.SetUIPlant("MenuMainItemboxPlantList_Thumbnail_Plant", "Thumbnail")
			.SetText("MenuMainItemboxPlantList_Time_Text", "Time", "MenuMainItemboxPlantList_Time")
			.SetFrame("MenuMainItemboxPlantList_X_Frame", "X");
	}

	/// <summary>
	/// Declares both the header model and the list model as used by this view.
	/// </summary>
	public override Type[] GetUsePresentationModels()
	{
		return new Type[] {
			typeof(PresentationMenuMainItemboxPlantModel),
			typeof(PresentationMenuMainItemboxPlantListModel),
		};
	}

	/// <summary>
	/// The row count comes straight from the list model, so an empty model gives an empty list.
	/// </summary>
	public override int ItemCount()
	{
		return PresentationMenuMainItemboxPlantListModel.Count;
	}

	/// <summary>
	/// False makes the list scroll vertically.
	/// </summary>
	public override bool ScrollHorizontal()
	{
		return false;
	}

	/// <summary>
	/// The element accessor that both List and OnPostInitList use to read list-model rows by index.
	/// </summary>
	public PresentationMenuMainItemboxPlantListModel ElementAt(int pIndex)
	{
		return PresentationMenuMainItemboxPlantListModel.ElementAt(
				pIndex, null, true);
	}

	/**
	 * <summary>初期化時に呼ばれるメソッド</summary>
	 * 
	 * <param name="obj">パラメータ(Hashtable型)</param>
	 */

	public override void OnPostLoad(object obj)
	{
		// obj must be a Hashtable. If it is null, the cast succeeds but the first indexer call
		// throws.
		Hashtable h = (Hashtable)obj;
		bool isCached = false;
		// A missing key reads as null from a Hashtable, so an absent isCached counts as false.
		if (h ["isCached"] != null) {
			isCached = (bool)h ["isCached"];
		}
		if (!isCached) {
			// On a first load the base class receives null rather than the Hashtable, which goes
			// only to the module's Init.
			base.OnPostLoad ((object)null);
			var f = new PresentationMenuMainItemboxPlantModule ();
			f.Init (obj);
			ClientCapability.AlignTopRight(lwf);
		} else {
			// On a cached reload only the mode is switched, and only when isSellMode is present;
			// otherwise the screen is left as it was.
			if (h ["isSellMode"] != null) {
				if ((bool)h ["isSellMode"]) {
					var f = new PresentationMenuMainItemboxPlantModule ();
					f.SwitchToPlantForSale (false);
				} else {
					var f = new PresentationMenuMainItemboxPlantModule ();
					f.SwitchToPlantPut (false);
				}
			}
		}
		if (lwf != null && lwf.rootMovie != null) {
			string frame = "SHOW_END";
			// The label is SHOW_END unless isShown is present and false. For example,
			// {isShown=false} gives SHOW, while an absent key or true gives SHOW_END.
			if (h ["isShown"] != null && (bool)h ["isShown"] == false) {
				frame = "SHOW";
			}
			lwf.rootMovie.GotoLabel (frame);
		}
		CanEscape = true;
		// The iPad list-indicator label and the extended scroll area are set up only on a first
		// load.
		if ((!isCached) && ClientCapability.IsiPad ()) {
			SetMovieEventHandler (
				"ListIndicator", 
				(movie) => { movie.GotoLabel ("IPAD"); }, 
				null, 
				null, 
				null, 
				null, 
				null);
			mScrollAreaBottomRightExtend = EdenConstants.LIST_EXTEND_IPAD;
		}
	}
	
	/// <summary>
	/// Writes NORMAL_STOP into ChangeAnimation and saves the header model. SellMode does the same
	/// with SELL_STOP.
	/// </summary>
	public void NormalMode(object pObj)
	{
		var presentation = PresentationMenuMainItemboxPlantModel.Get (true);
		presentation.ChangeAnimation = "NORMAL_STOP";
		presentation.Save (false);
	}
	
	public void SellMode(object pObj)
	{
		var presentation = PresentationMenuMainItemboxPlantModel.Get (true);
		presentation.ChangeAnimation = "SELL_STOP";
		presentation.Save (false);
	}
	
	/// <summary>
	/// Writes SHOW_STOP into SellingPrice. SellingPriceHideStop writes HIDE_STOP.
	/// </summary>
	public void SellingPriceShowStop(object pObj)
	{
		var presentation = PresentationMenuMainItemboxPlantModel.Get (true);
		presentation.SellingPrice = "SHOW_STOP";
		presentation.Save (false);
	}
	
	public void SellingPriceHideStop(object pObj)
	{
		var presentation = PresentationMenuMainItemboxPlantModel.Get (true);
		presentation.SellingPrice = "HIDE_STOP";
		presentation.Save (false);
	}
	
	/// <summary>
	/// models変更通知受け取り
	/// </summary>
	/// <param name="pObj">使用するmodel名</param>
	///
	
	public override void Notify(object pObj)
	{
		base.Notify(pObj);
		
		// pObj must be a ModelNotifier; any other type throws on the cast.
		ModelNotifier notifier = (ModelNotifier)pObj;
		
		if(notifier.ModelType == typeof(EdenUserModel))
		{
			var presentation = PresentationMenuMainItemboxPlantModel.Get(true);
			var userInfo = EdenUserModel.Get(true);
			// Shows StoredMax as a three-digit, blank-padded, left-aligned number.
			presentation.Max = new DigitNum(userInfo.StoredMax, 3, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
			presentation.Save(true);
		}
		if(notifier.ModelType == typeof(PlantItemBoxModel) ||
			notifier.ModelType == typeof(DecorationItemBoxModel))
		{
			var presentation = PresentationMenuMainItemboxPlantModel.Get(true);

			// Box is the sum of remains in both boxes. For example, 12 plants and 5 decorations
			// give 15.
			presentation.Box = PlantItemBoxModel.TotalRemains()
					+ DecorationItemBoxModel.TotalRemains();
			presentation.Save(true);
		}
		// A PlantItemBoxModel change matches this block as well as the Box block above, so Box is
		// saved before the view is removed.
		if(notifier.ModelType == typeof(PlantItemBoxModel) ||
			notifier.ModelType == typeof(UserPlantCollectionModel))
		{
			ViewEngine.GetInstance().RemoveView("Menu.Main.Itembox.Plant", true);
		}
		if(notifier.ModelType == typeof(PresentationMenuMainItemboxPlantListModel))
		{
			// Walks List, then RowN, then ColumnM, then Body for the changed element. A missing
			// level at any step returns quietly, so the redraw happens only when that cell
			// currently exists.
			var root = lwf.rootMovie["List"];
			if(root == null) { return ; }
			var identifier = (int)notifier.PrimaryValues[0];
			var row = "Row" + GetRow (identifier);
			var rowMovie = root[row];
			if(rowMovie == null) { return ; }
			var column = "Column" + GetColumn(identifier);
			var columnMovie = rowMovie[column];
			if(columnMovie == null) { return ; }
			var body = columnMovie["Body"];
			if(body == null) { return ; }
			// The column movie, not Body, is passed to List; Body is only checked to make sure it
			// exists.
			List(columnMovie, identifier);
		}
	}
}
