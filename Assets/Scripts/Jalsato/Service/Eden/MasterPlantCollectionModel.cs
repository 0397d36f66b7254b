/*
 * Exposes the plant-to-collection master table as typed rows keyed by PlantMasterId, each carrying
 * a CollectionMasterId read through getData. Initializer must run first, because it stores the
 * shared AnimalDatabaseConnector and the column-type map in static fields that every other member
 * reads. Get, ElementAt and UpdateAll return null or 0 when the connector was never set. The other
 * static members dereference it directly and throw NullReferenceException instead. GetTotal builds
 * on Find to count rows across several collections.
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
	
	public class MasterPlantCollectionModel : Jalsato.Ville.Model
	{
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		
		public static readonly string ROOT_KEY = "Master.PlantCollection";
	
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;
			// The names in this map are the same strings the properties pass to getData, so
			// renaming a column means changing both places.
			sFields = new Dictionary<string, Type>() {
				{ "PlantMasterId", typeof(int) },
				{ "CollectionMasterId", typeof(int) },
			};
			
			// The root string repeats ROOT_KEY and RootIdentifier, and the trailing name is the
			// single key column, matching PrimaryIdentifier; a rename has to touch all three.
			sConnector.RegisterModel<MasterPlantCollectionModel>(
				"Master.PlantCollection",
				"PlantMasterId"
			);
		}
		
		public override string RootIdentifier
		{
			get { return "Master.PlantCollection"; }
		}
		
		public override string[] PrimaryIdentifier
		{
			get {
				return new[] {
					"PlantMasterId",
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
			get { return sConnector.TableExists<MasterPlantCollectionModel>(); }
		}
		
		public static void NotifyAll()
		{
			sConnector.NotifyAll<MasterPlantCollectionModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<MasterPlantCollectionModel>(pNotify);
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
		/// PlantMasterId カラムの値を取得
		/// Primary
		/// Readonly
		/// </summary>
		/// <returns>PlantMasterId に格納する int の値</returns>
		public int PlantMasterId {
			get { return getData<int>("PlantMasterId"); }
		}
		
		public static List<int> GetAllPlantMasterId()
		{
			return sConnector.GetAll<int>(typeof(MasterPlantCollectionModel), "PlantMasterId");
		}
		
		/// <summary>
		/// CollectionMasterId カラムの値を取得
		/// Readonly
		/// </summary>
		/// <returns>CollectionMasterId に格納する int の値</returns>
		public int CollectionMasterId {
			get { return getData<int>("CollectionMasterId"); }
		}
		
		public static List<int> GetAllCollectionMasterId()
		{
			return sConnector.GetAll<int>(typeof(MasterPlantCollectionModel), "CollectionMasterId");
		}

		public static MasterPlantCollectionModel Get(int pPlantMasterId)
		{
			if (sConnector == null) {
				return null;
			}
			// Key values go into an object array in primary-key order; with one key column it
			// holds just the plant id.
			return sConnector.Get<MasterPlantCollectionModel>(new object[] { pPlantMasterId }, false);
		}

		public static int Count
		{
			get {
				return sConnector.Count<MasterPlantCollectionModel>();
			}
		}

		public static bool IsEmpty
		{
			get {
				return sConnector.IsEmpty<MasterPlantCollectionModel>();
			}
		}

		public static IEnumerable<MasterPlantCollectionModel> Find()
		{
			var ie = sConnector.Find<MasterPlantCollectionModel>();
			return ie;
		}

		public static MasterPlantCollectionModel ElementAt(int pIndex, string pOrderByAttr=null, bool pAscending=true)
		{
			if (sConnector == null) {
				return null;
			}
			return sConnector.ElementAt<MasterPlantCollectionModel>(pIndex, pOrderByAttr, pAscending);
		}

		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField=null, object pConditionValue=null)
		{
			if (sConnector == null) {
				return 0;
			}
			return sConnector.UpdateAll<MasterPlantCollectionModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}

		/// <summary>
		/// Rescans Find() once per id in the list and adds up the rows whose CollectionMasterId
		/// equals that id, so cost grows with list length times table size. Duplicate ids are
		/// counted again: for [3, 3] with two plants in collection 3 the result is 4. An empty list
		/// yields 0, and a null list throws.
		/// </summary>
		public static int GetTotal(List<int> collectionIdList)
		{
			var result = 0;

			foreach (var collectionId in collectionIdList) {
				result += Find().Where(m => m.CollectionMasterId == collectionId).Count();
			}

			return result;
		}
	}
}
