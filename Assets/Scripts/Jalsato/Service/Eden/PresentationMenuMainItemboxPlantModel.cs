/*
 * Declares a single-row model whose data is stored through a static connector and cached in the
 * static sInstance. Initializer clears the cache, stores the connector, builds the map of field
 * names to types, and registers the model under ROOT_KEY with a one-element key array whose entry
 * is null. The class has no PrimaryIdentifier override. Properties read and write named fields
 * through getData and setData, and two of them are typed as DigitNum. Get fills the cache from the
 * connector, Truncate empties it, and Create returns a row without touching it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// -----------------------------------------
/// Presentation.MenuMainItemboxPlant 
/// 
/// -----------------------------------------
/// 
/// 
/// Box : int
/// EmptyMessage : bool
/// EmptyMessageText : string
/// Max : DigitNum
/// TitleMessageText : string
/// TitleMessage : bool
/// ChangeAnimation : string
/// SellingPrice : string
/// SellPanel : string
/// ChangeModeButton : string
/// TitleMessageBg : string
/// SalePriceDigit : DigitNum
/// -----------------------------------------

namespace Jalsato.Service.Eden
{
	public class PresentationMenuMainItemboxPlantModel : Jalsato.Ville.Model
	{
		private static Jalsato.Ville.AnimalDatabaseConnector sConnector = null;
		private static Dictionary<string, Type> sFields = null;
		
		public PresentationMenuMainItemboxPlantModel()
		{
		}

		public static readonly string ROOT_KEY = "Presentation.MenuMainItemboxPlant";

		public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
		{
			// Dropping the cache first means an object fetched through an earlier connector is not
			// handed out after re-initialization.
			sInstance = null;
			sConnector = pConnector;
			Dictionary<string, Type> fields = new Dictionary<string, Type>();
			fields.Add("Box", typeof(int));
			fields.Add("EmptyMessage", typeof(bool));
			fields.Add("EmptyMessageText", typeof(string));
			fields.Add("Max", typeof(Jalsato.Ville.DigitNum));
			fields.Add("TitleMessageText", typeof(string));
			fields.Add("TitleMessage", typeof(bool));
			fields.Add("ChangeAnimation", typeof(string));
			fields.Add("SellingPrice", typeof(string));
			fields.Add("SellPanel", typeof(string));
			fields.Add("ChangeModeButton", typeof(string));
			fields.Add("TitleMessageBg", typeof(string));
			fields.Add("SalePriceDigit", typeof(Jalsato.Ville.DigitNum));
			sFields = fields;
			sConnector.RegisterModel<PresentationMenuMainItemboxPlantModel>(ROOT_KEY, new string[1]);
		}

		public override string RootIdentifier { get { return ROOT_KEY; } }
		public static System.Collections.ICollection Keys { get { return sConnector.GetKeys(ROOT_KEY); } }
		/// <summary>
		/// Passes only this row to the connector's Remove. It leaves sInstance as it is, so Get()
		/// may still return this object.
		/// </summary>
		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}
		public static bool TableExists { get { return sConnector.TableExists<PresentationMenuMainItemboxPlantModel>(); } }
		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationMenuMainItemboxPlantModel>();
		}
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationMenuMainItemboxPlantModel>(pNotify);
			// Clearing the cache after truncating makes the next Get() query the connector again,
			// instead of returning the object cached before the truncate.
			sInstance = null;
		}

		protected override Jalsato.Ville.DatabaseConnector DBConnector { get { return sConnector; } }
		public override Dictionary<string, Type> Fields { get { return sFields; } }
		public int Box
		{
			get { return getData<int>("Box"); }
			set { setData("Box", value); }
		}
		public bool EmptyMessage
		{
			get { return getData<bool>("EmptyMessage"); }
			set { setData("EmptyMessage", value); }
		}
		public string EmptyMessageText
		{
			get { return getData<string>("EmptyMessageText"); }
			set { setData("EmptyMessageText", value); }
		}
		public Jalsato.Ville.DigitNum Max
		{
			get { return getData<Jalsato.Ville.DigitNum>("Max"); }
			set { setData("Max", value); }
		}
		public string TitleMessageText
		{
			get { return getData<string>("TitleMessageText"); }
			set { setData("TitleMessageText", value); }
		}
		public bool TitleMessage
		{
			get { return getData<bool>("TitleMessage"); }
			set { setData("TitleMessage", value); }
		}
		public string ChangeAnimation
		{
			get { return getData<string>("ChangeAnimation"); }
			set { setData("ChangeAnimation", value); }
		}
		public string SellingPrice
		{
			get { return getData<string>("SellingPrice"); }
			set { setData("SellingPrice", value); }
		}
		public string SellPanel
		{
			get { return getData<string>("SellPanel"); }
			set { setData("SellPanel", value); }
		}
		public string ChangeModeButton
		{
			get { return getData<string>("ChangeModeButton"); }
			set { setData("ChangeModeButton", value); }
		}
		public string TitleMessageBg
		{
			get { return getData<string>("TitleMessageBg"); }
			set { setData("TitleMessageBg", value); }
		}
		public Jalsato.Ville.DigitNum SalePriceDigit
		{
			get { return getData<Jalsato.Ville.DigitNum>("SalePriceDigit"); }
			set { setData("SalePriceDigit", value); }
		}

		private static PresentationMenuMainItemboxPlantModel sInstance = null;
		/// <summary>
		/// The connector is queried when nothing is cached or when pCreateIfNotExisting is false;
		/// otherwise the cached object is returned unchanged. For example, two calls to Get() query
		/// once, and a following Get(false) queries again and overwrites the cache with its result,
		/// null included. With no connector set, sInstance has never been filled, so null is
		/// returned.
		/// </summary>
		public static PresentationMenuMainItemboxPlantModel Get(bool pCreateIfNotExisting = true)
		{
			if(sConnector != null)
			{
				if(sInstance == null || !pCreateIfNotExisting)
				{
					sInstance = sConnector.Get<PresentationMenuMainItemboxPlantModel>(pCreateIfNotExisting);
				}
			}
			return sInstance;
		}
		/// <summary>
		/// Goes straight to the connector and does not update sInstance, so a later Get() may still
		/// return the earlier cached object.
		/// </summary>
		public static PresentationMenuMainItemboxPlantModel Create()
		{
			if(sConnector == null)
			{
				return null;
			}
			return sConnector.Create<PresentationMenuMainItemboxPlantModel>();
		}
	}
}
