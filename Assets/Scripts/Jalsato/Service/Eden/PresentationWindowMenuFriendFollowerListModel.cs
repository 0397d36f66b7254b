/*
 * Stores many records under ROOT_KEY through a shared AnimalDatabaseConnector, one per Id, each
 * with ten typed fields: an int key, a long UserId, strings, bools, DigitNum values and a
 * UIAnimalData. Initializer stores the connector, builds the name-to-type table and registers "Id"
 * as the primary key, and PrimaryIdentifier repeats that name for the base Model. Instance
 * properties read and write through getData and setData by field name. Static members work on the
 * whole table: lookup and creation by Id, counting, enumeration, positional access and bulk
 * updates.
 */
using Jalsato.Ville;
using System.Collections.Generic;
using System;
using System.Collections;

namespace Jalsato.Service.Eden
{
	public class PresentationWindowMenuFriendFollowerListModel : Model
	{
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		
		public PresentationWindowMenuFriendFollowerListModel()
		{
		}
		
		public static readonly string ROOT_KEY = "Presentation.WindowMenuFriendFollowerList";
		
		/// <summary>
		/// Keys, TableExists, NotifyAll, Truncate, GetAllId, GetAllUserId, Count, IsEmpty and Find
		/// use sConnector without a null check, so they throw until this has run. Get, Create,
		/// ElementAt and UpdateAll fall back to null or 0 instead.
		/// </summary>
		public static void Initializer (AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;
			sFields = new Dictionary<string, Type>{
				// Presentation.WindowMenuFriendFollowerList.Id
				{ "Id", typeof(int) },
				// Presentation.WindowMenuFriendFollowerList.UserId
				{ "UserId", typeof(long) },
				// Presentation.WindowMenuFriendFollowerList.FollowButton
				{ "FollowButton", typeof(string) },
				// Presentation.WindowMenuFriendFollowerList.Level
				{ "Level", typeof(Jalsato.Ville.DigitNum) },
				// Presentation.WindowMenuFriendFollowerList.MutualIcon
				{ "MutualIcon", typeof(bool) },
				// Presentation.WindowMenuFriendFollowerList.Name
				{ "Name", typeof(string) },
				// Presentation.WindowMenuFriendFollowerList.NewIcon
				{ "NewIcon", typeof(bool) },
				// Presentation.WindowMenuFriendFollowerList.Leader
				{ "Leader", typeof(bool) },
				// Presentation.WindowMenuFriendFollowerList.Rarity
				{ "Rarity", typeof(Jalsato.Ville.DigitNum) },
				// Presentation.WindowMenuFriendFollowerList.ThumbnailAnimal
				{ "ThumbnailAnimal", typeof(UIAnimalData) },
			};
			// The "Id" registered here has to match PrimaryIdentifier and the single value that
			// Get and Create pack into their key arrays.
			sConnector.RegisterModel<PresentationWindowMenuFriendFollowerListModel>(
				ROOT_KEY,
				new string[]
				{
					// Presentation.WindowMenuFriendFollowerList
					"Id",
				}
			);
		}
		
		public override string RootIdentifier {
			get { return ROOT_KEY; }
		}
		
		/// <summary>
		/// Builds a new array on every access, so a caller that changes the returned array does not
		/// change what later callers see.
		/// </summary>
		public override string[] PrimaryIdentifier {
			get { 	return new string[] { 
					// Presentation.WindowMenuFriendFollowerList
					"Id",
				}; }
		}
		
		public static ICollection Keys {
			get { return sConnector.GetKeys(ROOT_KEY); }
		}
		
		public void Clear (bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}

		public static bool TableExists {
			get { return sConnector.TableExists<PresentationWindowMenuFriendFollowerListModel>(); }
		}
		
		public static void NotifyAll ()
		{
			sConnector.NotifyAll<PresentationWindowMenuFriendFollowerListModel>();
		}
		
		public static void Truncate (bool pNotify)
		{
			sConnector.Truncate<PresentationWindowMenuFriendFollowerListModel>(pNotify);
		}
		
		protected override DatabaseConnector DBConnector {
			get { return sConnector; }
		}

		public override Dictionary<string, Type> Fields {
			get { return sFields; }
		}


		// Presentation.WindowMenuFriendFollowerList.Id
		public int Id {
			get { return getData<int>("Id"); }
			set { setData("Id", value); }
		}
		/// <summary>
		/// Collects the Id of every stored record through the connector in one call, without
		/// building model instances.
		/// </summary>
		public static List<int> GetAllId()
		{
			return sConnector.GetAll<int>(typeof(PresentationWindowMenuFriendFollowerListModel), "Id");
		}
		// Presentation.WindowMenuFriendFollowerList.UserId
		public long UserId {
			get { return getData<long>("UserId"); }
			set { setData("UserId", value); }
		}
		/// <summary>
		/// UserId is an ordinary field rather than the key, so records cannot be fetched by it
		/// through Get. This only lists its values across all records.
		/// </summary>
		public static List<long> GetAllUserId()
		{
			return sConnector.GetAll<long>(typeof(PresentationWindowMenuFriendFollowerListModel), "UserId");
		}
		// Presentation.WindowMenuFriendFollowerList.FollowButton
		public string FollowButton {
			get { return getData<string>("FollowButton"); }
			set { setData("FollowButton", value); }
		}
		// Presentation.WindowMenuFriendFollowerList.Level
		public Jalsato.Ville.DigitNum Level {
			get { return getData<Jalsato.Ville.DigitNum>("Level"); }
			set { setData("Level", value); }
		}
		// Presentation.WindowMenuFriendFollowerList.MutualIcon
		public bool MutualIcon {
			get { return getData<bool>("MutualIcon"); }
			set { setData("MutualIcon", value); }
		}
		// Presentation.WindowMenuFriendFollowerList.Name
		public string Name {
			get { return getData<string>("Name"); }
			set { setData("Name", value); }
		}
		// Presentation.WindowMenuFriendFollowerList.NewIcon
		public bool NewIcon {
			get { return getData<bool>("NewIcon"); }
			set { setData("NewIcon", value); }
		}
		// Presentation.WindowMenuFriendFollowerList.Leader
		public bool Leader {
			get { return getData<bool>("Leader"); }
			set { setData("Leader", value); }
		}
		// Presentation.WindowMenuFriendFollowerList.Rarity
		public Jalsato.Ville.DigitNum Rarity {
			get { return getData<Jalsato.Ville.DigitNum>("Rarity"); }
			set { setData("Rarity", value); }
		}
		// Presentation.WindowMenuFriendFollowerList.ThumbnailAnimal
		public UIAnimalData ThumbnailAnimal {
			get { return getData<UIAnimalData>("ThumbnailAnimal"); }
			set { setData("ThumbnailAnimal", value); }
		}
		
		/// <summary>
		/// Wraps pId in a one-element array, in the same order as the registered key list, and
		/// passes pCreateIfNotExisting on unchanged. It returns null while no connector is set.
		/// </summary>
		public static PresentationWindowMenuFriendFollowerListModel Get (int pId, bool pCreateIfNotExisting = true)
		{
			if (sConnector == null) return null;
			return sConnector.Get<PresentationWindowMenuFriendFollowerListModel>(new object[]{pId}, pCreateIfNotExisting);
		}
		
		/// <summary>
		/// Packs the key the same way as Get, so Create(5) and Get(5) address the record whose Id
		/// is 5.
		/// </summary>
		public static PresentationWindowMenuFriendFollowerListModel Create (int pId)
		{
			if (sConnector == null) return null;
			return sConnector.Create<PresentationWindowMenuFriendFollowerListModel>(new object[]{pId});
		}

		public static int Count {
			get { return sConnector.Count<PresentationWindowMenuFriendFollowerListModel>(); }			
		}

		public static bool IsEmpty {
			get { return sConnector.IsEmpty<PresentationWindowMenuFriendFollowerListModel>(); }
		}

		/// <summary>
		/// Takes no filter and returns whatever sequence the connector yields for this model.
		/// </summary>
		public static IEnumerable<PresentationWindowMenuFriendFollowerListModel> Find ()
		{
			IEnumerable<PresentationWindowMenuFriendFollowerListModel> array = sConnector.Find<PresentationWindowMenuFriendFollowerListModel>();
			return array;
		}
		
		/// <summary>
		/// pOrderByAttr and pAscending go to the connector unchanged. The null default leaves the
		/// ordering up to the connector.
		/// </summary>
		public static PresentationWindowMenuFriendFollowerListModel ElementAt (int pIndex, string pOrderByAttr = null, bool pAscending = true)
		{
			if (sConnector == null) return null;
			return sConnector.ElementAt<PresentationWindowMenuFriendFollowerListModel>(pIndex, pOrderByAttr, pAscending);
		}
		
		/// <summary>
		/// Returns 0 when no connector is set, and otherwise the connector's result. The condition
		/// field and value both default to null and are passed on as they are.
		/// </summary>
		public static int UpdateAll (string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
		{
			if (sConnector == null) return 0;
			return sConnector.UpdateAll<PresentationWindowMenuFriendFollowerListModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
	}
}
