/*
 * A WaitEvent built with true that, on Dispose, removes its hold event from the engine before base
 * cleanup.
 */
namespace Jalsato.Service.Eden.Tutorial
{
	public class WaitHoldEvent : WaitEvent
	{
		private TutorialEvent holdEvent;

		public WaitHoldEvent (TutorialEvent e) : base (e, true)
		{
			holdEvent = e;
		}

		public override void Dispose ()
		{
			TutorialEngine.GetInstance ().RemoveHoldEvent (holdEvent);
			base.Dispose ();
		}
	}
}
