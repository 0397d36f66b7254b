/*
 * Marks a destination cell with a STOP tutorial element and opens the Tutorial.Guide view. It
 * completes when a PlantDrag_Move event reports exactly that cell. Dispose removes both the
 * element and the view.
 */
using System;
using UnityEngine;

namespace Jalsato.Service.Eden.Tutorial
{
	public class MovePlant : ActionBase
	{
		int mX;
		int mY;
		
		public MovePlant (int destinationX, int destinationY) : base()
		{
			mX = destinationX;
			mY = destinationY;
		}
		
		public override void Init ()
		{
			var position = new GridPosition(mX, mY).ToPosition();
			new PresentationTutorialElementModule().Set(1, 1, "STOP", position.x, position.y);
			ViewEngine.GetInstance().AddView("Tutorial.Guide");
		}
		
		public override void Dispose ()
		{
			new PresentationTutorialElementModule().Remove(1);
			ViewEngine.GetInstance().RemoveView("Tutorial.Guide", false);
		}
		
		protected override bool IsTriggered (TutorialEvent e, object obj)
		{
			if (e == TutorialEvent.PlantDrag_Move)
			{
				var position = (GridPosition)obj;
				if (position.x == mX && position.y == mY)
				{
					return true;
				}
			}
			return false;
		}
		
		public override bool ShouldSkip (TutorialEvent e, object obj)
		{
			// A drag returns false only when the dragged cell lies inside the CanMove box. Every
			// other event returns true.
			if (e == TutorialEvent.MapInteraction_Drag)
			{
				return !CanMove((GridPosition)obj);
			}
			return true;
		}
		
		bool CanMove(GridPosition position)
		{
			// Taking the min and max of the fixed pairs gives the box x 21 to 22 and y 18 to 22,
			// with both bounds included.
			int minX = Math.Min(22, 21);
			int maxX = Math.Max(22, 21);
			int minY = Math.Min(22, 18);
			int maxY = Math.Max(22, 18);
			return position.x >= minX && position.x <= maxX && position.y >= minY && position.y <= maxY;
		}
	}
}
