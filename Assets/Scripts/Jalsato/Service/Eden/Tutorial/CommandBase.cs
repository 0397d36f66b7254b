/*
 * Matches one command. IsTriggered is true, and ShouldSkip false, only for CommandEngine_Execute
 * with a payload equal to mEvent's name with every underscore as a dot, so
 * WindowAnimalEncounter_ThrowPress matches WindowAnimalEncounter.ThrowPress.
 */
using Jalsato.Ville;
using System;

namespace Jalsato.Service.Eden.Tutorial
{
	public abstract class CommandBase : ActionBase
	{
		protected TutorialEvent mEvent;

		public CommandBase (TutorialEvent e)
		{
			mEvent = e;
		}

		protected override bool IsTriggered (TutorialEvent e, object obj)
		{
			return e == TutorialEvent.CommandEngine_Execute && (string)obj == mEvent.ToString().Replace("_", ".");
		}
		
		public override bool ShouldSkip (TutorialEvent e, object obj)
		{
			if (e == TutorialEvent.CommandEngine_Execute && (string)obj == mEvent.ToString().Replace("_", ".")) {
				return false;
			}
			
			return true;
		}
	}
}
