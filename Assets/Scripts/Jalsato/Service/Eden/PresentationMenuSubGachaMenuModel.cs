/*
 * Holds the two string values Mc and SaleButton for the "Presentation.MenuSubGachaMenu" entry in a
 * database reached through a static connector. Initializer must run first: it stores the
 * connector, builds the shared name-to-type table and registers the type, and every other member
 * goes through that connector. The properties pass each value through getData/setData under its
 * own name, and Get keeps one cached instance in sInstance.
 */
#pragma warning disable 1591

namespace Jalsato.Service.Eden
{
	public class PresentationMenuSubGachaMenuModel : Jalsato.Ville.Model
	{

		private static Jalsato.Ville.AnimalDatabaseConnector		sConnector;
		private static System.Collections.Generic.Dictionary<string, System.Type>		    sFields;

		private static PresentationMenuSubGachaMenuModel		    sInstance;
		public static readonly string ROOT_KEY = "Presentation.MenuSubGachaMenu";

		public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
		{
			// Dropping the cached instance makes the first Get after a re-initialization fetch
			// from the new connector instead of returning an object obtained from the old one.
			sInstance = null;
			sConnector = pConnector;

			sFields = new System.Collections.Generic.Dictionary<string, System.Type>() {
				{ "Mc", typeof(string) },
				{ "SaleButton", typeof(string) },
			};

			sConnector.RegisterModel<PresentationMenuSubGachaMenuModel>("Presentation.MenuSubGachaMenu", new string[1]);
		}

		public override string RootIdentifier {
			get {
				return "Presentation.MenuSubGachaMenu";
			}
		}

		public static System.Collections.ICollection Keys
		{
			get
			{
				return sConnector.GetKeys(ROOT_KEY);
			}
		}

		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}
 
		public static bool TableExists
		{
			get
			{
				return sConnector.TableExists<PresentationMenuSubGachaMenuModel>();
			}
		}

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationMenuSubGachaMenuModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationMenuSubGachaMenuModel>(pNotify);
		}

		protected override Jalsato.Ville.DatabaseConnector    DBConnector
		{
			get
			{
				return sConnector;
			}
		}

		public override
			System.Collections.Generic.Dictionary<string, System.Type>		Fields
		{
			get
			{
				return sFields;
			}
		}

		public string Mc
		{ 
			get 
			{
				return getData<string>("Mc");
			}
			set
			{
				setData("Mc", value);
			}
		}

		public string SaleButton
		{ 
			get 
			{
				return getData<string>("SaleButton");
			}
			set
			{
				setData("SaleButton", value);
			}
		}
		public static PresentationMenuSubGachaMenuModel Get(bool pCreateIfNotExisting = true)
		{
			if (sConnector != null) {
				// With the default true, the connector is asked only while the cache is empty, and
				// later calls return the cached object. Passing false always re-queries and
				// overwrites sInstance with whatever comes back.
				if (sInstance == null || !pCreateIfNotExisting) {
					sInstance = sConnector.Get<PresentationMenuSubGachaMenuModel>(pCreateIfNotExisting);
				}
			}
			return sInstance;
		}

		public static PresentationMenuSubGachaMenuModel Create()
		{
			// Get and Create return null when no connector has been set. Keys, TableExists,
			// NotifyAll and Truncate dereference sConnector directly, so they throw
			// NullReferenceException if called before Initializer.
			if ( sConnector == null )
			{
				return null;
			}
			return sConnector.Create<PresentationMenuSubGachaMenuModel>();
		}
	}
}

#pragma warning restore 1591
