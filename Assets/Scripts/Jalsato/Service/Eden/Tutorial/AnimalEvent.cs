/*
 * Triggers when the payload string equals the event name with underscores turned into dots,
 * whatever the event type. ShouldSkip returns false for any executed command starting with
 * WindowAnimalEncounter.
 */
using System;

namespace Jalsato.Service.Eden.Tutorial
{
	public class AnimalEvent : ActionBase
	{
		private TutorialEvent mEvent;
		
		public AnimalEvent (TutorialEvent e)
		{
			mEvent = e;
		}
		
		public override void Init ()
		{
		}

		protected override bool IsTriggered (TutorialEvent e, object obj)
		{
			if ((string)obj == mEvent.ToString().Replace("_", ".")) {
				return true;
			}

			return false;
		}
		
		public override bool ShouldSkip (TutorialEvent e, object obj)
		{
			if (e == TutorialEvent.CommandEngine_Execute) {
				string cmd = (string)obj;

				if (cmd.StartsWith("WindowAnimalEncounter.")) {
					return false;
				}
			}
			
			return true;
		}
	}
}
