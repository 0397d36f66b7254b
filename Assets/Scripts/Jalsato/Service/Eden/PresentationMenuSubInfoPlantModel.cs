/*
 * Stores the values for the "Presentation.MenuSubInfoPlant" entry in a database reached through a
 * static connector: mostly strings, an int Magicberry, a UIPlantData Thumbnail and three
 * Jalsato.Ville.DigitNum time parts. Initializer sets that connector, builds the name-to-type
 * table and registers the type, so it must precede every other static call. The properties read
 * and write named slots through getData/setData, and Get caches one instance in sInstance.
 */
#pragma warning disable 1591

namespace Jalsato.Service.Eden
{
	public class PresentationMenuSubInfoPlantModel : Jalsato.Ville.Model
	{

		private static Jalsato.Ville.AnimalDatabaseConnector		sConnector;
		private static System.Collections.Generic.Dictionary<string, System.Type>		    sFields;

		private static PresentationMenuSubInfoPlantModel		    sInstance;
		public static readonly string ROOT_KEY = "Presentation.MenuSubInfoPlant";

		public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
		{
			sInstance = null;
			// A second call to Initializer replaces the connector, and since sInstance was cleared
			// just above, later calls work only against the new connector.
			sConnector = pConnector;

			// Unlike the animal and evolution models, Thumbnail is registered here as UIPlantData.
			// The type stored for each name matches the type its property asks getData for; for
			// example, TimeHour is DigitNum both here and in its getter.
			sFields = new System.Collections.Generic.Dictionary<string, System.Type>() {
				{ "Mc", typeof(string) },
				{ "Title", typeof(string) },
				{ "Stamp", typeof(string) },
				{ "AnimalIcon", typeof(string) },
				{ "MagicberryButton", typeof(string) },
				{ "Magicberry", typeof(int) },
				{ "Window", typeof(string) },
				{ "Thumbnail", typeof(UIPlantData) },
				{ "TimeHour", typeof(Jalsato.Ville.DigitNum) },
				{ "TimeMinute", typeof(Jalsato.Ville.DigitNum) },
				{ "TimeSecond", typeof(Jalsato.Ville.DigitNum) },
				{ "TutorialArrow1", typeof(string) },
				{ "TutorialFrame1", typeof(string) },
			};

			sConnector.RegisterModel<PresentationMenuSubInfoPlantModel>("Presentation.MenuSubInfoPlant", new string[1]);
		}

		public override string RootIdentifier {
			get {
				return "Presentation.MenuSubInfoPlant";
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
				// Like Keys, NotifyAll and Truncate, this dereferences sConnector without a check
				// and throws NullReferenceException if Initializer has not run. Get and Create
				// return null in that case instead.
				return sConnector.TableExists<PresentationMenuSubInfoPlantModel>();
			}
		}

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationMenuSubInfoPlantModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationMenuSubInfoPlantModel>(pNotify);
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

		public string AnimalIcon
		{ 
			get 
			{
				return getData<string>("AnimalIcon");
			}
			set
			{
				setData("AnimalIcon", value);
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

		public UIPlantData Thumbnail
		{ 
			get 
			{
				return getData<UIPlantData>("Thumbnail");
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

		public string TutorialArrow1
		{ 
			get 
			{
				return getData<string>("TutorialArrow1");
			}
			set
			{
				setData("TutorialArrow1", value);
			}
		}

		public string TutorialFrame1
		{ 
			get 
			{
				return getData<string>("TutorialFrame1");
			}
			set
			{
				setData("TutorialFrame1", value);
			}
		}
		public static PresentationMenuSubInfoPlantModel Get(bool pCreateIfNotExisting = true)
		{
			if (sConnector != null) {
				// Example: the first Get() calls sConnector.Get(true) and keeps the object, and
				// later Get() calls skip the connector. Get(false) skips the cache test and always
				// assigns the connector's answer to sInstance, which can be null.
				if (sInstance == null || !pCreateIfNotExisting) {
					sInstance = sConnector.Get<PresentationMenuSubInfoPlantModel>(pCreateIfNotExisting);
				}
			}
			return sInstance;
		}

		public static PresentationMenuSubInfoPlantModel Create()
		{
			if ( sConnector == null )
			{
				// The object returned here is not stored in sInstance.
				return null;
			}
			return sConnector.Create<PresentationMenuSubInfoPlantModel>();
		}
	}
}

#pragma warning restore 1591
