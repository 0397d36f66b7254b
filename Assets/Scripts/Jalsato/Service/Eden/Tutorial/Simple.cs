/*
 * Wraps two optional callbacks as a tutorial action: Init runs the first, Dispose runs the second,
 * and a null callback is skipped. ShouldSkip returns true for every event.
 */
using System;

namespace Jalsato.Service.Eden.Tutorial
{
	public class Simple : IDisposable, IAction
	{
		Action mInit;
		Action mDispose;
		public Simple (Action init, Action dispose = null)
		{
			mInit = init;
			mDispose = dispose;
		}
		
		public void Init()
		{
			if (mInit != null)
			{
				mInit();
			}
		}
		
		public void Dispose ()
		{
			if (mDispose != null)
			{
				mDispose();
			}
		}
		
		public bool ShouldSkip(TutorialEvent e, object obj)
		{
			return true; // Initしかしない。
		}
	}
}
