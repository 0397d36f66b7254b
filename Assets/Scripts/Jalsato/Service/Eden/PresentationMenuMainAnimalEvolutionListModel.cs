/*
 * Keyed storage wrapper for list entries held in a shared AnimalDatabaseConnector, one record per
 * int Id. Initializer must be called first: it keeps the connector statically, maps the eight
 * field names to their types and registers the class under ROOT_KEY keyed by "Id". Typed
 * properties read and write through getData/setData using those names. Static helpers forward
 * counting, lookup, removal, truncation and bulk updates to the connector. Before initialization,
 * Get, Create and ElementAt return null and UpdateAll returns 0, while the other static members
 * throw NullReferenceException.
 */
using Jalsato.Ville;
using System.Collections.Generic;
using System.Collections;
using System;

namespace Jalsato.Service.Eden
{
	public class PresentationMenuMainAnimalEvolutionListModel : Model
	{
		private static AnimalDatabaseConnector sConnector = null;

		private static Dictionary<string, Type> sFields = null;

		public static readonly string ROOT_KEY = "Presentation.MenuMainAnimalEvolutionList";

		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;
			sFields = new Dictionary<string, Type>();
			// Id here is int, unlike the long Id of the map-effect model, so Get, Create and
			// GetAllId use int throughout.
			sFields.Add("Id", typeof(int));
			sFields.Add("InstanceId", typeof(long));
			sFields.Add("AnimalMasterId", typeof(int));
			sFields.Add("Rarity", typeof(int));
			sFields.Add("SelectedIcon", typeof(bool));
			sFields.Add("Thumbnail", typeof(UIAnimalData));
			sFields.Add("IconGrayout", typeof(bool));
			sFields.Add("SelectedIconGray", typeof(bool));

			// Keep this key list in step with PrimaryIdentifier below.
			sConnector.RegisterModel<PresentationMenuMainAnimalEvolutionListModel>(ROOT_KEY, new string[]{"Id"});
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
				return new string[]{"Id"};
			}
		}

		public static ICollection Keys
		{
			get {
				return sConnector.GetKeys(ROOT_KEY);
			}
		}

		/// <summary>
		/// Removes this instance's record through the shared connector; pNotify is passed through
		/// unchanged.
		/// </summary>
		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}

		public static bool TableExists
		{
			get {
				return sConnector.TableExists<PresentationMenuMainAnimalEvolutionListModel>();
			}
		}

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationMenuMainAnimalEvolutionListModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationMenuMainAnimalEvolutionListModel>(pNotify);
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
			// The type argument must match the int registered for Id.
			return sConnector.GetAll<int>(typeof(PresentationMenuMainAnimalEvolutionListModel), "Id");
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
			// Same pattern for InstanceId, which is registered as long.
			return sConnector.GetAll<long>(typeof(PresentationMenuMainAnimalEvolutionListModel), "InstanceId");
		}

		public int AnimalMasterId
		{
			get {
				return getData<int>("AnimalMasterId");
			}
			set {
				setData("AnimalMasterId", value);
			}
		}

		public static List<int> GetAllAnimalMasterId()
		{
			return sConnector.GetAll<int>(typeof(PresentationMenuMainAnimalEvolutionListModel), "AnimalMasterId");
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

		public UIAnimalData Thumbnail
		{
			get {
				return getData<UIAnimalData>("Thumbnail");
			}
			set {
				setData("Thumbnail", value);
			}
		}

		public bool IconGrayout
		{
			get {
				return getData<bool>("IconGrayout");
			}
			set {
				setData("IconGrayout", value);
			}
		}

		public bool SelectedIconGray
		{
			get {
				return getData<bool>("SelectedIconGray");
			}
			set {
				setData("SelectedIconGray", value);
			}
		}

		/// <summary>
		/// pId is boxed as int into the key array; this int signature keeps the boxed type equal to
		/// the registered Id type.
		/// </summary>
		public static PresentationMenuMainAnimalEvolutionListModel Get(int pId, bool pCreateIfNotExisting=true)
		{
			if ( null == sConnector)
			{
				return null;
			}
			return sConnector.Get<PresentationMenuMainAnimalEvolutionListModel>(new object[]{pId}, pCreateIfNotExisting);
		}

		public static PresentationMenuMainAnimalEvolutionListModel Create(int pId)
		{
			if ( null == sConnector)
			{
				return null;
			}
			return sConnector.Create<PresentationMenuMainAnimalEvolutionListModel>(new object[]{pId});
		}

		public static int Count
		{
			get {
				return sConnector.Count<PresentationMenuMainAnimalEvolutionListModel>();
			}
		}

		public static bool IsEmpty
		{
			get {
				return sConnector.IsEmpty<PresentationMenuMainAnimalEvolutionListModel>();
			}
		}

		public static IEnumerable<PresentationMenuMainAnimalEvolutionListModel> Find()
		{
			// Returns whatever enumerable the connector gives, with no copying or filtering here.
			IEnumerable<PresentationMenuMainAnimalEvolutionListModel> ret = sConnector.Find<PresentationMenuMainAnimalEvolutionListModel>();
			return ret;
		}

		/// <summary>
		/// pIndex and the ordering options go to the connector unchanged; a null pOrderByAttr is
		/// the default.
		/// </summary>
		public static PresentationMenuMainAnimalEvolutionListModel ElementAt(int pIndex, string pOrderByAttr=null, bool pAscending=true)
		{
			if ( null == sConnector)
			{
				return null;
			}
			return sConnector.ElementAt<PresentationMenuMainAnimalEvolutionListModel>(pIndex, pOrderByAttr, pAscending);
		}

		/// <summary>
		/// pUpdateValue is typed object, so nothing here ties it to the type registered for
		/// pUpdateField; for SelectedIcon that type is bool.
		/// </summary>
		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField=null, object pConditionValue=null)
		{
			if ( null == sConnector)
			{
				return 0;
			}
			return sConnector.UpdateAll<PresentationMenuMainAnimalEvolutionListModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
	}


}
