/*
 * Holds a table of float Coefficient values keyed by the pair (Rarity, Step). Initializer must run
 * first: it stores the connector, builds the field map and registers both attributes as a
 * composite primary key. Get and Create pass their two arguments as key values in that order. The
 * other static members, count, emptiness, enumeration, indexed lookup and bulk update, forward to
 * the connector. No record is cached, so every lookup goes back to the connector.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Jalsato.Ville;
namespace Jalsato.Service.Eden
{
	public class AnimalSellBalanceModel : Model
	{
	#region ------------------ static ------------------
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;

		public static readonly string ROOT_KEY = "AnimalSellBalance";
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;
			sFields = new Dictionary<string, Type>
			{
				{"Rarity", typeof(int)},
				{"Step", typeof(int)},
				{"Coefficient", typeof(float)},
			};

			// The order here, Rarity then Step, is the order in which Get and Create pack their
			// key values.
			sConnector.RegisterModel<AnimalSellBalanceModel>(
				ROOT_KEY,
				// List of primary-key attributes
				new string[]
				{
					"Rarity",
					"Step",
				});
		}
	#endregion
	#region ------------------ abstract ------------------
		public override string RootIdentifier
		{
			get { return ROOT_KEY; }
		}
	#endregion
	#region ------------------ abstract ------------------
		public override string[] PrimaryIdentifier
		{
			get
			{
				// Kept in the same order as the registered key list, and rebuilt as a new array on
				// each call.
				return new string[]
				{
					"Rarity",
					"Step",
				};
			}
		}
	#endregion
		public static ICollection Keys
		{
			get { return sConnector.GetKeys(AnimalSellBalanceModel.ROOT_KEY); }
		}
		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}
		public static bool TableExists
		{
			get { return sConnector.TableExists<AnimalSellBalanceModel>(); }
		}
		public static void NotifyAll()
		{
			sConnector.NotifyAll<AnimalSellBalanceModel>();
		}
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<AnimalSellBalanceModel>(pNotify);
		}
	#region ------------------ abstract ------------------
		protected override DatabaseConnector DBConnector
		{
			get { return sConnector; }
		}
	#endregion
		/// <summary>Get dictionary of attribute names and their data types</summary>
		public override Dictionary<string, Type> Fields
		{
			get { return sFields; }
		}

	#region ------------------ attributes ------------------
		#region attr {'comment': '', 'type': 'int', 'name': 'Rarity'}
		/// <summary>
		/// Rarity and Step together identify a row. Changing either on a loaded record changes the
		/// values its key attributes hold.
		/// </summary>
		public int Rarity
		{
			get { return (int)getData<int>("Rarity"); }
			set { setData("Rarity", value); }
		}
		#endregion

		#region attr {'comment': '', 'type': 'int', 'name': 'Step'}
		public int Step
		{
			get { return (int)getData<int>("Step"); }
			set { setData("Step", value); }
		}
		#endregion

		#region attr {'comment': '', 'type': 'float', 'name': 'Coefficient'}
		/// <summary>
		/// The only non-key value in the table.
		/// </summary>
		public float Coefficient
		{
			get { return (float)getData<float>("Coefficient"); }
			set { setData("Coefficient", value); }
		}
		#endregion
	#endregion
	#region ------------------ static methods ------------------
		/// <summary>
		/// For example, Get(3, 2) asks the connector for the row with Rarity 3 and Step 2, creating
		/// it unless pCreateIfNotExisting is false. It returns null before Initializer has run.
		/// </summary>
		public static AnimalSellBalanceModel Get(int pRarity, int pStep, bool pCreateIfNotExisting = true)
		{
			if (sConnector == null) {
				return null;
			}
			return sConnector.Get<AnimalSellBalanceModel>(new object[] { pRarity, pStep }, pCreateIfNotExisting) as AnimalSellBalanceModel;
		}
		/// <summary>
		/// Builds a row for the given key pair, with the same argument order as Get.
		/// </summary>
		public static AnimalSellBalanceModel Create(int pRarity, int pStep)
		{
			if (sConnector == null) {
				return null;
			}
			return sConnector.Create<AnimalSellBalanceModel>(new object[] { pRarity, pStep }) as AnimalSellBalanceModel;
		}
		/// <summary>
		/// Count, IsEmpty and Find use sConnector directly and do not return a default when it is
		/// null.
		/// </summary>
		public static int Count
		{
			get { return sConnector.Count<AnimalSellBalanceModel>(); }
		}
		public static bool IsEmpty
		{
			get { return sConnector.IsEmpty<AnimalSellBalanceModel>(); }
		}
		public static IEnumerable<AnimalSellBalanceModel> Find()
		{
			var Result = sConnector.Find<AnimalSellBalanceModel>();
			return Result;
		}
		/// <summary>
		/// With pOrderByAttr null, the row order comes from the connector. Passing an attribute
		/// such as "Step" with pAscending false indexes rows in descending order of that attribute.
		/// </summary>
		public static AnimalSellBalanceModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
		{
			if (sConnector == null) {
				return null;
			}
			return sConnector.ElementAt<AnimalSellBalanceModel>(
				pIndex, pOrderByAttr, pAscending) as AnimalSellBalanceModel;
		}
		/// <summary>
		/// Returns 0 without a connector. Otherwise, it returns the connector's result for writing
		/// pUpdateValue into pUpdateField on the rows matching the optional condition.
		/// </summary>
		public static int UpdateAll(
			string pUpdateField, object pUpdateValue,
			string pConditionField = null, object pConditionValue = null)
		{
			if (sConnector == null) {
				return 0;
			}
			return sConnector.UpdateAll<AnimalSellBalanceModel>(
				pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
	#endregion
	}
}
