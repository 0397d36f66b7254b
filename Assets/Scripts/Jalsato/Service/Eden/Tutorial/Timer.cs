/*
 * Completes on TutorialEngine_Timer. The seconds constructor arms the engine timer in Init. The
 * Action constructor runs its action instead and arms no timer itself.
 */
using System;

namespace Jalsato.Service.Eden.Tutorial
{
	public class Timer : ActionBase
	{
		float mTimeInSec;
		Action mAction;
		public Timer (float seconds) : base()
		{
			mTimeInSec = seconds;
		}
		public Timer (Action action) : base()
		{
			mAction = action;
		}
		
		public override void Init ()
		{
			if (mAction != null)
			{
				mAction();
			}
			else
			{
				TutorialEngine.GetInstance().SetTimerEvent(mTimeInSec);
			}
		}
		
		protected override bool IsTriggered (TutorialEvent e, object obj)
		{
			return e == TutorialEvent.TutorialEngine_Timer;
		}
	}
}
