/*
 * Declares a single-row model with one string field, Mc, stored through a static connector set by
 * Initializer and cached in sInstance by Get. Initializer clears the cache, stores the connector,
 * builds the one-entry field map, and registers the model under ROOT_KEY with a one-element key
 * array whose entry is null. Keys, TableExists, NotifyAll, Truncate and Clear dereference the
 * connector and throw NullReferenceException before Initializer runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// -----------------------------------------
/// Presentation.MenuMainMenuLeft 
/// 
/// -----------------------------------------
/// 
/// 
/// Mc : string
/// -----------------------------------------

namespace Jalsato.Service.Eden
{
	public class PresentationMenuMainMenuLeftModel : Jalsato.Ville.Model
	{
		private static Jalsato.Ville.AnimalDatabaseConnector sConnector = null;
		private static Dictionary<string, Type> sFields = null;
		
		public PresentationMenuMainMenuLeftModel()
		{
		}

		public static readonly string ROOT_KEY = "Presentation.MenuMainMenuLeft";

		public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
		{
			sInstance = null;
			sConnector = pConnector;
			Dictionary<string, Type> fields = new Dictionary<string, Type>();
			fields.Add("Mc", typeof(string));
			sFields = fields;
			sConnector.RegisterModel<PresentationMenuMainMenuLeftModel>(ROOT_KEY, new string[1]);
		}

		public override string RootIdentifier { get { return ROOT_KEY; } }
		public static System.Collections.ICollection Keys { get { return sConnector.GetKeys(ROOT_KEY); } }
		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}
		public static bool TableExists { get { return sConnector.TableExists<PresentationMenuMainMenuLeftModel>(); } }
		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationMenuMainMenuLeftModel>();
		}
		public static void Truncate(bool pNotify)
		{
			// Does not reset sInstance, so Get() with its default argument keeps returning the
			// object cached before the truncate until Get(false) or Initializer runs.
			sConnector.Truncate<PresentationMenuMainMenuLeftModel>(pNotify);
		}

		protected override Jalsato.Ville.DatabaseConnector DBConnector { get { return sConnector; } }
		public override Dictionary<string, Type> Fields { get { return sFields; } }
		public string Mc
		{
			get { return getData<string>("Mc"); }
			set { setData("Mc", value); }
		}

		private static PresentationMenuMainMenuLeftModel sInstance = null;
		/// <summary>
		/// Reuses the cache unless it is empty or pCreateIfNotExisting is false. In either of those
		/// cases the connector's result replaces it.
		/// </summary>
		public static PresentationMenuMainMenuLeftModel Get(bool pCreateIfNotExisting = true)
		{
			if(sConnector != null)
			{
				if(sInstance == null || !pCreateIfNotExisting)
				{
					sInstance = sConnector.Get<PresentationMenuMainMenuLeftModel>(pCreateIfNotExisting);
				}
			}
			return sInstance;
		}
		public static PresentationMenuMainMenuLeftModel Create()
		{
			if(sConnector == null)
			{
				return null;
			}
			return sConnector.Create<PresentationMenuMainMenuLeftModel>();
		}
	}
}
