/*
 * Drives the neighbor transition window's presentation model. Init sets it to closed with an empty
 * box state. OpenTransition switches it to the open states, saves it and then plays the
 * box-opening sound effect.
 */
namespace Jalsato.Service.Eden
{
	using UnityEngine;
	using Jalsato.Ville;
	
	public class PresentationWindowNeighborTransitionModule : Jalsato.Ville.Module
	{
		public void Init(object obj)
		{
			PresentationWindowNeighborTransitionModel model = PresentationWindowNeighborTransitionModel.Get(true);

			model.Mc = "CLOSE";
			model.Box = string.Empty;
			
			model.Save(true);
		}

		public void OpenTransition()
		{
			PresentationWindowNeighborTransitionModel model = PresentationWindowNeighborTransitionModel.Get(true);

			model.Mc = "OPEN";
			model.Box = "BOX_OPEN";
			
			model.Save(true);
			
			SoundEngine.GetInstance().PlaySE("Code.NeighborTransitionBoxOpen");
		}
	}
}
