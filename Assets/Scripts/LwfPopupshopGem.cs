/*
 * Shows the gem shop as a vertical list bound to PresentationPopupshopGemListModel, plus a header
 * bound to PresentationPopupshopGemModel. On load it looks for the first open shop whose Category
 * is 7 and that has no UserGemSaleModel record, and shows a sale announcement movie for it with a
 * countdown that a coroutine refreshes every second. When that shop closes, the coroutine rebuilds
 * the models and redraws each list row. Notify keeps the berry count current and redraws rows when
 * sale records change, removing the announcement once every Category 7 shop has a sale record.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Jalsato.Ville;
using Jalsato.Service.Eden;



public class LwfPopupshopGem : LwfList
{
	/// <summary>
	/// The countdown redraws once every this many seconds.
	/// </summary>
	private const float TIMER_UPDATE_INTERVAL = 1.0f;

	private LwfPopupshopUiObject mAnnounceObject;
	/// <summary>
	/// Stays null unless OnPostLoad finds a matching shop; the timer code runs only after it is
	/// set.
	/// </summary>
	private MasterShopModel mSaleShop;
	/// <summary>
	/// Name of the frame the RemainingTime movie jumps to, either "DAY" or "TIME".
	/// </summary>
	private String mRemainingTimeFrame;

	public override void UpdateView()
	{
		base.UpdateView();
		var p = new SetTextMovieData<PresentationPopupshopGemModel>(
			this, PresentationPopupshopGemModel.Get);
		p.SetText		("PopupshopGem_Description_Text", "Description", "PopupshopGem_Description");
		p.SetVisible	("PopupshopGem_HCSaleButton_Toggle", "HCSaleButton");
		p.SetDigitNum	("PopupshopGem_Magicberry_DigitNum", "Magicberry");
		p.SetDigitNum	("PopupshopGem_Coin_DigitNum", "Coin");
		p.SetFrame		("PopupshopGem_Reward1Button_Frame", "Reward1Button");
		p.SetFrame		("PopupshopGem_Reward2Button_Frame", "Reward2Button");
		p.SetFrame		("PopupshopGem_Reward3Button_Frame", "Reward3Button");
	}

	public override void List(LWF.Movie pMovie, int pIndex)
	{
		base.List(pMovie, pIndex);
		var p = new SetListTextMovieData<PresentationPopupshopGemListModel>(
			this, pMovie, pIndex, ElementAt);
		p.SetDigitNum	("PopupshopGemList_Discount_DigitNum", "Discount");
		p.SetText		("PopupshopGemList_Name_Text", "Name", "PopupshopGemList_Name");
		p.SetDigitNum	("PopupshopGemList_Price_DigitNum", "Price");
		p.SetText		("PopupshopGemList_Profitable_Text", "Profitable", "PopupshopGemList_Profitable");
		p.SetText		("PopupshopGemList_Quantity_Text", "Quantity", "PopupshopGemList_Quantity");
		p.SetVisible	("PopupshopGemList_SaleIcon_Toggle", "SaleIcon");
		p.SetDigitNum	("PopupshopGemList_SalePrice_DigitNum", "SalePrice");
		p.SetUIEdenImage("PopupshopGemList_ThumbnailImage_Image", "ThumbnailImage");
	}

	public override void OnPostInitList()
	{
		base.OnPostInitList();
		var p = new SetListInitTextMovieData<PresentationPopupshopGemListModel>(
			this, ElementAt);
		p.SetDigitNum	("PopupshopGemList_Discount_DigitNum", "Discount");
		p.SetText		("PopupshopGemList_Name_Text", "Name", "PopupshopGemList_Name");
		p.SetDigitNum	("PopupshopGemList_Price_DigitNum", "Price");
		p.SetText		("PopupshopGemList_Profitable_Text", "Profitable", "PopupshopGemList_Profitable");
		p.SetText		("PopupshopGemList_Quantity_Text", "Quantity", "PopupshopGemList_Quantity");
		p.SetVisible	("PopupshopGemList_SaleIcon_Toggle", "SaleIcon");
		p.SetDigitNum	("PopupshopGemList_SalePrice_DigitNum", "SalePrice");
		p.SetUIEdenImage("PopupshopGemList_ThumbnailImage_Image", "ThumbnailImage");
	}

	public override Type[] GetUsePresentationModels()
	{
		return new[] { typeof(PresentationPopupshopGemListModel),
		               typeof(PresentationPopupshopGemModel) };
	}

	public override Int32 ItemCount()
	{
		return PresentationPopupshopGemListModel.Count;
	}

	public override Boolean ScrollHorizontal()
	{
		return false;
	}

	public PresentationPopupshopGemListModel ElementAt(Int32 pIndex)
	{
		return PresentationPopupshopGemListModel.ElementAt(pIndex);
	}

	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);
		new PresentationPopupshopGemModule().Init();

		CanEscape = true;

		// Only the first matching shop with no sale record gets an announcement, because of the
		// break below.
		var shops = from m in MasterShopModel.Find()
				where m.Category == 7 && m.IsOpen()
				select m;
		foreach (var shop in shops)
		{
			var sale = UserGemSaleModel.Get(shop.Id, false);
			if (sale == null) {
				mSaleShop = shop;
				showSaleAnnounce();
				break;
			}
		}
	}

	void showSaleAnnounce()
	{
		mAnnounceObject = new UnityEngine.GameObject("announce")
			.AddComponent<LwfPopupshopUiObject>();

		// The movie path is built from the shop's MasterId.
		mAnnounceObject.Init("gem/popupshopui_gem_sale_announce_" + mSaleShop.MasterId, this,
			"SaleAnnounce", "SaleAnnounce");
		mAnnounceObject.UseDrawMeshRenderer();

		var restTime = mSaleShop.RestTime();
		mRemainingTimeFrame = "TIME";
		// More than one full day left shows the DAY frame; one day or less shows TIME.
		if (restTime.Days > 1) {
			mRemainingTimeFrame = "DAY";
		}

		mAnnounceObject.AddLoadCallback((lwfObject) => {
			// Unity starts the coroutine by name here, so renaming updateTimer stops the countdown
			// from ever starting.
			StartCoroutine("updateTimer");
			LwfMovieUtility.SetMovieDelegate(mAnnounceObject,
				"RemainingTime", (pMovie) => {
					pMovie.GotoLabel(mRemainingTimeFrame);
				});
		});
	}

	IEnumerator updateTimer()
	{
		while (mSaleShop.IsOpen())
		{
			var restTime = mSaleShop.RestTime();
			// Switches to the TIME frame once as soon as Days reaches 1, and re-registers the
			// delegate so the movie jumps to the new frame.
			if (restTime.Days == 1 && mRemainingTimeFrame == "DAY")
			{
				mRemainingTimeFrame = "TIME";
				LwfMovieUtility.SetMovieDelegate(mAnnounceObject,
					"RemainingTime", (pMovie) => {
						pMovie.GotoLabel(mRemainingTimeFrame);
					});
			}

			int hours = restTime.Hours;
			// At one day left, the day is folded into the hours: 1 day 5 hours shows 29 hours.
			if (restTime.Days == 1) {
				hours += 24;
			}
			LwfMovieUtility.SetDigitNumObject(mAnnounceObject, "Day_DigitNum",
				restTime.Days, DigitNum.BlankDigitType.Zero, 10, DigitNum.AlignType.RIGHT);
			LwfMovieUtility.SetDigitNumObject(mAnnounceObject, "TimeHour_DigitNum",
				hours, DigitNum.BlankDigitType.Zero, 10, DigitNum.AlignType.RIGHT);
			LwfMovieUtility.SetDigitNumObject(mAnnounceObject, "TimeMinute_DigitNum",
				restTime.Minutes, DigitNum.BlankDigitType.Zero, 10, DigitNum.AlignType.RIGHT);
			LwfMovieUtility.SetDigitNumObject(mAnnounceObject, "TimeSecond_DigitNum",
				restTime.Seconds, DigitNum.BlankDigitType.Zero, 10, DigitNum.AlignType.RIGHT);

			yield return new WaitForSeconds(TIMER_UPDATE_INTERVAL);
		}

		// Runs once the shop is no longer open: rebuilds the models, then redraws each list row to
		// match.
		new PresentationPopupshopGemModule().Init();

		// TIMERが更新のためアイテムリストの更新処理が走る.
		foreach (var listModel in PresentationPopupshopGemListModel.Find()) {
			updateList(listModel.Id);
		}

		// Also ends this coroutine itself, along with any others on this component.
		StopAllCoroutines();
	}

	void updateList(int id)
	{
		var list = lwf.rootMovie["List"];
		// Each level of the List, RowN, ColumnN path may be absent, for example when a row is not
		// instantiated; in that case the method returns without drawing.
		if (list == null) { return; }

		var row = "Row" + GetRow(id).ToString();
		var rowMovie = list[row];
		if (rowMovie == null) { return; }

		var column = "Column" + GetColumn(id).ToString();
		var columnMovie = rowMovie[column];
		if (columnMovie == null) { return; }

		List(columnMovie, id);
	}

	public override void Notify(object pObj)
	{
		base.Notify(pObj);
		var mn = (ModelNotifier)pObj;
		if (mn.ModelType == typeof(UserStatusModel))
		{
			var model = UserStatusModel.Get(true);
			var pm = PresentationPopupshopGemModel.Get(true);
			// Capped at 99999999 so the display never shows a larger gem count.
			pm.Magicberry = Math.Min(model.Gem,99999999);
			pm.Save(true);
		}
		else if (mn.ModelType == typeof(UserGemSaleModel))
		{
			// The first primary value is cast to int and used as the shop master id to find the
			// matching list row.
			int shopMasterId = (int)mn.PrimaryValues[0];
			var pm = (from m in PresentationPopupshopGemListModel.Find()
				where m.ShopMasterId == shopMasterId
				select m).FirstOrDefault();
			if (pm != null) {
				new PresentationPopupshopGemModule().Init();
		        updateList(pm.Id);
			}

			var shops = from m in MasterShopModel.Find()
				where m.Category == 7
				select m;

			// Counts every Category 7 shop, open or not, against all sale records; when they are
			// equal, the countdown stops and the announcement movie is detached.
			if (UserGemSaleModel.Count == shops.Count()) {
				StopAllCoroutines();
				DetachLWF("SaleAnnounce", "SaleAnnounce");
			}
		}
	}
}
