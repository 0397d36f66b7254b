/*
 * Shows the main top menu's tutorial arrow in Init and hides it in Dispose, for a step built on
 * MenuMainTop_MenuPress.
 */
namespace Jalsato.Service.Eden.Tutorial
{
	public class MenuPress : CommandBase
	{
		public MenuPress () : base (TutorialEvent.MenuMainTop_MenuPress)
		{
		}
		
		public override void Init ()
		{
			new PresentationMenuMainTopModule().SetTutorialArrow(true);
		}
		
		public override void Dispose ()
		{
			new PresentationMenuMainTopModule().SetTutorialArrow(false);
		}
	}
}
