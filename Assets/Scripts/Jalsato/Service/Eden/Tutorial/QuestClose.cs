/*
 * Step built on WindowMenuQuest_BackPress with no visuals. ShouldSkip returns false for every
 * event.
 */
namespace Jalsato.Service.Eden.Tutorial
{
	public class QuestClose : CommandBase
	{
		public QuestClose () : base (TutorialEvent.WindowMenuQuest_BackPress)
		{
		}
		
		public override void Init ()
		{
		}
		
		public override void Dispose ()
		{
		}
		
		public override bool ShouldSkip (TutorialEvent e, object obj)
		{
			return false;
		}
	}
}
