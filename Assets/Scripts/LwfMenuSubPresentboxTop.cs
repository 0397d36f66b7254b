/*
 * Bottom-left menu overlay for the present box. It binds one frame movie to its model, hands the
 * load argument to its module's Init, then aligns the LWF to the bottom-left corner.
 */
using UnityEngine;
using Jalsato.Service.Eden;
using Jalsato.Ville;

public class LwfMenuSubPresentboxTop : LwfIntegration
{
	public override void UpdateView()
	{
		base.UpdateView();
		
		var view = new SetTextMovieData<PresentationMenuSubPresentboxTopModel>(this, PresentationMenuSubPresentboxTopModel.Get);
		view.SetFrame("MenuSubPresentboxTop_Mc_Frame", "Mc");
	}
	
	public override System.Type[] GetUsePresentationModels()
	{
		return new System.Type[] { typeof(PresentationMenuSubPresentboxTopModel) };
	}
	
	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);
		
		// obj is passed through unchecked, null included.
		PresentationMenuSubPresentboxTopModule module = new PresentationMenuSubPresentboxTopModule();
		module.Init(obj);
		
		ClientCapability.AlignBottomLeft(lwf);
	}
}
