/*
 * Sets the main animal menu's evolution, growth and sell buttons and icons from the selected
 * animal's state.
 */
using UnityEngine;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class PresentationMenuMainAnimalModule : Module
	{
		public PresentationMenuMainAnimalModule ()
		{
		}

		/// <summary>
		/// Writes the defaults, then refreshes the buttons from that animal when obj is a boxed
		/// long instance id.
		/// </summary>
		public void Init (object obj)
		{
			PresentationMenuMainAnimalModel pmm = PresentationMenuMainAnimalModel.Get (true);
			pmm.Mc = "SHOW";
			pmm.EvolutionButton = "DISABLED";
			pmm.GrowthButton = "DISABLED";
			pmm.SellButton = "ENABLED";
			pmm.EvolutionButton = "ENABLED";
			pmm.EvolutionIcon = false;
			pmm.GrowthIcon = false;
			pmm.Save (true);
			
			if (obj != null && obj is long) {
				long instanceId = (long)obj;
				UpdateButton (instanceId);
			}
		}
		
		/// <summary>
		/// ミヅチュは無視
		/// </summary>
		/// <param name="instanceId">Instance identifier.</param>
		public void UpdateButton (long instanceId)
		{
			PresentationMenuMainAnimalModel pmm = PresentationMenuMainAnimalModel.Get (true);
			
			//ミヅチュ
			if (pmm.Mc == "HIDE") {
				return;
			}
			
			pmm.Mc = "SHOW_STOP";//２の政策
			
			UserAnimalModel userAnimalModel = UserAnimalModel.Get (instanceId);
			
			// For an unknown instance only the state change is saved, and the buttons and icons
			// keep their earlier values.
			if (userAnimalModel == null) {
				pmm.Save (true);
				return;
			}
			
			// Buttons follow whether the action is possible at all, while icons follow the
			// current-garden checks, so a button can be enabled with its icon off.
			pmm.EvolutionButton = userAnimalModel.CanEvolve () ? "ENABLED" : "DISABLED";
			
			
			if (userAnimalModel.CanEvolveInCurrentGarden ()) {
				pmm.EvolutionIcon = true;
			} else {
				pmm.EvolutionIcon = false;
			}
				
			pmm.GrowthButton = userAnimalModel.CanGrow () ? "ENABLED" : "DISABLED";
			
			if (userAnimalModel.CanGrowInCurrentGarden ()) {
				pmm.GrowthIcon = true;
			} else {
				pmm.GrowthIcon = false;
			}
			
			pmm.Save (true);
		}
	}
}
