/*
 * Box neighbor popup effect. It binds the Box, Lib, ItemCount, Item digit, ItemImage and
 * ThumbnailImage objects to its model and passes the load argument to its module's Init. Unlike
 * the menu overlays it calls no alignment, and unlike the birth popup it does not set CanEscape.
 */
using UnityEngine;
using Jalsato.Service.Eden;
using Jalsato.Ville;

public class LwfPopupEffectBoxNeighbor : LwfIntegration
{
	public override void UpdateView()
	{
		base.UpdateView();
		
		var view = new SetTextMovieData<PresentationPopupEffectBoxNeighborModel>(this, PresentationPopupEffectBoxNeighborModel.Get);
		view.SetFrame("PopupEffectBoxNeighbor_Box_Frame", "Box");
		view.SetFrame("PopupEffectBoxNeighbor_ItemCount_Frame", "ItemCount");
		view.SetDigitNum("PopupEffectBoxNeighbor_Item_DigitNum", "Item");
		view.SetFrame("PopupEffectBoxNeighbor_ItemImage_Frame", "ItemImage");
		view.SetFrame("PopupEffectBoxNeighbor_Lib_Frame", "Lib");
		view.SetUIEdenImage("PopupEffectBoxNeighbor_ThumbnailImage_Image", "ThumbnailImage");
	}
	
	public override System.Type[] GetUsePresentationModels()
	{
		return new System.Type[] { typeof(PresentationPopupEffectBoxNeighborModel) };
	}
	
	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);
		
		PresentationPopupEffectBoxNeighborModule module = new PresentationPopupEffectBoxNeighborModule();
		module.Init(obj);
	}
}
