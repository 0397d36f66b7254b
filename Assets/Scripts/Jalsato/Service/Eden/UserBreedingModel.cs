/*
 * Stores breeding records keyed by Id, each with an island, grid coordinates, a breeding master
 * id, a Ptime string, a reduction value and a step. Initializer must run before any other member:
 * it sets the shared connector and field schema and registers the model with Id as its key.
 * Properties read and write by field name through getData and setData, and static wrappers forward
 * to the connector. GridPosition combines X and Y into one value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// UserBreedingModel Model class.
	/// </summary>
	public class UserBreedingModel : Model
	{
		public static readonly string ROOT_KEY = "UserBreeding";

		private static AnimalDatabaseConnector sConnector;
		public static void Initializer(AnimalDatabaseConnector pConnector){
			sConnector = pConnector;
			Dictionary<string, Type> fields = new Dictionary<string, Type>();
			fields.Add( "Id", typeof(long) );
			fields.Add( "IslandMasterId", typeof(int) );
			fields.Add( "X", typeof(int) );
			fields.Add( "Y", typeof(int) );
			fields.Add( "BreedingMasterId", typeof(int) );
			// Ptime is kept as a string; this class does no parsing or validation of it.
			fields.Add( "Ptime", typeof(string) );
			fields.Add( "Reduction", typeof(int) );
			fields.Add( "Step", typeof(int) );
			sFields = fields;
			
			// Id is the only key column, consistent with PrimaryIdentifier and with the
			// one-element key array that Get and Create pass.
			sConnector.RegisterModel<UserBreedingModel>( "UserBreeding", new string[] {
				"Id"
			});
		}
		

		public override string RootIdentifier {
			get {return "UserBreeding";}
		}

		
		public override string[] PrimaryIdentifier {
			get {return new string[] {"Id",};}
		}

		public static ICollection Keys {
			get {return sConnector.GetKeys(ROOT_KEY);}
		}
			
		public void Clear(bool pNotify){
			sConnector.Remove(this, pNotify);
		}
		
		public static bool TableExists{
			get{ return sConnector.TableExists<UserBreedingModel>();}
		}

		public static void NotifyAll(){
			sConnector.NotifyAll<UserBreedingModel>();
		}

		public static void Truncate(bool pNotify){
			sConnector.Truncate<UserBreedingModel>(pNotify);
		}
		
		protected override DatabaseConnector DBConnector {
			get {return sConnector;}
		}
		
		private static Dictionary<string, Type> sFields;
		public override Dictionary<string,Type> Fields {
			get {return sFields;}
		}
		
				
		
		/// <summary>
		/// Id
		/// </summary>
		public long Id {
			get { return this.getData<long>("Id");}
			set	{ setData("Id", value); }
		}

		/// <summary>
		/// Returns one Id for each stored row, collected across the whole table rather than
		/// filtered by island.
		/// </summary>
		public static List<long> GetAllId(){
			return sConnector.GetAll<long>(typeof(UserBreedingModel), "Id");
		}
		
		/// <summary>
		/// IslandMasterId
		/// </summary>
		public int IslandMasterId {
			get { return this.getData<int>("IslandMasterId");}
			set	{ setData("IslandMasterId", value); }
		}

		public static List<int> GetAllIslandMasterId(){
			return sConnector.GetAll<int>(typeof(UserBreedingModel), "IslandMasterId");
		}
		
		/// <summary>
		/// X
		/// </summary>
		public int X {
			get { return this.getData<int>("X");}
			set	{ setData("X", value); }
		}
		
		/// <summary>
		/// Y
		/// </summary>
		public int Y {
			get { return this.getData<int>("Y");}
			set	{ setData("Y", value); }
		}
		
		/// <summary>
		/// BreedingMasterId
		/// </summary>
		public int BreedingMasterId {
			get { return this.getData<int>("BreedingMasterId");}
			set	{ setData("BreedingMasterId", value); }
		}

		public static List<int> GetAllBreedingMasterId(){
			return sConnector.GetAll<int>(typeof(UserBreedingModel), "BreedingMasterId");
		}
		
		/// <summary>
		/// Ptime
		/// </summary>
		public string Ptime {
			get { return this.getData<string>("Ptime");}
			set	{ setData("Ptime", value); }
		}
		
		/// <summary>
		/// Reduction
		/// </summary>
		public int Reduction {
			get { return this.getData<int>("Reduction");}
			set	{ setData("Reduction", value); }
		}
		
		/// <summary>
		/// Step
		/// </summary>
		public int Step {
			get { return this.getData<int>("Step");}
			set	{ setData("Step", value); }
		}
		
		
		/// <summary>
		/// Get or Create new when record not found.
		/// </summary>
		/// <returns>Created or retrieved model.</returns>
		/// <param name="pId">Id.</param>
		/// <param name="pCreateIfNotExisting">Create Empty model if not found.</param>
		public static UserBreedingModel Get(long pId, bool pCreateIfNotExisting=true){
			if(sConnector == null){ return null;	}
			// pCreateIfNotExisting defaults to true, so a lookup by an unknown id returns a new
			// empty model unless false is passed.
			return sConnector.Get<UserBreedingModel>(new object[] {pId}, pCreateIfNotExisting);
		}
		
		/// <summary>
		/// Create new model
		/// </summary>
		/// <returns>Created model.</returns>
		/// <param name="pId">Id.</param>
		public static UserBreedingModel Create(long pId){
			if(sConnector == null){ return null;	}
			return sConnector.Create<UserBreedingModel>(new object[] {pId});
		}
		
		
		/// <summary>
		/// return row count
		/// </summary>
		/// <value>Count.</value>
		public static int Count{
			// Like Keys, TableExists, Find and the other unguarded members, this dereferences
			// sConnector without a null check, so Initializer must have run first.
			get { return sConnector.Count<UserBreedingModel>();}
		}
		
		/// <summary>
		/// is table empty
		/// </summary>
		/// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
		public static bool IsEmpty{
			get { return sConnector.IsEmpty<UserBreedingModel>();}
		}
		
		public static IEnumerable<UserBreedingModel> Find(){
			IEnumerable<UserBreedingModel> models = sConnector.Find<UserBreedingModel>();
			return models;
		}
		
		
		public static UserBreedingModel ElementAt(int pIndex, string pOrderByAttr=null, bool pAscending=true){
			if(sConnector == null){ return null;	}
			return sConnector.ElementAt<UserBreedingModel>(pIndex, pOrderByAttr, pAscending);
		}
		
		/// <summary>
		/// Returns 0 when the connector is not set; otherwise forwards the field to change and the
		/// optional condition pair.
		/// </summary>
		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField=null, object pConditionValue=null){
			if(sConnector == null){ return 0;	}
			return sConnector.UpdateAll<UserBreedingModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
		
		public GridPosition GridPosition {
			get {
				// Builds a new GridPosition from the stored X and Y on every read, so changing the
				// returned value does not write back to the model.
				return new GridPosition(X, Y);
			}
			set {
				// Writes X and Y as two separate setData calls, X first; nothing here saves the
				// model.
				X = value.x;
				Y = value.y;
			}
		}
		
		/// <summary>
		/// Names the integer values 1 and 2. The Step property stores a plain int and does no
		/// conversion to or check against this enum.
		/// </summary>
		public enum StepType : int {
			EGG = 1,
			BORN = 2
		}
	}
}
