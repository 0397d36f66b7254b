/*
 * Keeps the values for the "Presentation.MenuSubQuestTop" entry in a database reached through a
 * static connector: six strings and an int NotReadDouble. Initializer sets the connector, builds
 * the table returned by Fields and registers the type, and must run before any other member. Each
 * property uses its own name as the key for getData/setData, and Get caches one instance.
 */
#pragma warning disable 1591

namespace Jalsato.Service.Eden
{
	public class PresentationMenuSubQuestTopModel : Jalsato.Ville.Model
	{

		private static Jalsato.Ville.AnimalDatabaseConnector		sConnector;
		private static System.Collections.Generic.Dictionary<string, System.Type>		    sFields;

		private static PresentationMenuSubQuestTopModel		    sInstance;
		public static readonly string ROOT_KEY = "Presentation.MenuSubQuestTop";

		public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
		{
			sInstance = null;
			sConnector = pConnector;

			// NotReadDouble is registered as int while NotRead is a string. The getter of each
			// asks getData for that same type, so the table and the properties stay paired.
			sFields = new System.Collections.Generic.Dictionary<string, System.Type>() {
				{ "Mc", typeof(string) },
				{ "NotReadDouble", typeof(int) },
				{ "NotRead", typeof(string) },
				{ "Post", typeof(string) },
				{ "PostLetter", typeof(string) },
				{ "TutorialArrow1", typeof(string) },
				{ "TutorialFrame1", typeof(string) },
			};

			sConnector.RegisterModel<PresentationMenuSubQuestTopModel>("Presentation.MenuSubQuestTop", new string[1]);
		}

		public override string RootIdentifier {
			get {
				return "Presentation.MenuSubQuestTop";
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
			// Only this instance is removed through the connector. sInstance is untouched, so a
			// cached reference handed out by Get is not reset here.
			sConnector.Remove(this, pNotify);
		}
 
		public static bool TableExists
		{
			get
			{
				return sConnector.TableExists<PresentationMenuSubQuestTopModel>();
			}
		}

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationMenuSubQuestTopModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationMenuSubQuestTopModel>(pNotify);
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

		public int NotReadDouble
		{ 
			get 
			{
				return getData<int>("NotReadDouble");
			}
			set
			{
				setData("NotReadDouble", value);
			}
		}

		public string NotRead
		{ 
			get 
			{
				return getData<string>("NotRead");
			}
			set
			{
				setData("NotRead", value);
			}
		}

		public string Post
		{ 
			get 
			{
				return getData<string>("Post");
			}
			set
			{
				setData("Post", value);
			}
		}

		public string PostLetter
		{ 
			get 
			{
				return getData<string>("PostLetter");
			}
			set
			{
				setData("PostLetter", value);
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
		public static PresentationMenuSubQuestTopModel Get(bool pCreateIfNotExisting = true)
		{
			if (sConnector != null) {
				// Example: right after Initializer, sInstance is null, so Get() fetches with true
				// and caches the result. A repeat Get() returns it unchanged, while Get(false)
				// re-queries with false and stores whatever the connector returns.
				if (sInstance == null || !pCreateIfNotExisting) {
					sInstance = sConnector.Get<PresentationMenuSubQuestTopModel>(pCreateIfNotExisting);
				}
			}
			return sInstance;
		}

		public static PresentationMenuSubQuestTopModel Create()
		{
			if ( sConnector == null )
			{
				return null;
			}
			return sConnector.Create<PresentationMenuSubQuestTopModel>();
		}
	}
}

#pragma warning restore 1591
