/*
 * Holds one helper record in an AnimalDatabaseConnector, made of a long UserId, a string Nickname,
 * a bool CanFollow and several int values. Initializer clears the cached instance, stores the
 * connector and the seven-field schema in shared statics, and registers the type with a
 * one-element key array holding null. Get caches the record it fetches, and properties read and
 * write values by name through the base Model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;
namespace Jalsato.Service.Eden
{
	public class MinigameHelperModel : Model
	{
		private static AnimalDatabaseConnector sConnector = null;
		private static Dictionary<string, System.Type> sFields = null;
		public static readonly string ROOT_KEY = "MinigameHelper";
		public static void Initializer(AnimalDatabaseConnector pConnector) {
			// Clearing the cache before switching connectors makes the next Get query the new
			// connector instead of returning a record from an earlier one.
			sInstance = null;
			sConnector = pConnector;
			sFields = new Dictionary<string, System.Type>();
			sFields.Add("UserId", typeof(long));
			sFields.Add("Level", typeof(int));
			sFields.Add("Nickname", typeof(string));
			sFields.Add("AnimalMasterId", typeof(int));
			sFields.Add("Step", typeof(int));
			// CanFollow is the only bool field, so its accessor reads with getData<bool>; the
			// other names map to long, int or string as listed here.
			sFields.Add("CanFollow", typeof(bool));
			sFields.Add("AnimalCharmMasterId", typeof(int));
			// The key array's single entry is null, and no PrimaryIdentifier override is given.
			sConnector.RegisterModel<MinigameHelperModel>("MinigameHelper", new string[1]);
		}
		public override string RootIdentifier { get { return "MinigameHelper"; } }
		public static ICollection Keys {
			get {
				return  sConnector.GetKeys(ROOT_KEY);
			}
		}
      	public void Clear(bool pNotify) {
        	sConnector.Remove(this, pNotify);
      	}
		public static bool TableExists {
			get { return sConnector.TableExists<MinigameHelperModel>(); }
		}
		public static void NotifyAll() {
            sConnector.NotifyAll<MinigameHelperModel>();
		}
		public static void Truncate(bool pNotify) {
            sConnector.Truncate<MinigameHelperModel>(pNotify);
		}
		#region OverrideMethod
		protected override DatabaseConnector DBConnector { get { return sConnector; } }
		public override Dictionary<string, System.Type> Fields { get { return  sFields; } }
		#endregion
		#region Field Methods
		public long UserId { get { return getData<long>("UserId");  }  set { setData("UserId", value); } }
		public int Level { get { return getData<int>("Level");  }  set { setData("Level", value); } }
		public string Nickname { get { return getData<string>("Nickname");  }  set { setData("Nickname", value); } }
		public int AnimalMasterId { get { return getData<int>("AnimalMasterId");  }  set { setData("AnimalMasterId", value); } }
		public int Step { get { return getData<int>("Step");  }  set { setData("Step", value); } }
		public bool CanFollow { get { return getData<bool>("CanFollow");  }  set { setData("CanFollow", value); } }
		public int AnimalCharmMasterId { get { return getData<int>("AnimalCharmMasterId");  }  set { setData("AnimalCharmMasterId", value); } }
		#endregion
		#region Static Accesser Methods
		private static MinigameHelperModel sInstance = null;
		/// <summary>
		/// With the default flag, the connector is queried only while the cache is empty.
		/// Get(false) always queries and stores the result, possibly null, so the next Get()
		/// queries again. It returns null when Initializer has not run.
		/// </summary>
		public static MinigameHelperModel Get(bool pCreateIfNotExisting = true) {
			if (sConnector != null) {
				if (sInstance == null || !pCreateIfNotExisting) {
					sInstance = sConnector.Get<MinigameHelperModel>(pCreateIfNotExisting);
				}
			}
			return sInstance;
		}
      	/// <summary>
      	/// Returns null without a connector. The created record is not cached, so Get() may keep
      	/// returning an earlier cached one.
      	/// </summary>
      	public static MinigameHelperModel Create() {
        	if (sConnector == null) { return null; }
        	return sConnector.Create<MinigameHelperModel>();
      	}
		#endregion
	}
}
