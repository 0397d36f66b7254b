/*
 * Pushes the camera to a grid cell. When mIsTrigger is set, it polls every PollingInSec seconds
 * until the camera model is no longer in transition.
 */
using UnityEngine;
using Jalsato.Ville;

namespace Jalsato.Service.Eden.Tutorial
{
	public class MoveCamera : ActionBase
	{
		const float PollingInSec = 0.1f;
		int mX;
		int mY;
		
		public MoveCamera(int x, int y) : base()
		{
			// Takes 1-based coordinates: x 5 is stored as grid 4.
			mX = x - 1;
			mY = y - 1;
		}
		
		public static MoveCamera Center()
		{
			var island = MasterIslandModel.Get(EdenUserModel.Get().ActiveIslandId);
			// Example: on an island 20 wide, topX is 11, which the constructor turns back into
			// grid 10.
			int topX = (island.SizeX / 2) + 1;
			int topY = (island.SizeY / 2) + 1;
			return new MoveCamera(topX, topY);
		}
		
		public override void Init ()
		{
			var position = new GridPosition(mX, mY).ToPosition();
			new PresentationCameraModule().Push(position.x, position.y, 1f);
			if (mIsTrigger)
			{
				TutorialEngine.GetInstance().SetTimerEvent(PollingInSec);
			}
		}
		
		protected override bool IsTriggered (TutorialEvent e, object obj)
		{
			if (PresentationCameraModel.Get().InTransition)
			{
				TutorialEngine.GetInstance().SetTimerEvent(PollingInSec);
				return false;
			}
			return true;
		}
	}
}
