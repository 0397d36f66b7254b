/*
 * Forces user plant mId to the ADULT growth step and saves it, then plays the growth effect. The
 * effect's callback raises Effect_GrowthComplete, the event this step waits for.
 */
namespace Jalsato.Service.Eden.Tutorial
{
	public class PlantCompleteEffect : WaitEvent
	{
		long mId;
		
		public PlantCompleteEffect(long id) : base(TutorialEvent.Effect_GrowthComplete)
		{
			mId = id;
		}
		
		public override void Init ()
		{
			var userPlant = UserPlantModel.Get(mId, true);
			userPlant.Step = (int)PlantModel.GrowthStep.ADULT;
			userPlant.Save();
			new PlantModule().AddGrowthEffectAction(mId, (obj) =>
			{
				TutorialEngine.GetInstance().Event(TutorialEvent.Effect_GrowthComplete, null);
			});
		}
	}
}
