/*
 * Shows the arrow on the level-up unlock window, makes the tutorial engine interactive, and
 * completes on WindowMessageUserLevelupunlock_UnlockFinish. ShouldSkip returns false only for
 * commands whose name contains WindowMessageUserLevelupunlock. Dispose hides the arrow but leaves
 * IsInteractive as it was set.
 */
using System;

namespace Jalsato.Service.Eden.Tutorial
{
	public class Unlock : ActionBase
	{
		public Unlock () : base()
		{
		}
		
		public override void Init ()
		{
			new PresentationWindowMessageUserLevelupunlockModule().SetArrow(true);
			TutorialEngine.GetInstance().IsInteractive = true;
		}
		
		public override void Dispose ()
		{
			new PresentationWindowMessageUserLevelupunlockModule().SetArrow(false);
		}
		
		protected override bool IsTriggered (TutorialEvent e, object obj)
		{
			return e == TutorialEvent.WindowMessageUserLevelupunlock_UnlockFinish;
		}
		
		public override bool ShouldSkip (TutorialEvent e, object obj)
		{
			if (e == TutorialEvent.CommandEngine_Execute)
			{
				var command = (string)obj;
				if (command.Contains("WindowMessageUserLevelupunlock"))
				{
					return false;
				}
			}
			return true;
		}
	}
}
