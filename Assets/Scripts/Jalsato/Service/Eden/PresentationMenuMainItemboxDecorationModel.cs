/*
 * Keeps one record of values for the item box decoration menu: counts, message texts and flags,
 * panel and button names, and a sale price. Initializer empties the cached row, stores the
 * connector, builds the twelve-entry field map and registers the table under ROOT_KEY. Get fetches
 * the row once and caches it; each typed property then reads or writes one named field through
 * getData and setData, and the static table members pass calls on to the connector.
 */
namespace Jalsato.Service.Eden
{
	using System;
	using System.Collections.Generic;
	using System.Collections;
	using Jalsato.Ville;

	public class PresentationMenuMainItemboxDecorationModel : Jalsato.Ville.Model
	{
		private static Jalsato.Ville.AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		private static PresentationMenuMainItemboxDecorationModel sInstance;
		public static readonly string ROOT_KEY = "Presentation.MenuMainItemboxDecoration";

		public PresentationMenuMainItemboxDecorationModel()
		{
		}

		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			// Cleared before the connector changes, so Get cannot return a row from an earlier
			// connector.
			sInstance = null;
			sConnector = pConnector;
			sFields = new Dictionary<string, Type>();
			// Box is registered as int here, matching the int type argument its property uses for
			// getData.
			sFields.Add("Box", typeof(int)); 
			sFields.Add("EmptyMessage", typeof(bool)); 
			sFields.Add("EmptyMessageText", typeof(string)); 
			sFields.Add("Max", typeof(DigitNum)); 
			sFields.Add("TitleMessageText", typeof(string)); 
			sFields.Add("TitleMessage", typeof(bool)); 
			sFields.Add("ChangeAnimation", typeof(string)); 
			sFields.Add("SellingPrice", typeof(string)); 
			// The key is SellPanel with a capital S, and getData and setData look it up by this
			// exact string.
			sFields.Add("SellPanel", typeof(string)); 
			sFields.Add("ChangeModeButton", typeof(string)); 
			sFields.Add("TitleMessageBg", typeof(string)); 
			sFields.Add("SalePriceDigit", typeof(DigitNum)); 

			// The key list is a one-element array holding null, and the class has no
			// PrimaryIdentifier override.
			sConnector.RegisterModel<PresentationMenuMainItemboxDecorationModel>(ROOT_KEY, new string[1]);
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
			get { return sConnector.TableExists<PresentationMenuMainItemboxDecorationModel>(); }
		}

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationMenuMainItemboxDecorationModel>();
		}

		public static void Truncate(bool pNotify)
		{
			// Goes straight to the connector and leaves sInstance alone, so a default Get
			// afterward returns the cached row.
			sConnector.Truncate<PresentationMenuMainItemboxDecorationModel>(pNotify);
		}

		protected override Jalsato.Ville.DatabaseConnector DBConnector
		{
			get { return sConnector; }
		}

		public override Dictionary<string, Type> Fields
		{
			get { return sFields; }
		}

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

		public DigitNum Max
		{
			get { return getData<DigitNum>("Max"); }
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

		public DigitNum SalePriceDigit
		{
			get { return getData<DigitNum>("SalePriceDigit"); }
			set { setData("SalePriceDigit", value); }
		}

		public static PresentationMenuMainItemboxDecorationModel Get(bool pCreateIfNotExisting=true)
		{
			if (sConnector != null)
			{
				// Example: a first Get() finds the cache empty and asks the connector with true; a
				// second Get() skips the connector; Get(false) asks again with false and stores
				// the answer.
				if (sInstance == null || !pCreateIfNotExisting)
				{
					sInstance = sConnector.Get<PresentationMenuMainItemboxDecorationModel>(pCreateIfNotExisting);
				}
			}

			return sInstance;
		}

		public static PresentationMenuMainItemboxDecorationModel Create()
		{
			if (sConnector == null)
			{
				return null;
			}
			// Returns null when no connector is stored; the new row does not replace the cached
			// one.
			return sConnector.Create<PresentationMenuMainItemboxDecorationModel>();
		}
	}
}
