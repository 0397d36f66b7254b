/*
 * Shows the main plant menu's tutorial arrow while this MenuMainPlant_HarvestPress step is active,
 * and hides it on Dispose.
 */
namespace Jalsato.Service.Eden.Tutorial
{
	public class HarvestPress : CommandBase
	{
		public HarvestPress () : base (TutorialEvent.MenuMainPlant_HarvestPress)
		{
		}
		
		public override void Init ()
		{
			new PresentationMenuMainPlantModule().SetTutorialArrow(true);
		}
		
		public override void Dispose ()
		{
			new PresentationMenuMainPlantModule().SetTutorialArrow(false);
		}
	}
}
