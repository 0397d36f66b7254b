/*
 * Answers placement questions on the island grid and loads server island data into local models.
 * The IsPlaceable family combines the shared GridProperties occupancy test with a scan of moving
 * animals, optionally skipping given instances. CanAnimalMoveTo adds the held element's frame as a
 * further obstacle. Load and LoadAll parse island data object by object into the user model
 * stores, notifying only for the active island. ChangeMap empties presentation state and then
 * re-notifies the stored models of one island.
 */
using System.Linq;
using System.Collections.Generic;
using Jalsato.Ville.LitJson;
using Jalsato.Unity;
using UnityEngine;

namespace Jalsato.Service.Eden
{
    /**
    * 島関連モジュール.
    */
    public class IslandModule : Jalsato.Ville.Module
    {
		/// <summary>
		/// Unpacks the grid position and forwards to the coordinate overload; an ignore id of 0
		/// means nothing of that kind is skipped.
		/// </summary>
		public bool IsPlaceable(GridPosition gridPos, int width, int height, MapElement.DirectionType direction,
			long plantIgnoreInstanceId = 0, long decorationIgnoreInstanceId = 0,  long animalIgnoreInstanceId = 0, long breedingIgnoreInstanceId = 0)
		{
			return IsPlaceable(gridPos.x, gridPos.y, width, height, direction,
				plantIgnoreInstanceId, decorationIgnoreInstanceId, animalIgnoreInstanceId, breedingIgnoreInstanceId);
		}

		public bool IsPlaceableWithAdjustment(GridPosition gridPos, UnityEngine.Vector2 adjustment, int width, int height, MapElement.DirectionType direction,
			long plantIgnoreInstanceId = 0, long decorationIgnoreInstanceId = 0,  long animalIgnoreInstanceId = 0, long breedingIgnoreInstanceId = 0)
		{
			// The adjustment is cast to int, which truncates toward zero, so an offset of (1.7,
			// -0.6) moves the check by (1, 0).
			return IsPlaceable(gridPos.x + (int)adjustment.x, gridPos.y + (int)adjustment.y,
				width, height, direction,
				plantIgnoreInstanceId, decorationIgnoreInstanceId, animalIgnoreInstanceId, breedingIgnoreInstanceId);
		}

		/**
         * 指定された座標に幅width、高さheightのオブジェクトを配置できるかどうかを判定する。
         */
		public bool IsPlaceable(int x, int y, int width, int height, MapElement.DirectionType direction,
			long plantIgnoreInstanceId = 0, long decorationIgnoreInstanceId = 0,  long animalIgnoreInstanceId = 0, long breedingIgnoreInstanceId = 0)
        {
			// A FLIPPED element is checked with its footprint swapped, so a 2 by 3 object is
			// tested as 3 by 2.
			if (direction == MapElement.DirectionType.FLIPPED) {
				int temp = width;
				width = height;
				height = temp;
			}

			// 配置先が配置可能かをGridPropertiesで判定
			var canIgnoreObjectTypeList = new List<MasterObjectTypeModel.ObjectType>() {
				MasterObjectTypeModel.ObjectType.ANIMAL
			};
			// ANIMAL goes in the type list for the grid test, while animalIgnoreInstanceId is used
			// only by the AnimalMoveModule check below. Each non-zero ignore id is added as a type
			// and id property for the grid test, and several can be given at once.
			var ignorePropList = new List<GridProperties.Property>();
			if (plantIgnoreInstanceId != 0) {
				ignorePropList.Add(new GridProperties.Property(MasterObjectTypeModel.ObjectType.PLANT, plantIgnoreInstanceId));
			}
			if (decorationIgnoreInstanceId != 0) {
				ignorePropList.Add(new GridProperties.Property(MasterObjectTypeModel.ObjectType.DECORATION, decorationIgnoreInstanceId));
			}
			if (breedingIgnoreInstanceId != 0) {
				ignorePropList.Add(new GridProperties.Property(MasterObjectTypeModel.ObjectType.BREEDING, breedingIgnoreInstanceId));
			}

			// The grid test runs first, and the moving-animal scan runs only if it passes.
			if (!GridProperties.GetInstance().IsPlaceable(x, y, width, height, canIgnoreObjectTypeList, ignorePropList)) {
				return false;
			}

			// 配置先に移動動物がいないかを判定
			if (new AnimalMoveModule().Exists(x, y, width, height, animalIgnoreInstanceId)) {
				return false;
			}

			return true;
        }

		/**
		 * 配置しようとしているものが配置可能かどうか
		 */
		public bool IsActiveElementPlaceable()
		{
			// Gets the element currently being placed, passing false to Get, and returns false
			// when there is none.
			var activeModel = PresentationActiveMapElementModel.Get(false);
			if (activeModel == null) {
				return false;
			}

			long decorationInstanceId = 0;
			long animalInstanceId = 0;
			long breedingInstanceId = 0;
			// Only the held element's own instance id is set, in the slot for its type. Types
			// other than decoration, animal and breeding reach the default branch, which logs an
			// error and returns false.
			switch ((MasterObjectTypeModel.ObjectType)activeModel.Type) {
			case MasterObjectTypeModel.ObjectType.DECORATION:
				decorationInstanceId = activeModel.InstanceId;
				break;
			case MasterObjectTypeModel.ObjectType.ANIMAL:
				animalInstanceId = activeModel.InstanceId;
				break;
			case MasterObjectTypeModel.ObjectType.BREEDING:
				breedingInstanceId = activeModel.InstanceId;
				break;
			default:
				Jalsato.Ville.ErrorEngine.LogError("unsupported object type " + activeModel.Type);
				return false;
			}

			// The plant ignore slot is always 0 here, and the raw direction is passed on so the
			// coordinate overload performs the width and height swap.
			return IsPlaceable(
				activeModel.GridPosition, activeModel.SizeX, activeModel.SizeY, (MapElement.DirectionType)activeModel.Direction,
				0, decorationInstanceId, animalInstanceId, breedingInstanceId);
		}

		/**
		 * 動物が指定座標に移動できるかどうかを判定する
		 */
		public bool CanAnimalMoveTo(int x, int y, int width, int height, MapElement.DirectionType direction, long ignoreId)
		{
			// Same footprint swap as in IsPlaceable, done before the grid and moving-animal
			// checks.
			if (direction == MapElement.DirectionType.FLIPPED) {
				int temp = width;
				width = height;
				height = temp;
			}

			// 配置先が配置可能かをGridPropertiesで判定
			var ignoreObjectTypeList = new List<MasterObjectTypeModel.ObjectType>() {
				MasterObjectTypeModel.ObjectType.ANIMAL
			};

			// Unlike IsPlaceable, no per-instance ignore list goes to the grid test; ignoreId only
			// excludes one animal from the moving-animal scan.
			if (!GridProperties.GetInstance().IsPlaceable(x, y, width, height, ignoreObjectTypeList)) {
				return false;
			}

			// 配置先に移動動物がいないかを判定
			if (new AnimalMoveModule().Exists(x, y, width, height, ignoreId)) {
				return false;
			}

			// 掴んでいるオブジェクトの枠内にいないかを判定
			var activeModel = PresentationActiveMapElementModel.Get(false);
			// An element that is still being held already counts as an obstacle, so a cell inside
			// its frame is refused.
			if (activeModel != null && activeModel.IsInside(new GridPosition(x, y), width, height, direction)) {
				return false;
			}

			return true;
		}

        /**
         * リクエストレスポンスから島情報を更新する。.
         * @param objectData リクエストレスポンスのデータ
         * @param isNotify アクティブ(見えているのが)島か
         */
		private void importToIsland(JsonData objectData, bool isNotify)
        {
            // All five values are parsed with Convert, so a non-numeric field throws
            // FormatException before anything is saved.
            int islandMasterId = System.Convert.ToInt32(objectData["island_master_id"].ToString());
            int expandNum = System.Convert.ToInt32(objectData["expand_num"].ToString());
            int plant_max = System.Convert.ToInt32(objectData["plant_max"].ToString());
            int animal_max = System.Convert.ToInt32(objectData["animal_max"].ToString());
            int breeding_max = System.Convert.ToInt32(objectData["breeding_max"].ToString());

			// Overwrites the island's id, expansion count and three limits in one save, notifying
			// only when isNotify is true.
			UserIslandModel userIsland = UserIslandModel.Get(islandMasterId, true);
            userIsland.IslandMasterId = islandMasterId;
            userIsland.ExpandNum = expandNum;
            userIsland.PlantMax = plant_max;
            userIsland.AnimalMax = animal_max;
            userIsland.BreedingMax = breeding_max;
            userIsland.Save(isNotify);
        }
		
		private void importToIslandDisableObject(int islandMasterId, JsonData objectData, bool isNotify)
		{
            int x = System.Convert.ToInt32(objectData["x"].ToString());
            int y = System.Convert.ToInt32(objectData["y"].ToString());

			IslandDisableObjectModel model = IslandDisableObjectModel.Get(islandMasterId, x, y, true);
            model.IslandMasterId = islandMasterId;
			model.X = x;
			model.Y = y;
            model.Save(isNotify);
		}

		public void Response(JsonData data, int activeIslandId)
		{
			// Loads every island first, so the tutorial event fires only after all island models
			// have been saved.
			LoadAll(data, activeIslandId);

			// コマ消費
			if (TutorialEngine.GetInstance().IsBusy) {
				TutorialEngine.GetInstance().Event(TutorialEvent.IslandLoad_Completed);
			}
		}

		public void LoadAll(JsonData data, int activeIslandId = 0)
		{
			JsonData jd = data;
			// Expects an array of island objects; with the default activeIslandId of 0, only an
			// island whose id is 0 would be notified.
			for (int i = 0; i < jd.Count; ++i) {
				JsonData d = jd[i];
				Load(d, activeIslandId);
			}
		}

		public void Load(JsonData islandData, int activeIslandId = 0)
		{
            int islandMasterId = System.Convert.ToInt32(islandData["island_master_id"].ToString());
			// With active island 2, island 2 is imported with notification and every other island
			// without it.
			bool isNotify = (activeIslandId == islandMasterId) ? true : false;

			// 表示中の島情報の場合は、禁則座標をクリアする
			if (isNotify) {
				// Runs only for the shown island, and before any of this island's disable entries
				// below are imported.
				GridProperties.GetInstance().ClearDisableObject();
			}
			importToIsland(islandData, isNotify);

			JsonData objectList = islandData["object_list"];
			// Each entry is dispatched by its object_list key; keys other than the six handled
			// here are ignored, and every entry is saved with the island's isNotify flag.
			foreach (string key in objectList.Keys) {
				JsonData jd = objectList[key];

				for (int i = 0; i < jd.Count; ++i) {
					JsonData d = jd[i];
					if (key.Equals("disable")) {
						importToIslandDisableObject(islandMasterId, d, isNotify);
					} else if (key.Equals("decoration")) {
						new DecorationModule().UpdateModel(d, isNotify);
					} else if (key.Equals("plant")) {
						PlantModule pm = new PlantModule();
						pm.UpdateModel(d, isNotify);
						// Plant animal icons are added only on the player's own shown island, and
						// are skipped when a garden exists with its event view on.
						if (!Game.Current.IsNeighborGarden && isNotify) {
							long instanceId = System.Convert.ToInt64(d["id"].ToString());
							// NOTE: PlantModule側でもフォトモード中かを判定するが、画像撮影に影響なくしたいのでここでも判定を行う
							if (null != Game.Current.mGarden) {
								if (pm.IsAnimalComing(instanceId) && !Game.Current.mGarden.IsEventViewOn) {
									pm.AddAnimalIconAction(instanceId);
								}
							} else {
								if (pm.IsAnimalComing(instanceId)) {
									pm.AddAnimalIconAction(instanceId);
								}
							}
						}
					} else if  (key.Equals("breeding")) {
						AnimalBreedingModule abm = new AnimalBreedingModule();
						abm.UpdateUserModel(d, isNotify);
						if (!Game.Current.IsNeighborGarden && isNotify) {
							long instanceId = System.Convert.ToInt64(d["id"].ToString());
							new AnimalBreedingModule().CheckAndAddAnimalIconAction(instanceId);
						}
					} else if (key.Equals("animal")) {
						new AnimalModule().UpdateModel(d, isNotify);
					}
					// Friend animals are imported only when the friend random box is closed and
					// the garden is not a neighbor's; otherwise these entries are not saved at
					// all. Each one is stored both as an animal and as a friend animal.
					if(key.Equals("friend_animal") && !Game.Current.IsFriendRandomBoxOpen && !Game.Current.IsNeighborGarden)
					{
						new AnimalModule().UpdateModel(d, isNotify);
						new FriendAnimalModule().UpdateModel(d, isNotify);

						if(!Game.Current.IsNeighborGarden && isNotify)
						{
							long id = System.Convert.ToInt64(d["id"].ToString());
							FriendAnimalModule module = new FriendAnimalModule();
							module.AddFriendAnimalIcon(id);
						}
					}
				}
			}
		}

		public void Clear(bool notify)
		{
			// Empties the island, disable-object, decoration, plant and animal stores, passing
			// notify to each.
			UserIslandModel.Truncate(notify);
			IslandDisableObjectModel.Truncate(notify);
			UserDecorationModel.Truncate(notify);
			UserPlantModel.Truncate(notify);
			UserAnimalModel.Truncate(notify);
		}

		/// <summary>
		/// Each GetActive method reads its limit from the UserIslandModel of EdenUserModel's
		/// current ActiveIslandId.
		/// </summary>
		public int GetActiveAnimalMax() {
			return UserIslandModel.Get(EdenUserModel.Get(true).ActiveIslandId, true).AnimalMax;
		}

		public int GetActivePlantMax() {
			return UserIslandModel.Get(EdenUserModel.Get(true).ActiveIslandId, true).PlantMax;
		}

		public int GetActiveBreedingMax() {
			return UserIslandModel.Get(EdenUserModel.Get(true).ActiveIslandId, true).BreedingMax;
		}
		

		public void ChangeMap(int activeIslandId, bool isMyIsland = false)
		{
			// Presentation stores and the grid are emptied before any Notify below;
			// AnimalMoveModel is truncated with false as its flag.
			PresentationIslandModel.Truncate(true);
			PresentationAnimalModel.Truncate(true);
			PresentationDecorationModel.Truncate(true);
			PresentationPlantModel.Truncate(true);
			PresentationMapEffectModel.Truncate(true);
			PresentationBreedingModel.Truncate(true);
			GridProperties.GetInstance().Clear();
			AnimalMoveModel.Truncate(false);

			// For the player's own island, the active id is saved before anything is read. For
			// another island, EdenUserModel keeps its previous active id.
			if (isMyIsland) {
				// ここで変更しないと、<島情報>が取得できない
				EdenUserModel user = EdenUserModel.Get(true);
				user.ActiveIslandId = activeIslandId;
				user.Save(true);	// フラグはtrueで
			}
			// The target island's stored models are re-notified in this order: island, disable
			// objects, decorations, plants, breeding sites, animals, then friend animals.
			UserIslandModel.Get(activeIslandId, true).Notify();
			PlantModule pm = new PlantModule();
			AnimalBreedingModule abm = new AnimalBreedingModule();

			IEnumerable<IslandDisableObjectModel> disableObjectModel = IslandDisableObjectModel.Find().Where(m => m.IslandMasterId == activeIslandId);
			foreach (var model in disableObjectModel) {
				model.Notify();
			}
			IEnumerable<UserDecorationModel> udm = UserDecorationModel.Find().Where(m => m.IslandMasterId == activeIslandId);
			foreach (var model in udm) {
				model.Notify();
			}
			IEnumerable<UserPlantModel> upm = UserPlantModel.Find().Where(m => m.IslandMasterId == activeIslandId);
			foreach (var model in upm) {
				// Animal icons for plants, breeding sites and friend animals are added only when
				// isMyIsland is true.
				if (isMyIsland && pm.IsAnimalComing(model.Id)) {
					pm.AddAnimalIconAction(model.Id);
				}
				model.Notify();
			}
			IEnumerable<UserBreedingModel> ubm = UserBreedingModel.Find().Where(m => m.IslandMasterId == activeIslandId);
			foreach (var model in ubm) {
				if (isMyIsland) {
					abm.CheckAndAddAnimalIconAction(model.Id);
				}
				model.Notify();
			}
			IEnumerable<UserAnimalModel> uam = UserAnimalModel.Find().Where(m => m.IslandMasterId == activeIslandId);
			foreach (var model in uam) {
				model.Notify();
			}

			// Gem neighbor models are not filtered by island: each one is saved with Visible set
			// to whether it belongs to the target island.
			IEnumerable<GemNeighborModel> gim = GemNeighborModel.Find();
			foreach (var model in gim) {
				model.Visible = (model.IslandMasterId == activeIslandId ) ? true : false;
				model.Save(true);
			}
			// 売却動物（フレンズ動物）
			IEnumerable<UserFriendAnimalModel> ufam = UserFriendAnimalModel.Find().Where(m => m.IslandMasterId == activeIslandId);

			foreach (var model in ufam) {
				if (isMyIsland) {
					var module = new FriendAnimalModule();
					module.AddFriendAnimalIcon(model.Id);
				}
				model.Notify();
			}
		}
    }
}
