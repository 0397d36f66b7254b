/*
 * Applies server-sent JSON to the local user models and starts placing objects on the island map.
 * Three public entry points (shop, item box, animal house) funnel into one private placement
 * routine, which centres the active map element, spawns a floating object there and sets up the
 * confirm control. The update methods read fields from a JsonData tree, copy them onto model
 * objects and save each one. Quest handling is mutually recursive: clearing a quest pays out
 * incentives, and those can carry further unlock lists and quests that re-enter the same methods.
 * User events are queued on Game.Current along the way.
 */
using System;
using Jalsato.Service.Eden;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// Keeps no per-instance state, so callers create a fresh instance for each use. All results go
	/// to the static model stores and to Game.Current.
	/// </summary>
	public class UserCommonModule
	{
		/// <summary>
		/// Minigame master id whose clear count CanUseAnimalStored checks.
		/// </summary>
		private const int UNLOCK_ANIMAL_HOUSE_MINIGAME_STAGE_ID = 16;

		public class Const
		{
			public const int TYPE_SHOP = 1;
			public const int TYPE_ITEMBOX = 2;
			/// <summary>
			/// Matches the default instanceId of putObject, which is used when the object does not
			/// come from the animal house.
			/// </summary>
			public const long TEMP_INSTANCE_ID = -1;
		}

		public UserCommonModule () {
		}

		/// <summary>
		/// Looks up the shop row and places its MasterId as a plant or decoration according to the
		/// row's category.
		/// </summary>
		public void PutObjectFromShop (int shopMasterId)
		{
			MasterShopModel shopModel = MasterShopModel.Get (shopMasterId);

			switch ((MasterShopModel.CategoryType)shopModel.Category) {
			case MasterShopModel.CategoryType.PLANT:
				putObject (shopModel.MasterId, MasterObjectTypeModel.ObjectType.PLANT);
				break;
			case MasterShopModel.CategoryType.DECORATION:
				putObject (shopModel.MasterId, MasterObjectTypeModel.ObjectType.DECORATION);
				break;
			// Other shop categories place nothing and raise no error.
			default:
				break;
			}
		}

		/// <summary>
		/// Passes the caller's type straight through, so any object type can be placed from the
		/// item box.
		/// </summary>
		public void PutObjectFromItemBox (MasterObjectTypeModel.ObjectType type, int masterId)
		{
			this.putObject (masterId, type);
		}

		/// <summary>
		/// The only entry point that passes a real instance id and growth step, both of which go
		/// unchanged to FloatingObjectModule.Start.
		/// </summary>
		public void PutObjectFromAnimalHouse (long instanceId, int masterId, int step)
		{
			this.putObject (masterId, MasterObjectTypeModel.ObjectType.ANIMAL, instanceId, step);
		}

		/// <summary>
		/// Order matters here: the active element is moved first, its grid position is read next,
		/// and only then is the floating object started there and tested for placement.
		/// </summary>
		private void putObject (int masterId, MasterObjectTypeModel.ObjectType type, long instanceId = -1, int step = 0)
		{
			// Runs before the position is read, so the floating object starts on the centred cell
			// rather than on an occupied one.
			new ActiveMapElementModule ().MoveToCenterIfNotVacant ();

			//チュートリアル中で、「施設を置く」待ちの場合はイベント発火
			if (TutorialEngine.GetInstance ().IsBusy) {
				TutorialEngine.GetInstance ().Event (TutorialEvent.PutObject);
			}

			FloatingObjectModule floatingObjectModule = new FloatingObjectModule ();
			// The same position is given to Start and to the placeability check below, so both
			// refer to one cell.
			GridPosition objectPosition = PresentationActiveMapElementModel.Get (true).GridPosition;

			floatingObjectModule.Start (type, masterId, objectPosition, instanceId, step);
			FloatingObjectModel floatingObject = FloatingObjectModel.Get (true);
			bool canConfirm = false;
			// Tests the footprint using the size and direction read back from the floating object
			// just created, with all four trailing offsets at zero; a false result still shows the
			// object but turns confirmation off.
			if (new IslandModule ().IsPlaceable (objectPosition, floatingObject.SizeX, floatingObject.SizeY, (MapElement.DirectionType)floatingObject.Direction, 0, 0, 0, 0)) {
				canConfirm = true;
			}
			new PresentationMapConfirmNormalModule ().Init (canConfirm);
		}

		/// <summary>
		/// Maps a shop category to its unlock type. For a category that is neither plant nor
		/// decoration it returns false and sets the out value to DECORATION only to meet the
		/// out-parameter rule, so callers must check the return value.
		/// </summary>
		public bool TryGetUnlockType (MasterShopModel.CategoryType masterShopCategory, out MasterUnlockModel.UnlockType unlockType)
		{
			switch (masterShopCategory) {
			case MasterShopModel.CategoryType.PLANT:
				unlockType = MasterUnlockModel.UnlockType.PLANT;
				return true;
			case MasterShopModel.CategoryType.DECORATION:
				unlockType = MasterUnlockModel.UnlockType.DECORATION;
				return true;
			default:
				unlockType = MasterUnlockModel.UnlockType.DECORATION;
				return false;
			}
		}

		/// <summary>
		/// Writes one unlock record for each array entry, then fills in the quest or minigame
		/// record that the entry embeds. A null or non-array input returns at once. This method can
		/// recurse through UpdateQuest when an embedded quest is already cleared.
		/// </summary>
		public void UpdateUserUnlockData (JsonData unlockData)
		{
			if (null == unlockData) {
				return;
			}
			if (!unlockData.IsArray) {
				return;
			}
			// Each entry must hold target_type and target_value. Convert.ToInt32 throws on text
			// that is not numeric, which stops processing of the remaining entries.
			for (int i = 0; i < unlockData.Count; i++) {
				JsonData json = unlockData [i];
				int unlock_type = Convert.ToInt32 (json ["target_type"].ToString ());
				int master_id = Convert.ToInt32 (json ["target_value"].ToString ());

				MasterUnlockModel masterUnlockModel = MasterUnlockModel.Get (unlock_type, master_id);
				// The MINIGAME_UNLOCK event is queued only when a master unlock row exists, its
				// condition is PLAY_MINIGAME and the entry's type is MINIGAME; every other entry
				// still gets its unlock record.
				if (masterUnlockModel != null && masterUnlockModel.ConditionType == (int)MasterUnlockModel.UnlockConditionType.PLAY_MINIGAME && unlock_type == (int)MasterUnlockModel.UnlockType.MINIGAME)
				{
					// 演出
					Hashtable unlockParam = new Hashtable();
					unlockParam.Add("target_value", master_id.ToString());
					Game.Current.PushUserEvent(Main.UserEvent.EVENT_TYPE.MINIGAME_UNLOCK, unlockParam, true);
				}

				//アンロックデータ
				UserUnlockModel userUnlockModel = UserUnlockModel.Get (unlock_type, master_id, true);
				// Both keys are written back explicitly before saving, so the record matches the
				// entry whether it was found or newly made.
				userUnlockModel.TargetType = unlock_type;
				userUnlockModel.Targetvalue = master_id;
				userUnlockModel.Save (true);

				//種類別にDBを更新
				//クエスト
				if (userUnlockModel.TargetType == 3) {
					// Target type 3 entries must carry a quest object; its progress, clear flag,
					// incentive flag and ctime are copied and saved before any clear handling.
					JsonData quest = json ["quest"];
					int progress = Convert.ToInt32 (quest ["progress"].ToString ());
					int quest_master_id = Convert.ToInt32 (quest ["quest_master_id"].ToString ());
					int is_clear = Convert.ToInt32 (quest ["is_clear"].ToString ());
					int receive_incentive = Convert.ToInt32 (quest ["receive_incentive"].ToString ());
					string ctime = quest ["ctime"].ToString ();

					UserQuestModel userQuestModel = UserQuestModel.Get (quest_master_id, true);
					userQuestModel.QuestMasterId = quest_master_id;
					userQuestModel.Progress = progress;
					userQuestModel.IsClear = is_clear;
					userQuestModel.ReceiveIncentive = receive_incentive;
					userQuestModel.Ctime = ctime;
					userQuestModel.Save (false);
					
					// A cleared quest is wrapped into a one-element JsonData array so that
					// UpdateQuest can queue its completion and pay its incentives. updateQuestData
					// does not save cleared quests again, so the record saved just above is the
					// stored one.
					if (is_clear == 1) {
						this.UpdateQuest ((JsonData)new JsonData[] {
							quest
						});
					} else if (TutorialEngine.GetInstance().IsBusy == false) {
						// An uncleared quest sets the notice flag, unless the tutorial is running.
						Game.Current.IsQuestNotice = true;
					}
					
				} else if (userUnlockModel.TargetType == 4) {
					// Target type 4 entries must carry a minigame object, whose counters overwrite
					// the stored minigame record.
					JsonData minigame = json ["minigame"];
					int minigame_master_id = Convert.ToInt32 (minigame ["minigame_master_id"].ToString ());
					int play_count = Convert.ToInt32 (minigame ["play_count"].ToString ());
					int clear_count = Convert.ToInt32 (minigame ["clear_count"].ToString ());
					int max_score = Convert.ToInt32 (minigame ["max_score"].ToString ());

					UserMinigameModel userMinigameModel = UserMinigameModel.Get (minigame_master_id, true);
					userMinigameModel.MinigameMasterId = minigame_master_id;
					userMinigameModel.PlayCount = play_count;
					userMinigameModel.ClearCount = clear_count;
					userMinigameModel.MaxScore = max_score;
					userMinigameModel.Save (false);
				}
			}
		}

		/// <summary>
		/// Builds one Hashtable with "unlock_type" and "master_id" keys for each plant or
		/// decoration entry. A null input gives an empty list, and so does a list that has only
		/// other types.
		/// </summary>
		public List<Hashtable> GetUnlockModels (JsonData unlockData)
		{
			List<Hashtable> unlockModels = new List<Hashtable> ();

			if (null == unlockData) {
				return unlockModels;
			}
			// Unlike UpdateUserUnlockData, there is no IsArray check here; the input is indexed as
			// an array directly.
			for (int i = 0; i < unlockData.Count; i++) {
				Hashtable unlockModel = new Hashtable ();
				JsonData json = unlockData [i];
				int unlock_type = Convert.ToInt32 (json ["target_type"].ToString ());
				int master_id = Convert.ToInt32 (json ["target_value"].ToString ());

				//植物＆装飾以外は対象外
				if (unlock_type != (int)MasterUnlockModel.UnlockType.PLANT && unlock_type != (int)MasterUnlockModel.UnlockType.DECORATION) {
					continue;
				}

				unlockModel.Add ("unlock_type", unlock_type);
				unlockModel.Add ("master_id", master_id);
				unlockModels.Add (unlockModel);

			}

			return unlockModels;
		}

		/// <summary>
		/// A null input is ignored; otherwise each element is a plain plant master id.
		/// </summary>
		public void UpdatePlantCollection (JsonData collectionData)
		{
			if (null == collectionData) {
				return;
			}

			//植物図鑑
			this.updateUserPlantCollectionData (collectionData);

		}

		private void updateUserPlantCollectionData (JsonData collectionData)
		{
			// Each array element is read as a bare number, for example [12, 40] saves collection
			// records for plants 12 and 40.
			for (int i = 0; i < collectionData.Count; i++) {
				int plant_master_id = Convert.ToInt32 (collectionData[i].ToString ());

				UserPlantCollectionModel userPlantCollectionModel = UserPlantCollectionModel.Get (plant_master_id, true);
				userPlantCollectionModel.PlantMasterId = plant_master_id;
				userPlantCollectionModel.Save (true);
			}
		}

		/// <summary>
		/// Completion events are queued first and rewards are applied second, so the QUEST_COMPLETE
		/// and level-up events come before any events the reward processing queues, such as
		/// minigame unlocks.
		/// </summary>
		public void UpdateQuest(JsonData questData)
		{
			if (null == questData) {
				return;
			}

			// クエスト達成
			updateQuestComplete(questData);

			// ユーザークエストデータ
			this.updateQuestData(questData);
		}

		/// <summary>
		/// Uncleared quests are saved as they are. Cleared quests are not saved here; instead each
		/// of their incentives is applied, and then the quest's own unlock_list is passed to
		/// UpdateUserUnlockData.
		/// </summary>
		private void updateQuestData(JsonData questData)
		{
			for (int i = 0; i < questData.Count; i++) {
				// is_clear must be exactly 1 to count as cleared; any other value takes the save
				// path.
				int is_clear = Convert.ToInt32 (questData[i]["is_clear"].ToString ());
				if (is_clear != 1) {
					int quest_master_id = Convert.ToInt32 (questData[i]["quest_master_id"].ToString ());
					int progress = Convert.ToInt32 (questData[i]["progress"].ToString ());
					int receive_incentive = Convert.ToInt32 (questData[i]["receive_incentive"].ToString ());
					string ctime = questData[i]["ctime"].ToString ();
					UserQuestModel userQuestModel = UserQuestModel.Get (quest_master_id, true);
					userQuestModel.QuestMasterId = quest_master_id;
					userQuestModel.Progress = progress;
					userQuestModel.IsClear = is_clear;
					userQuestModel.ReceiveIncentive = receive_incentive;
					userQuestModel.Ctime = ctime;
					userQuestModel.Save (false);
				} else {
					// A cleared quest must have an incentive_result array; each element holds an
					// incentive_type and an incentive_value whose shape depends on that type.
					JsonData incentiveResult = questData[i]["incentive_result"];
					for (int j = 0; j < incentiveResult.Count; j++) {
						JsonData incentive = incentiveResult[j];
						MasterQuestModel.IncentiveType incentiveType = (MasterQuestModel.IncentiveType)Convert.ToInt32 (incentive["incentive_type"].ToString ());
						switch (incentiveType) {
						case MasterQuestModel.IncentiveType.POINT:
							{
								//報酬がポイントの演出
								int point = Convert.ToInt32 (incentive["incentive_value"].ToString ());
								// The point is added to the local status and also handed to the
								// communication engine.
								UpdateIncentivePoint (point);
								Ville.CommunicationEngine.GetInstance ().AddPoint (point);
								break;
							}
						case MasterQuestModel.IncentiveType.EXP:
							{
								//報酬が経験値の演出
								UpdateIncentiveExp (incentive["incentive_value"]);
								// An EXP reward can hold nested unlock and quest data, which
								// re-enter UpdateUserUnlockData and UpdateQuest, so one call can
								// process a chain of quests.
								UpdateUserUnlockData (incentive["incentive_value"]["unlock_list"]);
								UpdateQuest (incentive["incentive_value"]["quest"]);
								break;
							}
						// For these four reward types, incentive_value is a whole present record,
						// saved with the reload flag set.
						case MasterQuestModel.IncentiveType.PLANT:
						case MasterQuestModel.IncentiveType.DECORATION:
						case MasterQuestModel.IncentiveType.ANIMAL:
						case MasterQuestModel.IncentiveType.MEDAL:
							{
								//報酬がプレゼントの演出
								UpdatePresent(incentive["incentive_value"], true);
								break;
							}
						case MasterQuestModel.IncentiveType.GEM:
							{
								//報酬がジェム
								UpdateIncentiveGem(Convert.ToInt32(incentive["incentive_value"].ToString()));
								break;
							}
						// Unknown incentive types are skipped without error.
						default:
							break;
						}
					}
					//レベルアップしたときはunlock_list階層下に入ってくるので忘れず処理を追加
					UpdateUserUnlockData (questData[i]["unlock_list"]);
				}
			}
		}

		/// <summary>
		/// Only cleared quests produce events here. Each one queues QUEST_COMPLETE, and level-up
		/// data is collected from its EXP incentives.
		/// </summary>
		private void updateQuestComplete (JsonData questData)
		{
			for (int i = 0; i < questData.Count; i++) {
				int is_clear = Convert.ToInt32 (questData[i]["is_clear"].ToString ());
				// Uncleared quests are skipped here; updateQuestData saves them.
				if (is_clear != 1) {
					continue;
				}
				Hashtable questParams = new Hashtable ();
				Hashtable levelupParams = new Hashtable ();

				int quest_master_id = Convert.ToInt32 (questData[i]["quest_master_id"].ToString ());
				questParams.Add ("quest_master_id", quest_master_id);

				JsonData incentiveResult = questData[i]["incentive_result"];
				for (int j = 0; j < incentiveResult.Count; j++) {
					JsonData incentive = incentiveResult[j];
					int incentiveType = Convert.ToInt32 (incentive["incentive_type"].ToString ());
					//レベルアップ
					if (incentiveType == (int)MasterQuestModel.IncentiveType.EXP && Convert.ToBoolean (incentive["incentive_value"]["is_level_up"].ToString ())) {
						// Levels are read only when is_level_up parses as true; Convert.ToBoolean
						// takes the text form, such as "True" or "false".
						levelupParams.Add ("before_level", Convert.ToInt32 (incentive["incentive_value"]["before_level"].ToString ()));
						levelupParams.Add ("after_level", Convert.ToInt32 (incentive["incentive_value"]["after_level"].ToString ()));

						JsonData unlockData = incentive["incentive_value"]["unlock_list"];
						List<Hashtable> unlockModels = this.GetUnlockModels (unlockData);
						if (unlockModels.Count > 0) {
							levelupParams.Add ("unlock_models", unlockModels);
						}
					}
				}

				//クエスト完了
				Game.Current.PushUserEvent (Main.UserEvent.EVENT_TYPE.QUEST_COMPLETE, questParams);

				//レベルアップ
				if (levelupParams.Count > 0) {
					// Hashtable returns null for a missing key, so this tells LEVELUP_UNLOCK apart
					// from LEVELUP. The key is added only when at least one plant or decoration
					// unlock exists.
					if (levelupParams["unlock_models"] != null) {
						//アンロックあり
						Game.Current.PushUserEvent (Main.UserEvent.EVENT_TYPE.LEVELUP_UNLOCK, levelupParams);
					} else {
						//アンロックなし
						Game.Current.PushUserEvent (Main.UserEvent.EVENT_TYPE.LEVELUP, levelupParams);
					}
				}
			}
		}

		/// <summary>
		/// Copies one present record onto the stored model with the same id. The reload flag only
		/// sets the shared IsUpdated flag and never clears it.
		/// </summary>
		public void UpdatePresent (JsonData presentData, bool shouldReload = false)
		{
			int id = Convert.ToInt32 (presentData ["id"].ToString ());
			int itemType = Convert.ToInt32 (presentData ["item_type"].ToString ());
			int itemValue = Convert.ToInt32 (presentData ["item_value"].ToString ());
			int quantity = Convert.ToInt32 (presentData ["quantity"].ToString ());
			string message = presentData ["text_master_name"].ToString ();
			string date = presentData ["ctime"].ToString ();

			UserPresentModel userPresentModel = UserPresentModel.Get (id, true);
			userPresentModel.Id = id;
			userPresentModel.ItemType = itemType;
			userPresentModel.ItemValue = itemValue;
			userPresentModel.Quantity = quantity;
			userPresentModel.TextMasterName = message;
			userPresentModel.DateText = date;

			if (shouldReload) {
				UserPresentModel.IsUpdated = true;
			}
			userPresentModel.Save (true);
		}

		/// <summary>
		/// Same copy as UpdatePresent, but it always sets IsUpdated and also records a display
		/// label and count for the random box.
		/// </summary>
		public void UpdateRandomBoxPresent (JsonData presentData, bool shouldReload = true)
		{
			int id = Convert.ToInt32 (presentData ["id"].ToString ());
			int itemType = Convert.ToInt32 (presentData ["item_type"].ToString ());
			int itemValue = Convert.ToInt32 (presentData ["item_value"].ToString ());
			int quantity = Convert.ToInt32 (presentData ["quantity"].ToString ());
			string message = presentData ["text_master_name"].ToString ();
			string date = presentData ["ctime"].ToString ();

			UserPresentModel userPresentModel = UserPresentModel.Get (id, true);
			userPresentModel.Id = id;
			userPresentModel.ItemType = itemType;
			userPresentModel.ItemValue = itemValue;
			userPresentModel.Quantity = quantity;
			userPresentModel.TextMasterName = message;
			userPresentModel.DateText = date;

			UserPresentModel.IsUpdated = true;
			userPresentModel.Save (true);

			// Only GEM and POINT set a label; other item types keep whatever label was set last,
			// while the count below is always overwritten.
			switch (itemType) {
			case (int)MasterItemModel.ItemType.GEM:
				NeighborMapTap.currentRandomBoxItemLabel = "GEM";
				break;
			case (int)MasterItemModel.ItemType.POINT:
				NeighborMapTap.currentRandomBoxItemLabel = "LP";
				break;
			}
			// The count shown is item_value, not quantity.
			NeighborMapTap.currentRandomBoxItemCount = Convert.ToString (itemValue);
		}

		/// <summary>
		/// Updates point and gem from their after_point values and saves only when at least one of
		/// them was present, so a reply without either leaves the model unsaved.
		/// </summary>
		public void UpdateStatus (JsonData data, bool notify = true)
		{
			bool updated = false;

			UserStatusModel userStatusModel = UserStatusModel.Get (true);
			if (null != data ["local_point"] && null != data ["local_point"] ["after_point"]) {
				userStatusModel.Point = Convert.ToInt32 (data ["local_point"] ["after_point"].ToString ());
				updated = true;
			}
			if (null != data ["gem"] && null != data ["gem"] ["after_point"]) {
				userStatusModel.Gem = Convert.ToInt32 (data ["gem"] ["after_point"].ToString ());
				updated = true;
			}
			if (updated) {
				userStatusModel.Save (notify);
			}
		}

		/// <summary>
		/// A null or empty object is ignored; otherwise all five slots must be present as 64-bit
		/// ids.
		/// </summary>
		public void UpdateDeck(JsonData data, bool notify = false)
		{
			if (null == data || data.Count <= 0) {
				return;
			}

			long slot1 = Convert.ToInt64 (data["slot1"].ToString ());
			long slot2 = Convert.ToInt64 (data["slot2"].ToString ());
			long slot3 = Convert.ToInt64 (data["slot3"].ToString ());
			long slot4 = Convert.ToInt64 (data["slot4"].ToString ());
			long slot5 = Convert.ToInt64 (data["slot5"].ToString ());

			UserDeckModel userDeckModel = UserDeckModel.Get (true);
			userDeckModel.Slot1 = slot1;
			userDeckModel.Slot2 = slot2;
			userDeckModel.Slot3 = slot3;
			userDeckModel.Slot4 = slot4;
			userDeckModel.Slot5 = slot5;
			userDeckModel.Save (notify);
		}

		/// <summary>
		/// Only the first element of user_animal_collection is used. An empty array does nothing,
		/// and in that case no growth event is queued either.
		/// </summary>
		public void UpdateAnimalCollection(JsonData data, bool isGrowth = false)
		{
			JsonData animalCollection = data["user_animal_collection"];
			if (animalCollection.Count > 0) {
				int animalMasterId = Convert.ToInt32 (animalCollection[0]["animal_master_id"].ToString ());
				int step = Convert.ToInt32 (animalCollection[0]["step"].ToString ());
				UserAnimalCollectionModel userAnimalCollectionModel = UserAnimalCollectionModel.Get (animalMasterId, step, true);
				userAnimalCollectionModel.AnimalMasterId = animalMasterId;
				userAnimalCollectionModel.Step = step;
				userAnimalCollectionModel.Save (false);

				// Queues NEW_ANIMAL_GROWTH with the same id and step that were just saved.
				if (isGrowth) {
					// ゲーム本編で新しい動物が進化した時
					Hashtable animalParams = new Hashtable ();
					animalParams.Add ("animal_master_id", animalMasterId);
					animalParams.Add ("step", step);
					Game.Current.PushUserEvent (Main.UserEvent.EVENT_TYPE.NEW_ANIMAL_GROWTH, animalParams, true);
				}
			}
		}

		/// <summary>
		/// Changes the leader only when instance_id is present.
		/// </summary>
		public void UpdateLeaderAnimal (JsonData data)
		{
			if (null != data ["instance_id"]) {
				EdenUserModel userModel = EdenUserModel.Get (true);
				userModel.LeaderAnimalId = Convert.ToInt64 (data ["instance_id"].ToString ());
				userModel.Save (true);
			}
		}

		/// <summary>
		/// Every listed balance field is required, since each is converted without a presence
		/// check. The LP exchange rows are then stored one per threshold.
		/// </summary>
		public void UpdateBalanceModel (JsonData json)
		{
			UserBalanceModel userBalanceModel = UserBalanceModel.Get (true);
			userBalanceModel.GemPerHour = Convert.ToInt32 (json ["gem_per_hour"].ToString ());
			userBalanceModel.NextPlantMax = Convert.ToInt32 (json ["next_plant_max"].ToString ());
			userBalanceModel.NextAnimalMax = Convert.ToInt32 (json ["next_animal_max"].ToString ());
			userBalanceModel.NextStoredMax = Convert.ToInt32 (json ["next_stored_max"].ToString ());
			userBalanceModel.NextBreedingMax = Convert.ToInt32 (json ["next_breeding_max"].ToString ());
			userBalanceModel.NextAnimalStoredMax = Convert.ToInt32 (json ["next_animal_stored_max"].ToString ());
			userBalanceModel.GemToExpandPlantMax = Convert.ToInt32 (json ["gem_to_expand_plant_max"].ToString ());
			userBalanceModel.GemToExpandAnimalMax = Convert.ToInt32 (json ["gem_to_expand_animal_max"].ToString ());
			userBalanceModel.GemToExpandStoredMax = Convert.ToInt32 (json ["gem_to_expand_stored_max"].ToString ());
			userBalanceModel.GemToExpandBreedingMax = Convert.ToInt32 (json ["gem_to_expand_breeding_max"].ToString ());
			userBalanceModel.GemToExpandAnimalStoredMax = Convert.ToInt32 (json ["gem_to_expand_animal_stored_max"].ToString ());
			userBalanceModel.LimitForPlantMax = Convert.ToInt32 (json ["limit_for_plant_max"].ToString ());
			userBalanceModel.LimitForAnimalMax = Convert.ToInt32 (json ["limit_for_animal_max"].ToString ());
			userBalanceModel.LimitForStoredMax = Convert.ToInt32 (json ["limit_for_stored_max"].ToString ());
			userBalanceModel.LimitForBreedingMax = Convert.ToInt32 (json ["limit_for_breeding_max"].ToString ());
			userBalanceModel.LimitForAnimalStoredMax = Convert.ToInt32 (json ["limit_for_animal_stored_max"].ToString ());
			userBalanceModel.PlantStoredSalePrice = Convert.ToInt32 (json ["plant_stored_sale_price"].ToString ());
			userBalanceModel.IsDiscountPlantMax = Convert.ToBoolean (json ["is_discount_plant_max"].ToString ());
			userBalanceModel.IsDiscountAnimalMax = Convert.ToBoolean (json ["is_discount_animal_max"].ToString ());
			userBalanceModel.IsDiscountStoredMax = Convert.ToBoolean (json ["is_discount_stored_max"].ToString ());
			userBalanceModel.IsDiscountBreedingMax = Convert.ToBoolean (json ["is_discount_breeding_max"].ToString ());
			userBalanceModel.IsDiscountAnimalStoredMax = Convert.ToBoolean (json ["is_discount_animal_stored_max"].ToString ());
			userBalanceModel.DiscountGemToExpandPlantMax = Convert.ToInt32 (json ["discount_gem_to_expand_plant_max"].ToString ());
			userBalanceModel.DiscountGemToExpandAnimalMax = Convert.ToInt32 (json ["discount_gem_to_expand_animal_max"].ToString ());
			userBalanceModel.DiscountGemToExpandStoredMax = Convert.ToInt32 (json ["discount_gem_to_expand_stored_max"].ToString ());
			userBalanceModel.DiscountGemToExpandBreedingMax = Convert.ToInt32 (json ["discount_gem_to_expand_breeding_max"].ToString ());
			userBalanceModel.DiscountGemToExpandAnimalStoredMax = Convert.ToInt32 (json ["discount_gem_to_expand_animal_stored_max"].ToString ());
			userBalanceModel.Save (false);

			// Each row is keyed by its threshold, so a repeated threshold overwrites the earlier
			// row's rate.
			JsonData lpExchanges = json ["exchange_lp"];
			for (int i = 0; i < lpExchanges.Count; i++) {
				int threshold = Convert.ToInt32 (lpExchanges[i]["threshold"].ToString ());
				float lpPerGem = (float)Convert.ToDouble (lpExchanges[i]["lp_per_gem"].ToString ());
				UserBalanceExchangeLpModel userBalanceExchangeLpModel = UserBalanceExchangeLpModel.Get (threshold, true);
				userBalanceExchangeLpModel.Threshold = threshold;
				userBalanceExchangeLpModel.LpPerGem = lpPerGem;
				userBalanceExchangeLpModel.Save (false);
			}
		}

		/// <summary>
		/// True only when the record exists and its clear count is above zero; a missing record
		/// gives false.
		/// </summary>
		public bool CanUseAnimalStored()
		{
			UserMinigameModel userMinigameModel = UserMinigameModel.Get (UNLOCK_ANIMAL_HOUSE_MINIGAME_STAGE_ID, false);
			return (userMinigameModel != null && userMinigameModel.ClearCount > 0);
		}

		/// <summary>
		/// Adds the reward to the current point balance instead of replacing it.
		/// </summary>
		private void UpdateIncentivePoint (int point)
		{
			UserStatusModel userStatusModel = UserStatusModel.Get (true);
			userStatusModel.Point += point;
			userStatusModel.Save (true);
		}

		/// <summary>
		/// Applies the experience difference to the stored total and shifts the progress
		/// percentages. For example, before_exp 120 and after_exp 180 add 60 to ExpValue. Level and
		/// friend cap are then taken directly from the reply.
		/// </summary>
		private void UpdateIncentiveExp (JsonData incentiveValue)
		{
			UserStatusModel userStatusModel = UserStatusModel.Get (true);
			int after_exp = Convert.ToInt32(incentiveValue ["after_exp"].ToString ());
			int before_exp = Convert.ToInt32(incentiveValue ["before_exp"].ToString ());
			// Only the difference is used, so the stored total moves by the same amount even if it
			// had drifted from before_exp.
			int add_exp = after_exp - before_exp;
			int nextStatusExpPercent = EstimateExpPercent (userStatusModel.ExpValue + add_exp);

			userStatusModel.ExpValue += add_exp;
			// The previous next-percent becomes the current one, and the new total's percent
			// becomes the next, so the two fields hold the before and after progress values.
			userStatusModel.Exp = userStatusModel.NextStatusExp;
			userStatusModel.NextStatusExp = nextStatusExpPercent;
			userStatusModel.Save (true);

			EdenUserModel edenUserModel = EdenUserModel.Get (true);
			edenUserModel.Level = Convert.ToInt32 (incentiveValue ["after_level"].ToString ());
			edenUserModel.FriendMax = Convert.ToInt32 (incentiveValue ["after_friend_max"].ToString ());
			edenUserModel.Save (true);
		}

		/// <summary>
		/// Returns how far exp lies between the last threshold it has reached and the first one
		/// above it, as a whole percent.
		/// </summary>
		private int EstimateExpPercent (int exp)
		{
			int before = 0;
			int after = 0;
			// Walks the rows in the order Find returns them. For example, with thresholds 0, 100
			// and 250 and exp 160, before ends at 100 and after at 250, giving (160 - 100) / 150 *
			// 100 = 40.
			foreach (MasterBalanceModel masterBalanceModel in MasterBalanceModel.Find()) {
				if (exp < masterBalanceModel.Exp) {
					after = masterBalanceModel.Exp;
					break;
				}
				before = masterBalanceModel.Exp;
			}
			// Covers the case where no row was found, such as an empty table, where both stay 0;
			// this avoids dividing by zero.
			if (after == before) {
				return 0;
			}
			// The float result is truncated by the int cast, so 39.9 becomes 39.
			return (int)((float)(exp - before) / (float)(after - before) * 100f);
		}

		/// <summary>
		/// Adds the reward to the current gem balance.
		/// </summary>
		private void UpdateIncentiveGem (int gem)
		{
			UserStatusModel userStatusModel = UserStatusModel.Get (true);
			userStatusModel.Gem += gem;
			userStatusModel.Save (true);
		}

		/// <summary>
		/// Overwrites the remaining count for each medal in the array; a null input is ignored.
		/// </summary>
		public void UpdateUserAnimalMedalStored (JsonData medalData)
		{
			if (null == medalData) {
				return;
			}
			
			for (int i = 0; i < medalData.Count; i++) {
				JsonData json = medalData [i];
				int medal_master_id = Convert.ToInt32 (json ["medal_master_id"].ToString ());
				int remains = Convert.ToInt32 (json ["remains"].ToString ());

				UserAnimalMedalStoredModel userAnimalMedalStoredModel = UserAnimalMedalStoredModel.Get (medal_master_id, true);
				userAnimalMedalStoredModel.MedalMasterId = medal_master_id;
				userAnimalMedalStoredModel.Remains = remains;
				userAnimalMedalStoredModel.Save (false);
			}
		}

		/// <summary>
		/// A null or empty object leaves the stored state untouched; otherwise the four scalar
		/// fields are required.
		/// </summary>
		public void UpdateConcentrationData (JsonData json)
		{
			if (null == json || json.Count == 0) {
				return;
			}
			
			string concentrationInstanceId = json ["concentration_instance_id"].ToString ();
			int medalMasterId = Convert.ToInt32 (json ["medal_master_id"].ToString ());
			int life = Convert.ToInt32 (json ["life"].ToString ());
			int continueCount = Convert.ToInt32 (json ["continue_count"].ToString ());
			
			ConcentrationModel concentrationModel = ConcentrationModel.Get (true);
			concentrationModel.ConcentrationInstanceId = concentrationInstanceId;
			concentrationModel.MedalMasterId = medalMasterId;
			concentrationModel.Life = life;
			concentrationModel.ContinueCount = continueCount;

			// The list is replaced rather than appended to, so ids from an earlier call do not
			// carry over; a missing or empty incentive_ids leaves it empty.
			concentrationModel.IncentiveIds = new List<int> ();
			if (null != json ["incentive_ids"] && json ["incentive_ids"].Count > 0) {
				foreach (JsonData incentiveId in json["incentive_ids"]) {
					concentrationModel.IncentiveIds.Add (Convert.ToInt32 (incentiveId.ToString ()));
				}
			}

			// Replaced in the same way as IncentiveIds, so a reply without opened_ids clears any
			// ids opened before.
			concentrationModel.OpenedIds = new List<int> ();
			if (null != json ["opened_ids"] && json ["opened_ids"].Count > 0) {
				foreach (JsonData openedId in json["opened_ids"]) {
					concentrationModel.OpenedIds.Add (Convert.ToInt32 (openedId.ToString ()));
				}
			}
			
			concentrationModel.Save (false);
		}
	}
}
