/*
 * Holds the main plant master table, keyed by Id. Each row has a name, a category, linked type and
 * growth ids, a growth time, and the AquireLp and AquireExp amounts. Initializer stores the shared
 * connector and the column-type map in static fields and registers the table, and every other
 * member depends on it. Properties read columns by name through getData, and the static helpers
 * forward queries to the connector. IsLimited joins across tables: it finds this plant's row in
 * MasterPlantCollectionModel, then checks the linked MasterCollectionModel row.
 */
namespace Jalsato.Service.Eden
{
	using System;
	using Jalsato;
	using Jalsato.Ville;
	using System.Linq;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	
	public class MasterPlantModel : Jalsato.Ville.Model
	{
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		
		public static readonly string ROOT_KEY = "Master.Plant";
	
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;
			// Name is the one string column and the rest are int; these keys are the same strings
			// the properties pass to getData.
			sFields = new Dictionary<string, Type>() {
				{ "Id", typeof(int) },
				{ "Name", typeof(string) },
				{ "Category", typeof(int) },
				{ "TypeMasterId", typeof(int) },
				{ "GrowthMasterId", typeof(int) },
				{ "GrowthTime", typeof(int) },
				{ "AquireLp", typeof(int) },
				{ "AquireExp", typeof(int) },
			};
			
			// The root string repeats ROOT_KEY and RootIdentifier, and Id is the single key
			// column.
			sConnector.RegisterModel<MasterPlantModel>(
				"Master.Plant",
				"Id"
			);
		}
		
		public override string RootIdentifier
		{
			get { return "Master.Plant"; }
		}
		
		public override string[] PrimaryIdentifier
		{
			get {
				return new[] {
					"Id",
				};
			}
		}
		
		public static ICollection Keys
		{
			get {
				return sConnector.GetKeys(ROOT_KEY);
			}
		}
		
		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}

		public static bool TableExists
		{
			get { return sConnector.TableExists<MasterPlantModel>(); }
		}
		
		public static void NotifyAll()
		{
			sConnector.NotifyAll<MasterPlantModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<MasterPlantModel>(pNotify);
		}

		protected override DatabaseConnector DBConnector
		{
			get { return sConnector; }
		}
		
		public override Dictionary<string, Type> Fields
		{
			get { return sFields; }
		}
		
		/// <summary>
		/// Id カラムの値を取得
		/// Primary
		/// Readonly
		/// </summary>
		/// <returns>Id に格納する int の値</returns>
		public int Id {
			get { return getData<int>("Id"); }
		}
		
		public static List<int> GetAllId()
		{
			return sConnector.GetAll<int>(typeof(MasterPlantModel), "Id");
		}
		
		/// <summary>
		/// Name カラムの値を取得
		/// Readonly
		/// </summary>
		/// <returns>Name に格納する string の値</returns>
		public string Name {
			get { return getData<string>("Name"); }
		}
		
		/// <summary>
		/// Category カラムの値を取得
		/// Readonly
		/// </summary>
		/// <returns>Category に格納する int の値</returns>
		public int Category {
			get { return getData<int>("Category"); }
		}
		
		/// <summary>
		/// TypeMasterId カラムの値を取得
		/// Readonly
		/// </summary>
		/// <returns>TypeMasterId に格納する int の値</returns>
		public int TypeMasterId {
			get { return getData<int>("TypeMasterId"); }
		}
		
		public static List<int> GetAllTypeMasterId()
		{
			return sConnector.GetAll<int>(typeof(MasterPlantModel), "TypeMasterId");
		}
		
		/// <summary>
		/// GrowthMasterId カラムの値を取得
		/// Readonly
		/// </summary>
		/// <returns>GrowthMasterId に格納する int の値</returns>
		public int GrowthMasterId {
			get { return getData<int>("GrowthMasterId"); }
		}
		
		/// <summary>
		/// GrowthMasterId is offered as a whole-column list, like Id and TypeMasterId, while plain
		/// value columns such as GrowthTime have no such helper.
		/// </summary>
		public static List<int> GetAllGrowthMasterId()
		{
			return sConnector.GetAll<int>(typeof(MasterPlantModel), "GrowthMasterId");
		}
		
		/// <summary>
		/// GrowthTime カラムの値を取得
		/// Readonly
		/// </summary>
		/// <returns>GrowthTime に格納する int の値</returns>
		public int GrowthTime {
			get { return getData<int>("GrowthTime"); }
		}
		
		/// <summary>
		/// AquireLp カラムの値を取得
		/// Readonly
		/// </summary>
		/// <returns>AquireLp に格納する int の値</returns>
		public int AquireLp {
			get { return getData<int>("AquireLp"); }
		}
		
		/// <summary>
		/// AquireExp カラムの値を取得
		/// Readonly
		/// </summary>
		/// <returns>AquireExp に格納する int の値</returns>
		public int AquireExp {
			get { return getData<int>("AquireExp"); }
		}

		/// <summary>
		/// Returns null before Initializer has run; otherwise the id is wrapped as a one-element
		/// key array.
		/// </summary>
		public static MasterPlantModel Get(int pId)
		{
			if (sConnector == null) {
				return null;
			}
			return sConnector.Get<MasterPlantModel>(new object[] { pId }, false);
		}

		public static int Count
		{
			get {
				return sConnector.Count<MasterPlantModel>();
			}
		}

		public static bool IsEmpty
		{
			get {
				return sConnector.IsEmpty<MasterPlantModel>();
			}
		}

		public static IEnumerable<MasterPlantModel> Find()
		{
			var ie = sConnector.Find<MasterPlantModel>();
			return ie;
		}

		public static MasterPlantModel ElementAt(int pIndex, string pOrderByAttr=null, bool pAscending=true)
		{
			if (sConnector == null) {
				return null;
			}
			return sConnector.ElementAt<MasterPlantModel>(pIndex, pOrderByAttr, pAscending);
		}

		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField=null, object pConditionValue=null)
		{
			if (sConnector == null) {
				return 0;
			}
			return sConnector.UpdateAll<MasterPlantModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}

		/// <summary>
		/// Returns false when MasterPlantCollectionModel.Get returns null for this Id, meaning the
		/// plant belongs to no collection. Otherwise the answer depends only on the linked
		/// collection's ConditionType. For a plant in collection 4, the result is true exactly when
		/// collection 4 has ConditionType 2.
		/// </summary>
		public bool IsLimited()
		{
			var collection = MasterPlantCollectionModel.Get(Id);
			if (collection == null) {
				return false;
			}

			// MasterPlantCollectionModel is keyed by PlantMasterId, so this plant maps to at most
			// one collection id.
			var collectionId = collection.CollectionMasterId;
			// Only ConditionType 2 counts as limited; any other value returns false.
			return MasterCollectionModel.Get(collectionId).ConditionType == 2;
		}
	}
}
