/*
 * Maps a table of balance records onto an AnimalDatabaseConnector; each record is keyed by an
 * integer GrowthType and carries an integer Rate. Initializer stores the connector and the field
 * schema in static fields that every instance and static member shares. It then registers the type
 * under its root key, with GrowthType as the primary key. Initializer must run before any other
 * member, because the static accessors forward straight to that connector. Each instance reads and
 * writes its values through the base Model's getData and setData, using the field names listed in
 * Initializer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;
namespace Jalsato.Service.Eden
{
	public class MinigameAnimalGrowthBalanceModel : Model
	{
		/// <summary>
		/// Stays null until Initializer runs. Keys, Count, IsEmpty, Find, TableExists, NotifyAll,
		/// Truncate and Clear dereference it without a check, so calling them before Initializer
		/// throws NullReferenceException.
		/// </summary>
		private static AnimalDatabaseConnector sConnector = null;
		private static Dictionary<string, System.Type> sFields = null;
		/// <summary>
		/// Keys looks records up by this value, while RootIdentifier and the RegisterModel call
		/// each use their own literal, so all three strings have to stay equal.
		/// </summary>
		public static readonly string ROOT_KEY = "MinigameAnimalGrowthBalance";
		public static void Initializer(AnimalDatabaseConnector pConnector) {
			sConnector = pConnector;
			sFields = new Dictionary<string, System.Type>();
			// The properties below pass these same names to getData and setData, so renaming an
			// entry here means renaming the matching property string too.
			sFields.Add("GrowthType", typeof(int));
			sFields.Add("Rate", typeof(int));
			sConnector.RegisterModel<MinigameAnimalGrowthBalanceModel>("MinigameAnimalGrowthBalance", new string[] { "GrowthType" });
		}
		public override string RootIdentifier { get { return "MinigameAnimalGrowthBalance"; } }
		/// <summary>
		/// Builds a new array on each read, so a caller that changes the returned array cannot
		/// alter what later reads see.
		/// </summary>
		public override string[] PrimaryIdentifier { get { return new string [] {  "GrowthType"}; } }
		public static ICollection Keys {
			get {
				return  sConnector.GetKeys(ROOT_KEY);
			}
		}
      	public void Clear(bool pNotify) {
        	sConnector.Remove(this, pNotify);
      	}
		public static bool TableExists {
			get { return sConnector.TableExists<MinigameAnimalGrowthBalanceModel>(); }
		}
		public static void NotifyAll() {
            sConnector.NotifyAll<MinigameAnimalGrowthBalanceModel>();
		}
		public static void Truncate(bool pNotify) {
            sConnector.Truncate<MinigameAnimalGrowthBalanceModel>(pNotify);
		}
		#region OverrideMethod
		protected override DatabaseConnector DBConnector { get { return sConnector; } }
		public override Dictionary<string, System.Type> Fields { get { return  sFields; } }
		#endregion
		#region Field Methods
		public int GrowthType { get { return getData<int>("GrowthType");  }  set { setData("GrowthType", value); } }
		public int Rate { get { return getData<int>("Rate");  }  set { setData("Rate", value); } }
		#endregion
		#region Static Accesser Methods
		/// <summary>
		/// Returns null instead of throwing when Initializer has not run. Otherwise the key is
		/// wrapped in a one-element object array, matching the single primary key field, and the
		/// flag is passed through unchanged.
		/// </summary>
		public static MinigameAnimalGrowthBalanceModel Get(int pGrowthType, bool pCreateIfNotExisting = true) {
			if (sConnector == null) { return null; }
			return sConnector.Get<MinigameAnimalGrowthBalanceModel>(new object[] { pGrowthType }, pCreateIfNotExisting);
		}
		public static MinigameAnimalGrowthBalanceModel Create(int  pGrowthType) {
			if (sConnector == null) { return null; }
			return sConnector.Create<MinigameAnimalGrowthBalanceModel>(new object[] { pGrowthType });
		}
		/// <summary>
		///   <para>Get record count in database.</para>
		/// </summary>
		/// <returns>Record count.</returns>
		public static int Count {
			get { return sConnector.Count<MinigameAnimalGrowthBalanceModel>(); }
		}
		/// <summary>
		///   <para>Get Empty flag in database.</para>
		/// </summary>
		/// <returns>True:empty/False:Not empty.</returns>
		public static bool IsEmpty {
			get { return sConnector.IsEmpty<MinigameAnimalGrowthBalanceModel>(); }
		}
		/// <summary>
		///   <para>Get record sets.</para>
		/// </summary>
		/// <returns>List of MinigameAnimalGrowthBalanceModel.</returns>
		public static IEnumerable<MinigameAnimalGrowthBalanceModel> Find() {
			IEnumerable<MinigameAnimalGrowthBalanceModel> wModels = sConnector.Find<MinigameAnimalGrowthBalanceModel>();
			return wModels;
		}
		public static MinigameAnimalGrowthBalanceModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true) {
			if (sConnector == null) { return null; }
			return sConnector.ElementAt<MinigameAnimalGrowthBalanceModel>(pIndex, pOrderByAttr, pAscending);
		}
		/// <summary>
		/// Returns 0 when Initializer has not run. Otherwise it returns the connector's result as
		/// is, forwarding the optional condition pair even when both parts are null.
		/// </summary>
		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null) {
			if (sConnector == null) { return 0; }
			return sConnector.UpdateAll<MinigameAnimalGrowthBalanceModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
		#endregion
	}
}
