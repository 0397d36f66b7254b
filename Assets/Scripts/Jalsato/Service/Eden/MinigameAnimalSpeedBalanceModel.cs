/*
 * Maps a table of balance records onto an AnimalDatabaseConnector; each record is keyed by an
 * integer Speed and holds an integer Value. Initializer keeps the connector and a two-entry field
 * schema in static fields shared by all instances and static members, then registers the type with
 * Speed as its only primary key. Static members forward to that connector. Instances get and set
 * their two values by name through the base Model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;
namespace Jalsato.Service.Eden
{
	public class MinigameAnimalSpeedBalanceModel : Model
	{
		/// <summary>
		/// Null until Initializer runs. The members that use it without a null check (Keys, Count,
		/// IsEmpty, Find, TableExists, NotifyAll, Truncate, Clear) throw NullReferenceException
		/// before then.
		/// </summary>
		private static AnimalDatabaseConnector sConnector = null;
		private static Dictionary<string, System.Type> sFields = null;
		/// <summary>
		/// Keys uses this value, while RootIdentifier and RegisterModel repeat it as separate
		/// literals, so the three strings must be kept equal.
		/// </summary>
		public static readonly string ROOT_KEY = "MinigameAnimalSpeedBalance";
		public static void Initializer(AnimalDatabaseConnector pConnector) {
			sConnector = pConnector;
			sFields = new Dictionary<string, System.Type>();
			// Speed is both the key field and a stored field, so a record's Speed property holds
			// the same value that Get and Create take as their key.
			sFields.Add("Speed", typeof(int));
			sFields.Add("Value", typeof(int));
			sConnector.RegisterModel<MinigameAnimalSpeedBalanceModel>("MinigameAnimalSpeedBalance", new string[] { "Speed" });
		}
		public override string RootIdentifier { get { return "MinigameAnimalSpeedBalance"; } }
		/// <summary>
		/// A new array is returned on every read, so changes to it do not persist.
		/// </summary>
		public override string[] PrimaryIdentifier { get { return new string [] {  "Speed"}; } }
		public static ICollection Keys {
			get {
				return  sConnector.GetKeys(ROOT_KEY);
			}
		}
      	public void Clear(bool pNotify) {
        	sConnector.Remove(this, pNotify);
      	}
		public static bool TableExists {
			get { return sConnector.TableExists<MinigameAnimalSpeedBalanceModel>(); }
		}
		public static void NotifyAll() {
            sConnector.NotifyAll<MinigameAnimalSpeedBalanceModel>();
		}
		public static void Truncate(bool pNotify) {
            sConnector.Truncate<MinigameAnimalSpeedBalanceModel>(pNotify);
		}
		#region OverrideMethod
		protected override DatabaseConnector DBConnector { get { return sConnector; } }
		public override Dictionary<string, System.Type> Fields { get { return  sFields; } }
		#endregion
		#region Field Methods
		public int Speed { get { return getData<int>("Speed");  }  set { setData("Speed", value); } }
		public int Value { get { return getData<int>("Value");  }  set { setData("Value", value); } }
		#endregion
		#region Static Accesser Methods
		/// <summary>
		/// Returns null when Initializer has not run. Otherwise the integer key is boxed into a
		/// one-element array matching the one primary key field, and the flag is forwarded as
		/// given.
		/// </summary>
		public static MinigameAnimalSpeedBalanceModel Get(int pSpeed, bool pCreateIfNotExisting = true) {
			if (sConnector == null) { return null; }
			return sConnector.Get<MinigameAnimalSpeedBalanceModel>(new object[] { pSpeed }, pCreateIfNotExisting);
		}
		public static MinigameAnimalSpeedBalanceModel Create(int  pSpeed) {
			if (sConnector == null) { return null; }
			return sConnector.Create<MinigameAnimalSpeedBalanceModel>(new object[] { pSpeed });
		}
		/// <summary>
		///   <para>Get record count in database.</para>
		/// </summary>
		/// <returns>Record count.</returns>
		public static int Count {
			get { return sConnector.Count<MinigameAnimalSpeedBalanceModel>(); }
		}
		/// <summary>
		///   <para>Get Empty flag in database.</para>
		/// </summary>
		/// <returns>True:empty/False:Not empty.</returns>
		public static bool IsEmpty {
			get { return sConnector.IsEmpty<MinigameAnimalSpeedBalanceModel>(); }
		}
		/// <summary>
		///   <para>Get record sets.</para>
		/// </summary>
		/// <returns>List of MinigameAnimalSpeedBalanceModel.</returns>
		public static IEnumerable<MinigameAnimalSpeedBalanceModel> Find() {
			IEnumerable<MinigameAnimalSpeedBalanceModel> wModels = sConnector.Find<MinigameAnimalSpeedBalanceModel>();
			return wModels;
		}
		/// <summary>
		/// Returns null when Initializer has not run. The default null attribute name and ascending
		/// flag are forwarded unchanged, so the connector chooses the order when no attribute is
		/// given.
		/// </summary>
		public static MinigameAnimalSpeedBalanceModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true) {
			if (sConnector == null) { return null; }
			return sConnector.ElementAt<MinigameAnimalSpeedBalanceModel>(pIndex, pOrderByAttr, pAscending);
		}
		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null) {
			if (sConnector == null) { return 0; }
			return sConnector.UpdateAll<MinigameAnimalSpeedBalanceModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
		#endregion
	}
}
