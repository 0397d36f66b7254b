using System;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// 植物(UserPlantModel.Stepの値)
	/// </summary>
	public class PlantModel
	{
		/// <summary>
		/// 作業の段階(UserPlantModel.StepType.BLLOSOMと同じ)
		/// </summary>
		public enum WorkStep
		{
			/// <summary>
			/// Same numeric value as UserPlantModel.Step for a plant that has finished growing;
			/// plants at Step 0 are counted as growing.
			/// </summary>
			BLOSSOM = 1
		}

		/// <summary>
		/// 成長の段階(UserPlantModel.StepType.BLLOSOMと同じ)
		/// </summary>
		public enum GrowthStep
		{
			ADULT = 1
		}
	}
}
