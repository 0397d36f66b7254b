/*
 * Shows the animal evolution help popup. UpdateView binds one frame and eight message texts to
 * PresentationPopupHelpAnimalEvolutionModel. OnPostLoad initialises the matching module with the
 * load argument and then turns on CanEscape.
 */
using System;
using UnityEngine;

public class LwfPopupHelpAnimalEvolution : LwfIntegration {
	
	public LwfPopupHelpAnimalEvolution () : base() {
	}
	
	override public void UpdateView () {
		base.UpdateView ();
		
		// Each call pairs a movie instance name with a model member name; text bindings add a
		// third key.
		Jalsato.Ville.SetTextMovieData<Jalsato.Service.Eden.PresentationPopupHelpAnimalEvolutionModel> info = new Jalsato.Ville.SetTextMovieData<Jalsato.Service.Eden.PresentationPopupHelpAnimalEvolutionModel>(this, Jalsato.Service.Eden.PresentationPopupHelpAnimalEvolutionModel.Get);
		
		info.SetFrame("PopupHelpAnimalEvolution_Mc_Frame","Mc");
		info.SetText("PopupHelpAnimalEvolution_Message1Text_Text","Message1Text","PopupHelpAnimalEvolution_Message1Text");
		info.SetText("PopupHelpAnimalEvolution_Message2Text_Text","Message2Text","PopupHelpAnimalEvolution_Message2Text");
		info.SetText("PopupHelpAnimalEvolution_Message3Text_Text","Message3Text","PopupHelpAnimalEvolution_Message3Text");
		info.SetText("PopupHelpAnimalEvolution_Message4Text_Text","Message4Text","PopupHelpAnimalEvolution_Message4Text");
		info.SetText("PopupHelpAnimalEvolution_Message5Text_Text","Message5Text","PopupHelpAnimalEvolution_Message5Text");
		info.SetText("PopupHelpAnimalEvolution_Message6Text_Text","Message6Text","PopupHelpAnimalEvolution_Message6Text");
		info.SetText("PopupHelpAnimalEvolution_Message7Text_Text","Message7Text","PopupHelpAnimalEvolution_Message7Text");
		info.SetText("PopupHelpAnimalEvolution_Message8Text_Text","Message8Text","PopupHelpAnimalEvolution_Message8Text");
	}
	
	override public System.Type[] GetUsePresentationModels () {
		return new System.Type[] { 
			typeof( Jalsato.Service.Eden.PresentationPopupHelpAnimalEvolutionModel ), 
		};
	}
	
	override public void OnPostLoad (object obj) {
		base.OnPostLoad (obj);
		Jalsato.Service.Eden.PresentationPopupHelpAnimalEvolutionModule _module = new Jalsato.Service.Eden.PresentationPopupHelpAnimalEvolutionModule();
		// The load argument goes to the module unchanged; this class keeps no copy of it.
		_module.Init(obj);

		// Turns on the base class's CanEscape flag only after the module is initialised.
		CanEscape = true;
	}
}
