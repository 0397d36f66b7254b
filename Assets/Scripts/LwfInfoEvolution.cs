/*
 * Shows the Num and Max digit counters from PresentationInfoEvolutionModel, aligned to the
 * top-right after loading. Notify also reacts to UserIslandModel changes. It recomputes Max from
 * the island module's active breeding maximum and saves the model.
 */
using System;
using Jalsato.Ville;
using LWF;
using UnityEngine;

public class LwfInfoEvolution : LwfIntegration {
	public LwfInfoEvolution() {
	}

	public override void UpdateView() {
		base.UpdateView();
		Jalsato.Ville.SetTextMovieData<Jalsato.Service.Eden.PresentationInfoEvolutionModel> data = new Jalsato.Ville.SetTextMovieData<Jalsato.Service.Eden.PresentationInfoEvolutionModel>(
			this, Jalsato.Service.Eden.PresentationInfoEvolutionModel.Get
		);
		data.SetDigitNum("InfoEvolution_Max_DigitNum", "Max");
		data.SetDigitNum("InfoEvolution_Num_DigitNum", "Num");
	}
	
	public override System.Type[] GetUsePresentationModels() {
		return new System.Type[]{
			typeof(Jalsato.Service.Eden.PresentationInfoEvolutionModel),
		};
	}

    public override void OnPostLoad(object obj) {
        base.OnPostLoad(obj);
		new Jalsato.Service.Eden.PresentationInfoEvolutionModule().Init(obj);
		Jalsato.Ville.ClientCapability.AlignTopRight(lwf);
    }
	
	public override void Notify(object pObj) {
		base.Notify(pObj);
		Jalsato.Ville.ModelNotifier mn = (Jalsato.Ville.ModelNotifier)pObj;
		// Island data changes, not this view's own model, trigger the recount.
		if (mn.ModelType == typeof(Jalsato.Service.Eden.UserIslandModel)) {
			Jalsato.Service.Eden.PresentationInfoEvolutionModel model = Jalsato.Service.Eden.PresentationInfoEvolutionModel.Get();
			// Two digits, padded with blanks and aligned left.
			model.Max = new Jalsato.Ville.DigitNum(
				new Jalsato.Service.Eden.IslandModule().GetActiveBreedingMax(),
				2, Jalsato.Ville.DigitNum.BlankDigitType.Blank, Jalsato.Ville.DigitNum.AlignType.LEFT
			);
			model.Save();
		}
    }
}
