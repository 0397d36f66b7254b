/*
 * Stores the values shown for the "Presentation.MenuSubInfoAnimal" entry in a database reached
 * through a static connector: text fields, a UIAnimalData Thumbnail, a bool LeaderIcon and an int
 * Rarity. Initializer must be called before anything else, because it sets that connector, builds
 * the name-to-type table returned by Fields and registers the type. Each property reads and writes
 * one named slot through getData/setData, and Get hands out a single cached instance.
 */
#pragma warning disable 1591

namespace Jalsato.Service.Eden
{
	public class PresentationMenuSubInfoAnimalModel : Jalsato.Ville.Model
	{

		private static Jalsato.Ville.AnimalDatabaseConnector		sConnector;
		private static System.Collections.Generic.Dictionary<string, System.Type>		    sFields;

		private static PresentationMenuSubInfoAnimalModel		    sInstance;
		public static readonly string ROOT_KEY = "Presentation.MenuSubInfoAnimal";

		public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
		{
			sInstance = null;
			sConnector = pConnector;

			// Each key is the exact string its property below passes to getData and setData,
			// paired with the type that property uses, so the two are kept in step. Fields returns
			// this one dictionary object to every instance, so a change made to it through any
			// instance is seen by all of them.
			sFields = new System.Collections.Generic.Dictionary<string, System.Type>() {
				{ "Growth", typeof(string) },
				{ "Mc", typeof(string) },
				{ "Title", typeof(string) },
				{ "Window", typeof(string) },
				{ "Stamp", typeof(string) },
				{ "Thumbnail", typeof(UIAnimalData) },
				{ "RarityStar", typeof(string) },
				{ "LeaderButton", typeof(string) },
				{ "LeaderIcon", typeof(bool) },
				{ "Power", typeof(string) },
				{ "Speed", typeof(string) },
				{ "Rarity", typeof(int) },
			};

			// The name registered here matches ROOT_KEY and RootIdentifier. Keys looks entries up
			// by ROOT_KEY, so the three copies of the string are kept identical.
			sConnector.RegisterModel<PresentationMenuSubInfoAnimalModel>("Presentation.MenuSubInfoAnimal", new string[1]);
		}

		public override string RootIdentifier {
			get {
				return "Presentation.MenuSubInfoAnimal";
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
			// Removes only this instance through the connector. sInstance is left as it is, so Get
			// may keep returning this object until Initializer runs again or Get(false) is called.
			sConnector.Remove(this, pNotify);
		}
 
		public static bool TableExists
		{
			get
			{
				return sConnector.TableExists<PresentationMenuSubInfoAnimalModel>();
			}
		}

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationMenuSubInfoAnimalModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationMenuSubInfoAnimalModel>(pNotify);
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

		public string Growth
		{ 
			get 
			{
				return getData<string>("Growth");
			}
			set
			{
				setData("Growth", value);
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

		public string Title
		{ 
			get 
			{
				return getData<string>("Title");
			}
			set
			{
				setData("Title", value);
			}
		}

		public string Window
		{ 
			get 
			{
				return getData<string>("Window");
			}
			set
			{
				setData("Window", value);
			}
		}

		public string Stamp
		{ 
			get 
			{
				return getData<string>("Stamp");
			}
			set
			{
				setData("Stamp", value);
			}
		}

		public UIAnimalData Thumbnail
		{ 
			get 
			{
				return getData<UIAnimalData>("Thumbnail");
			}
			set
			{
				setData("Thumbnail", value);
			}
		}

		public string RarityStar
		{ 
			get 
			{
				return getData<string>("RarityStar");
			}
			set
			{
				setData("RarityStar", value);
			}
		}

		public string LeaderButton
		{ 
			get 
			{
				return getData<string>("LeaderButton");
			}
			set
			{
				setData("LeaderButton", value);
			}
		}

		public bool LeaderIcon
		{ 
			get 
			{
				return getData<bool>("LeaderIcon");
			}
			set
			{
				setData("LeaderIcon", value);
			}
		}

		public string Power
		{ 
			get 
			{
				return getData<string>("Power");
			}
			set
			{
				setData("Power", value);
			}
		}

		public string Speed
		{ 
			get 
			{
				return getData<string>("Speed");
			}
			set
			{
				setData("Speed", value);
			}
		}

		public int Rarity
		{ 
			get 
			{
				return getData<int>("Rarity");
			}
			set
			{
				setData("Rarity", value);
			}
		}
		public static PresentationMenuSubInfoAnimalModel Get(bool pCreateIfNotExisting = true)
		{
			// Example: the first Get() with an empty cache calls sConnector.Get(true) and stores
			// the result. A second Get() returns that same object without touching the connector.
			// Get(false) skips the cache check and replaces sInstance, so if it comes back null,
			// the next Get() fetches again.
			if (sConnector != null) {
				if (sInstance == null || !pCreateIfNotExisting) {
					sInstance = sConnector.Get<PresentationMenuSubInfoAnimalModel>(pCreateIfNotExisting);
				}
			}
			return sInstance;
		}

		public static PresentationMenuSubInfoAnimalModel Create()
		{
			if ( sConnector == null )
			{
				return null;
			}
			return sConnector.Create<PresentationMenuSubInfoAnimalModel>();
		}
	}
}

#pragma warning restore 1591
