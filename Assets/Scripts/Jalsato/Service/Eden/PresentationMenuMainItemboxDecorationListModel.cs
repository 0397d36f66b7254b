/*
 * Keeps a keyed table of decoration rows for the item box list, each identified by an int Id, with
 * every row sharing one static connector and field map. Initializer must run before anything else:
 * it stores the connector, builds the eleven-entry field map and registers the table with "Id" as
 * its key. Rows are reached by id through Get and Create or by position through ElementAt. They
 * are read and written field by field through the typed properties and changed in bulk through
 * UpdateAll.
 */
namespace Jalsato.Service.Eden
{
	using System;
	using System.Collections.Generic;
	using System.Collections;
	using Jalsato.Ville;

	public class PresentationMenuMainItemboxDecorationListModel : Jalsato.Ville.Model
	{
		private static Jalsato.Ville.AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		public static readonly string ROOT_KEY = "Presentation.MenuMainItemboxDecorationList";

		public PresentationMenuMainItemboxDecorationListModel()
		{
		}

		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			// Shared by every instance and static member; apart from Get, Create, ElementAt and
			// UpdateAll, the members use it without a null check.
			sConnector = pConnector;
			// Built anew on each call, so running Initializer twice does not raise the
			// duplicate-key exception from Dictionary.Add.
			sFields = new Dictionary<string, Type>();
			sFields.Add("Id", typeof(int)); 
			sFields.Add("HealingIcon", typeof(bool)); 
			sFields.Add("Healing", typeof(string)); 
			sFields.Add("Name", typeof(string)); 
			sFields.Add("Reward", typeof(string)); 
			sFields.Add("Stock", typeof(int)); 
			sFields.Add("Thumbnail", typeof(UIDecorationData)); 
			sFields.Add("X", typeof(string)); 
			sFields.Add("ItemListBg", typeof(string)); 
			sFields.Add("ItemGrayout", typeof(bool)); 
			sFields.Add("ItemSell", typeof(bool)); 

			// The "Id" key list here matches the one PrimaryIdentifier returns, and Get and Create
			// build their lookups in the same one-element shape.
			sConnector.RegisterModel<PresentationMenuMainItemboxDecorationListModel>(ROOT_KEY, new string[] { "Id" });
		}

		public override string RootIdentifier
		{
			get { return ROOT_KEY; }
		}

		public override string[] PrimaryIdentifier
		{
			// A new array on each read keeps callers from altering a shared key list.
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
			get { return sConnector.TableExists<PresentationMenuMainItemboxDecorationListModel>(); }
		}

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationMenuMainItemboxDecorationListModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationMenuMainItemboxDecorationListModel>(pNotify);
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
			// Collects the Id field from every stored row through the connector.
			return sConnector.GetAll<int>(typeof(PresentationMenuMainItemboxDecorationListModel), "Id");
		}

		public bool HealingIcon
		{
			get { return getData<bool>("HealingIcon"); }
			set { setData("HealingIcon", value); }
		}

		public string Healing
		{
			get { return getData<string>("Healing"); }
			set { setData("Healing", value); }
		}

		public string Name
		{
			get { return getData<string>("Name"); }
			set { setData("Name", value); }
		}

		public string Reward
		{
			get { return getData<string>("Reward"); }
			set { setData("Reward", value); }
		}

		public int Stock
		{
			get { return getData<int>("Stock"); }
			set { setData("Stock", value); }
		}

		public UIDecorationData Thumbnail
		{
			get { return getData<UIDecorationData>("Thumbnail"); }
			set { setData("Thumbnail", value); }
		}

		public string X
		{
			get { return getData<string>("X"); }
			set { setData("X", value); }
		}

		public string ItemListBg
		{
			get { return getData<string>("ItemListBg"); }
			set { setData("ItemListBg", value); }
		}

		public bool ItemGrayout
		{
			get { return getData<bool>("ItemGrayout"); }
			set { setData("ItemGrayout", value); }
		}

		public bool ItemSell
		{
			get { return getData<bool>("ItemSell"); }
			set { setData("ItemSell", value); }
		}

		public static PresentationMenuMainItemboxDecorationListModel Get(int pId, bool pCreateIfNotExisting=true)
		{
			if (sConnector == null)
			{
				return null;
			}
			// Puts pId in a one-element array for the single "Id" key and passes
			// pCreateIfNotExisting on unchanged; returns null when no connector is stored.
			return sConnector.Get<PresentationMenuMainItemboxDecorationListModel>(new object[] { pId }, pCreateIfNotExisting);
		}

		public static PresentationMenuMainItemboxDecorationListModel Create(int pId)
		{
			if (sConnector == null)
			{
				return null;
			}
			// Creates the row under the given id through the connector, or returns null when
			// Initializer has not stored one.
			return sConnector.Create<PresentationMenuMainItemboxDecorationListModel>(new object[] { pId });
		}

		public static int Count
		{
			get { return sConnector.Count<PresentationMenuMainItemboxDecorationListModel>(); }
		}

		public static bool IsEmpty
		{
			get { return sConnector.IsEmpty<PresentationMenuMainItemboxDecorationListModel>(); }
		}

		public static IEnumerable<PresentationMenuMainItemboxDecorationListModel> Find()
		{
			// Returns the connector's enumerable as it is, with no null guard on sConnector.
			IEnumerable<PresentationMenuMainItemboxDecorationListModel> result = sConnector.Find<PresentationMenuMainItemboxDecorationListModel>();
			return result;
		}

		public static PresentationMenuMainItemboxDecorationListModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
		{
			if (sConnector == null)
			{
				return null;
			}
			// pOrderByAttr defaults to null and pAscending to true; both go to the connector
			// unchanged, along with the index.
			return sConnector.ElementAt<PresentationMenuMainItemboxDecorationListModel>(pIndex, pOrderByAttr, pAscending);
		}

		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
		{
			if (sConnector == null)
			{
				return 0;
			}
			// Returns 0 with no connector; otherwise it returns the connector's result, and the
			// condition field and value are passed through even when they are null.
			return sConnector.UpdateAll<PresentationMenuMainItemboxDecorationListModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
	}
}
