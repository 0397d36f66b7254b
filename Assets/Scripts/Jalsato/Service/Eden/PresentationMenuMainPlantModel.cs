/*
 * Declares a single-row model with three string fields, stored through a static connector set by
 * Initializer and cached in sInstance by Get. Initializer clears the cache, stores the connector,
 * builds the field map, and registers the model under ROOT_KEY with a one-element key array whose
 * entry is null. Keys, TableExists, NotifyAll, Truncate and Clear dereference the connector and
 * throw NullReferenceException before initialization.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// -----------------------------------------
/// Presentation.MenuMainPlant 
/// 
/// -----------------------------------------
/// 
/// 
/// Mc : string
/// HarvestButton : string
/// TutorialArrow2 : string
/// -----------------------------------------

namespace Jalsato.Service.Eden
{
	public class PresentationMenuMainPlantModel : Jalsato.Ville.Model
	{
		private static Jalsato.Ville.AnimalDatabaseConnector sConnector = null;
		private static Dictionary<string, Type> sFields = null;
		
		public PresentationMenuMainPlantModel()
		{
		}

		public static readonly string ROOT_KEY = "Presentation.MenuMainPlant";

		public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
		{
			sInstance = null;
			sConnector = pConnector;
			Dictionary<string, Type> fields = new Dictionary<string, Type>();
			fields.Add("Mc", typeof(string));
			fields.Add("HarvestButton", typeof(string));
			fields.Add("TutorialArrow2", typeof(string));
			sFields = fields;
			sConnector.RegisterModel<PresentationMenuMainPlantModel>(ROOT_KEY, new string[1]);
		}

		public override string RootIdentifier { get { return ROOT_KEY; } }
		public static System.Collections.ICollection Keys { get { return sConnector.GetKeys(ROOT_KEY); } }
		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}
		public static bool TableExists { get { return sConnector.TableExists<PresentationMenuMainPlantModel>(); } }
		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationMenuMainPlantModel>();
		}
		public static void Truncate(bool pNotify)
		{
			// sInstance survives the truncate, so Get() keeps returning the earlier object until
			// Get(false) or Initializer replaces it.
			sConnector.Truncate<PresentationMenuMainPlantModel>(pNotify);
		}

		protected override Jalsato.Ville.DatabaseConnector DBConnector { get { return sConnector; } }
		public override Dictionary<string, Type> Fields { get { return sFields; } }
		public string Mc
		{
			get { return getData<string>("Mc"); }
			set { setData("Mc", value); }
		}
		public string HarvestButton
		{
			get { return getData<string>("HarvestButton"); }
			set { setData("HarvestButton", value); }
		}
		public string TutorialArrow2
		{
			get { return getData<string>("TutorialArrow2"); }
			set { setData("TutorialArrow2", value); }
		}

		private static PresentationMenuMainPlantModel sInstance = null;
		public static PresentationMenuMainPlantModel Get(bool pCreateIfNotExisting = true)
		{
			if(sConnector != null)
			{
				// Example: Get() with an empty cache queries the connector and keeps the result,
				// and a later Get() skips the query. Get(false) queries again, and its result,
				// null included, replaces the cache.
				if(sInstance == null || !pCreateIfNotExisting)
				{
					sInstance = sConnector.Get<PresentationMenuMainPlantModel>(pCreateIfNotExisting);
				}
			}
			return sInstance;
		}
		public static PresentationMenuMainPlantModel Create()
		{
			if(sConnector == null)
			{
				return null;
			}
			// The created row is not cached, so Get() may return a different object.
			return sConnector.Create<PresentationMenuMainPlantModel>();
		}
	}
}
