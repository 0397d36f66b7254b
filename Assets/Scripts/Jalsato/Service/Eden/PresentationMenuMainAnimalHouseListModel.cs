/*
 * Keeps a keyed table of animal house list rows in a database connector, and every instance and
 * static member shares that connector through static fields. Initializer must run first: it stores
 * the connector, builds the field-name-to-type map and registers the table under ROOT_KEY with
 * "Id" as its key. Each typed property reads or writes one named field through getData and
 * setData, and the static members pass table-wide queries and updates on to the stored connector.
 */
namespace Jalsato.Service.Eden
{
	using System;
	using System.Collections.Generic;
	using System.Collections;
	using Jalsato.Ville;

	public class PresentationMenuMainAnimalHouseListModel : Jalsato.Ville.Model
	{
		/// <summary>
		/// Set only by Initializer and shared by all rows; Get, Create, ElementAt and UpdateAll
		/// check it for null, and the other static members do not.
		/// </summary>
		private static Jalsato.Ville.AnimalDatabaseConnector sConnector;
		/// <summary>
		/// Maps each field name to its value type; Fields returns this same dictionary, so a change
		/// to it reaches every row.
		/// </summary>
		private static Dictionary<string, Type> sFields;
		public static readonly string ROOT_KEY = "Presentation.MenuMainAnimalHouseList";

		public PresentationMenuMainAnimalHouseListModel()
		{
		}

		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;
			// A new dictionary on each call means running Initializer again does not raise the
			// duplicate-key exception that Dictionary.Add throws.
			sFields = new Dictionary<string, Type>();
			sFields.Add("Id", typeof(int)); 
			sFields.Add("InstanceId", typeof(long)); 
			sFields.Add("GrayStamp", typeof(bool)); 
			sFields.Add("ListAnimalStamp", typeof(string)); 
			sFields.Add("ListRarityDisplay", typeof(bool)); 
			sFields.Add("ListRarity", typeof(DigitNum)); 
			sFields.Add("SelectAnimel", typeof(bool)); 
			sFields.Add("Thumbnail", typeof(UIAnimalData)); 

			// The key list names the same single field that PrimaryIdentifier returns.
			sConnector.RegisterModel<PresentationMenuMainAnimalHouseListModel>(ROOT_KEY, new string[] { "Id" });
		}

		public override string RootIdentifier
		{
			get { return ROOT_KEY; }
		}

		public override string[] PrimaryIdentifier
		{
			// A new array on each read, so a caller that edits it cannot change the key list used
			// elsewhere.
			get { return new string[] { "Id" }; }
		}

		public static ICollection Keys
		{
			get { return sConnector.GetKeys(ROOT_KEY); }
		}

		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}

		public static bool TableExists
		{
			get { return sConnector.TableExists<PresentationMenuMainAnimalHouseListModel>(); }
		}

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationMenuMainAnimalHouseListModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationMenuMainAnimalHouseListModel>(pNotify);
		}

		protected override Jalsato.Ville.DatabaseConnector DBConnector
		{
			get { return sConnector; }
		}

		public override Dictionary<string, Type> Fields
		{
			get { return sFields; }
		}

		public int Id
		{
			get { return getData<int>("Id"); }
			set { setData("Id", value); }
		}

		public static List<int> GetAllId()
		{
			// Reads the Id field of every stored row through the connector.
			return sConnector.GetAll<int>(typeof(PresentationMenuMainAnimalHouseListModel), "Id");
		}

		public long InstanceId
		{
			get { return getData<long>("InstanceId"); }
			set { setData("InstanceId", value); }
		}

		public static List<long> GetAllInstanceId()
		{
			return sConnector.GetAll<long>(typeof(PresentationMenuMainAnimalHouseListModel), "InstanceId");
		}

		public bool GrayStamp
		{
			get { return getData<bool>("GrayStamp"); }
			set { setData("GrayStamp", value); }
		}

		public string ListAnimalStamp
		{
			get { return getData<string>("ListAnimalStamp"); }
			set { setData("ListAnimalStamp", value); }
		}

		public bool ListRarityDisplay
		{
			get { return getData<bool>("ListRarityDisplay"); }
			set { setData("ListRarityDisplay", value); }
		}

		public DigitNum ListRarity
		{
			get { return getData<DigitNum>("ListRarity"); }
			set { setData("ListRarity", value); }
		}

		public bool SelectAnimel
		{
			get { return getData<bool>("SelectAnimel"); }
			set { setData("SelectAnimel", value); }
		}

		public UIAnimalData Thumbnail
		{
			get { return getData<UIAnimalData>("Thumbnail"); }
			set { setData("Thumbnail", value); }
		}

		public static PresentationMenuMainAnimalHouseListModel Get(int pId, bool pCreateIfNotExisting=true)
		{
			if (sConnector == null)
			{
				return null;
			}
			// Puts pId in a one-element array that matches the single "Id" key and passes
			// pCreateIfNotExisting on unchanged.
			return sConnector.Get<PresentationMenuMainAnimalHouseListModel>(new object[] { pId }, pCreateIfNotExisting);
		}

		public static PresentationMenuMainAnimalHouseListModel Create(int pId)
		{
			if (sConnector == null)
			{
				return null;
			}
			return sConnector.Create<PresentationMenuMainAnimalHouseListModel>(new object[] { pId });
		}

		public static int Count
		{
			get { return sConnector.Count<PresentationMenuMainAnimalHouseListModel>(); }
		}

		public static bool IsEmpty
		{
			get { return sConnector.IsEmpty<PresentationMenuMainAnimalHouseListModel>(); }
		}

		public static IEnumerable<PresentationMenuMainAnimalHouseListModel> Find()
		{
			IEnumerable<PresentationMenuMainAnimalHouseListModel> result = sConnector.Find<PresentationMenuMainAnimalHouseListModel>();
			return result;
		}

		/// <summary>
		/// Passes the index, the optional ordering field name and the direction to the connector,
		/// or returns null when no connector is stored.
		/// </summary>
		public static PresentationMenuMainAnimalHouseListModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
		{
			if (sConnector == null)
			{
				return null;
			}
			return sConnector.ElementAt<PresentationMenuMainAnimalHouseListModel>(pIndex, pOrderByAttr, pAscending);
		}

		/// <summary>
		/// Sets pUpdateField to pUpdateValue through the connector and passes the optional
		/// condition field and value along; returns 0 without a connector, otherwise the
		/// connector's result.
		/// </summary>
		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
		{
			if (sConnector == null)
			{
				return 0;
			}
			return sConnector.UpdateAll<PresentationMenuMainAnimalHouseListModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
	}
}
