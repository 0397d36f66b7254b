/*
 * Keeps the single-row record of values for the animal menu's left part. It uses the same scheme
 * as the other single-row menu models: Initializer must run first, Get caches the row it fetches,
 * and each property reads or writes one named field through getData and setData.
 */
namespace Jalsato.Service.Eden
{
	using System;
	using System.Collections.Generic;
	using System.Collections;
	using Jalsato.Ville;

	public class PresentationMenuMainAnimalLeftModel : Jalsato.Ville.Model
	{
		private static Jalsato.Ville.AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		private static PresentationMenuMainAnimalLeftModel sInstance;
		public static readonly string ROOT_KEY = "Presentation.MenuMainAnimalLeft";

		public PresentationMenuMainAnimalLeftModel()
		{
		}

		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			// Apart from Get(false), this is the only place the cache is reset, so running
			// Initializer again drops any row fetched through the old connector.
			sInstance = null;
			sConnector = pConnector;
			sFields = new Dictionary<string, Type>();
			sFields.Add("CharmButton", typeof(string)); 
			sFields.Add("CharmIcon", typeof(string)); 
			sFields.Add("Mc", typeof(string)); 

			// The key list passed is a one-element array holding null, and this class has no
			// PrimaryIdentifier override.
			sConnector.RegisterModel<PresentationMenuMainAnimalLeftModel>(ROOT_KEY, new string[1]);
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
			sConnector.Remove(this, pNotify);
		}

		public static bool TableExists
		{
			get { return sConnector.TableExists<PresentationMenuMainAnimalLeftModel>(); }
		}

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationMenuMainAnimalLeftModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationMenuMainAnimalLeftModel>(pNotify);
		}

		protected override Jalsato.Ville.DatabaseConnector DBConnector
		{
			get { return sConnector; }
		}

		public override Dictionary<string, Type> Fields
		{
			get { return sFields; }
		}

		public string CharmButton
		{
			get { return getData<string>("CharmButton"); }
			set { setData("CharmButton", value); }
		}

		public string CharmIcon
		{
			get { return getData<string>("CharmIcon"); }
			set { setData("CharmIcon", value); }
		}

		public string Mc
		{
			get { return getData<string>("Mc"); }
			set { setData("Mc", value); }
		}

		public static PresentationMenuMainAnimalLeftModel Get(bool pCreateIfNotExisting=true)
		{
			if (sConnector != null)
			{
				// Fetches only when nothing is cached or the caller passes false; with false, the
				// cache takes whatever the connector returns.
				if (sInstance == null || !pCreateIfNotExisting)
				{
					sInstance = sConnector.Get<PresentationMenuMainAnimalLeftModel>(pCreateIfNotExisting);
				}
			}

			return sInstance;
		}

		public static PresentationMenuMainAnimalLeftModel Create()
		{
			if (sConnector == null)
			{
				return null;
			}
			// Does not put the new row in the cache that Get reads.
			return sConnector.Create<PresentationMenuMainAnimalLeftModel>();
		}
	}
}
