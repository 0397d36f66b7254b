/*
 * Wraps the plant–animal master table, whose rows are identified by the pair PlantMasterId and
 * AnimalMasterId rather than by a single column. Initializer stores the shared connector and the
 * column-type map in static fields and registers the table with both key columns. Lookups, counts,
 * enumeration and updates then forward to that connector, so Initializer must run before any other
 * static member. Only Get, ElementAt and UpdateAll check for a missing connector, returning null
 * or 0.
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
	
	public class MasterPlantGimmickModel : Jalsato.Ville.Model
	{
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		
		public static readonly string ROOT_KEY = "Master.PlantGimmick";
	
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;
			sFields = new Dictionary<string, Type>() {
				{ "PlantMasterId", typeof(int) },
				{ "AnimalMasterId", typeof(int) },
			};
			
			// Both trailing names form the composite key, listed in the same order as
			// PrimaryIdentifier and as the values Get packs into its key array.
			sConnector.RegisterModel<MasterPlantGimmickModel>(
				"Master.PlantGimmick",
				"PlantMasterId",
				"AnimalMasterId"
			);
		}
		
		public override string RootIdentifier
		{
			get { return "Master.PlantGimmick"; }
		}
		
		public override string[] PrimaryIdentifier
		{
			get {
				return new[] {
					"PlantMasterId",
					"AnimalMasterId",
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
			get { return sConnector.TableExists<MasterPlantGimmickModel>(); }
		}
		
		public static void NotifyAll()
		{
			sConnector.NotifyAll<MasterPlantGimmickModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<MasterPlantGimmickModel>(pNotify);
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
		
		/// <summary>
		/// Because rows are keyed by the pair, one plant id can belong to several rows here, one
		/// per animal id.
		/// </summary>
		public static List<int> GetAllPlantMasterId()
		{
			return sConnector.GetAll<int>(typeof(MasterPlantGimmickModel), "PlantMasterId");
		}
		
		/// <summary>
		/// AnimalMasterId カラムの値を取得
		/// Primary
		/// Readonly
		/// </summary>
		/// <returns>AnimalMasterId に格納する int の値</returns>
		public int AnimalMasterId {
			get { return getData<int>("AnimalMasterId"); }
		}
		
		public static List<int> GetAllAnimalMasterId()
		{
			return sConnector.GetAll<int>(typeof(MasterPlantGimmickModel), "AnimalMasterId");
		}

		/// <summary>
		/// Looks up one row by the full pair, so both ids are required. The array order follows the
		/// key order given to RegisterModel, with the plant id first. Returns null before
		/// Initializer has run.
		/// </summary>
		public static MasterPlantGimmickModel Get(int pPlantMasterId,int pAnimalMasterId)
		{
			if (sConnector == null) {
				return null;
			}
			return sConnector.Get<MasterPlantGimmickModel>(new object[] { pPlantMasterId, pAnimalMasterId }, false);
		}

		public static int Count
		{
			get {
				return sConnector.Count<MasterPlantGimmickModel>();
			}
		}

		public static bool IsEmpty
		{
			get {
				return sConnector.IsEmpty<MasterPlantGimmickModel>();
			}
		}

		public static IEnumerable<MasterPlantGimmickModel> Find()
		{
			var ie = sConnector.Find<MasterPlantGimmickModel>();
			return ie;
		}

		public static MasterPlantGimmickModel ElementAt(int pIndex, string pOrderByAttr=null, bool pAscending=true)
		{
			if (sConnector == null) {
				return null;
			}
			return sConnector.ElementAt<MasterPlantGimmickModel>(pIndex, pOrderByAttr, pAscending);
		}

		/// <summary>
		/// Returns 0 without touching anything when the connector is unset; otherwise the
		/// connector's result is passed through unchanged.
		/// </summary>
		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField=null, object pConditionValue=null)
		{
			if (sConnector == null) {
				return 0;
			}
			return sConnector.UpdateAll<MasterPlantGimmickModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
	}
}
