/*
 * Fills the left main menu's Mc frame from its model and, on load, passes the load argument
 * unchanged to the module's Init before aligning bottom-left.
 */
using System;
using Jalsato.Ville;
using Jalsato.Service.Eden;

public class LwfMenuMainMenuLeft : LwfIntegration {
	public override void UpdateView()
	{
		base.UpdateView();
		var setMovieData = new SetTextMovieData<PresentationMenuMainMenuLeftModel>(
			this, 
			PresentationMenuMainMenuLeftModel.Get);
		setMovieData
			.SetFrame("MenuMainMenuLeft_Mc_Frame", "Mc");
	}
	
	public override Type[] GetUsePresentationModels()
	{
		return new Type[] {
			typeof(PresentationMenuMainMenuLeftModel)
		};
	}
	
	public override void OnPostLoad (object obj)
	{
		base.OnPostLoad (obj);
		var presentation = new PresentationMenuMainMenuLeftModule ();
		presentation.Init (obj);
		ClientCapability.AlignBottomLeft(lwf);
	}
}
