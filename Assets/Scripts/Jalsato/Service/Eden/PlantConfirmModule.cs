/*
 * Answers questions about a planted tile from user and master plant data: name, harvest reward,
 * mastery count and border, growth percentage, seconds left, growth stage and harvest readiness.
 * Timing rests on GetProgressTime, which is the time since the Ptime planting stamp plus the
 * stored Reduction seconds, compared against the master GrowthTime. The user plant is looked up
 * fresh on each call. Most methods return zero, empty or SEED when it is missing.
 */
namespace Jalsato.Service.Eden
{
	using System;
	using System.Collections;
	
	using Jalsato.Ville;
	
	/// <summary>
	/// GameStart.js参照
	///  growingStatus
	/// 1 SEED
	/// 2 GROWING
	/// 3 MAX
	/// </summary>
	public class PlantConfirmModule
	{
		#region Constructor
		public PlantConfirmModule ()
		{
		}
		#endregion
		
		#region Methods
		public string GetPlantName (long instanceId)
		{
			UserPlantModel modelUserPlant = UserPlantModel.Get (instanceId, false);
			if (modelUserPlant == null || modelUserPlant.Id == 0) {
				return string.Empty;	
			}
			MasterPlantModel modelMasterPlant = MasterPlantModel.Get (modelUserPlant.PlantMasterId);
			return modelMasterPlant.Name;
		}
		
		/// <summary>
		/// A missing plant, or one with Id 0, yields Exp and Lp of 0; otherwise the work is
		/// delegated to the master-id version.
		/// </summary>
		public Hashtable GetHarvestPoint (long instanceId)
		{
			var hashtable = new Hashtable ();
			
			UserPlantModel modelUserPlant = UserPlantModel.Get (instanceId, false);
			if (modelUserPlant == null || modelUserPlant.Id == 0) {
				hashtable ["Exp"] = 0;
				hashtable ["Lp"] = 0;
				return hashtable;	
			}
			
			return GetHarvestPointFromMasterId (modelUserPlant.PlantMasterId);
		}
		
		public Hashtable GetHarvestPointFromMasterId (int masterId)
		{
			MasterPlantModel modelMasterPlant = MasterPlantModel.Get (masterId);
			UserPlantCollectionModel userPlantCollection = UserPlantCollectionModel.Get (masterId, true);
			MasterPlantGrowthModel modelMasterPlantGrowth = MasterPlantGrowthModel.Get (modelMasterPlant.GrowthMasterId);
			
			int harvestLp = modelMasterPlant.AquireLp;
			int harvestExp = modelMasterPlant.AquireExp;
			
			// Once the harvested count reaches the growth border, BonusValue is added to Lp or Exp
			// according to BonusType. For example, AquireLp 10, border 5, count 5 and an LP bonus
			// of 3 give Lp 13. Any other bonus type adds nothing.
			if (userPlantCollection.TotalCount >= modelMasterPlantGrowth.BorderCount) {
				if (modelMasterPlantGrowth.BonusType == (int)EdenConstants.BonusType.LP) {
					harvestLp += modelMasterPlantGrowth.BonusValue;
				} else if (modelMasterPlantGrowth.BonusType == (int)EdenConstants.BonusType.EXP) {
					harvestExp += modelMasterPlantGrowth.BonusValue;
				}
			}
			var hashtable = new Hashtable ();
			hashtable ["Exp"] = harvestExp;
			hashtable ["Lp"] = harvestLp;
			return hashtable;
		}
		
		public int GetTotalCount (long instanceId)
		{
			UserPlantModel modelUserPlant = UserPlantModel.Get (instanceId, false);
			if (modelUserPlant == null || modelUserPlant.Id == 0) {
				return 0;
			}
			
			UserPlantCollectionModel userPlantCollection = UserPlantCollectionModel.Get (modelUserPlant.PlantMasterId, true);
			return userPlantCollection.TotalCount;
		}
		
		public int GetBorderCount (long instanceId)
		{
			UserPlantModel modelUserPlant = UserPlantModel.Get (instanceId, false);
			if (modelUserPlant == null || modelUserPlant.Id == 0) {
				return 0;
			}
			
			MasterPlantModel modelMasterPlant = MasterPlantModel.Get (modelUserPlant.PlantMasterId);
			MasterPlantGrowthModel modelMasterPlantGrowth = MasterPlantGrowthModel.Get (modelMasterPlant.GrowthMasterId);
			return modelMasterPlantGrowth.BorderCount;
		}
		
		public int GetProgress (long instanceId)
		{
			UserPlantModel modelUserPlant = UserPlantModel.Get (instanceId, false);
			if (modelUserPlant == null || modelUserPlant.Id == 0) {
				return 0;
			}
			
			MasterPlantModel modelMasterPlant = MasterPlantModel.Get (modelUserPlant.PlantMasterId);
			TimeSpan growTimeSpan = TimeSpan.FromSeconds (modelMasterPlant.GrowthTime);
			TimeSpan progress = GetProgressTime (instanceId);
			
			// A growth time of zero or less returns 0 rather than dividing by zero.
			if (growTimeSpan.Ticks <= 0) {
				return 0;
			}
			
			// For example, 45 minutes of a 60 minute growth gives 0.75, which becomes 75. The
			// result is then clamped to the range 0 to 100.
			float value = (float)progress.Ticks / (float)growTimeSpan.Ticks;
			int percent = (int)(value * 100.0f);
			
			if (percent < 0) {
				percent = 0;	
			}
			if (percent > 100) {
				percent = 100;
			}
			
			return percent;
		}
		
		public int GetRestTime (long instanceId)
		{
			UserPlantModel modelUserPlant = UserPlantModel.Get (instanceId, false);
			if (modelUserPlant == null || modelUserPlant.Id == 0) {
				return 0;
			}
			
			int progressTime = (int)GetProgressTime (instanceId).TotalSeconds;
			
			MasterPlantModel modelMasterPlant = MasterPlantModel.Get (modelUserPlant.PlantMasterId);
			
			
			// Clamped to 0 once the plant has fully grown.
			int restTime = modelMasterPlant.GrowthTime - progressTime;
			if (restTime < 0) {
				restTime = 0;	
			}
			
			return restTime;
		}
		
		
		
		
		/// <summary>
		/// 　カエルが出現したりタップなどでリッチな演出とか　急いでる時は開花で止める
		///　それ以外は普通に成熟に動かす
		/// </summary>
		public PLANT_STATUS GetPlantStatus (long instanceId)
		{
			if (instanceId <= 0) {
				return PLANT_STATUS.SEED;
			}
			
			UserPlantModel modelUserPlant = UserPlantModel.Get (instanceId, false);
			if (modelUserPlant == null) {
				return PLANT_STATUS.SEED;
			} 
			
			// Any step other than TILE_PLANT counts as MAX without checking growth time.
			if (modelUserPlant.Step != (int)EdenConstants.StepType.TILE_PLANT) {
				return PLANT_STATUS.MAX;
			}
			
			int progressTime = (int)GetProgressTime (instanceId).TotalSeconds;
			
			// in 植物Masterped
			MasterPlantModel modelMasterPlant = MasterPlantModel.Get (modelUserPlant.PlantMasterId);
			
			
			// GrowthTime is halved with integer division, so 7 gives 3 and the plant is GROWING
			// from 3 seconds on. A TILE_PLANT plant never reaches MAX here, however long it grows.
			if (progressTime >= (modelMasterPlant.GrowthTime / 2)) {
				return PLANT_STATUS.GROWING;
			}
			
			
			return PLANT_STATUS.SEED;
		}
		
		/// <summary>
		/// 開花時間
		/// </summary>
		public bool IsBlossomTime (long instanceId)
		{
			if (instanceId <= 0) {
				return false;
			}
			
			UserPlantModel modelUserPlant = UserPlantModel.Get (instanceId, false);
			if (modelUserPlant == null) {
				return false;
			}
			
			int progressTime = (int)GetProgressTime (instanceId).TotalSeconds;
			
			// in PLANT MASTER
			MasterPlantModel modelMasterPlant = MasterPlantModel.Get (modelUserPlant.PlantMasterId);

			
			// Blossom starts when progress reaches the full GrowthTime; Step is not checked here.
			if (progressTime >= modelMasterPlant.GrowthTime) {
				return true;
			}
			
			return false;
		}
		
		public bool IsPlantMax (long instanceId)
		{
			PLANT_STATUS plantStatus = GetPlantStatus (instanceId);
			if (plantStatus == PLANT_STATUS.MAX) {
				return true;
			}
			return false;
		}
		
		public bool CanHarvest (long instanceId)
		{
			if (IsPlantMax (instanceId)) {
				PlantModule plantModule = new PlantModule ();
				// A plant can be harvested only when it is MAX and PlantModule reports no animal
				// coming.
				if (!plantModule.IsAnimalComing (instanceId)) {
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// 植えてからの時間
		/// </summary>
		public TimeSpan GetProgressTime (long instanceId)
		{
			UserPlantModel modelUserPlant = UserPlantModel.Get (instanceId, false);
			// A missing plant or a negative id gives zero progress.
			if (modelUserPlant == null || instanceId < 0) {
				
				return TimeSpan.FromSeconds (0);
			}
			
			DateTime putTime = getPutTime (instanceId);
			DateTime currentTime = new TimeModule ().GetCurrentTime ();
			TimeSpan elapsedTime = currentTime - putTime;
			
			// Reduction seconds push the plant ahead; for example, 600 s elapsed plus 300
			// reduction gives 900 s.
			return elapsedTime + TimeSpan.FromSeconds (modelUserPlant.Reduction);
		}
		
		/// <summary>
		/// 植えた時間
		/// </summary>
		private DateTime getPutTime (long instanceId)
		{
			UserPlantModel modelUserPlant = UserPlantModel.Get (instanceId, false);
			if (modelUserPlant == null) {
				// A missing plant yields tick 0 as its planting time.
				return new DateTime (0);
			}
			
			// Ptime is accepted with either dashes or slashes as date separators. It is parsed
			// with the invariant culture, and any other layout throws FormatException.
			string ptime = modelUserPlant.Ptime.Replace ("-", "/");
			DateTime putTime = System.DateTime.ParseExact (ptime, "yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
			return putTime;
		}
		#endregion

		#region Enums
		public enum PLANT_STATUS
		{
			/// <summary>
			/// SEED is 1, so GROWING is 2 and MAX is 3, matching the growingStatus values listed
			/// above.
			/// </summary>
			SEED = 1,
			GROWING,
			MAX
		}
		#endregion
	}
}
