/*
 * Bottom-right sale menu overlay. It binds a banner, a frame and a sale button to the model,
 * passes the load argument to the module's Init and aligns the LWF to the bottom-right corner.
 */
using UnityEngine;
using Jalsato.Service.Eden;
using Jalsato.Ville;

public class LwfMenuSubSale : LwfIntegration
{
	public override void UpdateView()
	{
		base.UpdateView();
		
		var view = new SetTextMovieData<PresentationMenuSubSaleModel>(this, PresentationMenuSubSaleModel.Get);
		// SetUIEdenBanner is the only binding here that is not a frame.
		view.SetUIEdenBanner("MenuSubSale_Banner_Banner", "Banner");
		view.SetFrame("MenuSubSale_Mc_Frame", "Mc");
		view.SetFrame("MenuSubSale_SaleButton_Frame", "SaleButton");
	}
	
	public override System.Type[] GetUsePresentationModels()
	{
		return new System.Type[] { typeof(PresentationMenuSubSaleModel) };
	}
	
	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);
		
		PresentationMenuSubSaleModule module = new PresentationMenuSubSaleModule();
		module.Init(obj);
		
		ClientCapability.AlignBottomRight(lwf);
	}
}
