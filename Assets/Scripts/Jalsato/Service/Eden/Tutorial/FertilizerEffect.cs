/*
 * Clears the active map selection and closes both plant info views, then plays the fertilizer
 * effect at plant mId's position. The Z position is pulled back by half the grid Z margin, and the
 * height comes from that plant. The effect's callback raises Effect_FertilizerComplete, the event
 * the WaitEvent base was built on.
 */
using UnityEngine;

namespace Jalsato.Service.Eden.Tutorial
{
	public class FertilizerEffect : WaitEvent
	{
		long mId;
		public FertilizerEffect(long id) : base(TutorialEvent.Effect_FertilizerComplete)
		{
			mId = id;
		}
		public override void Init ()
		{
			new ActiveMapElementModule().Clear();
			// EdenTutorialController.cs の OnUpdateTutorialExec と同じ。
			ViewEngine.GetInstance().RemoveView("Menu.Sub.Info.Plant", false);
			ViewEngine.GetInstance().RemoveView("Info.Plant", false);
			
			// menu_plant_mainc.svc の PlantFertilizerYesActionNetwork.cs と同じ。
			PresentationPlantModel plant = PresentationPlantModel.Get(mId, true);
			new PresentationMapEffectModule().SetData(PresentationMapEffectModule.EffectType.effect_plant_fertilizer, plant.PositionX, plant.PositionY, plant.PositionZ - GridPosition.MAP_GRID_Z_MARGIN / 2f, new PlantModule().GetHeight(mId), null,
				_ => {
					TutorialEngine.GetInstance().Event(TutorialEvent.Effect_FertilizerComplete, null);
				});
		}
	}
}
