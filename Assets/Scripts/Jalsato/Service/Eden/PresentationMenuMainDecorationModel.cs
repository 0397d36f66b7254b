/*
 * Keeps one record of values for the decoration menu: the clip name and three button names, all
 * strings. It follows the same order as the other single-row menu models. Initializer stores the
 * connector, empties the cache and registers the table; then Get fetches and caches the row, and
 * the properties read or write fields by name.
 */
namespace Jalsato.Service.Eden
{
	using System;
	using System.Collections.Generic;
	using System.Collections;
	using Jalsato.Ville;

	public class PresentationMenuMainDecorationModel : Jalsato.Ville.Model
	{
		private static Jalsato.Ville.AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		private static PresentationMenuMainDecorationModel sInstance;
		public static readonly string ROOT_KEY = "Presentation.MenuMainDecoration";

		public PresentationMenuMainDecorationModel()
		{
		}

		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sInstance = null;
			sConnector = pConnector;
			// Four string fields, each keyed by the same name that its property passes to getData
			// and setData.
			sFields = new Dictionary<string, Type>();
			sFields.Add("Mc", typeof(string)); 
			sFields.Add("MoveButton", typeof(string)); 
			sFields.Add("PutawayButton", typeof(string)); 
			sFields.Add("SellButton", typeof(string)); 

			sConnector.RegisterModel<PresentationMenuMainDecorationModel>(ROOT_KEY, new string[1]);
		}

		public override string RootIdentifier
		{
			get { return ROOT_KEY; }
		}

		public static ICollection Keys
		{
			get { return sConnector.GetKeys(ROOT_KEY); }
		}

		public void Clear(bool pNotify)
		{
			// Removes this row through the connector. sInstance is not cleared, so a default Get
			// afterward still returns this object.
			sConnector.Remove(this, pNotify);
		}

		public static bool TableExists
		{
			get { return sConnector.TableExists<PresentationMenuMainDecorationModel>(); }
		}

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationMenuMainDecorationModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationMenuMainDecorationModel>(pNotify);
		}

		protected override Jalsato.Ville.DatabaseConnector DBConnector
		{
			get { return sConnector; }
		}

		public override Dictionary<string, Type> Fields
		{
			get { return sFields; }
		}

		public string Mc
		{
			get { return getData<string>("Mc"); }
			set { setData("Mc", value); }
		}

		public string MoveButton
		{
			get { return getData<string>("MoveButton"); }
			set { setData("MoveButton", value); }
		}

		public string PutawayButton
		{
			get { return getData<string>("PutawayButton"); }
			set { setData("PutawayButton", value); }
		}

		public string SellButton
		{
			get { return getData<string>("SellButton"); }
			set { setData("SellButton", value); }
		}

		public static PresentationMenuMainDecorationModel Get(bool pCreateIfNotExisting=true)
		{
			if (sConnector != null)
			{
				// Fetches again when the cache is empty or the caller passes false; otherwise it
				// returns the cached row without touching the connector.
				if (sInstance == null || !pCreateIfNotExisting)
				{
					sInstance = sConnector.Get<PresentationMenuMainDecorationModel>(pCreateIfNotExisting);
				}
			}

			return sInstance;
		}

		public static PresentationMenuMainDecorationModel Create()
		{
			if (sConnector == null)
			{
				return null;
			}
			// Returns null without a connector; the result is not written to the cache.
			return sConnector.Create<PresentationMenuMainDecorationModel>();
		}
	}
}
