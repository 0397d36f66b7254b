/*
 * Names the map object kinds stored in Type values; 0 to 5 are consecutive, and the NEIGHBOR_
 * kinds form a separate block starting at 101.
 */
using System;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// MasterObjectType
	/// </summary>
	public partial class MasterObjectTypeModel : Model
	{
		/// <summary>
		/// マップ上の物の種類(Presentation*.Typeの値)
		/// </summary>
		public enum ObjectType
		{
			VACANT = 0,
			PLANT = 1,
			ANIMAL = 2,
			DECORATION = 3,
			BREEDING = 4,
			DISABLE = 5,
			NEIGHBOR_GEM = 101,
			NEIGHBOR_RANDOMBOX = 102,
			NEIGHBOR_STATUE = 103
		}
	}
}
