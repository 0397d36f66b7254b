/*
 * Keeps a single-row record of display values for the animal house menu in the connector that
 * Initializer stores. Initializer empties the cached row, stores the connector, builds the field
 * map and registers the table under ROOT_KEY. Get fetches the row once and keeps it in sInstance,
 * and each typed property reads or writes one named field through getData and setData.
 */
namespace Jalsato.Service.Eden
{
	using System;
	using System.Collections.Generic;
	using System.Collections;
	using Jalsato.Ville;

	public class PresentationMenuMainAnimalHouseModel : Jalsato.Ville.Model
	{
		private static Jalsato.Ville.AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		/// <summary>
		/// Cache for Get. Only Initializer resets it to null, and only Get replaces it.
		/// </summary>
		private static PresentationMenuMainAnimalHouseModel sInstance;
		public static readonly string ROOT_KEY = "Presentation.MenuMainAnimalHouse";

		public PresentationMenuMainAnimalHouseModel()
		{
		}

		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			// Emptying the cache first keeps Get from returning a row fetched through an earlier
			// connector.
			sInstance = null;
			sConnector = pConnector;
			sFields = new Dictionary<string, Type>();
			sFields.Add("Box", typeof(DigitNum)); 
			sFields.Add("ChangeAnimation", typeof(string)); 
			sFields.Add("EmptyMessageText", typeof(string)); 
			sFields.Add("EmptyMessage", typeof(bool)); 
			sFields.Add("Max", typeof(DigitNum)); 
			sFields.Add("SalePrice", typeof(DigitNum)); 
			sFields.Add("SellingPrice", typeof(string)); 
			// This key begins with a lowercase letter, like the sellPanel property, and getData
			// and setData look it up by this exact string.
			sFields.Add("sellPanel", typeof(string)); 
			sFields.Add("ChangeModeButton", typeof(string)); 
			sFields.Add("TitleMessageBg", typeof(string)); 
			sFields.Add("TitleMessageText", typeof(string)); 
			sFields.Add("TitleMessage", typeof(bool)); 

			// Registered with a one-element array holding null, where the keyed list models pass {
			// "Id" }; this class does not override PrimaryIdentifier.
			sConnector.RegisterModel<PresentationMenuMainAnimalHouseModel>(ROOT_KEY, new string[1]);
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
			get { return sConnector.TableExists<PresentationMenuMainAnimalHouseModel>(); }
		}

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationMenuMainAnimalHouseModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationMenuMainAnimalHouseModel>(pNotify);
		}

		protected override Jalsato.Ville.DatabaseConnector DBConnector
		{
			get { return sConnector; }
		}

		public override Dictionary<string, Type> Fields
		{
			get { return sFields; }
		}

		public DigitNum Box
		{
			get { return getData<DigitNum>("Box"); }
			set { setData("Box", value); }
		}

		public string ChangeAnimation
		{
			get { return getData<string>("ChangeAnimation"); }
			set { setData("ChangeAnimation", value); }
		}

		public string EmptyMessageText
		{
			get { return getData<string>("EmptyMessageText"); }
			set { setData("EmptyMessageText", value); }
		}

		public bool EmptyMessage
		{
			get { return getData<bool>("EmptyMessage"); }
			set { setData("EmptyMessage", value); }
		}

		public DigitNum Max
		{
			get { return getData<DigitNum>("Max"); }
			set { setData("Max", value); }
		}

		public DigitNum SalePrice
		{
			get { return getData<DigitNum>("SalePrice"); }
			set { setData("SalePrice", value); }
		}

		public string SellingPrice
		{
			get { return getData<string>("SellingPrice"); }
			set { setData("SellingPrice", value); }
		}

		public string sellPanel
		{
			get { return getData<string>("sellPanel"); }
			set { setData("sellPanel", value); }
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

		public static PresentationMenuMainAnimalHouseModel Get(bool pCreateIfNotExisting=true)
		{
			// With the default true, Get asks the connector only while the cache is empty, so
			// later calls return the cached row even after Clear or Truncate. With false, Get asks
			// the connector every time and stores its answer in the cache. With no connector it
			// returns the cache as it stands.
			if (sConnector != null)
			{
				if (sInstance == null || !pCreateIfNotExisting)
				{
					sInstance = sConnector.Get<PresentationMenuMainAnimalHouseModel>(pCreateIfNotExisting);
				}
			}

			return sInstance;
		}

		/// <summary>
		/// Goes straight to the connector and leaves the cache alone, so a later Get may still
		/// return an earlier row.
		/// </summary>
		public static PresentationMenuMainAnimalHouseModel Create()
		{
			if (sConnector == null)
			{
				return null;
			}
			return sConnector.Create<PresentationMenuMainAnimalHouseModel>();
		}
	}
}
