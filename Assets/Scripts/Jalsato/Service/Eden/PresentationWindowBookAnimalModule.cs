/*
 * Builds the view models for an animal encyclopedia window. Init collects the animals of the given
 * collection ids from master data, sorts them, and writes one list row per animal, either locked
 * or discovered. It then fills the single summary model and clears the "new" notifications for
 * animals already seen, both locally and through CommunicationModule. ShowDetail fills that same
 * summary model for one row, but only while Detail is null or "Cleared". ClearDetail sets it back
 * to "Cleared", so ShowDetail and ClearDetail must alternate. Rows are shared by index: Init
 * writes rows 0 to n-1, and ShowDetail reads one by index.
 */
using System;
using Jalsato.Ville;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace Jalsato.Service.Eden
{
	public class PresentationWindowBookAnimalModule : Module
	{
		public PresentationWindowBookAnimalModule ()
		{
		}
		
		/// <summary>
		/// The five sort keys copied from a master animal, so the sort does not have to look up
		/// master rows again.
		/// </summary>
		class MasterAnimalCollectionInfo
		{
			public int SortPriority { get; set; }
			public int BreedingCategory { get; set; }
			public int Rarity { get; set; }
			public int PowerMax { get; set; }
			public int Id { get; set; }
		}
		
		//図鑑のアニメソート
		class SortAnimalCollection : IComparer
		{
			/// <summary>
			/// Compares on five keys, all ascending: SortPriority, then BreedingCategory, then
			/// Rarity, then PowerMax, then Id. For example, if the first three keys are equal and
			/// PowerMax is 50 against 40, it returns 1, so the animal with 40 sorts first.
			/// </summary>
			public int Compare(object x, object y)
			{
				// The ArrayList passed to Sort holds only these info objects, so both casts
				// succeed.
				MasterAnimalCollectionInfo animal1 = (MasterAnimalCollectionInfo)x;
				MasterAnimalCollectionInfo animal2 = (MasterAnimalCollectionInfo)y;
				
				//表示優先度昇順
				if (animal1.SortPriority == animal2.SortPriority) {
					//繁殖カテゴリ昇順
					if (animal1.BreedingCategory == animal2.BreedingCategory) {
						//レア度昇順
						if (animal1.Rarity == animal2.Rarity) {
							//初期最大能力値昇順
							if (animal1.PowerMax == animal2.PowerMax) {
								//id昇順、大きさ関係ないので、単純にマスタidで並び変え
								return animal1.Id - animal2.Id;
							} else {
								return animal1.PowerMax > animal2.PowerMax ? 1 : -1;
							}						
						} else {
							return animal1.Rarity > animal2.Rarity ? 1 : -1;
						}
					} else {
						return animal1.BreedingCategory > animal2.BreedingCategory ? 1 : -1;
					}						
				} else {
					return animal1.SortPriority > animal2.SortPriority ? 1 : -1;
				}				
			}	
		}
		
		/// <summary>
		/// Expects a Hashtable with an int under "islandId" and a List&lt;int&gt; under
		/// "collectionIdList". A missing key or a different type makes a cast throw.
		/// </summary>
		public void Init (object obj)
		{
			Hashtable parameterData = (Hashtable)obj;
			int islandMasterId = (int)parameterData ["islandId"];
			List<int> collectionIdList = (List<int>)parameterData ["collectionIdList"];
			
			bool isLimitedBook = islandMasterId == EdenConstants.LIMITED_BOOK_ISLAND_MASTER_ID ? true : false;
			
			// Removes the rows of any earlier opening, so row indexes restart at 0.
			PresentationWindowBookAnimalListModel.Truncate (false);
			
			//リストアイテム一個に複数のアニメ使う仕様だったので、アニメ毎に増やす形に
			ArrayList ayAnimalCollection = new ArrayList ();
			// There is no de-duplication: an animal listed under two of the given collections is
			// added, and later shown, twice.
			foreach (int tCollectionId in collectionIdList) {
				IEnumerable<MasterAnimalCollectionModel> ayMasterAnimalCollection = 
						from m in MasterAnimalCollectionModel.Find ()
						where m.CollectionMasterId == tCollectionId
						select m;
				
				foreach (MasterAnimalCollectionModel tMasterAnimalCollection in ayMasterAnimalCollection) {
					MasterAnimalModel tMasterAnimal = MasterAnimalModel.Get (tMasterAnimalCollection.AnimalMasterId);
					ayAnimalCollection.Add (new MasterAnimalCollectionInfo () {
						SortPriority = tMasterAnimal.SortPriority,
						BreedingCategory = tMasterAnimal.BreedingCategory,
						Rarity = tMasterAnimal.Rarity,
						PowerMax = tMasterAnimal.PowerMax,
						Id = tMasterAnimal.Id
					});
				}
			}
			//sqliteはsort対応していないようなので自前で
			ayAnimalCollection.Sort (new SortAnimalCollection ());
			
			int animalMasterId;
			int index = 0;
			int found = 0;					//発見数をカウント
			UserAnimalCollectionModel tUserAnimalCollection;
			
			// index counts only the rows actually written, so rows skipped for the limited book
			// leave no gaps in the row ids.
			foreach (MasterAnimalCollectionInfo animalCollection in ayAnimalCollection) {
				
				animalMasterId = animalCollection.Id;
				// An animal can have several user records, one per growth step as ShowDetail reads
				// them. The last one supplies the Step used for the row thumbnail.
				tUserAnimalCollection = UserAnimalCollectionModel.Find ().Where (m => m.AnimalMasterId == animalMasterId).LastOrDefault ();
				
				//図鑑一覧用のモデル作成
				//限定本島の場合はキャラが未存在ならリストに追加しない
				if (isLimitedBook && tUserAnimalCollection == null) {
					continue;
				}
				
				PresentationWindowBookAnimalListModel listModel = PresentationWindowBookAnimalListModel.Get (index, true);
				listModel.Id = index;
				listModel.AnimalMasterId = animalMasterId;
				listModel.Stamp = "NORMAL";
				
				//NEWの表示
				listModel.NewIcon = NotificationAnimalCollectionModel.Find ().Where (m => m.MasterId == animalMasterId).Count () > 0;
				
				// An undiscovered animal shows a locked stamp, no thumbnail and a hidden rarity.
				if (tUserAnimalCollection == null) { //未発見動物
					listModel.Thumbnail = null;
					listModel.Stamp = "LOCKED";
					listModel.ListAnimalStamp = string.Empty;
					listModel.ListRarityDisplay = false;
					listModel.ListRarity = new DigitNum (0, 2, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
				} else {
					listModel.Stamp = "NORMAL";
					listModel.Thumbnail = new UIAnimalData (animalMasterId, tUserAnimalCollection.Step, false, true, 0);
					// A rarity of 3, for example, gives the stamp state "RARITY3".
					listModel.ListAnimalStamp = "RARITY" + animalCollection.Rarity;
					listModel.ListRarityDisplay = true;
					listModel.ListRarity = new DigitNum (animalCollection.Rarity, 1, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
					
					//発見したのでカウントアップ
					found++;
				}
				listModel.Save (false);				
				index++;
			}
			
			// Summary model shared with ShowDetail and ClearDetail.
			PresentationWindowBookAnimalModel weModel = PresentationWindowBookAnimalModel.Get (true);
			weModel.Found = found;
			// Setting Detail to null here re-enables ShowDetail for this opening.
			weModel.Detail = null;
			weModel.IslandMasterId = islandMasterId;
			
			//限定本島の場合はハテナ表示
			if (isLimitedBook) {
				weModel.IslandName = MasterTextModel.GetMessage ("Limited_Book_Name");
				weModel.DigitNumOrQuestion = "QUESTION";
			} else {
				weModel.IslandName = MasterIslandModel.Get (islandMasterId).Name;
				weModel.DigitNumOrQuestion = "DIGITNUM";
				// index equals the number of rows written. Outside the limited book, every animal
				// gets a row, so Total is the full count and Found is the discovered part.
				weModel.Total = new DigitNum (index, 3, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
			}						
			
			
			weModel.Save (false);

			// NewIcon was already computed above, so the NEW marks still show on this opening and
			// are cleared for the next one. Every local notification for each seen animal id is
			// removed.
			List<int> animalIds = NotificationAnimalCollectionModel.Find ().Select (m => m.MasterId).ToList ();
			List<int> seenAnimalIds = UserAnimalCollectionModel.GetNewAnimalIdsInCollection (collectionIdList, animalIds);
			foreach (int seenAnimalId in seenAnimalIds) {
				List<NotificationAnimalCollectionModel> notifications = NotificationAnimalCollectionModel.Find ().Where (m => m.MasterId == seenAnimalId).ToList ();
				foreach (NotificationAnimalCollectionModel notification in notifications) {
					notification.Remove (false);
				}
			}
			// The server is told only when at least one id was cleared.
			if (seenAnimalIds.Count > 0) {
				CommunicationModule tCommunicationModule = new CommunicationModule ();
				tCommunicationModule.ResetNotification ("animal_collection", seenAnimalIds, null);
			}
		}

		/// <summary>
		/// Only runs when no detail is open: Detail must be null or "Cleared". It reads the master
		/// id from the row at animalIndex and returns without changes if the animal has no user
		/// records. Otherwise it resets all three growth-step slots to locked defaults and fills
		/// each step that was discovered.
		/// </summary>
		public void ShowDetail (int animalIndex)
		{
			PresentationWindowBookAnimalModel model = PresentationWindowBookAnimalModel.Get (true);
			if (model.Detail != null && model.Detail != "Cleared") {
				return;
			}

			int animalMasterId = PresentationWindowBookAnimalListModel.Get (animalIndex, true).AnimalMasterId;
			UserAnimalCollectionModel[] ayAnimalCollections = UserAnimalCollectionModel.Find ().Where (m => m.AnimalMasterId == animalMasterId).ToArray ();
			if (ayAnimalCollections.Count () == 0) {//発見していない
				return;
			}

			MasterAnimalModel tAnimal = MasterAnimalModel.Get (animalMasterId);

			// The defaults overwrite whatever the previously shown animal left in these slots.
			model.AnimalStamp3 = model.AnimalStamp2 = model.AnimalStamp1 = "LOCKED";
			model.AnimalThumbnail3 = model.AnimalThumbnail2 = model.AnimalThumbnail1 = null;
			model.PlantThumbnail = null;
			model.Rarity = "RARITY" + tAnimal.Rarity;
			model.Name = tAnimal.Name;

			model.GrowthBaby = MasterTextModel.GetMessage ("Animal_Step_1");
			model.GrowthChild = MasterTextModel.GetMessage ("Animal_Step_2");
			model.GrowthAdult = MasterTextModel.GetMessage ("Animal_Step_3");

			model.Forte3 = model.Forte2 = model.Forte1 = false;
			model.ForteThumbnail3 = model.ForteThumbnail2 = model.ForteThumbnail1 = null;

			model.Power3 = model.Power2 = model.Power1 = "???";
			model.Speed3 = model.Speed2 = model.Speed1 = "SPEED0";

			#region 発見済み成長段階をループ

			AnimalModule tModule = new AnimalModule ();
			foreach (UserAnimalCollectionModel animalCollectionModel in ayAnimalCollections) {
				// Only steps 1 to 3 have slots; any other Step value leaves the defaults in place.
				switch (animalCollectionModel.Step) {
				case 1:
					model.AnimalStamp1 = "RARITY" + tAnimal.Rarity;
					model.AnimalThumbnail1 = new UIAnimalData (animalMasterId, animalCollectionModel.Step, false, true, 0);
					// Power is stored as a number string. Speed becomes the state key "SPEED" plus
					// the computed value, so an undiscovered step keeps "SPEED0".
					model.Power1 = tModule.CalculatePowerAndSpeed (tAnimal.PowerBase, tAnimal.PowerMax, animalCollectionModel.Step, tAnimal.GrowthType, 0).ToString ();
					model.Speed1 = "SPEED" + tModule.CalculatePowerAndSpeed (tAnimal.SpeedBase, tAnimal.SpeedMax, animalCollectionModel.Step, tAnimal.GrowthType, 0);
					break;
				case 2:
					model.AnimalStamp2 = "RARITY" + tAnimal.Rarity;
					model.AnimalThumbnail2 = new UIAnimalData (animalMasterId, animalCollectionModel.Step, false, true, 0);
					model.Power2 = tModule.CalculatePowerAndSpeed (tAnimal.PowerBase, tAnimal.PowerMax, animalCollectionModel.Step, tAnimal.GrowthType, 0).ToString ();
					model.Speed2 = "SPEED" + tModule.CalculatePowerAndSpeed (tAnimal.SpeedBase, tAnimal.SpeedMax, animalCollectionModel.Step, tAnimal.GrowthType, 0);
					break;
				case 3:
					model.AnimalStamp3 = "RARITY" + tAnimal.Rarity;
					model.AnimalThumbnail3 = new UIAnimalData (animalMasterId, animalCollectionModel.Step, false, true, 0);
					model.Power3 = tModule.CalculatePowerAndSpeed (tAnimal.PowerBase, tAnimal.PowerMax, animalCollectionModel.Step, tAnimal.GrowthType, 0).ToString ();
					model.Speed3 = "SPEED" + tModule.CalculatePowerAndSpeed (tAnimal.SpeedBase, tAnimal.SpeedMax, animalCollectionModel.Step, tAnimal.GrowthType, 0);
					break;
				}
			}			
			#endregion

			//モデルの初期化
			MasterPlantGimmickModel tAnimalPlant = MasterPlantGimmickModel.Find ().Where (m => m.AnimalMasterId == animalMasterId).FirstOrDefault ();
			// Any Detail value set here blocks further ShowDetail calls until ClearDetail runs.
			if (tAnimalPlant != null) {
				model.Detail = "NORMAL";
				model.PlantThumbnail = new UIPlantData (tAnimalPlant.PlantMasterId);
			} else {
				model.Detail = "WITHOUT_PLANT";
			}
			
			//好物植物
			if (tAnimal.FavoritePlant1 != 0) {
				model.Forte1 = true;
				model.ForteThumbnail1 = new UIPlantData (tAnimal.FavoritePlant1);
			}		
			if (tAnimal.FavoritePlant2 != 0) {
				model.Forte2 = true;
				model.ForteThumbnail2 = new UIPlantData (tAnimal.FavoritePlant2);
			}
			if (tAnimal.FavoritePlant3 != 0) {
				model.Forte3 = true;
				model.ForteThumbnail3 = new UIPlantData (tAnimal.FavoritePlant3);
			}
			//飾れるアクセサリ
			if (tAnimal.CanEquipCharm ()) {
				int equipableCharmMasterId = tAnimal.EquipableCharmId ();
				AnimalCharmStoredModel tEquipableCharm = AnimalCharmStoredModel.Get (equipableCharmMasterId, true);
				// The charm button is enabled when stock remains or when a user animal other than
				// the friend instance already wears that charm. Otherwise it is shown disabled,
				// and the icon stays on in both cases.
				if (tEquipableCharm.Remains > 0 ||
					UserAnimalModel.Find ().Where (m => m.CharmMasterId == equipableCharmMasterId && m.Id != EdenConstants.FRIEND_MODEL_INSTANCEID).Any ()) {
					model.CharmButton = "SHOW";
					model.CharmButton2 = "SHOW";
					model.CharmIcon = "ON";
				} else {
					model.CharmButton = "DISABLED";
					model.CharmButton2 = "DISABLED";
					model.CharmIcon = "ON";
				}
			} else {
				model.CharmButton = "HIDE";
				model.CharmButton2 = "HIDE";
				model.CharmIcon = "OFF";
			}
			model.Save (true);
		}

		/// <summary>
		/// Marks the detail as closed so that the next ShowDetail call is allowed to fill it.
		/// </summary>
		public void ClearDetail ()
		{
			PresentationWindowBookAnimalModel model = PresentationWindowBookAnimalModel.Get (true);
			model.Detail = "Cleared";
			model.Save (false);
		}
	}
}
