/*
 * Holds a single minigame session record in an AnimalDatabaseConnector, covering its ids, time,
 * score, grade, continue count, clear flag, state and an incentive list. Enums give names to the
 * integer codes stored in State and Grade and to tutorial steps. Initializer resets the cached
 * record, keeps the connector and a nine-field schema, and registers the type with a one-element
 * key array holding null. Get caches the fetched record in a static field. IsContinued reads State
 * to tell whether the session is in one of the continuing states.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;
namespace Jalsato.Service.Eden
{
	public class MinigameModel : Model
	{
		/// <summary>
		/// State stores these as an int. START is 1, so TIMEUP through END are 2 to 5, and a stored
		/// 0 matches none of them.
		/// </summary>
		public enum GameState
		{
			START = 1,
			TIMEUP,
			RETRY,
			RESTART,
			END
		}
		/// <summary>
		/// S is 1 and C is 4. Grade is stored as a plain int, and this class does not convert
		/// between the two.
		/// </summary>
		public enum ScoreGrade
		{
			S = 1,
			A,
			B,
			C
		}
		/// <summary>
		/// Values run from 1 to 5, then skip to 7, so TUTORIAL_8 to TUTORIAL_11 are 8 to 11, and no
		/// member has the value 6.
		/// </summary>
		public enum Tutorial
		{
			TUTORIAL_1 = 1,
			TUTORIAL_2,
			TUTORIAL_3,
			TUTORIAL_4,
			TUTORIAL_5,
			TUTORIAL_7 = 7,
			TUTORIAL_8,
			TUTORIAL_9,
			TUTORIAL_10,
			TUTORIAL_11
		}
		private static AnimalDatabaseConnector sConnector = null;
		private static Dictionary<string, System.Type> sFields = null;
		public static readonly string ROOT_KEY = "Minigame";
		public static void Initializer(AnimalDatabaseConnector pConnector) {
			// Resetting the cache makes the next Get query the connector just supplied.
			sInstance = null;
			sConnector = pConnector;
			sFields = new Dictionary<string, System.Type>();
			sFields.Add("MinigameInstanceId", typeof(string));
			sFields.Add("MinigameMasterId", typeof(int));
			sFields.Add("TimeLeft", typeof(int));
			sFields.Add("Score", typeof(int));
			sFields.Add("Grade", typeof(int));
			sFields.Add("ContinueCount", typeof(int));
			sFields.Add("IsClear", typeof(bool));
			sFields.Add("State", typeof(int));
			// This entry registers the open generic List<> type, while the AcquireIncentive
			// accessor reads and writes List<int>.
			sFields.Add("AcquireIncentive", typeof(List<>));
			sConnector.RegisterModel<MinigameModel>("Minigame", new string[1]);
		}
		public override string RootIdentifier { get { return "Minigame"; } }
		public static ICollection Keys {
			get {
				return  sConnector.GetKeys(ROOT_KEY);
			}
		}
      	public void Clear(bool pNotify) {
        	sConnector.Remove(this, pNotify);
      	}
		public static bool TableExists {
			get { return sConnector.TableExists<MinigameModel>(); }
		}
		public static void NotifyAll() {
            sConnector.NotifyAll<MinigameModel>();
		}
		public static void Truncate(bool pNotify) {
            sConnector.Truncate<MinigameModel>(pNotify);
		}
		#region OverrideMethod
		protected override DatabaseConnector DBConnector { get { return sConnector; } }
		public override Dictionary<string, System.Type> Fields { get { return  sFields; } }
		#endregion
		#region Field Methods
		public string MinigameInstanceId { get { return getData<string>("MinigameInstanceId");  }  set { setData("MinigameInstanceId", value); } }
		public int MinigameMasterId { get { return getData<int>("MinigameMasterId");  }  set { setData("MinigameMasterId", value); } }
		public int TimeLeft { get { return getData<int>("TimeLeft");  }  set { setData("TimeLeft", value); } }
		public int Score { get { return getData<int>("Score");  }  set { setData("Score", value); } }
		public int Grade { get { return getData<int>("Grade");  }  set { setData("Grade", value); } }
		public int ContinueCount { get { return getData<int>("ContinueCount");  }  set { setData("ContinueCount", value); } }
		public bool IsClear { get { return getData<bool>("IsClear");  }  set { setData("IsClear", value); } }
		public int State { get { return getData<int>("State");  }  set { setData("State", value); } }
		public List<int> AcquireIncentive { get { return getData<List<int>>("AcquireIncentive");  }  set { setData("AcquireIncentive", value); } }
		#endregion
		#region Static Accesser Methods
		private static MinigameModel sInstance = null;
		/// <summary>
		/// Queries the connector only while the cache is empty, unless called with false, which
		/// always queries and overwrites the cache, possibly with null. It returns null when
		/// Initializer has not run.
		/// </summary>
		public static MinigameModel Get(bool pCreateIfNotExisting = true) {
			if (sConnector != null) {
				if (sInstance == null || !pCreateIfNotExisting) {
					sInstance = sConnector.Get<MinigameModel>(pCreateIfNotExisting);
				}
			}
			return sInstance;
		}
      	/// <summary>
      	/// Returns null without a connector. The new record is not placed in the cache read by Get.
      	/// </summary>
      	public static MinigameModel Create() {
        	if (sConnector == null) { return null; }
        	return sConnector.Create<MinigameModel>();
      	}
		/// <summary>
		/// Returns true only for stored states 2, 3 and 4 (TIMEUP, RETRY, RESTART), and false for
		/// START (1), END (5) or any other integer. For example, a record with State 3 counts as
		/// continued, while one with State 0 does not.
		/// </summary>
		public bool IsContinued()
		{
			bool result = false;
			
			if(State == (int)MinigameModel.GameState.TIMEUP ||
				State == (int)MinigameModel.GameState.RETRY ||
				State == (int)MinigameModel.GameState.RESTART)
			{
				result = true;
			}

			return result;
		}
		#endregion
	}
}
