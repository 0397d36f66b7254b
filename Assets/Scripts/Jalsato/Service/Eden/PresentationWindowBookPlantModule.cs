/*
 * Builds the view models for a plant encyclopedia window, following the same pattern as the animal
 * window. Init gathers the plants of the given collections, sorts them by collection and then by
 * plant id, and writes contiguous list rows, locked or discovered. It then fills the summary model
 * and clears plant "new" notifications locally and on the server. ShowDetail fills the shared
 * summary model for one row only while Detail is null or "Cleared", and ClearDetail resets it to
 * "Cleared".
 */
using System;
using Jalsato.Ville;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace Jalsato.Service.Eden
{
	public class PresentationWindowBookPlantModule : Module
	{
		public PresentationWindowBookPlantModule ()
		{
		}
		
		/// <summary>
		/// The two sort keys for one plant entry of a collection.
		/// </summary>
		class MasterPlantCollectionInfo
		{
			public int PlantId { get; set; }
			public int CollectionId { get; set; }
		}

		class SortPlantCollection : IComparer<MasterPlantCollectionInfo>
		{
			/// <summary>
			/// Ascending by CollectionId, then by PlantId. For example, (collection 2, plant 5)
			/// against (collection 1, plant 9) returns 1, so the collection 1 plant sorts first.
			/// </summary>
			public int Compare (MasterPlantCollectionInfo info1, MasterPlantCollectionInfo info2)
			{
				if (info1.CollectionId != info2.CollectionId) {
					return info1.CollectionId - info2.CollectionId;
				} else {
					return info1.PlantId - info2.PlantId;
				}
			}
		}

		/// <summary>
		/// Takes the same Hashtable keys as the animal window: an int under "islandId" and a
		/// List&lt;int&gt; under "collectionIdList". A missing key or a different type makes a cast
		/// throw.
		/// </summary>
		public void Init (object obj)
		{
			Hashtable parameterData = (Hashtable)obj;
			int islandMasterId = (int)parameterData ["islandId"];
			List<int> collectionIdList = (List<int>)parameterData ["collectionIdList"];
			bool isLimitedBook = islandMasterId == EdenConstants.LIMITED_BOOK_ISLAND_MASTER_ID ? true : false;
			
			PresentationWindowBookPlantListModel.Truncate (false);

			List<MasterPlantCollectionInfo> ayPlantCollection = new List<MasterPlantCollectionInfo> ();
			// A plant that appears in more than one of the given collections gets one row per
			// collection.
			foreach (int collectionId in collectionIdList) {
				IEnumerable<MasterPlantCollectionModel> ayMasterPlantCollection = 
						from m in MasterPlantCollectionModel.Find ()
						where m.CollectionMasterId == collectionId
						select m;

				foreach (MasterPlantCollectionModel tMasterPlantCollection in ayMasterPlantCollection) {
					ayPlantCollection.Add (new MasterPlantCollectionInfo () {
						PlantId = tMasterPlantCollection.PlantMasterId,
						CollectionId = tMasterPlantCollection.CollectionMasterId
						
					});
				}
			}

			ayPlantCollection.Sort (new SortPlantCollection ());

			int tIndex = 0;
			int found = 0;
			ListCommonModule listCommonModule = new ListCommonModule ();

			foreach (var plantCollection in ayPlantCollection) {
				int tPlantMasterId = plantCollection.PlantId;

				MasterPlantModel tPlantMaster = MasterPlantModel.Get (tPlantMasterId);
				// A null user record is treated as an undiscovered plant.
				UserPlantCollectionModel userPlantCollection = UserPlantCollectionModel.Get (tPlantMaster.Id, false);

				//限定本島の場合は未発見はリストに追加しない
				if (isLimitedBook && userPlantCollection == null) {
					continue;
				}
				
				UIPlantData plantData;
				string tListCornerTicket;
				bool tListCharm;
				string tListCornerCharm;
				string tListPlantStamp;
				string tListCornerGold;
				// Of the seven outputs, only the thumbnail, the charm flag and the stamp are used
				// for the list row.
				listCommonModule.GetPlantInfo (tPlantMaster, out plantData, out tListCornerTicket, out tListCharm, out tListCornerCharm, out tListPlantStamp, out tListCornerGold);

				//モデルを作成
				PresentationWindowBookPlantListModel plantListModel = PresentationWindowBookPlantListModel.Get (tIndex, true);
				plantListModel.Id = tIndex;
				plantListModel.PlantMasterId = tPlantMasterId;
				plantListModel.AnimalIcon = tListCharm;				
				plantListModel.NewIcon = NotificationPlantCollectionModel.Find ().Where (lm => lm.TargetId == tPlantMasterId).Count () > 0;
				
				//プランツ未発見
				if (userPlantCollection == null) { 
					plantListModel.Thumbnail = null;
					plantListModel.Stamp = "LOCKED";
					// The charm marker set above is hidden again for locked plants.
					plantListModel.AnimalIcon = false;
				} else {//プランツ発見済み
					plantListModel.Thumbnail = plantData;
					plantListModel.Stamp = tListPlantStamp;
					//発見したのでカウントアップ
					found++;
				}
				plantListModel.Save (false);
				
				tIndex++;
			}

			//モデルの初期化
			PresentationWindowBookPlantModel weModel = PresentationWindowBookPlantModel.Get (true);
			weModel.Found = found;
			weModel.Detail = null;

			weModel.IslandMasterId = islandMasterId;
			//限定本島の場合はハテナ表示
			if (isLimitedBook) {
				weModel.IslandName = MasterTextModel.GetMessage ("Limited_Book_Name");
				weModel.DigitNumOrQuestion = "QUESTION";
			} else {
				weModel.IslandName = MasterIslandModel.Get (islandMasterId).Name;
				weModel.DigitNumOrQuestion = "DIGITNUM";
				// tIndex counts the rows written, so Total matches the list length outside the
				// limited book.
				weModel.Total = new DigitNum (tIndex, 3, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
			}	
			weModel.Save (false);

			//NEW消去
			List<int> plantIds = NotificationPlantCollectionModel.Find ().Select (m => m.TargetId).ToList ();
			// Here there is at most one notification per plant id, fetched by Get and null-checked
			// before it is removed.
			List<int> seenPlantIds = UserPlantCollectionModel.GetNewPlantsIdsInCollection (collectionIdList, plantIds);
			foreach (int seenPlantId in seenPlantIds) {
				NotificationPlantCollectionModel notification = NotificationPlantCollectionModel.Get (seenPlantId, false);
				if (notification != null) {
					notification.Remove (false);
				}
			}
			// The server is told only when at least one id was cleared.
			if (seenPlantIds.Count > 0) {
				CommunicationModule tCommunicationModule = new CommunicationModule ();
				tCommunicationModule.ResetNotification ("plant_collection", seenPlantIds, null);
			}
		}
		
		/// <summary>
		/// Keeps the same Detail guard as the animal window. An undiscovered plant returns before
		/// the model is touched, even though GetPlantInfo has already run.
		/// </summary>
		public void ShowDetail (int plantIndex)
		{
			PresentationWindowBookPlantModel model = PresentationWindowBookPlantModel.Get (true);
			if (model.Detail != null && model.Detail != "Cleared") {
				return;
			}
			
			int tPlantMasterId = PresentationWindowBookPlantListModel.Get (plantIndex, true).PlantMasterId;
			MasterPlantModel tMasterPlant = MasterPlantModel.Get (tPlantMasterId);
			MasterPlantGrowthModel masterGrowth = MasterPlantGrowthModel.Get (tMasterPlant.GrowthMasterId);
			UserPlantCollectionModel tPlantCollection = UserPlantCollectionModel.Get (tMasterPlant.Id, false);
			
			UIPlantData plantData;
			string cornerTicket;
			bool animalIcon;
			string cornerCharm;
			string tStampPlantStamp;
			string growthTime;
			new ListCommonModule ().GetPlantInfo (tMasterPlant, out plantData, out cornerTicket, out animalIcon, out cornerCharm, out tStampPlantStamp, out growthTime);
			
			if (tPlantCollection == null) {//未発見ならモーダル開かない
				return;
			}
			
			//プランツギミックの設定
			int tMasterPlantGimmickCount = MasterPlantGimmickModel.Find ().Count (lm => lm.PlantMasterId == tPlantMasterId);
			
			model.AnimalStamp3 = model.AnimalStamp2 = model.AnimalStamp1 = "HIDE";
			model.AnimalStampMask3 = model.AnimalStampMask2 = model.AnimalStampMask1 = "HIDDEN";
			model.AnimalThumbnail3 = model.AnimalThumbnail2 = model.AnimalThumbnail1 = null;
			model.Rarity3 = model.Rarity2 = model.Rarity1 = 0;
			model.RarityStar3 = model.RarityStar2 = model.RarityStar1 = false;
			// Each open slot gets stamp "OPEN". A non-zero GimmickAnimal id reveals the thumbnail
			// and rarity with the mask hidden; 0 keeps the mask shown.
			for (int tCount = 0; tCount < tMasterPlantGimmickCount; tCount++) {
				if (tCount == 0) {
					int tAnimalMasterId = tPlantCollection.GimmickAnimal1;
					bool animalFound = tAnimalMasterId != 0 ? true : false;		//未発見ならfalse
					
					//いったん家畜の数だけ「ケース」を表示する。
					model.AnimalStamp1 = "OPEN";
					
					if (animalFound) {	//家畜発見済み
						MasterAnimalModel tAnimalMaster = MasterAnimalModel.Get (tAnimalMasterId);
						model.AnimalStampMask1 = "HIDE";
						model.AnimalThumbnail1 = new UIAnimalData (tAnimalMasterId, 1, false, true, 0);
						model.Rarity1 = tAnimalMaster.Rarity;
						model.RarityStar1 = true;
					} else {			//家畜未発見
						model.AnimalStampMask1 = "SHOW";
					}
				} else if (tCount == 1) {
					int tAnimalMasterId = tPlantCollection.GimmickAnimal2;
					bool animalFound = tAnimalMasterId != 0 ? true : false;		//未発見ならfalse
					
					//いったん家畜の数だけ「ケース」を表示する。
					model.AnimalStamp2 = "OPEN";
					
					if (animalFound) {	//家畜発見済み
						MasterAnimalModel tAnimalMaster = MasterAnimalModel.Get (tAnimalMasterId);
						model.AnimalStampMask2 = "HIDE";
						model.AnimalThumbnail2 = new UIAnimalData (tAnimalMasterId, 1, false, true, 0);
						model.Rarity2 = tAnimalMaster.Rarity;
						model.RarityStar2 = true;
					} else {			//家畜未発見
						model.AnimalStampMask2 = "SHOW";
					}
				} else if (tCount == 2) {
					int tAnimalMasterId = tPlantCollection.GimmickAnimal3;
					bool animalFound = tAnimalMasterId != 0 ? true : false;		//未発見ならfalse
					
					//いったん家畜の数だけ「ケース」を表示する。
					model.AnimalStamp3 = "OPEN";
					
					if (animalFound) {	//家畜発見済み
						MasterAnimalModel tAnimalMaster = MasterAnimalModel.Get (tAnimalMasterId);
						model.AnimalStampMask3 = "HIDE";
						model.AnimalThumbnail3 = new UIAnimalData (tAnimalMasterId, 1, false, true, 0);
						model.Rarity3 = tAnimalMaster.Rarity;
						model.RarityStar3 = true;
					} else {			//家畜未発見
						model.AnimalStampMask3 = "SHOW";
					}
				}
			}

			// The two layouts use different name fields: "ANIMAL" fills Name2 and "NORMAL" fills
			// Name.
			if (tMasterPlantGimmickCount > 0) {
				model.Detail = "ANIMAL";
				model.Name2 = tMasterPlant.Name;
			} else {
				model.Detail = "NORMAL";
				model.Name = tMasterPlant.Name;
			}
			
			model.DetailThumbnail = plantData;
			// Goal and progress come from the growth master's BorderCount and the user's harvest
			// total.
			model.MasterGoal = masterGrowth.BorderCount;
			model.MasterProgress = tPlantCollection.TotalCount;
			model.DetailStamp = tStampPlantStamp;

			// The result must hold ints under "Exp" and "Lp"; otherwise the casts below throw.
			Hashtable tTmpHash = new PlantConfirmModule ().GetHarvestPointFromMasterId (tPlantMasterId);

			model.Exp = (int)tTmpHash ["Exp"];
			model.Reward = (int)tTmpHash ["Lp"];
			// growthTime is the seventh output of GetPlantInfo, the same slot Init receives as
			// tListCornerGold.
			model.Time = growthTime;
			
			model.Save (true);
		}
		
		/// <summary>
		/// Marks the detail as closed so that the next ShowDetail call is allowed to fill it.
		/// </summary>
		public void ClearDetail ()
		{
			PresentationWindowBookPlantModel model = PresentationWindowBookPlantModel.Get (true);
			model.Detail = "Cleared";
			model.Save (false);
		}
	}
}
