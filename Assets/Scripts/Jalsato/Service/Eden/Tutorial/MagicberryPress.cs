/*
 * Shows the plant info sub-menu's tutorial arrow in Init and hides it in Dispose, for a step built
 * on MenuSubInfoPlant_MagicberryPress.
 */
namespace Jalsato.Service.Eden.Tutorial
{
	public class MagicberryPress : CommandBase
	{
		public MagicberryPress () : base (TutorialEvent.MenuSubInfoPlant_MagicberryPress)
		{
		}
		
		public override void Init ()
		{
			new PresentationMenuSubInfoPlantModule().SetTutorialArrow(true);
		}
		
		public override void Dispose ()
		{
			new PresentationMenuSubInfoPlantModule().SetTutorialArrow(false);
		}
	}
}
