/*
 * Declares a single-row model of seven string fields, stored through a static connector and cached
 * in sInstance. Initializer must run first. It clears the cache, stores the connector, builds the
 * field map, and registers the model under ROOT_KEY with a one-element key array whose entry is
 * null. Each property maps onto one field name through getData and setData. Get serves the cached
 * row, while Create and Truncate go to the connector without changing the cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// -----------------------------------------
/// Presentation.MenuMainNeighbor 
/// 
/// -----------------------------------------
/// 
/// 
/// Mc : string
/// RankingButton : string
/// MineButton : string
/// NeighborNextButton : string
/// FollowButton : string
/// CancelFollowButton : string
/// NeighborIslandButton : string
/// -----------------------------------------

namespace Jalsato.Service.Eden
{
	public class PresentationMenuMainNeighborModel : Jalsato.Ville.Model
	{
		private static Jalsato.Ville.AnimalDatabaseConnector sConnector = null;
		private static Dictionary<string, Type> sFields = null;
		
		public PresentationMenuMainNeighborModel()
		{
		}

		public static readonly string ROOT_KEY = "Presentation.MenuMainNeighbor";

		public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
		{
			// Reset before swapping the connector, so an object obtained through a previous
			// connector is not returned by Get.
			sInstance = null;
			sConnector = pConnector;
			Dictionary<string, Type> fields = new Dictionary<string, Type>();
			fields.Add("Mc", typeof(string));
			fields.Add("RankingButton", typeof(string));
			fields.Add("MineButton", typeof(string));
			fields.Add("NeighborNextButton", typeof(string));
			fields.Add("FollowButton", typeof(string));
			fields.Add("CancelFollowButton", typeof(string));
			fields.Add("NeighborIslandButton", typeof(string));
			sFields = fields;
			// The key array holds one null entry rather than a column name, and the class has no
			// PrimaryIdentifier override.
			sConnector.RegisterModel<PresentationMenuMainNeighborModel>(ROOT_KEY, new string[1]);
		}

		public override string RootIdentifier { get { return ROOT_KEY; } }
		public static System.Collections.ICollection Keys { get { return sConnector.GetKeys(ROOT_KEY); } }
		public void Clear(bool pNotify)
		{
			// Passing this row to the connector's Remove does not clear sInstance, so a later
			// Get() can still return this object.
			sConnector.Remove(this, pNotify);
		}
		public static bool TableExists { get { return sConnector.TableExists<PresentationMenuMainNeighborModel>(); } }
		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationMenuMainNeighborModel>();
		}
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationMenuMainNeighborModel>(pNotify);
		}

		protected override Jalsato.Ville.DatabaseConnector DBConnector { get { return sConnector; } }
		public override Dictionary<string, Type> Fields { get { return sFields; } }
		public string Mc
		{
			get { return getData<string>("Mc"); }
			set { setData("Mc", value); }
		}
		public string RankingButton
		{
			get { return getData<string>("RankingButton"); }
			set { setData("RankingButton", value); }
		}
		public string MineButton
		{
			get { return getData<string>("MineButton"); }
			set { setData("MineButton", value); }
		}
		public string NeighborNextButton
		{
			get { return getData<string>("NeighborNextButton"); }
			set { setData("NeighborNextButton", value); }
		}
		public string FollowButton
		{
			get { return getData<string>("FollowButton"); }
			set { setData("FollowButton", value); }
		}
		public string CancelFollowButton
		{
			get { return getData<string>("CancelFollowButton"); }
			set { setData("CancelFollowButton", value); }
		}
		public string NeighborIslandButton
		{
			get { return getData<string>("NeighborIslandButton"); }
			set { setData("NeighborIslandButton", value); }
		}

		private static PresentationMenuMainNeighborModel sInstance = null;
		public static PresentationMenuMainNeighborModel Get(bool pCreateIfNotExisting = true)
		{
			// With no connector, the cache can never have been filled, so null is returned.
			if(sConnector != null)
			{
				// The connector is asked only when the cache is empty or pCreateIfNotExisting is
				// false. In the second case its result, even null, overwrites the cache.
				if(sInstance == null || !pCreateIfNotExisting)
				{
					sInstance = sConnector.Get<PresentationMenuMainNeighborModel>(pCreateIfNotExisting);
				}
			}
			return sInstance;
		}
		public static PresentationMenuMainNeighborModel Create()
		{
			if(sConnector == null)
			{
				return null;
			}
			return sConnector.Create<PresentationMenuMainNeighborModel>();
		}
	}
}
