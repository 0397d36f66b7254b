/*
 * Fills the shop menu's button and tutorial arrow frames from its model. On load it hides or
 * initialises the module, then aligns the movie bottom-right.
 */
using System;
using Jalsato.Ville;
using Jalsato.Service.Eden;

public class LwfMenuMainShop : LwfIntegration {
	public override void UpdateView()
	{
		base.UpdateView();
		var setMovieData = new SetTextMovieData<PresentationMenuMainShopModel>(
			this, 
			PresentationMenuMainShopModel.Get);
		setMovieData
			.SetFrame("MenuMainShop_DecorationButton_Frame", "DecorationButton")
			.SetFrame("MenuMainShop_ItemButton_Frame", "ItemButton")
			.SetFrame("MenuMainShop_Mc_Frame", "Mc")
			.SetFrame("MenuMainShop_SeedButton_Frame", "SeedButton")
			.SetFrame("MenuMainShop_TutorialArrow1_Frame", "TutorialArrow1")
			.SetFrame("MenuMainShop_TutorialArrow2_Frame", "TutorialArrow2")
			.SetFrame("MenuMainShop_TutorialArrow3_Frame", "TutorialArrow3");
	}
	
	public override Type[] GetUsePresentationModels()
	{
		return new Type[] {
			typeof(PresentationMenuMainShopModel)
		};
	}
	
	public override void OnPostLoad (object obj)
	{
		base.OnPostLoad (obj);
		var presentation = new PresentationMenuMainShopModule ();
		
		if (obj != null) {
			// Any string argument hides the menu. Every other argument, including null,
			// initialises it.
			if (obj is string) {
				presentation.Hide ();
			} else {
				presentation.Init ();
			}
		} else {
			presentation.Init ();
		}
		
		ClientCapability.AlignBottomRight(lwf);
	}
}
