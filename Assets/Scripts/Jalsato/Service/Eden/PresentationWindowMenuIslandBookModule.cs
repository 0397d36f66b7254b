/*
 * Builds the encyclopedia's island list for one book type and handles selection and clearing of
 * NEW marks on that list. Init truncates the list and adds a limited-collection row first when the
 * user has one. It then adds one row for each island master id the user owns, in master order.
 * Each row gets owned and total counts and a NEW flag taken from the matching notification
 * records. GetSelectIslandId reads rows back by list index, and RemoveNew finds them by island
 * master id.
 */
using System;
using System.Collections;
using System.Linq;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// 図鑑選択画面の情報を管理するModuleクラス
	/// </summary>
	public class PresentationWindowMenuIslandBookModule : Module
	{
		/// <summary>
		/// 図鑑選択画面の情報取得
		/// </summary>
		/// <returns>表示するリストの行数</returns>
		/// <param name="obj">図鑑の種類</param>
		public int Init( object obj )
		{
			// obj must be a Hashtable whose bookType entry is a boxed int. A missing key or a
			// value of another type makes these casts throw.
			var param = (Hashtable)obj;
			var type  = (MasterCollectionModel.BookType)((int)param["bookType"]);

			PresentationWindowMenuIslandBookListModel.Truncate(false);

			var islands = UserIslandModel.GetAllIslandMasterId();
			var activeIslandMasterId = EdenUserModel.Get(true).ActiveIslandId;
			int listCnt = 0;

			// 限定動物/限定植物の図鑑
			bool hasLimitedCollection = false;
			// Only the animal and plant book types can have a limited row; for any other type no
			// limited row is added.
			if( type == MasterCollectionModel.BookType.BOOK_ANIMAL ) {
				hasLimitedCollection = UserAnimalCollectionModel.HasLimitedAnimal();
			} else if( type == MasterCollectionModel.BookType.BOOK_PLANT ) {
				hasLimitedCollection = UserPlantCollectionModel.HasLimitedPlant();
			}

			if( hasLimitedCollection ) {
				var item = PresentationWindowMenuIslandBookListModel.Get( listCnt, true );
				item.Id = listCnt;
				// The limited row uses a reserved island id and shows a QUESTION display instead
				// of digits. CountMax is left unset, and the banner uses id 0.
				item.IslandMasterId = EdenConstants.LIMITED_BOOK_ISLAND_MASTER_ID;
				item.NowIcon = false;

				item.DigitNumOrQuestion = "QUESTION";
				item.Locked = false;
				item.Unknown = false;
				item.ComingSoon = false;

				// Limited collections are looked up with the LIMITED category and an island id of
				// 0.
				var collectionIdList = MasterCollectionModel.GetCollectionIdList( type, MasterCollectionModel.BookCategoryType.LIMITED, 0);
				int possessCount = 0;
				switch( type )
				{
				case MasterCollectionModel.BookType.BOOK_ANIMAL:
					possessCount = UserAnimalCollectionModel.GetCount( collectionIdList );
					item.CountIcon = "BOOK_ANIMAL";

					// Animal notifications are matched by MasterId, while plant notifications are
					// matched by TargetId.
					var animalNewList = NotificationAnimalCollectionModel.Find().Select( m => m.MasterId ).ToList();
					item.NewIcon = UserAnimalCollectionModel.IsNewAnimalInCollection( collectionIdList, animalNewList );
					break;
				case MasterCollectionModel.BookType.BOOK_PLANT:
					possessCount = UserPlantCollectionModel.GetCount( collectionIdList );
					item.CountIcon = "BOOK_PLANT";

					var plantNewList = NotificationPlantCollectionModel.Find().Select( m => m.TargetId ).ToList();
					item.NewIcon = UserPlantCollectionModel.IsNewPlantInCollection( collectionIdList, plantNewList );
					break;
				}
				item.CountNumber = new DigitNum( possessCount, 3, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);

				item.Banner = new UIEdenBannerData( "island/banner_island", 0 );
				item.IslandNameText = MasterTextModel.GetMessage("Limited_Book_Name");
				item.Save(false);

				// listCnt advances only when the limited row exists, so island rows start at index
				// 1 in that case and at 0 otherwise.
				++listCnt;
			}

			foreach( var masterId in MasterIslandModel.GetAllId() )
			{
				// Islands the user does not own get no row at all.
				if( !islands.Contains(masterId) ) {
					continue;
				}

				var master = MasterIslandModel.Get (masterId);

				var item = PresentationWindowMenuIslandBookListModel.Get( listCnt, true );
				item.Id               = listCnt;
				item.IslandMasterId   = masterId;
				// The NOW icon marks the user's own active island.
				item.NowIcon          = (activeIslandMasterId == item.IslandMasterId) ? true : false;

				item.DigitNumOrQuestion = "DIGITNUM";
				item.Locked = false;
				item.Unknown = false;
				item.ComingSoon = false;

				int total = 0;
				int possessCount = 0;

				var collectionIdList = MasterCollectionModel.GetCollectionIdList( type, MasterCollectionModel.BookCategoryType.ISLAND, masterId );
				// For a book type other than animal or plant, no case matches, so both counts stay
				// 0 and CountIcon is left unset.
				switch( type )
				{
				case MasterCollectionModel.BookType.BOOK_ANIMAL:
					total = MasterAnimalCollectionModel.GetTotal(collectionIdList);
					possessCount = UserAnimalCollectionModel.GetCount( collectionIdList );
					item.CountIcon = "BOOK_ANIMAL";

					var animalNewList = NotificationAnimalCollectionModel.Find().Select( m => m.MasterId ).ToList();
					item.NewIcon = UserAnimalCollectionModel.IsNewAnimalInCollection( collectionIdList, animalNewList );
					break;
				case MasterCollectionModel.BookType.BOOK_PLANT:
					total = MasterPlantCollectionModel.GetTotal(collectionIdList);
					possessCount = UserPlantCollectionModel.GetCount( collectionIdList );
					item.CountIcon = "BOOK_PLANT";

					var plantNewList = NotificationPlantCollectionModel.Find().Select( m => m.TargetId ).ToList();
					item.NewIcon = UserPlantCollectionModel.IsNewPlantInCollection( collectionIdList, plantNewList );
					break;
				}

				item.CountNumber   = new DigitNum(possessCount, 3, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
				item.CountMax      = new DigitNum(total, 3, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
				item.Banner        = new UIEdenBannerData("island/banner_island", masterId);
				item.IslandNameText = master.Name;
				
				item.Save(false);

				++listCnt;
			}

			return listCnt;
		}

		public int GetSelectIslandId( int index )
		{
			var model = PresentationWindowMenuIslandBookListModel.Get (index);
			// A locked row returns -1. Init in this module stores Locked as false on every row it
			// builds.
			if (model.Locked)
			{
				return -1;
			}

			return model.IslandMasterId;
		}

		/// <summary>
		/// 図鑑確認NEWマークを消す
		/// </summary>
		/// <param name="islandId">対象の島ID</param>
		public void RemoveNew( int islandId )
		{
			// Only the first row with that island id is cleared, and an id with no row changes
			// nothing.
			var model = PresentationWindowMenuIslandBookListModel.Find().Where( m => m.IslandMasterId == islandId ).FirstOrDefault();
			if( model != null ) {
				model.NewIcon = false;
				model.Save(true);
			}
		}
	}
}
