/*
 * Shows the quest top sub-menu's tutorial arrow during the MenuSubQuestTop_QuestPress step, and
 * hides it on Dispose.
 */
namespace Jalsato.Service.Eden.Tutorial
{
	public class QuestPress : CommandBase
	{
		public QuestPress () : base (TutorialEvent.MenuSubQuestTop_QuestPress)
		{
		}
		
		public override void Init ()
		{
			new PresentationMenuSubQuestTopModule().SetTutorialArrow(true);
		}
		
		public override void Dispose ()
		{
			new PresentationMenuSubQuestTopModule().SetTutorialArrow(false);
		}
	}
}
