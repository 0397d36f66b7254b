/*
 * Maps friend records onto an AnimalDatabaseConnector; each is keyed by a long UserId and holds a
 * nickname, several integer values and animal ids. Initializer fills the shared static schema with
 * eleven fields and registers the type with UserId as its only primary key; it must run before any
 * other member. Instances read and write values by field name through the base Model. Static
 * members forward to the connector, including GetAll helpers that ask it for one named column of
 * this type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;
namespace Jalsato.Service.Eden
{
	public class MinigameFriendModel : Model
	{
		/// <summary>
		/// Null until Initializer runs. Keys, Count, IsEmpty, Find, TableExists, NotifyAll,
		/// Truncate, Clear and the GetAll helpers dereference it without a check and throw
		/// NullReferenceException before then.
		/// </summary>
		private static AnimalDatabaseConnector sConnector = null;
		private static Dictionary<string, System.Type> sFields = null;
		public static readonly string ROOT_KEY = "MinigameFriend";
		public static void Initializer(AnimalDatabaseConnector pConnector) {
			sConnector = pConnector;
			sFields = new Dictionary<string, System.Type>();
			// UserId is the only long field. Get and Create take a long key and place it boxed as
			// a long in the key array; an int argument still compiles because it widens to long.
			sFields.Add("UserId", typeof(long));
			// Nickname is the only string field; every other field except UserId is an int.
			sFields.Add("Nickname", typeof(string));
			sFields.Add("Level", typeof(int));
			sFields.Add("Power", typeof(int));
			sFields.Add("Speed", typeof(int));
			sFields.Add("Incentive", typeof(int));
			sFields.Add("Rarity", typeof(int));
			sFields.Add("AnimalInstanceId", typeof(int));
			sFields.Add("AnimalMasterId", typeof(int));
			sFields.Add("Step", typeof(int));
			sFields.Add("AnimalCharmMasterId", typeof(int));
			sConnector.RegisterModel<MinigameFriendModel>("MinigameFriend", new string[] { "UserId" });
		}
		public override string RootIdentifier { get { return "MinigameFriend"; } }
		/// <summary>
		/// Returns a new one-element array on every read, so changes to it are not kept.
		/// </summary>
		public override string[] PrimaryIdentifier { get { return new string [] {  "UserId"}; } }
		public static ICollection Keys {
			get {
				return  sConnector.GetKeys(ROOT_KEY);
			}
		}
      	public void Clear(bool pNotify) {
        	sConnector.Remove(this, pNotify);
      	}
		public static bool TableExists {
			get { return sConnector.TableExists<MinigameFriendModel>(); }
		}
		public static void NotifyAll() {
            sConnector.NotifyAll<MinigameFriendModel>();
		}
		public static void Truncate(bool pNotify) {
            sConnector.Truncate<MinigameFriendModel>(pNotify);
		}
		#region OverrideMethod
		protected override DatabaseConnector DBConnector { get { return sConnector; } }
		public override Dictionary<string, System.Type> Fields { get { return  sFields; } }
		#endregion
		#region Field Methods
		public long UserId { get { return getData<long>("UserId");  }  set { setData("UserId", value); } }
		/// <summary>
		/// Passes this type and the column name to the connector. The element type long matches the
		/// type registered for UserId, just as the int helpers below match their int columns.
		/// </summary>
		public static List<long> GetAllUserId() {
			return sConnector.GetAll<long>(typeof(MinigameFriendModel), "UserId");
		}
		public string Nickname { get { return getData<string>("Nickname");  }  set { setData("Nickname", value); } }
		public int Level { get { return getData<int>("Level");  }  set { setData("Level", value); } }
		public int Power { get { return getData<int>("Power");  }  set { setData("Power", value); } }
		public int Speed { get { return getData<int>("Speed");  }  set { setData("Speed", value); } }
		public int Incentive { get { return getData<int>("Incentive");  }  set { setData("Incentive", value); } }
		public int Rarity { get { return getData<int>("Rarity");  }  set { setData("Rarity", value); } }
		public int AnimalInstanceId { get { return getData<int>("AnimalInstanceId");  }  set { setData("AnimalInstanceId", value); } }
		/// <summary>
		/// Same pattern as GetAllUserId, for the int AnimalInstanceId column.
		/// </summary>
		public static List<int> GetAllAnimalInstanceId() {
			return sConnector.GetAll<int>(typeof(MinigameFriendModel), "AnimalInstanceId");
		}
		public int AnimalMasterId { get { return getData<int>("AnimalMasterId");  }  set { setData("AnimalMasterId", value); } }
		public static List<int> GetAllAnimalMasterId() {
			return sConnector.GetAll<int>(typeof(MinigameFriendModel), "AnimalMasterId");
		}
		public int Step { get { return getData<int>("Step");  }  set { setData("Step", value); } }
		public int AnimalCharmMasterId { get { return getData<int>("AnimalCharmMasterId");  }  set { setData("AnimalCharmMasterId", value); } }
		public static List<int> GetAllAnimalCharmMasterId() {
			return sConnector.GetAll<int>(typeof(MinigameFriendModel), "AnimalCharmMasterId");
		}
		#endregion
		#region Static Accesser Methods
		/// <summary>
		/// Returns null when Initializer has not run. Otherwise the long key goes into a
		/// one-element array, and the flag is forwarded unchanged.
		/// </summary>
		public static MinigameFriendModel Get(long pUserId, bool pCreateIfNotExisting = true) {
			if (sConnector == null) { return null; }
			return sConnector.Get<MinigameFriendModel>(new object[] { pUserId }, pCreateIfNotExisting);
		}
		/// <summary>
		/// Returns null without a connector; otherwise the connector builds the record for this
		/// key.
		/// </summary>
		public static MinigameFriendModel Create(long  pUserId) {
			if (sConnector == null) { return null; }
			return sConnector.Create<MinigameFriendModel>(new object[] { pUserId });
		}
		/// <summary>
		///   <para>Get record count in database.</para>
		/// </summary>
		/// <returns>Record count.</returns>
		public static int Count {
			get { return sConnector.Count<MinigameFriendModel>(); }
		}
		/// <summary>
		///   <para>Get Empty flag in database.</para>
		/// </summary>
		/// <returns>True:empty/False:Not empty.</returns>
		public static bool IsEmpty {
			get { return sConnector.IsEmpty<MinigameFriendModel>(); }
		}
		/// <summary>
		///   <para>Get record sets.</para>
		/// </summary>
		/// <returns>List of MinigameFriendModel.</returns>
		public static IEnumerable<MinigameFriendModel> Find() {
			IEnumerable<MinigameFriendModel> wModels = sConnector.Find<MinigameFriendModel>();
			return wModels;
		}
		/// <summary>
		/// Returns null when Initializer has not run. The index, optional attribute name and
		/// direction are forwarded as given.
		/// </summary>
		public static MinigameFriendModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true) {
			if (sConnector == null) { return null; }
			return sConnector.ElementAt<MinigameFriendModel>(pIndex, pOrderByAttr, pAscending);
		}
		/// <summary>
		/// Returns 0 without a connector. Otherwise it returns the connector's result, with the
		/// optional condition pair forwarded even when null.
		/// </summary>
		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null) {
			if (sConnector == null) { return 0; }
			return sConnector.UpdateAll<MinigameFriendModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
		#endregion
	}
}
