/*
 * Holds the values for the entry keyed "Presentation.Menu.Sub.Info.Gimmick.Plant" in a database
 * reached through a static connector: an AnimalInfo string, a Caption string, and three numbered
 * pairs of AnimalName and Rarity. Initializer must run first to set the connector, build the table
 * returned by Fields and register the type. Each property maps to one named slot through
 * getData/setData, and Get caches a single instance.
 */
#pragma warning disable 1591

namespace Jalsato.Service.Eden
{
	public class PresentationMenuSubInfoGimmickPlantModel : Jalsato.Ville.Model
	{

		private static Jalsato.Ville.AnimalDatabaseConnector		sConnector;
		private static System.Collections.Generic.Dictionary<string, System.Type>		    sFields;

		private static PresentationMenuSubInfoGimmickPlantModel		    sInstance;
		/// <summary>
		/// This key separates its parts with dots, unlike "Presentation.MenuSubInfoPlant" and the
		/// others here. The same spelling is repeated in RegisterModel and RootIdentifier, and Keys
		/// depends on ROOT_KEY matching them.
		/// </summary>
		public static readonly string ROOT_KEY = "Presentation.Menu.Sub.Info.Gimmick.Plant";

		public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
		{
			sInstance = null;
			sConnector = pConnector;

			// The numbered slots 1 to 3 are separate keys, not an array. A fourth name or rarity
			// would need its own entry here and its own property with the same name and type.
			sFields = new System.Collections.Generic.Dictionary<string, System.Type>() {
				{ "AnimalInfo", typeof(string) },
				{ "AnimalName1", typeof(string) },
				{ "AnimalName2", typeof(string) },
				{ "AnimalName3", typeof(string) },
				{ "Caption", typeof(string) },
				{ "Rarity1", typeof(int) },
				{ "Rarity2", typeof(int) },
				{ "Rarity3", typeof(int) },
			};

			sConnector.RegisterModel<PresentationMenuSubInfoGimmickPlantModel>("Presentation.Menu.Sub.Info.Gimmick.Plant", new string[1]);
		}

		public override string RootIdentifier {
			get {
				return "Presentation.Menu.Sub.Info.Gimmick.Plant";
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
			// Removes this one instance. The cached sInstance is not cleared here.
			sConnector.Remove(this, pNotify);
		}
 
		public static bool TableExists
		{
			get
			{
				return sConnector.TableExists<PresentationMenuSubInfoGimmickPlantModel>();
			}
		}

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationMenuSubInfoGimmickPlantModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationMenuSubInfoGimmickPlantModel>(pNotify);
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

		public string AnimalInfo
		{ 
			get 
			{
				return getData<string>("AnimalInfo");
			}
			set
			{
				setData("AnimalInfo", value);
			}
		}

		public string AnimalName1
		{ 
			get 
			{
				return getData<string>("AnimalName1");
			}
			set
			{
				setData("AnimalName1", value);
			}
		}

		public string AnimalName2
		{ 
			get 
			{
				return getData<string>("AnimalName2");
			}
			set
			{
				setData("AnimalName2", value);
			}
		}

		public string AnimalName3
		{ 
			get 
			{
				return getData<string>("AnimalName3");
			}
			set
			{
				setData("AnimalName3", value);
			}
		}

		public string Caption
		{ 
			get 
			{
				return getData<string>("Caption");
			}
			set
			{
				setData("Caption", value);
			}
		}

		public int Rarity1
		{ 
			get 
			{
				return getData<int>("Rarity1");
			}
			set
			{
				setData("Rarity1", value);
			}
		}

		public int Rarity2
		{ 
			get 
			{
				return getData<int>("Rarity2");
			}
			set
			{
				setData("Rarity2", value);
			}
		}

		public int Rarity3
		{ 
			get 
			{
				return getData<int>("Rarity3");
			}
			set
			{
				setData("Rarity3", value);
			}
		}
		public static PresentationMenuSubInfoGimmickPlantModel Get(bool pCreateIfNotExisting = true)
		{
			// Example: after Initializer, Get() finds sInstance null, calls sConnector.Get(true)
			// and caches the result, and every later Get() returns that object directly.
			// Get(false) always goes back to the connector and overwrites the cache, even when an
			// instance is already held.
			if (sConnector != null) {
				if (sInstance == null || !pCreateIfNotExisting) {
					sInstance = sConnector.Get<PresentationMenuSubInfoGimmickPlantModel>(pCreateIfNotExisting);
				}
			}
			return sInstance;
		}

		public static PresentationMenuSubInfoGimmickPlantModel Create()
		{
			if ( sConnector == null )
			{
				return null;
			}
			return sConnector.Create<PresentationMenuSubInfoGimmickPlantModel>();
		}
	}
}

#pragma warning restore 1591
