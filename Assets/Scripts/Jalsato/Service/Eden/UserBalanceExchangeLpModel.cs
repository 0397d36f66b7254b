/*
 * Stores a table of lp thresholds, each with an LpPerGem rate, keyed by Threshold. Initializer
 * must run before use: it sets the shared connector, the two-field schema and the registration.
 * The static wrappers pass the threshold as the single key value to the connector.
 * UserBalanceModel.GetGemRangeByLp walks the rows from Find and takes the rate of the first row
 * whose threshold is at least the given lp.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// UserBalanceExchangeLpModel Model class.
	/// </summary>
	public class UserBalanceExchangeLpModel : Model
	{
		public static readonly string ROOT_KEY = "UserBalanceExchangeLp";

		private static AnimalDatabaseConnector sConnector;
		public static void Initializer(AnimalDatabaseConnector pConnector){
			sConnector = pConnector;
			Dictionary<string, Type> fields = new Dictionary<string, Type>();
			fields.Add( "Threshold", typeof(int) );
			fields.Add( "LpPerGem", typeof(float) );
			sFields = fields;
			
			// Threshold is registered as the only key column, matching PrimaryIdentifier and the
			// single value that Get and Create pass.
			sConnector.RegisterModel<UserBalanceExchangeLpModel>( "UserBalanceExchangeLp", new string[] {
				"Threshold"
			});
		}
		

		public override string RootIdentifier {
			get {return "UserBalanceExchangeLp";}
		}

		
		public override string[] PrimaryIdentifier {
			get {return new string[] {"Threshold",};}
		}

		/// <summary>
		/// Reads the keys stored under ROOT_KEY, which is the same string as RootIdentifier.
		/// </summary>
		public static ICollection Keys {
			get {return sConnector.GetKeys(ROOT_KEY);}
		}
			
		public void Clear(bool pNotify){
			sConnector.Remove(this, pNotify);
		}
		
		public static bool TableExists{
			get{ return sConnector.TableExists<UserBalanceExchangeLpModel>();}
		}

		public static void NotifyAll(){
			sConnector.NotifyAll<UserBalanceExchangeLpModel>();
		}

		public static void Truncate(bool pNotify){
			sConnector.Truncate<UserBalanceExchangeLpModel>(pNotify);
		}
		
		protected override DatabaseConnector DBConnector {
			get {return sConnector;}
		}
		
		private static Dictionary<string, Type> sFields;
		public override Dictionary<string,Type> Fields {
			get {return sFields;}
		}
		
								
		/// <summary>
		/// Threshold
		/// </summary>
		public int Threshold {
			get { return this.getData<int>("Threshold");}
			set	{ setData("Threshold", value); }
		}
		
		/// <summary>
		/// LpPerGem
		/// </summary>
		public float LpPerGem {
			get { return this.getData<float>("LpPerGem");}
			set	{ setData("LpPerGem", value); }
		}
		
		
		/// <summary>
		/// Get or Create new when record not found.
		/// </summary>
		/// <returns>Created or retrieved model.</returns>
		/// <param name="pThreshold">Threshold.</param>
		/// <param name="pCreateIfNotExisting">Create Empty model if not found.</param>
		public static UserBalanceExchangeLpModel Get(int pThreshold, bool pCreateIfNotExisting=true){
			if(sConnector == null){ return null;	}
			// Passing false for pCreateIfNotExisting lets a caller look up a threshold without
			// creating an empty row for it.
			return sConnector.Get<UserBalanceExchangeLpModel>(new object[] {pThreshold}, pCreateIfNotExisting);
		}
		
		/// <summary>
		/// Create new model
		/// </summary>
		/// <returns>Created model.</returns>
		/// <param name="pThreshold">Threshold.</param>
		public static UserBalanceExchangeLpModel Create(int pThreshold){
			if(sConnector == null){ return null;	}
			return sConnector.Create<UserBalanceExchangeLpModel>(new object[] {pThreshold});
		}
		
		
		/// <summary>
		/// return row count
		/// </summary>
		/// <value>Count.</value>
		public static int Count{
			get { return sConnector.Count<UserBalanceExchangeLpModel>();}
		}
		
		/// <summary>
		/// is table empty
		/// </summary>
		/// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
		public static bool IsEmpty{
			get { return sConnector.IsEmpty<UserBalanceExchangeLpModel>();}
		}
		
		/// <summary>
		/// The order of the returned rows matters to GetGemRangeByLp, which stops at the first
		/// threshold not below the lp it is given.
		/// </summary>
		public static IEnumerable<UserBalanceExchangeLpModel> Find(){
			IEnumerable<UserBalanceExchangeLpModel> models = sConnector.Find<UserBalanceExchangeLpModel>();
			return models;
		}
		
		
		/// <summary>
		/// Forwards the index and ordering arguments unchanged, and returns null when Initializer
		/// has not set the connector.
		/// </summary>
		public static UserBalanceExchangeLpModel ElementAt(int pIndex, string pOrderByAttr=null, bool pAscending=true){
			if(sConnector == null){ return null;	}
			return sConnector.ElementAt<UserBalanceExchangeLpModel>(pIndex, pOrderByAttr, pAscending);
		}
		
		/// <summary>
		/// Returns 0 without touching any row when the connector is not set; otherwise returns the
		/// connector's result, with the condition field and value left null by default.
		/// </summary>
		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField=null, object pConditionValue=null){
			if(sConnector == null){ return 0;	}
			return sConnector.UpdateAll<UserBalanceExchangeLpModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
	}
}
