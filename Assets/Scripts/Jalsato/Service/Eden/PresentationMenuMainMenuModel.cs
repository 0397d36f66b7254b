/*
 * Declares a single-row model of string fields, bool flags and three int fields, stored through a
 * static connector set by Initializer and cached in sInstance by Get. Initializer clears that
 * cache, stores the connector, builds the map of field names to types, and registers the model
 * under ROOT_KEY with a one-element key array whose entry is null. Every data property reads or
 * writes its field by name through getData and setData. A renamed field must therefore change in
 * the map and in both accessors together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// -----------------------------------------
/// Presentation.MenuMainMenu 
/// 
/// -----------------------------------------
/// 
/// 
/// Mc : string
/// NeighborButton : string
/// NewIconFriend : bool
/// NewIconOthers : bool
/// OthersButton : string
/// ShopButton : string
/// FriendButton : string
/// MiniGameButton : string
/// MinigameNew : bool
/// MinigameTimerHour : int
/// MinigameTimerMinute : int
/// MinigameTimerSecond : int
/// MinigameTimer : bool
/// TutorialArrow1 : string
/// TutorialArrow2 : string
/// SaleIcon : bool
/// -----------------------------------------

namespace Jalsato.Service.Eden
{
	public class PresentationMenuMainMenuModel : Jalsato.Ville.Model
	{
		/// <summary>
		/// Shared with every static member. Keys, TableExists, NotifyAll, Truncate and Clear
		/// dereference it and throw NullReferenceException if Initializer has not run.
		/// </summary>
		private static Jalsato.Ville.AnimalDatabaseConnector sConnector = null;
		private static Dictionary<string, Type> sFields = null;
		
		public PresentationMenuMainMenuModel()
		{
		}

		public static readonly string ROOT_KEY = "Presentation.MenuMainMenu";

		public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
		{
			sInstance = null;
			sConnector = pConnector;
			// Built in a local and published at the end. Dictionary.Add throws on a repeated key,
			// so each of the sixteen names must be unique.
			Dictionary<string, Type> fields = new Dictionary<string, Type>();
			fields.Add("Mc", typeof(string));
			fields.Add("NeighborButton", typeof(string));
			fields.Add("NewIconFriend", typeof(bool));
			fields.Add("NewIconOthers", typeof(bool));
			fields.Add("OthersButton", typeof(string));
			fields.Add("ShopButton", typeof(string));
			fields.Add("FriendButton", typeof(string));
			fields.Add("MiniGameButton", typeof(string));
			fields.Add("MinigameNew", typeof(bool));
			fields.Add("MinigameTimerHour", typeof(int));
			fields.Add("MinigameTimerMinute", typeof(int));
			fields.Add("MinigameTimerSecond", typeof(int));
			fields.Add("MinigameTimer", typeof(bool));
			fields.Add("TutorialArrow1", typeof(string));
			fields.Add("TutorialArrow2", typeof(string));
			fields.Add("SaleIcon", typeof(bool));
			sFields = fields;
			sConnector.RegisterModel<PresentationMenuMainMenuModel>(ROOT_KEY, new string[1]);
		}

		public override string RootIdentifier { get { return ROOT_KEY; } }
		public static System.Collections.ICollection Keys { get { return sConnector.GetKeys(ROOT_KEY); } }
		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}
		public static bool TableExists { get { return sConnector.TableExists<PresentationMenuMainMenuModel>(); } }
		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationMenuMainMenuModel>();
		}
		public static void Truncate(bool pNotify)
		{
			// Leaves sInstance untouched, so Get() keeps returning the object cached before the
			// truncate until Get(false) or Initializer replaces it.
			sConnector.Truncate<PresentationMenuMainMenuModel>(pNotify);
		}

		protected override Jalsato.Ville.DatabaseConnector DBConnector { get { return sConnector; } }
		public override Dictionary<string, Type> Fields { get { return sFields; } }
		public string Mc
		{
			get { return getData<string>("Mc"); }
			set { setData("Mc", value); }
		}
		public string NeighborButton
		{
			get { return getData<string>("NeighborButton"); }
			set { setData("NeighborButton", value); }
		}
		public bool NewIconFriend
		{
			get { return getData<bool>("NewIconFriend"); }
			set { setData("NewIconFriend", value); }
		}
		public bool NewIconOthers
		{
			get { return getData<bool>("NewIconOthers"); }
			set { setData("NewIconOthers", value); }
		}
		public string OthersButton
		{
			get { return getData<string>("OthersButton"); }
			set { setData("OthersButton", value); }
		}
		public string ShopButton
		{
			get { return getData<string>("ShopButton"); }
			set { setData("ShopButton", value); }
		}
		public string FriendButton
		{
			get { return getData<string>("FriendButton"); }
			set { setData("FriendButton", value); }
		}
		public string MiniGameButton
		{
			get { return getData<string>("MiniGameButton"); }
			set { setData("MiniGameButton", value); }
		}
		public bool MinigameNew
		{
			get { return getData<bool>("MinigameNew"); }
			set { setData("MinigameNew", value); }
		}
		/// <summary>
		/// The hour, minute and second values are stored as separate fields, so each setData call
		/// is its own write. Nothing in this class keeps them in range or changes them together.
		/// </summary>
		public int MinigameTimerHour
		{
			get { return getData<int>("MinigameTimerHour"); }
			set { setData("MinigameTimerHour", value); }
		}
		public int MinigameTimerMinute
		{
			get { return getData<int>("MinigameTimerMinute"); }
			set { setData("MinigameTimerMinute", value); }
		}
		public int MinigameTimerSecond
		{
			get { return getData<int>("MinigameTimerSecond"); }
			set { setData("MinigameTimerSecond", value); }
		}
		public bool MinigameTimer
		{
			get { return getData<bool>("MinigameTimer"); }
			set { setData("MinigameTimer", value); }
		}
		public string TutorialArrow1
		{
			get { return getData<string>("TutorialArrow1"); }
			set { setData("TutorialArrow1", value); }
		}
		public string TutorialArrow2
		{
			get { return getData<string>("TutorialArrow2"); }
			set { setData("TutorialArrow2", value); }
		}
		public bool SaleIcon
		{
			get { return getData<bool>("SaleIcon"); }
			set { setData("SaleIcon", value); }
		}

		private static PresentationMenuMainMenuModel sInstance = null;
		/// <summary>
		/// Example: the first Get() queries the connector and caches the row, and a second Get()
		/// returns the cache without a query. Get(false) then queries again and stores whatever
		/// comes back, null included.
		/// </summary>
		public static PresentationMenuMainMenuModel Get(bool pCreateIfNotExisting = true)
		{
			if(sConnector != null)
			{
				if(sInstance == null || !pCreateIfNotExisting)
				{
					sInstance = sConnector.Get<PresentationMenuMainMenuModel>(pCreateIfNotExisting);
				}
			}
			return sInstance;
		}
		public static PresentationMenuMainMenuModel Create()
		{
			if(sConnector == null)
			{
				return null;
			}
			// The row returned here is not stored in sInstance.
			return sConnector.Create<PresentationMenuMainMenuModel>();
		}
	}
}
