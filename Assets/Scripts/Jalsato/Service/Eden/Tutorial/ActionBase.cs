/*
 * Base for tutorial steps. Event answers false until SetTrigger(true), then defers to IsTriggered.
 * ShouldSkip returns true unless overridden.
 */
using System;

namespace Jalsato.Service.Eden.Tutorial
{
	public abstract class ActionBase : IDisposable, IAction, ITrigger
	{
		protected bool mIsTrigger;

		public abstract void Init();
		
		protected abstract bool IsTriggered(TutorialEvent e, object obj);

		public virtual bool ShouldSkip(TutorialEvent e, object obj)
		{
			return true;
		}
		
		public virtual void Dispose ()
		{
		}
		
		public void SetTrigger(bool enable)
		{
			mIsTrigger = enable;
		}
		
		public bool Event (TutorialEvent e, object obj)
		{
			if (mIsTrigger) {
				return IsTriggered (e, obj);
			}
			return false;
		}
	}
}
