/*
 * Completes on the one event given to the constructor. With showIcon, Init blocks interaction
 * under the TUTORIAL key and Dispose unlocks that key, so the two calls stay paired.
 */
using Jalsato.Ville;

namespace Jalsato.Service.Eden.Tutorial
{
	public class WaitEvent : ActionBase
	{
		TutorialEvent mEvent;
		bool showIcon;
		public WaitEvent (TutorialEvent e, bool showIcon = false) : base()
		{
			mEvent = e;
			this.showIcon = showIcon;
		}
		
		public override void Init ()
		{
			if (showIcon)
			{
				ViewEngine.GetInstance().BlockInteraction(EdenConstants.TUTORIAL, true);
			}
		}
		
		public override void Dispose ()
		{
			if (showIcon)
			{
				ViewEngine.GetInstance().UnlockInteraction(EdenConstants.TUTORIAL, true);
			}
		}
		
		protected override bool IsTriggered (TutorialEvent e, object obj)
		{
			return e == mEvent;
		}
	}
}
