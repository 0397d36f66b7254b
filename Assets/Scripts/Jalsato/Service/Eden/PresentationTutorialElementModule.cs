/*
 * Creates or updates tutorial elements keyed by instance id, each with a type, frame label and
 * position, and removes them by the same id.
 */
using System;
using Jalsato.Ville;

/// <summary>
/// [TutorialElement] View
/// </summary>
namespace Jalsato.Service.Eden
{
	/// <summary>
	/// [TutorialElement] Moudle
	/// </summary>
	public class PresentationTutorialElementModule : Module
	{
		public PresentationTutorialElementModule () {}

		/// <summary>
		/// Set
		/// </summary>
		public void Set ( long instanceId, int type, string label, float positionX, float positionY )
		{
			// Only types 0 and 1 are accepted; any other value returns without saving anything.
			if (type < 0 || 2 <= type) {
				return;
			}
			PresentationTutorialElementModel model = PresentationTutorialElementModel.Get( instanceId );
			model.Id = instanceId;
			model.Type = type;
			model.Frame = label;
			model.PositionX = positionX;
			model.PositionY = positionY;
			model.Save();
		}

		/// <summary>
		/// Remove
		/// </summary>
		public void Remove ( long instanceId )
		{
			// The null check makes removing an id with no element a no-op.
			PresentationTutorialElementModel model = PresentationTutorialElementModel.Get( instanceId, false );
			if (model != null) {
				model.Remove();
			}
		}
	}
}
