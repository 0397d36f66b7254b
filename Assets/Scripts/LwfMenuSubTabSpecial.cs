/*
 * Top-left special tab overlay. It binds two frame movies to its model, initialises the module
 * with the load argument, then aligns the LWF to the top-left corner.
 */
using UnityEngine;
using Jalsato.Service.Eden;
using Jalsato.Ville;

public class LwfMenuSubTabSpecial : LwfIntegration
{
	public override void UpdateView()
	{
		base.UpdateView();
		
		var view = new SetTextMovieData<PresentationMenuSubTabSpecialModel>(this, PresentationMenuSubTabSpecialModel.Get);
		view.SetFrame("MenuSubTabSpecial_Mc_Frame", "Mc");
		view.SetFrame("MenuSubTabSpecial_Tab_Frame", "Tab");
	}
	
	public override System.Type[] GetUsePresentationModels()
	{
		return new System.Type[] { typeof(PresentationMenuSubTabSpecialModel) };
	}
	
	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);
		
		// obj goes straight to Init, null included.
		PresentationMenuSubTabSpecialModule module = new PresentationMenuSubTabSpecialModule();
		module.Init(obj);
		
		ClientCapability.AlignTopLeft(lwf);
	}
}
