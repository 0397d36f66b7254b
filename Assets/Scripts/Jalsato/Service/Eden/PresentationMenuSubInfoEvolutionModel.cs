/*
 * Keeps the values for the "Presentation.MenuSubInfoEvolution" entry in a database reached through
 * a static connector: strings, a bool Locked, the ints Magicberry and Rarity, a UIAnimalData
 * Thumbnail and three Jalsato.Ville.DigitNum time parts. Initializer sets the connector, builds
 * the shared name-to-type table and registers the type, so it must come before any other static
 * member. The properties pass through getData/setData under their own names, and Get caches one
 * instance in sInstance.
 */
#pragma warning disable 1591

namespace Jalsato.Service.Eden
{
	public class PresentationMenuSubInfoEvolutionModel : Jalsato.Ville.Model
	{

		private static Jalsato.Ville.AnimalDatabaseConnector		sConnector;
		private static System.Collections.Generic.Dictionary<string, System.Type>		    sFields;

		private static PresentationMenuSubInfoEvolutionModel		    sInstance;
		public static readonly string ROOT_KEY = "Presentation.MenuSubInfoEvolution";

		public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
		{
			sInstance = null;
			sConnector = pConnector;

			// There are thirteen entries, one per property below, each with the same name and type
			// as that property. Hour, minute and second are three separate keys rather than one
			// value, so each is read and written on its own.
			sFields = new System.Collections.Generic.Dictionary<string, System.Type>() {
				{ "Growth", typeof(string) },
				{ "Locked", typeof(bool) },
				{ "MagicberryButton", typeof(string) },
				{ "Magicberry", typeof(int) },
				{ "Mc", typeof(string) },
				{ "Rarity", typeof(int) },
				{ "Stamp", typeof(string) },
				{ "Thumbnail", typeof(UIAnimalData) },
				{ "TimeHour", typeof(Jalsato.Ville.DigitNum) },
				{ "TimeMinute", typeof(Jalsato.Ville.DigitNum) },
				{ "TimeSecond", typeof(Jalsato.Ville.DigitNum) },
				{ "Title", typeof(string) },
				{ "Window", typeof(string) },
			};

			sConnector.RegisterModel<PresentationMenuSubInfoEvolutionModel>("Presentation.MenuSubInfoEvolution", new string[1]);
		}

		public override string RootIdentifier {
			get {
				return "Presentation.MenuSubInfoEvolution";
			}
		}

		public static System.Collections.ICollection Keys
		{
			get
			{
				// Uses ROOT_KEY, while registration and RootIdentifier use literal copies of the
				// same string. sConnector is not null-checked here, so calling this before
				// Initializer throws NullReferenceException.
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
				return sConnector.TableExists<PresentationMenuSubInfoEvolutionModel>();
			}
		}

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationMenuSubInfoEvolutionModel>();
		}

		public static void Truncate(bool pNotify)
		{
			// Acts on the whole type through the connector and leaves sInstance unchanged. An
			// object cached before this call is still what Get() with the default argument returns
			// afterwards.
			sConnector.Truncate<PresentationMenuSubInfoEvolutionModel>(pNotify);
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

		public bool Locked
		{ 
			get 
			{
				return getData<bool>("Locked");
			}
			set
			{
				setData("Locked", value);
			}
		}

		public string MagicberryButton
		{ 
			get 
			{
				return getData<string>("MagicberryButton");
			}
			set
			{
				setData("MagicberryButton", value);
			}
		}

		public int Magicberry
		{ 
			get 
			{
				return getData<int>("Magicberry");
			}
			set
			{
				setData("Magicberry", value);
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

		public Jalsato.Ville.DigitNum TimeHour
		{ 
			get 
			{
				return getData<Jalsato.Ville.DigitNum>("TimeHour");
			}
			set
			{
				setData("TimeHour", value);
			}
		}

		public Jalsato.Ville.DigitNum TimeMinute
		{ 
			get 
			{
				return getData<Jalsato.Ville.DigitNum>("TimeMinute");
			}
			set
			{
				setData("TimeMinute", value);
			}
		}

		public Jalsato.Ville.DigitNum TimeSecond
		{ 
			get 
			{
				return getData<Jalsato.Ville.DigitNum>("TimeSecond");
			}
			set
			{
				setData("TimeSecond", value);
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
		public static PresentationMenuSubInfoEvolutionModel Get(bool pCreateIfNotExisting = true)
		{
			// Without a connector, the method returns sInstance untouched, which stays null until
			// a connector has supplied an instance.
			if (sConnector != null) {
				if (sInstance == null || !pCreateIfNotExisting) {
					sInstance = sConnector.Get<PresentationMenuSubInfoEvolutionModel>(pCreateIfNotExisting);
				}
			}
			return sInstance;
		}

		public static PresentationMenuSubInfoEvolutionModel Create()
		{
			// Neither reads nor writes sInstance, so this call has no effect on what Get returns.
			if ( sConnector == null )
			{
				return null;
			}
			return sConnector.Create<PresentationMenuSubInfoEvolutionModel>();
		}
	}
}

#pragma warning restore 1591
