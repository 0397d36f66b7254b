/*
 * Variant of PickVacant for an existing plant. It shows no blinking cursor, and the arrow is
 * raised by the height of plant mPlantId instead of a fixed grid offset.
 */
using UnityEngine;

namespace Jalsato.Service.Eden.Tutorial
{
	public class PickPlant : PickVacant
	{
		long mPlantId;
		
		public PickPlant (int x, int y, long plantId) : base(x, y)
		{
			mPlantId = plantId;
			mSize = "S";
			mWithCursor = false;
		}
		
		protected override void setArrow(string size = "S")
		{
			var offset = new PlantModule().GetHeight(mPlantId);
			var position = mPosition.ToPosition();
			new PresentationTutorialElementModule().Set(mArrowId, 0, size, position.x, position.y + offset);
		}
	}
}
