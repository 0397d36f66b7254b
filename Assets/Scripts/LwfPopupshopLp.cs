/*
 * Shows the LP shop as a vertical list bound to PresentationPopupshopLpListModel, with a header
 * showing LP and berry counts. The header counts are refreshed whenever user status or LP shop
 * models report a change.
 */
using UnityEngine;
using System;

using Jalsato.Ville;
using Jalsato.Service.Eden;

public class LwfPopupshopLp : LwfList
{
	public override void UpdateView()
	{
		base.UpdateView();
		var p = new SetTextMovieData<PresentationPopupshopLpModel>(
			this, PresentationPopupshopLpModel.Get);
		p.SetText		("PopupshopLp_Description_Text", "Description", "PopupshopLp_Description");
		p.SetDigitNum	("PopupshopLp_Lp_DigitNum", "Lp");
		p.SetDigitNum	("PopupshopLp_Magicberry_DigitNum", "Magicberry");
	}

	public override void List(LWF.Movie pMovie, int pIndex)
	{
		base.List(pMovie, pIndex);
		var p = new SetListTextMovieData<PresentationPopupshopLpListModel>(
			this, pMovie, pIndex, ElementAt);
		p.SetText		("PopupshopLpList_Name_Text", "Name", "PopupshopLpList_Name");
		p.SetDigitNum	("PopupshopLpList_Price_DigitNum", "Price");
		p.SetText		("PopupshopLpList_Quantity_Text", "Quantity", "PopupshopLpList_Quantity");
		p.SetVisible	("PopupshopLpList_SaleIcon_Toggle", "SaleIcon");
		p.SetUIEdenImage("PopupshopLpList_ThumbnailImage_Image", "ThumbnailImage");
	}

	public override void OnPostInitList()
	{
		base.OnPostInitList();
		var p = new SetListInitTextMovieData<PresentationPopupshopLpListModel>(
			this, ElementAt);
		p.SetText		("PopupshopLpList_Name_Text", "Name", "PopupshopLpList_Name");
		p.SetDigitNum	("PopupshopLpList_Price_DigitNum", "Price");
		p.SetText		("PopupshopLpList_Quantity_Text", "Quantity", "PopupshopLpList_Quantity");
		p.SetVisible	("PopupshopLpList_SaleIcon_Toggle", "SaleIcon");
		p.SetUIEdenImage("PopupshopLpList_ThumbnailImage_Image", "ThumbnailImage");
	}

	public override Type[] GetUsePresentationModels()
	{
		return new[] { typeof(PresentationPopupshopLpListModel),
		               typeof(PresentationPopupshopLpModel) };
	}

	public override Int32 ItemCount()
	{
		return PresentationPopupshopLpListModel.Count;
	}

	public override Boolean ScrollHorizontal()
	{
		return false;
	}

	public PresentationPopupshopLpListModel ElementAt(Int32 pIndex)
	{
		return PresentationPopupshopLpListModel.ElementAt(pIndex);
	}

	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);
		// Passes the load argument on to the module, which sets up the list and header models
		// before they are drawn.
		new PresentationPopupshopLpModule().Init(obj);

		CanEscape = true;
	}

	public override void Notify(object pObj)
	{
		base.Notify(pObj);
		var mn = (ModelNotifier)pObj;
		// Both kinds of change refresh both counts from the current UserStatusModel, not from the
		// notifier's payload.
		if (mn.ModelType == typeof(UserStatusModel) ||
			mn.ModelType == typeof(LpShopModel))
		{
			var userStatus = UserStatusModel.Get(true);
			var pm = PresentationPopupshopLpModel.Get(true);
			// Each count is capped at 99999999 before it is saved to the presentation model.
			pm.Lp = Math.Min(userStatus.Point,99999999);
			pm.Magicberry = Math.Min(userStatus.Gem,99999999);
			pm.Save(true);
		}
	}
}
