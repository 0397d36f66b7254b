/*
 * Stores one persisted plant record per Id in the "UserPlant" table, through a static
 * AnimalDatabaseConnector. Initializer must run first: it keeps the connector, builds the
 * field-name-to-type map and registers the model with "Id" as its key. Every property reads and
 * writes through the base Model's getData/setData by field name, so those names must match the
 * keys in the map. The static helpers pass table-wide queries to the connector with this type, and
 * only Get, Create, ElementAt and UpdateAll check for a missing connector, returning null or 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class UserPlantModel : Model {
		public static readonly string ROOT_KEY = "UserPlant"; 
		public enum StepType: int
		{
			NOT_BLLOSOM = 0,
			BLLOSOM = 1,
			BLLOSOM_COME_ANIMAL = 2
		}
		/// <summary>
		/// Static, so every instance shares it; UserPlantTempModel declares its own same-named
		/// field, so each of the two types keeps a separate connector.
		/// </summary>
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;
			// Each key here must be spelled the same as the string its property passes to
			// getData/setData, and must carry the type that getter asks for.
			sFields = new Dictionary<string, Type>() {
				{"Id", typeof(long)},
				{"IslandMasterId", typeof(int)},
				{"X", typeof(int)},
				{"Y", typeof(int)},
				{"PlantMasterId", typeof(int)},
				{"BonusExp", typeof(int)},
				{"BonusLp", typeof(int)},
				{"Ptime", typeof(string)},
				{"Reduction", typeof(int)},
				{"Step", typeof(int)}
			};
			// The key list "Id" must stay the same as the array PrimaryIdentifier returns.
			sConnector.RegisterModel<UserPlantModel>(UserPlantModel.ROOT_KEY, new String[]{"Id"});
		}
		
		public override string RootIdentifier 
		{
			// Same text as ROOT_KEY, written out a second time.
			get {return "UserPlant";}
		}
		
		public override string[] PrimaryIdentifier 
		{
			// A new array is built on every read, so callers cannot change the stored key list.
			get {return new String[]{"Id"};}
		}
		
		
		public static ICollection Keys 
		{
			get {return sConnector.GetKeys(ROOT_KEY);}
		}
		
		/// <summary>
		/// Removes this row through the connector, passing pNotify on to it.
		/// </summary>
		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}
		
		public static bool TableExists
		{
			get { return sConnector.TableExists<UserPlantModel>(); }
		}
		
		public static void NotifyAll() 
		{
			sConnector.NotifyAll<UserPlantModel>();
		}
		
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<UserPlantModel>(pNotify);
		}

		protected override DatabaseConnector DBConnector
		{
			get { return sConnector; }
		}
		
		public override Dictionary<string, Type> Fields
		{
			get { return sFields; }
		}
				




	
		public long Id
		{
          get { return getData<long>("Id"); } 
		  set { setData("Id", value); }
		}
		/// <summary>
		/// Collects the Id column from every stored row of this type.
		/// </summary>
		public static List<long> GetAllId() 
		{
			return sConnector.GetAll<long>(typeof(UserPlantModel), "Id");
		}
		public int IslandMasterId
		{
          get { return getData<int>("IslandMasterId"); } 
		  set { setData("IslandMasterId", value); }
		}
		public static List<int> GetAllIslandMasterId() 
		{
			return sConnector.GetAll<int>(typeof(UserPlantModel), "IslandMasterId");
		}
		public int X
		{
          get { return getData<int>("X"); } 
		  set { setData("X", value); }
		}
		public int Y
		{
          get { return getData<int>("Y"); } 
		  set { setData("Y", value); }
		}
		public int PlantMasterId
		{
          get { return getData<int>("PlantMasterId"); } 
		  set { setData("PlantMasterId", value); }
		}
		public static List<int> GetAllPlantMasterId() 
		{
			return sConnector.GetAll<int>(typeof(UserPlantModel), "PlantMasterId");
		}
		public int BonusExp
		{
          get { return getData<int>("BonusExp"); } 
		  set { setData("BonusExp", value); }
		}
		public int BonusLp
		{
          get { return getData<int>("BonusLp"); } 
		  set { setData("BonusLp", value); }
		}
		public string Ptime
		{
          get { return getData<string>("Ptime"); } 
		  set { setData("Ptime", value); }
		}
		public int Reduction
		{
          get { return getData<int>("Reduction"); } 
		  set { setData("Reduction", value); }
		}
		public int Step
		{
          get { return getData<int>("Step"); } 
		  set { setData("Step", value); }
		}
		
		/// <summary>
		/// With the default pCreateIfNotExisting = true, the connector is asked to create the row
		/// when it is missing. UserPlantTempModel passes false and treats a null result as "no such
		/// plant".
		/// </summary>
		public static UserPlantModel Get(long pId, bool pCreateIfNotExisting = true)
		{
			if (sConnector == null) {return null;}
			return sConnector.Get<UserPlantModel>(new object[]{pId},pCreateIfNotExisting);
		}
		
		public static UserPlantModel Create(long pId)
		{
			if (sConnector == null) {return null;}
			return sConnector.Create<UserPlantModel>(new object[]{pId});
		}
		
		public static int Count
		{
			get { return sConnector.Count<UserPlantModel>(); }
		}
		
		public static bool IsEmpty
		{
			get { return sConnector.IsEmpty<UserPlantModel>(); }
		}
		
		public static IEnumerable<UserPlantModel> Find()
		{
			IEnumerable<UserPlantModel> __list = sConnector.Find<UserPlantModel>();
			return __list;

		}
		
		/// <summary>
		/// Picks a row by position after ordering on pOrderByAttr (null by default), ascending
		/// unless pAscending is false. Returns null before Initializer has run.
		/// </summary>
		public static UserPlantModel ElementAt(int pIndex, string pOrderByAttr=null, bool pAscending=true)
		{
            if (sConnector == null) { return null; }
			return sConnector.ElementAt<UserPlantModel>(pIndex,pOrderByAttr,pAscending);
		}
		
		/// <summary>
		/// Sets pUpdateField to pUpdateValue across the table, optionally limited to rows where
		/// pConditionField equals pConditionValue, and returns the connector's result. Returns 0 if
		/// there is no connector.
		/// </summary>
		public static int UpdateAll(string pUpdateField, object pUpdateValue,string pConditionField=null, object pConditionValue=null)
		{
			if (sConnector == null) { return 0; }
			return sConnector.UpdateAll<UserPlantModel>(pUpdateField,pUpdateValue,pConditionField,pConditionValue);
		}

		/// <summary>
		/// The getter builds a new GridPosition from X and Y on each read, so changing the returned
		/// value does not write back. The setter stores x and y through two separate setData calls.
		/// </summary>
		public GridPosition GridPosition
		{
			get
			{
				return new GridPosition(X, Y);
			}
			set
			{
				X = value.x;
				Y = value.y;
			}
		}

		/// <summary>
		/// Looks up the MasterPlantModel for each stored plant's PlantMasterId and stops at the
		/// first one whose IsLimited() is true. An empty table gives false.
		/// </summary>
		public static bool HasLimitedPlant()
		{
			return Find().Where(m => MasterPlantModel.Get(m.PlantMasterId).IsLimited()).Any();
		}
	}
}
