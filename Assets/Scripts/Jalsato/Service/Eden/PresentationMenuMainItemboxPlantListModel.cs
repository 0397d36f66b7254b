/*
 * Declares a model whose rows are stored through a shared static connector and looked up by an
 * integer Id. Initializer must run first. It stores the connector, builds the map of field names
 * to types, and registers the model under ROOT_KEY with Id as its key column. Each data property
 * reads or writes one named field through getData and setData, so those string names must match
 * the map. Get, Create, ElementAt and UpdateAll return null or 0 when no connector is set, while
 * Keys, TableExists, NotifyAll, Truncate, Count, IsEmpty, Find and Clear dereference it and throw
 * NullReferenceException before initialization.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// -----------------------------------------
/// Presentation.MenuMainItemboxPlantList 
/// 
/// -----------------------------------------
/// 
/// 
/// Id : int
/// AnimalIcon : bool
/// Master : string
/// Name : string
/// Reward : string
/// Stamp : string
/// Stock : int
/// Thumbnail : UIPlantData
/// Time : string
/// X : string
/// ItemListBg : string
/// ItemGrayout : bool
/// ItemSell : bool
/// -----------------------------------------

namespace Jalsato.Service.Eden
{
	public class PresentationMenuMainItemboxPlantListModel : Jalsato.Ville.Model
	{
		/// <summary>
		/// Shared by every instance and every static helper. Only Initializer sets it, and a later
		/// call replaces it for all rows at once.
		/// </summary>
		private static Jalsato.Ville.AnimalDatabaseConnector sConnector = null;
		private static Dictionary<string, Type> sFields = null;
		
		public PresentationMenuMainItemboxPlantListModel()
		{
		}

		public static readonly string ROOT_KEY = "Presentation.MenuMainItemboxPlantList";

		public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;
			// The map is filled in a local and assigned at the end, so sFields is never seen
			// half-built. Dictionary.Add throws ArgumentException on a repeated name, so each
			// field name may appear only once.
			Dictionary<string, Type> fields = new Dictionary<string, Type>();
			fields.Add("Id", typeof(int));
			fields.Add("AnimalIcon", typeof(bool));
			fields.Add("Master", typeof(string));
			fields.Add("Name", typeof(string));
			fields.Add("Reward", typeof(string));
			fields.Add("Stamp", typeof(string));
			fields.Add("Stock", typeof(int));
			fields.Add("Thumbnail", typeof(UIPlantData));
			fields.Add("Time", typeof(string));
			fields.Add("X", typeof(string));
			fields.Add("ItemListBg", typeof(string));
			fields.Add("ItemGrayout", typeof(bool));
			fields.Add("ItemSell", typeof(bool));
			sFields = fields;
			// The registered key list must agree with PrimaryIdentifier and with the one-element
			// key array that Get and Create build from pId.
			sConnector.RegisterModel<PresentationMenuMainItemboxPlantListModel>(ROOT_KEY, new string[]{"Id"});
		}

		public override string RootIdentifier { get { return ROOT_KEY; } }
		/// <summary>
		/// Returns a new array on each read, so a caller that changes it does not alter the array
		/// used at registration.
		/// </summary>
		public override string[] PrimaryIdentifier { get { return new string[]{"Id"}; } }
		public static System.Collections.ICollection Keys { get { return sConnector.GetKeys(ROOT_KEY); } }
		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}
		public static bool TableExists { get { return sConnector.TableExists<PresentationMenuMainItemboxPlantListModel>(); } }
		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationMenuMainItemboxPlantListModel>();
		}
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationMenuMainItemboxPlantListModel>(pNotify);
		}

		protected override Jalsato.Ville.DatabaseConnector DBConnector { get { return sConnector; } }
		public override Dictionary<string, Type> Fields { get { return sFields; } }
		public int Id
		{
			get { return getData<int>("Id"); }
			set { setData("Id", value); }
		}
		public static List<int> GetAllId()
		{
			return sConnector.GetAll<int>(typeof( PresentationMenuMainItemboxPlantListModel ), "Id");
		}
		public bool AnimalIcon
		{
			get { return getData<bool>("AnimalIcon"); }
			set { setData("AnimalIcon", value); }
		}
		public string Master
		{
			get { return getData<string>("Master"); }
			set { setData("Master", value); }
		}
		public string Name
		{
			get { return getData<string>("Name"); }
			set { setData("Name", value); }
		}
		public string Reward
		{
			get { return getData<string>("Reward"); }
			set { setData("Reward", value); }
		}
		public string Stamp
		{
			get { return getData<string>("Stamp"); }
			set { setData("Stamp", value); }
		}
		public int Stock
		{
			get { return getData<int>("Stock"); }
			set { setData("Stock", value); }
		}
		public UIPlantData Thumbnail
		{
			get { return getData<UIPlantData>("Thumbnail"); }
			set { setData("Thumbnail", value); }
		}
		public string Time
		{
			get { return getData<string>("Time"); }
			set { setData("Time", value); }
		}
		public string X
		{
			get { return getData<string>("X"); }
			set { setData("X", value); }
		}
		public string ItemListBg
		{
			get { return getData<string>("ItemListBg"); }
			set { setData("ItemListBg", value); }
		}
		public bool ItemGrayout
		{
			get { return getData<bool>("ItemGrayout"); }
			set { setData("ItemGrayout", value); }
		}
		public bool ItemSell
		{
			get { return getData<bool>("ItemSell"); }
			set { setData("ItemSell", value); }
		}

		

		/// <summary>
		/// Wraps pId in a one-element object array as the key, matching the single Id column
		/// registered above. For example, Get(7, false) asks the connector for the row keyed 7 and
		/// passes false through unchanged.
		/// </summary>
		public static PresentationMenuMainItemboxPlantListModel Get(int pId, bool pCreateIfNotExisting = true)
		{
			if(sConnector == null)
			{
				return null;
			}
			return sConnector.Get<PresentationMenuMainItemboxPlantListModel>(new object[]{pId}, pCreateIfNotExisting);
		}
		public static PresentationMenuMainItemboxPlantListModel Create(int pId)
		{
			if(sConnector == null)
			{
				return null;
			}
			return sConnector.Create<PresentationMenuMainItemboxPlantListModel>(new object[]{pId});
		}
		public static int Count { get { return sConnector.Count<PresentationMenuMainItemboxPlantListModel>(); } }
		public static bool IsEmpty { get { return sConnector.IsEmpty<PresentationMenuMainItemboxPlantListModel>(); } }
		public static IEnumerable<PresentationMenuMainItemboxPlantListModel> Find()
		{
			var models = sConnector.Find<PresentationMenuMainItemboxPlantListModel>();
			return models;
		}
		/// <summary>
		/// The ordering attribute and direction are forwarded unchanged. With the defaults,
		/// pOrderByAttr is null and pAscending is true.
		/// </summary>
		public static PresentationMenuMainItemboxPlantListModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
		{
			if(sConnector == null)
			{
				return null;
			}
			return sConnector.ElementAt<PresentationMenuMainItemboxPlantListModel>(pIndex, pOrderByAttr, pAscending);
		}

		/// <summary>
		/// Returns the connector's result, or 0 when Initializer has not run, so a 0 alone does not
		/// tell an empty match from an uninitialized model.
		/// </summary>
		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
		{
			if(sConnector == null)
			{
				return 0;
			}
			return sConnector.UpdateAll<PresentationMenuMainItemboxPlantListModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
	}
}
