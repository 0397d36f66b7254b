/*
 * Provides typed, read-only access to the plant growth master table, keyed by Id, whose rows carry
 * BorderCount, BonusType and BonusValue integers. Initializer has to run before anything else,
 * because it sets the static connector and the column-type map that every property and static
 * helper reads. Instance properties fetch column values by name through getData. The static
 * members forward to the connector, with this type selecting the table.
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
	
	public class MasterPlantGrowthModel : Jalsato.Ville.Model
	{
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		
		public static readonly string ROOT_KEY = "Master.PlantGrowth";
	
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;
			// All four columns are int, and these names are the same strings the properties below
			// pass to getData, so a renamed column has to change in both places.
			sFields = new Dictionary<string, Type>() {
				{ "Id", typeof(int) },
				{ "BorderCount", typeof(int) },
				{ "BonusType", typeof(int) },
				{ "BonusValue", typeof(int) },
			};
			
			// Registers under the same root string as ROOT_KEY and RootIdentifier, with Id as the
			// only key column.
			sConnector.RegisterModel<MasterPlantGrowthModel>(
				"Master.PlantGrowth",
				"Id"
			);
		}
		
		public override string RootIdentifier
		{
			get { return "Master.PlantGrowth"; }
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
			get { return sConnector.TableExists<MasterPlantGrowthModel>(); }
		}
		
		public static void NotifyAll()
		{
			sConnector.NotifyAll<MasterPlantGrowthModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<MasterPlantGrowthModel>(pNotify);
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
		
		/// <summary>
		/// Only Id has a whole-column helper; the other three columns are read row by row through
		/// their properties.
		/// </summary>
		public static List<int> GetAllId()
		{
			return sConnector.GetAll<int>(typeof(MasterPlantGrowthModel), "Id");
		}
		
		/// <summary>
		/// BorderCount カラムの値を取得
		/// Readonly
		/// </summary>
		/// <returns>BorderCount に格納する int の値</returns>
		public int BorderCount {
			get { return getData<int>("BorderCount"); }
		}
		
		/// <summary>
		/// BonusType カラムの値を取得
		/// Readonly
		/// </summary>
		/// <returns>BonusType に格納する int の値</returns>
		public int BonusType {
			get { return getData<int>("BonusType"); }
		}
		
		/// <summary>
		/// BonusValue カラムの値を取得
		/// Readonly
		/// </summary>
		/// <returns>BonusValue に格納する int の値</returns>
		public int BonusValue {
			get { return getData<int>("BonusValue"); }
		}

		/// <summary>
		/// Returns null when the connector has not been set; otherwise the single Id is passed as a
		/// one-element key array.
		/// </summary>
		public static MasterPlantGrowthModel Get(int pId)
		{
			if (sConnector == null) {
				return null;
			}
			return sConnector.Get<MasterPlantGrowthModel>(new object[] { pId }, false);
		}

		public static int Count
		{
			get {
				return sConnector.Count<MasterPlantGrowthModel>();
			}
		}

		public static bool IsEmpty
		{
			get {
				return sConnector.IsEmpty<MasterPlantGrowthModel>();
			}
		}

		public static IEnumerable<MasterPlantGrowthModel> Find()
		{
			var ie = sConnector.Find<MasterPlantGrowthModel>();
			return ie;
		}

		/// <summary>
		/// The index, sort column and direction go straight to the connector, and a null connector
		/// yields null instead of throwing.
		/// </summary>
		public static MasterPlantGrowthModel ElementAt(int pIndex, string pOrderByAttr=null, bool pAscending=true)
		{
			if (sConnector == null) {
				return null;
			}
			return sConnector.ElementAt<MasterPlantGrowthModel>(pIndex, pOrderByAttr, pAscending);
		}

		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField=null, object pConditionValue=null)
		{
			if (sConnector == null) {
				return 0;
			}
			return sConnector.UpdateAll<MasterPlantGrowthModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
	}
}
