/*
 * Stores many records under ROOT_KEY through a shared AnimalDatabaseConnector, one per Id, each
 * with eight typed fields: an int key, a long UserId, strings, a bool, DigitNum values and a
 * UIAnimalData. Initializer sets the connector, builds the name-to-type table and registers "Id"
 * as the primary key, which PrimaryIdentifier repeats. Properties go through getData and setData
 * by field name. Static members look records up or create them by Id, count and enumerate them,
 * read one by position and apply bulk updates.
 */
using Jalsato.Ville;
using System.Collections.Generic;
using System;
using System.Collections;

namespace Jalsato.Service.Eden
{
	public class PresentationWindowMenuFriendRecommendedListModel : Model
	{
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		
		public PresentationWindowMenuFriendRecommendedListModel()
		{
		}
		
		public static readonly string ROOT_KEY = "Presentation.WindowMenuFriendRecommendedList";
		
		/// <summary>
		/// Keys, TableExists, NotifyAll, Truncate, GetAllId, GetAllUserId, Count, IsEmpty and Find
		/// dereference sConnector directly, so they throw before this runs. Get, Create, ElementAt
		/// and UpdateAll return null or 0 instead.
		/// </summary>
		public static void Initializer (AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;
			sFields = new Dictionary<string, Type>{
				// Presentation.WindowMenuFriendRecommendedList.Id
				{ "Id", typeof(int) },
				// Presentation.WindowMenuFriendRecommendedList.UserId
				{ "UserId", typeof(long) },
				// Presentation.WindowMenuFriendRecommendedList.FollowButton
				{ "FollowButton", typeof(string) },
				// Presentation.WindowMenuFriendRecommendedList.Level
				{ "Level", typeof(Jalsato.Ville.DigitNum) },
				// Presentation.WindowMenuFriendRecommendedList.Name
				{ "Name", typeof(string) },
				// Presentation.WindowMenuFriendRecommendedList.Leader
				{ "Leader", typeof(bool) },
				// Presentation.WindowMenuFriendRecommendedList.Rarity
				{ "Rarity", typeof(Jalsato.Ville.DigitNum) },
				// Presentation.WindowMenuFriendRecommendedList.ThumbnailAnimal
				{ "ThumbnailAnimal", typeof(UIAnimalData) },
			};
			// "Id" is the only key field, and it must match PrimaryIdentifier and the one-element
			// arrays built in Get and Create.
			sConnector.RegisterModel<PresentationWindowMenuFriendRecommendedListModel>(
				ROOT_KEY,
				new string[]
				{
					// Presentation.WindowMenuFriendRecommendedList
					"Id",
				}
			);
		}
		
		public override string RootIdentifier {
			get { return ROOT_KEY; }
		}
		
		/// <summary>
		/// A new array is returned each time, so changing the result does not affect the model's
		/// key list.
		/// </summary>
		public override string[] PrimaryIdentifier {
			get { 	return new string[] { 
					// Presentation.WindowMenuFriendRecommendedList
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
			get { return sConnector.TableExists<PresentationWindowMenuFriendRecommendedListModel>(); }
		}
		
		public static void NotifyAll ()
		{
			sConnector.NotifyAll<PresentationWindowMenuFriendRecommendedListModel>();
		}
		
		public static void Truncate (bool pNotify)
		{
			sConnector.Truncate<PresentationWindowMenuFriendRecommendedListModel>(pNotify);
		}
		
		protected override DatabaseConnector DBConnector {
			get { return sConnector; }
		}

		public override Dictionary<string, Type> Fields {
			get { return sFields; }
		}


		// Presentation.WindowMenuFriendRecommendedList.Id
		public int Id {
			get { return getData<int>("Id"); }
			set { setData("Id", value); }
		}
		/// <summary>
		/// Reads the Id field of every stored record through the connector in one call.
		/// </summary>
		public static List<int> GetAllId()
		{
			return sConnector.GetAll<int>(typeof(PresentationWindowMenuFriendRecommendedListModel), "Id");
		}
		// Presentation.WindowMenuFriendRecommendedList.UserId
		public long UserId {
			get { return getData<long>("UserId"); }
			set { setData("UserId", value); }
		}
		/// <summary>
		/// UserId is not part of the key, so this list is the only bulk view of it here. Records
		/// are still fetched only by Id.
		/// </summary>
		public static List<long> GetAllUserId()
		{
			return sConnector.GetAll<long>(typeof(PresentationWindowMenuFriendRecommendedListModel), "UserId");
		}
		// Presentation.WindowMenuFriendRecommendedList.FollowButton
		public string FollowButton {
			get { return getData<string>("FollowButton"); }
			set { setData("FollowButton", value); }
		}
		// Presentation.WindowMenuFriendRecommendedList.Level
		public Jalsato.Ville.DigitNum Level {
			get { return getData<Jalsato.Ville.DigitNum>("Level"); }
			set { setData("Level", value); }
		}
		// Presentation.WindowMenuFriendRecommendedList.Name
		public string Name {
			get { return getData<string>("Name"); }
			set { setData("Name", value); }
		}
		// Presentation.WindowMenuFriendRecommendedList.Leader
		public bool Leader {
			get { return getData<bool>("Leader"); }
			set { setData("Leader", value); }
		}
		// Presentation.WindowMenuFriendRecommendedList.Rarity
		public Jalsato.Ville.DigitNum Rarity {
			get { return getData<Jalsato.Ville.DigitNum>("Rarity"); }
			set { setData("Rarity", value); }
		}
		// Presentation.WindowMenuFriendRecommendedList.ThumbnailAnimal
		public UIAnimalData ThumbnailAnimal {
			get { return getData<UIAnimalData>("ThumbnailAnimal"); }
			set { setData("ThumbnailAnimal", value); }
		}
		
		/// <summary>
		/// pId becomes the single element of the key array, matching the one registered key.
		/// pCreateIfNotExisting is forwarded unchanged, and null is returned before Initializer.
		/// </summary>
		public static PresentationWindowMenuFriendRecommendedListModel Get (int pId, bool pCreateIfNotExisting = true)
		{
			if (sConnector == null) return null;
			return sConnector.Get<PresentationWindowMenuFriendRecommendedListModel>(new object[]{pId}, pCreateIfNotExisting);
		}
		
		/// <summary>
		/// Uses the same one-element key array as Get, so the Id passed here is the one Get later
		/// looks up.
		/// </summary>
		public static PresentationWindowMenuFriendRecommendedListModel Create (int pId)
		{
			if (sConnector == null) return null;
			return sConnector.Create<PresentationWindowMenuFriendRecommendedListModel>(new object[]{pId});
		}

		public static int Count {
			get { return sConnector.Count<PresentationWindowMenuFriendRecommendedListModel>(); }			
		}

		public static bool IsEmpty {
			get { return sConnector.IsEmpty<PresentationWindowMenuFriendRecommendedListModel>(); }
		}

		/// <summary>
		/// Takes no filter and hands back the connector's sequence of all records of this model.
		/// </summary>
		public static IEnumerable<PresentationWindowMenuFriendRecommendedListModel> Find ()
		{
			IEnumerable<PresentationWindowMenuFriendRecommendedListModel> array = sConnector.Find<PresentationWindowMenuFriendRecommendedListModel>();
			return array;
		}
		
		/// <summary>
		/// The index and the optional ordering field and direction are forwarded unchanged. Without
		/// a connector the result is null.
		/// </summary>
		public static PresentationWindowMenuFriendRecommendedListModel ElementAt (int pIndex, string pOrderByAttr = null, bool pAscending = true)
		{
			if (sConnector == null) return null;
			return sConnector.ElementAt<PresentationWindowMenuFriendRecommendedListModel>(pIndex, pOrderByAttr, pAscending);
		}
		
		/// <summary>
		/// Sets pUpdateField to pUpdateValue through the connector, with the optional condition
		/// pair passed as given. It returns 0 when no connector is set.
		/// </summary>
		public static int UpdateAll (string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
		{
			if (sConnector == null) return 0;
			return sConnector.UpdateAll<PresentationWindowMenuFriendRecommendedListModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
	}
}
