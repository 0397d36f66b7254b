/*
 * Holds a single string value, Mc, for the "Presentation.MenuSubPresentboxTop" entry in a database
 * reached through a static connector. Initializer must be called first to store the connector,
 * build the one-entry field table and register the type; every other static member depends on it.
 * Get returns one cached instance, fetched from the connector on first use.
 */
#pragma warning disable 1591

namespace Jalsato.Service.Eden
{
	public class PresentationMenuSubPresentboxTopModel : Jalsato.Ville.Model
	{

		private static Jalsato.Ville.AnimalDatabaseConnector		sConnector;
		private static System.Collections.Generic.Dictionary<string, System.Type>		    sFields;

		private static PresentationMenuSubPresentboxTopModel		    sInstance;
		public static readonly string ROOT_KEY = "Presentation.MenuSubPresentboxTop";

		public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
		{
			sInstance = null;
			sConnector = pConnector;

			// The only key, "Mc", is the same string the Mc property passes to getData and
			// setData.
			sFields = new System.Collections.Generic.Dictionary<string, System.Type>() {
				{ "Mc", typeof(string) },
			};

			sConnector.RegisterModel<PresentationMenuSubPresentboxTopModel>("Presentation.MenuSubPresentboxTop", new string[1]);
		}

		public override string RootIdentifier {
			get {
				return "Presentation.MenuSubPresentboxTop";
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
				return sConnector.TableExists<PresentationMenuSubPresentboxTopModel>();
			}
		}

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationMenuSubPresentboxTopModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationMenuSubPresentboxTopModel>(pNotify);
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
		public static PresentationMenuSubPresentboxTopModel Get(bool pCreateIfNotExisting = true)
		{
			if (sConnector != null) {
				// The connector is queried when the cache is empty or when false is passed. In the
				// second case, its answer replaces sInstance even if an object was already cached.
				if (sInstance == null || !pCreateIfNotExisting) {
					sInstance = sConnector.Get<PresentationMenuSubPresentboxTopModel>(pCreateIfNotExisting);
				}
			}
			return sInstance;
		}

		public static PresentationMenuSubPresentboxTopModel Create()
		{
			if ( sConnector == null )
			{
				return null;
			}
			return sConnector.Create<PresentationMenuSubPresentboxTopModel>();
		}
	}
}

#pragma warning restore 1591
