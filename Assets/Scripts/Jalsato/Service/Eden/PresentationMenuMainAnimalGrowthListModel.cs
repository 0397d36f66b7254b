/*
 * Keyed storage wrapper for growth-list entries in a shared AnimalDatabaseConnector, one record
 * per int Id. Initializer must run before use: it keeps the connector in a static field, maps the
 * five field names to types and registers the class under ROOT_KEY keyed by "Id". Properties go
 * through getData/setData by name, and the static helpers forward to the same connector. Get,
 * Create and ElementAt return null and UpdateAll returns 0 when the connector is missing; the
 * remaining static members throw.
 */
using Jalsato.Ville;
using System.Collections.Generic;
using System.Collections;
using System;

namespace Jalsato.Service.Eden
{
	public class PresentationMenuMainAnimalGrowthListModel : Model
	{
		private static AnimalDatabaseConnector sConnector = null;

		private static Dictionary<string, Type> sFields = null;

		public static readonly string ROOT_KEY = "Presentation.MenuMainAnimalGrowthList";

		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			// Replaces any earlier connector; every later call in this class goes to this one.
			sConnector = pConnector;
			sFields = new Dictionary<string, Type>();
			sFields.Add("Id", typeof(int));
			sFields.Add("InstanceId", typeof(long));
			sFields.Add("Thumbnail", typeof(UIAnimalData));
			sFields.Add("Rarity", typeof(int));
			sFields.Add("SelectedIcon", typeof(bool));

			// The key list {"Id"} must stay equal to what PrimaryIdentifier returns.
			sConnector.RegisterModel<PresentationMenuMainAnimalGrowthListModel>(ROOT_KEY, new string[]{"Id"});
		}

		public override string RootIdentifier
		{
			get {
				return ROOT_KEY;
			}
		}

		public override string[] PrimaryIdentifier
		{
			get {
				// A fresh array is returned on each call, so callers may modify it without
				// affecting this class.
				return new string[]{"Id"};
			}
		}

		public static ICollection Keys
		{
			get {
				return sConnector.GetKeys(ROOT_KEY);
			}
		}

		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}

		public static bool TableExists
		{
			get {
				return sConnector.TableExists<PresentationMenuMainAnimalGrowthListModel>();
			}
		}

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationMenuMainAnimalGrowthListModel>();
		}

		/// <summary>
		/// Only the type is passed, not a record, and pNotify is forwarded as is.
		/// </summary>
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationMenuMainAnimalGrowthListModel>(pNotify);
		}

		protected override DatabaseConnector DBConnector
		{
			get {
				return sConnector;
			}
		}

		public override Dictionary<string, Type> Fields
		{
			get {
				return sFields;
			}
		}

		public int Id
		{
			get {
				return getData<int>("Id");
			}
			set {
				setData("Id", value);
			}
		}

		public static List<int> GetAllId()
		{
			return sConnector.GetAll<int>(typeof(PresentationMenuMainAnimalGrowthListModel), "Id");
		}

		public long InstanceId
		{
			get {
				return getData<long>("InstanceId");
			}
			set {
				setData("InstanceId", value);
			}
		}

		public static List<long> GetAllInstanceId()
		{
			// Typed long to match InstanceId's registered type, while GetAllId uses int.
			return sConnector.GetAll<long>(typeof(PresentationMenuMainAnimalGrowthListModel), "InstanceId");
		}

		public UIAnimalData Thumbnail
		{
			get {
				return getData<UIAnimalData>("Thumbnail");
			}
			set {
				setData("Thumbnail", value);
			}
		}

		public int Rarity
		{
			get {
				return getData<int>("Rarity");
			}
			set {
				setData("Rarity", value);
			}
		}

		public bool SelectedIcon
		{
			get {
				return getData<bool>("SelectedIcon");
			}
			set {
				setData("SelectedIcon", value);
			}
		}

		/// <summary>
		/// Wraps pId into the key array in registered key order; if pCreateIfNotExisting is left at
		/// its default, the connector receives true.
		/// </summary>
		public static PresentationMenuMainAnimalGrowthListModel Get(int pId, bool pCreateIfNotExisting=true)
		{
			if ( null == sConnector)
			{
				return null;
			}
			return sConnector.Get<PresentationMenuMainAnimalGrowthListModel>(new object[]{pId}, pCreateIfNotExisting);
		}

		public static PresentationMenuMainAnimalGrowthListModel Create(int pId)
		{
			if ( null == sConnector)
			{
				return null;
			}
			return sConnector.Create<PresentationMenuMainAnimalGrowthListModel>(new object[]{pId});
		}

		public static int Count
		{
			get {
				return sConnector.Count<PresentationMenuMainAnimalGrowthListModel>();
			}
		}

		public static bool IsEmpty
		{
			get {
				return sConnector.IsEmpty<PresentationMenuMainAnimalGrowthListModel>();
			}
		}

		public static IEnumerable<PresentationMenuMainAnimalGrowthListModel> Find()
		{
			IEnumerable<PresentationMenuMainAnimalGrowthListModel> ret = sConnector.Find<PresentationMenuMainAnimalGrowthListModel>();
			return ret;
		}

		/// <summary>
		/// With pOrderByAttr null, the ordering choice is left to the connector; pAscending is
		/// forwarded either way.
		/// </summary>
		public static PresentationMenuMainAnimalGrowthListModel ElementAt(int pIndex, string pOrderByAttr=null, bool pAscending=true)
		{
			if ( null == sConnector)
			{
				return null;
			}
			return sConnector.ElementAt<PresentationMenuMainAnimalGrowthListModel>(pIndex, pOrderByAttr, pAscending);
		}

		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField=null, object pConditionValue=null)
		{
			if ( null == sConnector)
			{
				return 0;
			}
			return sConnector.UpdateAll<PresentationMenuMainAnimalGrowthListModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
	}


}
