/*
 * Sets the left animal panel's charm button and icon from the selected animal.
 */
using UnityEngine;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class PresentationMenuMainAnimalLeftModule : Module
	{
		public PresentationMenuMainAnimalLeftModule ()
		{
		}

		/// <summary>
		/// Resets the defaults, then refreshes from the animal when obj is a boxed long instance
		/// id. Any other obj keeps the defaults.
		/// </summary>
		public void Init (object obj)
		{
			PresentationMenuMainAnimalLeftModel pmm = PresentationMenuMainAnimalLeftModel.Get (true);
			pmm.Mc = "SHOW_STOP";
			pmm.CharmButton = "ENABLED";
			pmm.CharmIcon = "ON";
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
			PresentationMenuMainAnimalLeftModel pmm = PresentationMenuMainAnimalLeftModel.Get (true);
			
			//ミヅチュ
			if (pmm.Mc == "HIDE") {
				return;
			}
			
			pmm.Mc = "SHOW_STOP";//２の政策
			
			UserAnimalModel userAnimalModel = UserAnimalModel.Get (instanceId);
			
			// For an unknown instance id only the state change is saved, and the earlier charm
			// settings remain.
			if (userAnimalModel == null) {
				pmm.Save (true);
				return;
			}
			
			// The icon reads OFF when a charm is already equipped, that is when the charm master
			// id is positive.
			pmm.CharmIcon = (userAnimalModel.CharmMasterId > 0) ? "OFF" : "ON";
			pmm.CharmButton = (userAnimalModel.CanEquipCharm () == true) ? "SHOW" : "HIDE";

			pmm.Save (true);
		}
	}
	
}
