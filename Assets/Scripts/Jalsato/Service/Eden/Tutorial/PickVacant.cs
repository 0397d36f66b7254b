/*
 * Highlights one map cell with a blinking cursor and an arrow, and completes when a
 * MapInteraction_Activate ray hit resolves to that cell. ShouldSkip uses the same hit-to-grid
 * conversion and returns false only for an activation on the target cell. Subclasses can change
 * mSize or mWithCursor, or override setArrow.
 */
using System;
using UnityEngine;

namespace Jalsato.Service.Eden.Tutorial
{
	public class PickVacant : ActionBase
	{
		protected GridPosition mPosition;
		/// <summary>
		/// Slot ids passed to PresentationTutorialElementModule for the arrow and the cursor.
		/// </summary>
		protected int mArrowId = 2;
		protected int mCursorId = 1;
		protected string mSize = "S";
		protected bool mWithCursor = true;
		
		public PickVacant (int x, int y) : base()
		{
			mPosition = new GridPosition(x, y);
		}
		
		public override void Init ()
		{
			var position = mPosition.ToPosition();
			if (mWithCursor)
			{
				new PresentationTutorialElementModule().Set(mCursorId, 1, "BLINK", position.x, position.y);
			}
			setArrow(mSize);
		}
		
		public override void Dispose ()
		{
			new PresentationTutorialElementModule().Remove(1);
			new PresentationTutorialElementModule().Remove(2);
		}
		
		protected override bool IsTriggered (TutorialEvent e, object obj)
		{
			if (e == TutorialEvent.MapInteraction_Activate)
			{
				GridPosition position;
				if (GridPosition.GridPositionFromHitPoint(((RaycastHit)obj).point, out position))
				{
					if (position.Equals(mPosition))
					{
						return true;
					}
				}
			}
			return false;
		}
		
		protected virtual void setArrow(string size = "S")
		{
			var position = mPosition.ToPosition();
			// The arrow is drawn two grid heights above the cell's position.
			new PresentationTutorialElementModule().Set(mArrowId, 0, size, position.x, position.y + GridPosition.MAP_GRID_HEIGHT * 2);
		}
		
		public override bool ShouldSkip (TutorialEvent e, object obj)
		{
			if (e == TutorialEvent.MapInteraction_Activate)
			{
				GridPosition position;
				// A hit that does not map to any grid cell falls through to true.
				if (GridPosition.GridPositionFromHitPoint(((RaycastHit)obj).point, out position))
				{
					return !position.Equals(mPosition);
				}
			}
			return true;
		}
	}
}
