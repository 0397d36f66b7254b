/*
 * Single-record state for a growth screen, kept in a shared AnimalDatabaseConnector without an Id
 * field. Initializer resets the cached instance, stores the connector, maps the eight field names
 * to types and registers under ROOT_KEY with a one-element array holding null. Properties read and
 * write by name through getData/setData. Get caches the record statically, while Create, Clear and
 * Truncate do not touch that cache.
 */
using Jalsato.Ville;
using System.Collections.Generic;
using System.Collections;
using System;

namespace Jalsato.Service.Eden
{
	public class PresentationMenuMainAnimalGrowthModel : Model
	{
		private static AnimalDatabaseConnector sConnector = null;

		private static Dictionary<string, Type> sFields = null;

		private static PresentationMenuMainAnimalGrowthModel sInstance = null;

		public static readonly string ROOT_KEY = "Presentation.MenuMainAnimalGrowth";

		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			// Dropping the cache first means the first Get after re-initialization reads from the
			// new connector.
			sInstance = null;
			sConnector = pConnector;
			sFields = new Dictionary<string, Type>();
			sFields.Add("Mc", typeof(string));
			sFields.Add("GrowthButton", typeof(string));
			sFields.Add("Price", typeof(int));
			sFields.Add("ResultRarity", typeof(int));
			sFields.Add("ResultThumbnail", typeof(UIAnimalData));
			sFields.Add("MessageText1", typeof(string));
			sFields.Add("MessageText2", typeof(string));
			sFields.Add("MessageText3", typeof(string));

			sConnector.RegisterModel<PresentationMenuMainAnimalGrowthModel>(ROOT_KEY, new string[1]);
		}

		public override string RootIdentifier
		{
			get {
				return ROOT_KEY;
			}
		}

		public static ICollection Keys
		{
			get {
				return sConnector.GetKeys(ROOT_KEY);
			}
		}

		/// <summary>
		/// Leaves sInstance pointing at this object after removal.
		/// </summary>
		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}

		public static bool TableExists
		{
			get {
				return sConnector.TableExists<PresentationMenuMainAnimalGrowthModel>();
			}
		}

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationMenuMainAnimalGrowthModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationMenuMainAnimalGrowthModel>(pNotify);
		}

		protected override DatabaseConnector DBConnector
		{
			get {
				return sConnector;
			}
		}

		/// <summary>
		/// This is a shared static table; the getData and setData names below must be keys in it
		/// with matching types, for example Price as int.
		/// </summary>
		public override Dictionary<string, Type> Fields
		{
			get {
				return sFields;
			}
		}

		public string Mc
		{
			get {
				return getData<string>("Mc");
			}
			set {
				setData("Mc", value);
			}
		}

		public string GrowthButton
		{
			get {
				return getData<string>("GrowthButton");
			}
			set {
				setData("GrowthButton", value);
			}
		}

		public int Price
		{
			get {
				return getData<int>("Price");
			}
			set {
				setData("Price", value);
			}
		}

		public int ResultRarity
		{
			get {
				return getData<int>("ResultRarity");
			}
			set {
				setData("ResultRarity", value);
			}
		}

		public UIAnimalData ResultThumbnail
		{
			get {
				return getData<UIAnimalData>("ResultThumbnail");
			}
			set {
				setData("ResultThumbnail", value);
			}
		}

		public string MessageText1
		{
			get {
				return getData<string>("MessageText1");
			}
			set {
				setData("MessageText1", value);
			}
		}

		public string MessageText2
		{
			get {
				return getData<string>("MessageText2");
			}
			set {
				setData("MessageText2", value);
			}
		}

		public string MessageText3
		{
			get {
				return getData<string>("MessageText3");
			}
			set {
				setData("MessageText3", value);
			}
		}

		/// <summary>
		/// Example: after Initializer, Get() finds sInstance null and fetches from the connector. A
		/// second Get() returns that cached object without a connector call, and Get(false) fetches
		/// again and overwrites the cache.
		/// </summary>
		public static PresentationMenuMainAnimalGrowthModel Get(bool pCreateIfNotExisting=true)
		{
			if ( null != sConnector )
			{
				if ( null == sInstance || !pCreateIfNotExisting )
				{
					sInstance = sConnector.Get<PresentationMenuMainAnimalGrowthModel>(pCreateIfNotExisting);
				}
			}
			return sInstance;
		}

		/// <summary>
		/// The created object is returned but not stored in sInstance.
		/// </summary>
		public static PresentationMenuMainAnimalGrowthModel Create()
		{
			if ( null == sConnector)
			{
				return null;
			}
			return sConnector.Create<PresentationMenuMainAnimalGrowthModel>();
		}
	}


}
