/*
 * Shows the animal growth help popup: one frame and three message texts bound to
 * PresentationPopupHelpAnimalGrowthModel, with the module initialised from the load argument
 * before CanEscape is turned on.
 */
using System;
using UnityEngine;

public class LwfPopupHelpAnimalGrowth : LwfIntegration {
	
	public LwfPopupHelpAnimalGrowth () : base() {
	}
	
	override public void UpdateView () {
		base.UpdateView ();
		
		Jalsato.Ville.SetTextMovieData<Jalsato.Service.Eden.PresentationPopupHelpAnimalGrowthModel> info = new Jalsato.Ville.SetTextMovieData<Jalsato.Service.Eden.PresentationPopupHelpAnimalGrowthModel>(this, Jalsato.Service.Eden.PresentationPopupHelpAnimalGrowthModel.Get);
		
		info.SetFrame("PopupHelpAnimalGrowth_Mc_Frame","Mc");
		info.SetText("PopupHelpAnimalGrowth_Message1Text_Text","Message1Text","PopupHelpAnimalGrowth_Message1Text");
		info.SetText("PopupHelpAnimalGrowth_Message2Text_Text","Message2Text","PopupHelpAnimalGrowth_Message2Text");
		info.SetText("PopupHelpAnimalGrowth_Message3Text_Text","Message3Text","PopupHelpAnimalGrowth_Message3Text");
	}
	
	override public System.Type[] GetUsePresentationModels () {
		return new System.Type[] { 
			typeof( Jalsato.Service.Eden.PresentationPopupHelpAnimalGrowthModel ), 
		};
	}
	
	override public void OnPostLoad (object obj) {
		base.OnPostLoad (obj);
		Jalsato.Service.Eden.PresentationPopupHelpAnimalGrowthModule _module = new Jalsato.Service.Eden.PresentationPopupHelpAnimalGrowthModule();
		// The load argument passes straight to the module; nothing else here reads it.
		_module.Init(obj);

		CanEscape = true;
	}
}
