/*
 * Triggers on any AnimalIcon_Press event, whatever its payload, once SetTrigger(true) has been
 * called.
 */
namespace Jalsato.Service.Eden.Tutorial
{
	public class AnimalIconPress : ActionBase
	{
		public AnimalIconPress()
		{
		}
		
		protected override bool IsTriggered(TutorialEvent e, object obj)
		{
			return e == TutorialEvent.AnimalIcon_Press;
		}

		public override void Init ()
		{
		}

		public override void Dispose ()
		{
		}
	}
}
