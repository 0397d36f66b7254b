/*
 * Holds the values for the "Presentation.MenuSubSale" entry in a database reached through a static
 * connector: the strings Mc and SaleButton and a UIEdenBannerData Banner. Initializer must run
 * first to set the connector, build the shared field table and register the type. The properties
 * map to named slots through getData/setData, and Get caches one instance.
 */
#pragma warning disable 1591

namespace Jalsato.Service.Eden
{
	public class PresentationMenuSubSaleModel : Jalsato.Ville.Model
	{

		private static Jalsato.Ville.AnimalDatabaseConnector		sConnector;
		private static System.Collections.Generic.Dictionary<string, System.Type>		    sFields;

		private static PresentationMenuSubSaleModel		    sInstance;
		public static readonly string ROOT_KEY = "Presentation.MenuSubSale";

		public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
		{
			sInstance = null;
			sConnector = pConnector;

			// Banner's type here matches getData<UIEdenBannerData> in its getter. This table is a
			// single static object shared by every instance through Fields.
			sFields = new System.Collections.Generic.Dictionary<string, System.Type>() {
				{ "Mc", typeof(string) },
				{ "Banner", typeof(UIEdenBannerData) },
				{ "SaleButton", typeof(string) },
			};

			sConnector.RegisterModel<PresentationMenuSubSaleModel>("Presentation.MenuSubSale", new string[1]);
		}

		public override string RootIdentifier {
			get {
				return "Presentation.MenuSubSale";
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
				return sConnector.TableExists<PresentationMenuSubSaleModel>();
			}
		}

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationMenuSubSaleModel>();
		}

		public static void Truncate(bool pNotify)
		{
			// Acts on the whole type and leaves sInstance as it was, so Get() with the default
			// argument keeps returning any object cached earlier.
			sConnector.Truncate<PresentationMenuSubSaleModel>(pNotify);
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

		public UIEdenBannerData Banner
		{ 
			get 
			{
				return getData<UIEdenBannerData>("Banner");
			}
			set
			{
				setData("Banner", value);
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
		public static PresentationMenuSubSaleModel Get(bool pCreateIfNotExisting = true)
		{
			if (sConnector != null) {
				// The cache is filled on the first Get(). Passing false bypasses the cache test
				// and overwrites sInstance with the connector's result.
				if (sInstance == null || !pCreateIfNotExisting) {
					sInstance = sConnector.Get<PresentationMenuSubSaleModel>(pCreateIfNotExisting);
				}
			}
			return sInstance;
		}

		public static PresentationMenuSubSaleModel Create()
		{
			if ( sConnector == null )
			{
				return null;
			}
			return sConnector.Create<PresentationMenuSubSaleModel>();
		}
	}
}

#pragma warning restore 1591
