/*
 * Turns main menu tutorial arrow 1 on at Init and off at Dispose, for the MenuMainMenu_ShopPress
 * step.
 */
namespace Jalsato.Service.Eden.Tutorial
{
	public class ShopPress : CommandBase
	{
		public ShopPress () : base (TutorialEvent.MenuMainMenu_ShopPress)
		{
		}
		
		public override void Init ()
		{
			new PresentationMenuMainMenuModule().SetTutorialArrow(1, true);
		}
		
		public override void Dispose ()
		{
			new PresentationMenuMainMenuModule().SetTutorialArrow(1, false);
		}
	}
}
