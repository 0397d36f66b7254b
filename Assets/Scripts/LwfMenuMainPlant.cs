/*
 * Shows the plant menu for one plant instance, tracked in mInstanceId. OnPostLoad sets that id
 * from a long argument or hides the menu for a string. Notify then switches the menu to harvest or
 * fertilizer as plant and selection models change.
 */
using System;
using Jalsato.Ville;
using Jalsato.Service.Eden;

public class LwfMenuMainPlant : LwfIntegration {
	public override void UpdateView()
	{
		base.UpdateView();
		var setMovieData = new SetTextMovieData<PresentationMenuMainPlantModel>(
			this, 
			PresentationMenuMainPlantModel.Get);
		setMovieData
			.SetFrame("MenuMainPlant_HarvestButton_Frame", "HarvestButton")
			.SetFrame("MenuMainPlant_Mc_Frame", "Mc")
			.SetFrame("MenuMainPlant_TutorialArrow2_Frame", "TutorialArrow2");
	}
	
	public override Type[] GetUsePresentationModels()
	{
		return new Type[] {
			typeof(PresentationMenuMainPlantModel)
		};
	}
	
	/// <summary>
	/// Stays 0 until a long load argument or a changed active map element sets it.
	/// </summary>
	private long mInstanceId = 0;
	
	public override void OnPostLoad (object obj)
	{
		base.OnPostLoad (obj);
		
		// A null argument changes nothing; a long sets the id and initialises the module; a string
		// hides the menu; any other type is ignored.
		if (obj != null) {
			var presentation = new PresentationMenuMainPlantModule ();
		
			if (obj is long) {
				mInstanceId = (long)obj;
				presentation.Init (mInstanceId);
			} else if (obj is string) {
				presentation.Hide ();
			}
		}
			
		ClientCapability.AlignBottomRight (lwf);
	}

	
	public override void Notify(object pObj)
	{
		base.Notify (pObj);
		
		ModelNotifier notifier = (ModelNotifier)pObj;
		
		if (notifier.ModelType == typeof(PresentationPlantModel)) {
			// PrimaryValues[0] must be a boxed long, or the cast throws.
			var plantId = (long)(notifier.PrimaryValues [0]);
			
			// Only changes to the tracked plant matter. This branch can switch the menu to harvest
			// but never back.
			if (plantId == mInstanceId) {
				// 収穫可能になったら表示を切り替える
				if (new PlantConfirmModule ().CanHarvest (mInstanceId)) {
					// 	収穫表示に切り替え
					PresentationMenuMainPlantModule presentation = new PresentationMenuMainPlantModule ();
					presentation.SetHarvest ();
				}
			}
			
		} else if (notifier.ModelType == typeof(PresentationActiveMapElementModel)) {
			PresentationActiveMapElementModel activeMapElement = PresentationActiveMapElementModel.Get (true);
			
			// Reselecting the same instance is ignored. A new one picks harvest when CanHarvest is
			// true, otherwise fertilizer.
			if (activeMapElement.InstanceId != mInstanceId) {
				mInstanceId = activeMapElement.InstanceId;
				
				PresentationMenuMainPlantModule presentation = new PresentationMenuMainPlantModule ();
				if (new PlantConfirmModule ().CanHarvest (mInstanceId)) {
					presentation.SetHarvest ();
				} else {
					presentation.SetFertilizer ();
				}
			}
		}
	}
}
