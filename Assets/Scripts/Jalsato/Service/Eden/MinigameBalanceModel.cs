/*
 * Holds a single record of integer tuning values for the minigame, stored through an
 * AnimalDatabaseConnector. Initializer clears the cached instance, keeps the connector, and lists
 * 29 integer fields by name and type. It then registers the type under its root key with a
 * one-element key array whose entry is null. Get keeps the record it fetches in a static field, so
 * repeated reads skip the connector. Each property reads or writes one named value through the
 * base Model. Initializer must run before the static members that use the connector without a null
 * check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;
namespace Jalsato.Service.Eden
{
	public class MinigameBalanceModel : Model
	{
		/// <summary>
		/// Null until Initializer runs. Keys, TableExists, NotifyAll, Truncate and Clear
		/// dereference it directly and throw NullReferenceException before then, while Get and
		/// Create return null.
		/// </summary>
		private static AnimalDatabaseConnector sConnector = null;
		private static Dictionary<string, System.Type> sFields = null;
		public static readonly string ROOT_KEY = "MinigameBalance";
		public static void Initializer(AnimalDatabaseConnector pConnector) {
			// Dropping the cached record first means the next Get asks the newly given connector
			// instead of returning a record fetched through an earlier one.
			sInstance = null;
			sConnector = pConnector;
			sFields = new Dictionary<string, System.Type>();
			// Every entry is typed int, and each property below passes the same name to
			// getData<int> and setData, so renaming an entry here means renaming the matching
			// property string as well.
			sFields.Add("ContinueGem", typeof(int));
			sFields.Add("ContinueTime", typeof(int));
			sFields.Add("RecoveryHeartMax", typeof(int));
			sFields.Add("RecoveryHeartInterval", typeof(int));
			sFields.Add("StoredHeartMax", typeof(int));
			sFields.Add("AcquireLpHelpUse", typeof(int));
			sFields.Add("AcquireLpHelpUsed", typeof(int));
			sFields.Add("ExchangeSpeedForPower", typeof(int));
			sFields.Add("ExchangeHeartForGem", typeof(int));
			sFields.Add("RecoveryHeartForGem", typeof(int));
			sFields.Add("PlantAppearanceMax", typeof(int));
			sFields.Add("PlantAppearanceIntervalForGem", typeof(int));
			sFields.Add("ComboDurationTime", typeof(int));
			sFields.Add("ComboScoreRate", typeof(int));
			sFields.Add("FavoritePlantScoreRate", typeof(int));
			sFields.Add("MegaPlantScoreRate", typeof(int));
			sFields.Add("MegaPlantStaminaRate", typeof(int));
			sFields.Add("GemAppearanceInterval", typeof(int));
			sFields.Add("WaitingMoveSpeed", typeof(int));
			sFields.Add("WaitingDistance", typeof(int));
			sFields.Add("MoveSpeed", typeof(int));
			sFields.Add("JumpToOutsideSpeed", typeof(int));
			sFields.Add("JumpToOutsideLength", typeof(int));
			sFields.Add("OutsideWaitingTime", typeof(int));
			sFields.Add("QuitTime", typeof(int));
			sFields.Add("FullPowerTime", typeof(int));
			sFields.Add("MinimumPullTime", typeof(int));
			sFields.Add("PullOutActionTime", typeof(int));
			sFields.Add("EmoticonDisplayTime", typeof(int));
			// The array holds one null entry rather than a field name. Unlike the keyed models,
			// this type has no PrimaryIdentifier override, and Get passes no key values.
			sConnector.RegisterModel<MinigameBalanceModel>("MinigameBalance", new string[1]);
		}
		/// <summary>
		/// Must stay equal to ROOT_KEY and the name given to RegisterModel, since Keys looks
		/// records up by ROOT_KEY.
		/// </summary>
		public override string RootIdentifier { get { return "MinigameBalance"; } }
		public static ICollection Keys {
			get {
				return  sConnector.GetKeys(ROOT_KEY);
			}
		}
      	public void Clear(bool pNotify) {
        	sConnector.Remove(this, pNotify);
      	}
		public static bool TableExists {
			get { return sConnector.TableExists<MinigameBalanceModel>(); }
		}
		public static void NotifyAll() {
            sConnector.NotifyAll<MinigameBalanceModel>();
		}
		public static void Truncate(bool pNotify) {
            sConnector.Truncate<MinigameBalanceModel>(pNotify);
		}
		#region OverrideMethod
		protected override DatabaseConnector DBConnector { get { return sConnector; } }
		public override Dictionary<string, System.Type> Fields { get { return  sFields; } }
		#endregion
		#region Field Methods
		public int ContinueGem { get { return getData<int>("ContinueGem");  }  set { setData("ContinueGem", value); } }
		public int ContinueTime { get { return getData<int>("ContinueTime");  }  set { setData("ContinueTime", value); } }
		public int RecoveryHeartMax { get { return getData<int>("RecoveryHeartMax");  }  set { setData("RecoveryHeartMax", value); } }
		public int RecoveryHeartInterval { get { return getData<int>("RecoveryHeartInterval");  }  set { setData("RecoveryHeartInterval", value); } }
		public int StoredHeartMax { get { return getData<int>("StoredHeartMax");  }  set { setData("StoredHeartMax", value); } }
		public int AcquireLpHelpUse { get { return getData<int>("AcquireLpHelpUse");  }  set { setData("AcquireLpHelpUse", value); } }
		public int AcquireLpHelpUsed { get { return getData<int>("AcquireLpHelpUsed");  }  set { setData("AcquireLpHelpUsed", value); } }
		public int ExchangeSpeedForPower { get { return getData<int>("ExchangeSpeedForPower");  }  set { setData("ExchangeSpeedForPower", value); } }
		public int ExchangeHeartForGem { get { return getData<int>("ExchangeHeartForGem");  }  set { setData("ExchangeHeartForGem", value); } }
		public int RecoveryHeartForGem { get { return getData<int>("RecoveryHeartForGem");  }  set { setData("RecoveryHeartForGem", value); } }
		public int PlantAppearanceMax { get { return getData<int>("PlantAppearanceMax");  }  set { setData("PlantAppearanceMax", value); } }
		public int PlantAppearanceIntervalForGem { get { return getData<int>("PlantAppearanceIntervalForGem");  }  set { setData("PlantAppearanceIntervalForGem", value); } }
		public int ComboDurationTime { get { return getData<int>("ComboDurationTime");  }  set { setData("ComboDurationTime", value); } }
		public int ComboScoreRate { get { return getData<int>("ComboScoreRate");  }  set { setData("ComboScoreRate", value); } }
		public int FavoritePlantScoreRate { get { return getData<int>("FavoritePlantScoreRate");  }  set { setData("FavoritePlantScoreRate", value); } }
		public int MegaPlantScoreRate { get { return getData<int>("MegaPlantScoreRate");  }  set { setData("MegaPlantScoreRate", value); } }
		public int MegaPlantStaminaRate { get { return getData<int>("MegaPlantStaminaRate");  }  set { setData("MegaPlantStaminaRate", value); } }
		public int GemAppearanceInterval { get { return getData<int>("GemAppearanceInterval");  }  set { setData("GemAppearanceInterval", value); } }
		public int WaitingMoveSpeed { get { return getData<int>("WaitingMoveSpeed");  }  set { setData("WaitingMoveSpeed", value); } }
		public int WaitingDistance { get { return getData<int>("WaitingDistance");  }  set { setData("WaitingDistance", value); } }
		public int MoveSpeed { get { return getData<int>("MoveSpeed");  }  set { setData("MoveSpeed", value); } }
		public int JumpToOutsideSpeed { get { return getData<int>("JumpToOutsideSpeed");  }  set { setData("JumpToOutsideSpeed", value); } }
		public int JumpToOutsideLength { get { return getData<int>("JumpToOutsideLength");  }  set { setData("JumpToOutsideLength", value); } }
		public int OutsideWaitingTime { get { return getData<int>("OutsideWaitingTime");  }  set { setData("OutsideWaitingTime", value); } }
		public int QuitTime { get { return getData<int>("QuitTime");  }  set { setData("QuitTime", value); } }
		public int FullPowerTime { get { return getData<int>("FullPowerTime");  }  set { setData("FullPowerTime", value); } }
		public int MinimumPullTime { get { return getData<int>("MinimumPullTime");  }  set { setData("MinimumPullTime", value); } }
		public int PullOutActionTime { get { return getData<int>("PullOutActionTime");  }  set { setData("PullOutActionTime", value); } }
		public int EmoticonDisplayTime { get { return getData<int>("EmoticonDisplayTime");  }  set { setData("EmoticonDisplayTime", value); } }
		#endregion
		#region Static Accesser Methods
		/// <summary>
		/// The cache behind Get. Initializer resets it to null, but Create never writes to it.
		/// </summary>
		private static MinigameBalanceModel sInstance = null;
		/// <summary>
		/// With the default flag, the connector is queried only while the cache is empty. Passing
		/// false always queries again and overwrites the cache with the result, which may be null.
		/// Example: Get() fetches record R and caches it; a second Get() returns R with no query;
		/// Get(false) queries again, and if nothing is stored it sets the cache to null, so the
		/// next Get() queries with creation allowed. Without a connector it returns null.
		/// </summary>
		public static MinigameBalanceModel Get(bool pCreateIfNotExisting = true) {
			if (sConnector != null) {
				if (sInstance == null || !pCreateIfNotExisting) {
					sInstance = sConnector.Get<MinigameBalanceModel>(pCreateIfNotExisting);
				}
			}
			return sInstance;
		}
      	/// <summary>
      	/// Returns null when Initializer has not run. The new record is not placed in the cache, so
      	/// a Get() that follows an earlier cached Get still returns the earlier record.
      	/// </summary>
      	public static MinigameBalanceModel Create() {
        	if (sConnector == null) { return null; }
        	return sConnector.Create<MinigameBalanceModel>();
      	}
		#endregion
	}
}
