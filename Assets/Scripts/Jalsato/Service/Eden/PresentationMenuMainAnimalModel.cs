/*
 * Keeps one record of values for the main animal menu: button and clip names as strings, plus two
 * bool icon flags. Initializer stores the connector, rebuilds the six-entry field map and
 * registers the table. Get fetches the row once and caches it in sInstance, and each typed
 * property goes through getData and setData by field name.
 */
namespace Jalsato.Service.Eden
{
	using System;
	using System.Collections.Generic;
	using System.Collections;
	using Jalsato.Ville;

	public class PresentationMenuMainAnimalModel : Jalsato.Ville.Model
	{
		private static Jalsato.Ville.AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		private static PresentationMenuMainAnimalModel sInstance;
		public static readonly string ROOT_KEY = "Presentation.MenuMainAnimal";

		public PresentationMenuMainAnimalModel()
		{
		}

		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sInstance = null;
			sConnector = pConnector;
			// Each key matches the string that its property passes to getData and setData.
			sFields = new Dictionary<string, Type>();
			sFields.Add("EvolutionButton", typeof(string)); 
			sFields.Add("GrowthButton", typeof(string)); 
			sFields.Add("Mc", typeof(string)); 
			sFields.Add("SellButton", typeof(string)); 
			sFields.Add("EvolutionIcon", typeof(bool)); 
			sFields.Add("GrowthIcon", typeof(bool)); 

			sConnector.RegisterModel<PresentationMenuMainAnimalModel>(ROOT_KEY, new string[1]);
		}

		public override string RootIdentifier
		{
			get { return ROOT_KEY; }
		}

		public static ICollection Keys
		{
			// Like the other static table members except Get and Create, this reads sConnector
			// without a null check, so Initializer must have run.
			get { return sConnector.GetKeys(ROOT_KEY); }
		}

		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}

		public static bool TableExists
		{
			get { return sConnector.TableExists<PresentationMenuMainAnimalModel>(); }
		}

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationMenuMainAnimalModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationMenuMainAnimalModel>(pNotify);
		}

		protected override Jalsato.Ville.DatabaseConnector DBConnector
		{
			get { return sConnector; }
		}

		public override Dictionary<string, Type> Fields
		{
			get { return sFields; }
		}

		public string EvolutionButton
		{
			get { return getData<string>("EvolutionButton"); }
			set { setData("EvolutionButton", value); }
		}

		public string GrowthButton
		{
			get { return getData<string>("GrowthButton"); }
			set { setData("GrowthButton", value); }
		}

		public string Mc
		{
			get { return getData<string>("Mc"); }
			set { setData("Mc", value); }
		}

		public string SellButton
		{
			get { return getData<string>("SellButton"); }
			set { setData("SellButton", value); }
		}

		public bool EvolutionIcon
		{
			get { return getData<bool>("EvolutionIcon"); }
			set { setData("EvolutionIcon", value); }
		}

		public bool GrowthIcon
		{
			get { return getData<bool>("GrowthIcon"); }
			set { setData("GrowthIcon", value); }
		}

		public static PresentationMenuMainAnimalModel Get(bool pCreateIfNotExisting=true)
		{
			if (sConnector != null)
			{
				// Default calls reuse the cached row. Passing false fetches again and overwrites
				// the cache, so a null answer makes default calls return null until a later fetch.
				if (sInstance == null || !pCreateIfNotExisting)
				{
					sInstance = sConnector.Get<PresentationMenuMainAnimalModel>(pCreateIfNotExisting);
				}
			}

			return sInstance;
		}

		public static PresentationMenuMainAnimalModel Create()
		{
			if (sConnector == null)
			{
				return null;
			}
			// The new row is not cached, so Get keeps returning what it cached before.
			return sConnector.Create<PresentationMenuMainAnimalModel>();
		}
	}
}
