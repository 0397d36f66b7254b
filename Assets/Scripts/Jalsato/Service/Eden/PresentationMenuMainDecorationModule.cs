/*
 * Enables the decoration menu's put-away and sell buttons each time it is initialised.
 */
using UnityEngine;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class PresentationMenuMainDecorationModule : Module
	{
		public PresentationMenuMainDecorationModule ()
		{
		}

		public void Init (object obj)
		{
			PresentationMenuMainDecorationModel pmm = PresentationMenuMainDecorationModel.Get (true);
			pmm.PutawayButton = "ENABLE";
			pmm.SellButton = "ENABLE";
			pmm.Save (true);
		}
	}
}
