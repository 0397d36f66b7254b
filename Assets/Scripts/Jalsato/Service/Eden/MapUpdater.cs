/*
 * Builds and removes the presentation models the map view draws from, driven by model-change
 * notifications. Notify dispatches on the changed type. For islands, plants, decorations, breeding
 * sites, animals, friend animals and the two neighbor kinds, it reloads the source by the key in
 * PrimaryValues[0]. It then either clears the matching presentation model when the source is gone,
 * or fills and saves it. The object being placed comes from the single FloatingObjectModel. Animal
 * changes also reset the AnimalMoveModel so the animal restarts idle at its stored cell.
 */
namespace Jalsato.Service.Eden
{
	using System.Collections.Generic;
	
	using UnityEngine;
	
	using Jalsato.Ville;
	using static MapElement;
	
	
	/// <summary>
	/// データベース更新を行うクラス
	/// </summary>
	public class MapUpdater : Jalsato.Ville.DatabaseUpdater
	{
		/// <summary>
		/// 通知受信
		/// </summary>
		/// <param name="pObj">通知元から送られてくるデータ</param>
		public override void Notify(object pObj)
		{
			Jalsato.Ville.ModelNotifier mn = (Jalsato.Ville.ModelNotifier)pObj;
			System.Type type = mn.ModelType;
			
			// 島
			if (type == typeof(UserIslandModel)) {
				createPresentationIslandModel(mn);
			}
			// 植物
			else if (type == typeof(UserPlantModel)) {
				createPresentationPlantModel(mn);
			}
			// 置く植物
			else if (type == typeof(FloatingObjectModel)) {
				// The floating object is fetched without being created. When none exists nothing
				// happens, and object types other than plant, decoration and animal are ignored.
				FloatingObjectModel model = FloatingObjectModel.Get(false);
				if(model != null)
				{
					switch((MasterObjectTypeModel.ObjectType)model.ObjectType)
					{
					case MasterObjectTypeModel.ObjectType.PLANT:
						createPresentationPutPlantModel(model);
						break;
					case MasterObjectTypeModel.ObjectType.DECORATION:
						createPresentationPutDecorationModel(model);
						break;
					case MasterObjectTypeModel.ObjectType.ANIMAL:
						createPresentationPutAnimalModel(model);
						break;
					}
				}
			}
			// 装飾
			else if (type == typeof(UserDecorationModel)) {
				createPresentationDecorationModel(mn);
			}
			// 動物
			else if (type == typeof(UserAnimalModel)) {
				createPresentationAnimalModel(mn);
				// The move model is updated after the presentation step, which may already have
				// saved a relocated X and Y on the user animal.
				updateAnimalMoveModel(mn);
			}
			// 友達の動物
			else if (type == typeof(UserFriendAnimalModel)) {
				createPresentationFriendAnimalModel(mn);
				// Friend animals go through the same two steps as the user's own animals.
				updateFriendAnimalMoveModel(mn);
			}
			else if (type == typeof(GemNeighborModel))
			{
				createPresentationGemNeighbor(mn);
			}
			else if (type == typeof(RandomBoxNeighborModel))
			{
				createPresentationBoxNeighbor(mn);
			}
			// 養成所
			else if (type == typeof(UserBreedingModel)) {
				createPresentationBreedingModel(mn);
			}
		}
		
		#region 島
		// 島のPresentationモデルを作る
		private void createPresentationIslandModel(Jalsato.Ville.ModelNotifier pMN) {
			// The island key is an int. The same value is used as both the instance id and the
			// master id, so MasterIslandModel is looked up by it directly.
			int instanceId = (int)pMN.PrimaryValues[0];
			UserIslandModel model = UserIslandModel.Get(instanceId);
			if (model == null) {
				// ユーザー島がなければ、PresentationIslandModelも削除する
				PresentationIslandModel pIslandModel = PresentationIslandModel.Get(instanceId, false);
				if (pIslandModel != null) {
					pIslandModel.Clear(true);
				}
			} else {
				PresentationIslandModel pIslandModel = PresentationIslandModel.Get(instanceId, true);
				MasterIslandModel masterModel = MasterIslandModel.Get(instanceId);
				// Fields are written and saved only when Begin returns true; otherwise the
				// presentation island is left as it was.
				if (pIslandModel.Begin()) {
					pIslandModel.Id = instanceId;
					pIslandModel.MasterId = instanceId;
					pIslandModel.ExpandNum = model.ExpandNum;
					// The island's size in cells is scaled by the grid cell dimensions: an island
					// 10 cells wide gets SizeX of 10 times MAP_GRID_WIDTH.
					pIslandModel.SizeX = masterModel.SizeX * GridPosition.MAP_GRID_WIDTH;
					pIslandModel.SizeY = masterModel.SizeY * GridPosition.MAP_GRID_HEIGHT;
					// The island is anchored at grid cell (0, 0).
					pIslandModel.Position = new GridPosition(0, 0).ToPosition();
					pIslandModel.Save(true);
				}
			}
		}
		#endregion
		
		#region 植物
		// 植物のPresentationモデルを作る
		private void createPresentationPlantModel(Jalsato.Ville.ModelNotifier pMN) {
			long instanceId = (long)pMN.PrimaryValues[0];
			UserPlantModel model = UserPlantModel.Get(instanceId);
			// A record with Id 0 is treated the same as a missing one, so its presentation plant
			// is cleared.
			if (model == null || model.Id == 0) {
				// ユーザー植物がなければ、presentation植物も削除する
				PresentationPlantModel pPlantModel = PresentationPlantModel.Get(instanceId, false);
				if (pPlantModel != null) {
					pPlantModel.Clear(true);
				}
			} else {
				PresentationPlantModel pPlantModel = PresentationPlantModel.Get(instanceId, true);
				if (pPlantModel.Begin()) {
					PlantConfirmModule confirmModule = new PlantConfirmModule();
					int masterId = model.PlantMasterId;
					pPlantModel.Id = instanceId;
					pPlantModel.Type = (int)MasterObjectTypeModel.ObjectType.PLANT;
					pPlantModel.MasterId = masterId;
					pPlantModel.Position = new GridPosition(model.X, model.Y).ToPosition();
					// Growth is refreshed from PlantConfirmModule only while the stored value is
					// not MAX. Once a presentation plant shows MAX, later updates keep it at MAX.
					if(pPlantModel.Growth != (int)PlantConfirmModule.PLANT_STATUS.MAX)
					{
						pPlantModel.Growth = (int)confirmModule.GetPlantStatus(instanceId);
					}
					// The placement preview sets IsCreatedFirst to true; a real plant from the
					// user data is always reset to false here.
					pPlantModel.IsCreatedFirst = false;
					pPlantModel.IsDragging = false;
					pPlantModel.Save(true);
				}
			}
		}
		#endregion
		#region 装飾
		// 装飾のPresentationモデルを作る
		private void createPresentationDecorationModel(Jalsato.Ville.ModelNotifier pMN) {
			long instanceId = (long)pMN.PrimaryValues[0];
			UserDecorationModel model = UserDecorationModel.Get(instanceId);
			if (model == null || model.Id == 0) {
				// ユーザー装飾がなければ、presentation装飾も削除する
				PresentationDecorationModel pDecorationModel = PresentationDecorationModel.Get(instanceId, false);
				if (pDecorationModel != null) {
					pDecorationModel.Clear(true);
				}
			} else {
				PresentationDecorationModel pDecorationModel = PresentationDecorationModel.Get(instanceId, true);
				if (pDecorationModel.Begin()) {
					int masterId = model.DecorationMasterId;
					pDecorationModel.Id = instanceId;
					pDecorationModel.Type = (int)MasterObjectTypeModel.ObjectType.DECORATION;
					pDecorationModel.MasterId = masterId;
					pDecorationModel.Position = new GridPosition(model.X, model.Y).ToPosition();
					MasterDecorationModel decorationModel = MasterDecorationModel.Get(masterId);
					MasterObjectTypeModel typeModel = MasterObjectTypeModel.Get(decorationModel.TypeMasterId);
					// Width and Height are the type's unrotated size, and Direction is passed
					// along separately. The grid updater, by contrast, swaps the size for FLIPPED.
					pDecorationModel.Width = typeModel.SizeX;
					pDecorationModel.Height = typeModel.SizeY;
					pDecorationModel.Direction = model.Direction;
					pDecorationModel.IsDragging = false;
					pDecorationModel.Save(true);
				}
			}
		}
		#endregion
		
		#region 養成所
		// 養成所のPresentationモデルを作る
		private void createPresentationBreedingModel(Jalsato.Ville.ModelNotifier pMN) {
			long instanceId = (long)pMN.PrimaryValues[0];
			UserBreedingModel model = UserBreedingModel.Get(instanceId);
			if (model == null || model.Id == 0) {
				// ユーザー養成所がなければ、presentation養成所も削除する
				PresentationBreedingModel pBreedingModel = PresentationBreedingModel.Get(instanceId, false);
				if (pBreedingModel != null) {
					pBreedingModel.Clear(true);
				}
			} else {
				PresentationBreedingModel pBreedingModel = PresentationBreedingModel.Get(instanceId, true);
				if (pBreedingModel.Begin()) {
					int masterId = model.BreedingMasterId;
					pBreedingModel.Id = instanceId;
					pBreedingModel.Type = (int)MasterObjectTypeModel.ObjectType.BREEDING;
					pBreedingModel.MasterId = masterId;
					// Breeding presentations carry no size or direction, only the id, type, master
					// id and position.
					pBreedingModel.Position = new GridPosition(model.X, model.Y).ToPosition();
					pBreedingModel.IsDragging = false;
					pBreedingModel.Save(true);
				}
			}
		}
		#endregion
		
		#region GEMの巣
		// GEMの巣のPresentationモデルを作る
		private void createPresentationGemNeighbor(Jalsato.Ville.ModelNotifier pMN) {
			long instanceId = (long)pMN.PrimaryValues[0];
			GemNeighborModel model = GemNeighborModel.Get(instanceId);
			// Neighbors are treated as absent when IslandMasterId is 0, not when Id is 0.
			if (model == null || model.IslandMasterId == 0) {
				// GEMの巣がなければ、presentationの巣も削除する
				PresentationGemNeighborModel pDecorationModel = PresentationGemNeighborModel.Get(instanceId, false);
				if (pDecorationModel != null) {
					pDecorationModel.Clear(true);
				}
			} else {
				// Unlike the other kinds, neighbor presentations skip Begin, so every notification
				// rewrites and saves them.
				PresentationGemNeighborModel pNeighborModel = PresentationGemNeighborModel.Get(instanceId, true);
				pNeighborModel.Id = instanceId;
				pNeighborModel.Type = (int)MasterObjectTypeModel.ObjectType.NEIGHBOR_GEM;
				pNeighborModel.Position = new GridPosition(model.X, model.Y).ToPosition();
				pNeighborModel.Visible = model.Visible;
				pNeighborModel.Save(true);
			}
		}
		#endregion
		#region Randomの巣
		// Randomの巣のPresentationモデルを作る
		private void createPresentationBoxNeighbor(Jalsato.Ville.ModelNotifier pMN) {
			long instanceId = (long)pMN.PrimaryValues[0];
			RandomBoxNeighborModel model = RandomBoxNeighborModel.Get(instanceId);
			if (model == null || model.IslandMasterId == 0) {
				// Randomの巣がなければ、presentationの巣も削除する
				PresentationRandomBoxNeighborModel pDecorationModel = PresentationRandomBoxNeighborModel.Get(instanceId, false);
				if (pDecorationModel != null) {
					pDecorationModel.Clear(true);
				}
			} else {
				PresentationRandomBoxNeighborModel pNeighborModel = PresentationRandomBoxNeighborModel.Get(instanceId, true);
				pNeighborModel.Id = instanceId;
				pNeighborModel.Type = (int)MasterObjectTypeModel.ObjectType.NEIGHBOR_STATUE;
				pNeighborModel.Position = new GridPosition(model.X, model.Y).ToPosition();
				pNeighborModel.Visible = model.Visible;
				// The random box neighbor also gets its color from EdenConstants.RANDOM_BOX_COLOR
				// on every update.
				pNeighborModel.ColorConfig = EdenConstants.RANDOM_BOX_COLOR; 
				pNeighborModel.Save(true);
			}
		}
		#endregion
		#region 置く植物
		// 置く植物のPresentationを作る（UserPlantModelが採用済みだったら作らず削除）
		private void createPresentationPutPlantModel(FloatingObjectModel model) {
			// An InstanceId of 0 on the floating object means nothing is being placed, so the
			// preview under key -1 is cleared if present.
			if(model.InstanceId == 0)
			{
				PresentationPlantModel pPlantModel = PresentationPlantModel.Get(-1, false);
				if (pPlantModel != null) {
					pPlantModel.Clear(true);
				}
			}
			else
			{
				// The plant preview always lives under key -1, so only one plant preview exists at
				// a time. It carries the floating object's own instance id and grid position and
				// always starts at SEED growth.
				PresentationPlantModel pPlantModel = PresentationPlantModel.Get(-1, true);
				int masterId = model.MasterId;
				pPlantModel.Id = model.InstanceId;
				pPlantModel.Type = model.ObjectType;
				pPlantModel.MasterId = masterId;
				pPlantModel.Position = model.GridPosition.ToPosition();
				pPlantModel.Growth = (int)PlantConfirmModule.PLANT_STATUS.SEED;
				pPlantModel.IsCreatedFirst = true;
				pPlantModel.IsDragging = false;
				pPlantModel.Save(true);
			}
		}
		#endregion
		#region 置く装飾
		// 置く装飾のPresentationを作る
		private void createPresentationPutDecorationModel(FloatingObjectModel model) {
			if(model.InstanceId == 0)
			{
				PresentationDecorationModel pDecorationModel = PresentationDecorationModel.Get(-1, false);
				if (pDecorationModel != null) {
					pDecorationModel.Clear(true);
				}
			}
			else
			{
				// The decoration preview also uses the fixed key -1 and takes its width and height
				// from the decoration's object type.
				PresentationDecorationModel pDecorationModel = PresentationDecorationModel.Get(-1, true);
				int masterId = model.MasterId;
				pDecorationModel.Id = model.InstanceId;
				pDecorationModel.Type = model.ObjectType;
				pDecorationModel.MasterId = masterId;
				pDecorationModel.Position = model.GridPosition.ToPosition();
				MasterDecorationModel decorationModel = MasterDecorationModel.Get(masterId);
				MasterObjectTypeModel typeModel = MasterObjectTypeModel.Get(decorationModel.TypeMasterId);
				pDecorationModel.Width = typeModel.SizeX;
				pDecorationModel.Height = typeModel.SizeY;
				pDecorationModel.Direction = model.Direction;
				pDecorationModel.IsDragging = false;
				pDecorationModel.Save(true);
			}
		}
		#endregion
		#region 置く動物
		// 置く動物のPresentationを作る
		private void createPresentationPutAnimalModel(FloatingObjectModel model) {
			// Unlike plant and decoration previews, an animal being placed writes into the
			// presentation model keyed by its real instance id. An InstanceId of 0 does nothing
			// instead of clearing anything.
			if(model.InstanceId != 0)
			{
				PresentationAnimalModel pAnimalModel = PresentationAnimalModel.Get(model.InstanceId, true);
				int masterId = model.MasterId;
				pAnimalModel.Id = model.InstanceId;
				pAnimalModel.Type = model.ObjectType;
				pAnimalModel.MasterId = masterId;
				pAnimalModel.Step = model.Step;
				pAnimalModel.Position = model.GridPosition.ToPosition();
				MasterAnimalModel animalModel = MasterAnimalModel.Get(masterId);
				MasterObjectTypeModel typeModel = MasterObjectTypeModel.Get(animalModel.TypeMasterId);
				pAnimalModel.Width = typeModel.SizeX;
				pAnimalModel.Height = typeModel.SizeY;
				pAnimalModel.Direction = model.Direction;
				pAnimalModel.IsDragging = false;
				
				// CharmMasterId is read from the user animal record, which is fetched with the
				// create flag set.
				UserAnimalModel animal = UserAnimalModel.Get(model.InstanceId, true);
				pAnimalModel.CharmMasterId = animal.CharmMasterId;
				
				pAnimalModel.Save(true);
			}
		}
		#endregion
		
		
		#region 友達の動物
		// 友達の動物のPresentationを作る
		private void createPresentationFriendAnimalModel(Jalsato.Ville.ModelNotifier pMN) {
			// Friend notifications may carry no key. With an empty PrimaryValues, both friend
			// handlers return without changes.
			if(pMN.PrimaryValues.GetLength(0) == 0) {
				return;
			}
			long instanceId = (long)pMN.PrimaryValues[0];
			UserFriendAnimalModel model = UserFriendAnimalModel.Get(instanceId);
			if (model == null || model.Id == 0) {
				// ユーザー動物がなければ、presentation動物も削除する
				PresentationAnimalModel pAnimalModel = PresentationAnimalModel.Get(instanceId, false);
				if (pAnimalModel != null) {
					pAnimalModel.Clear(true);
				}
			} else {
				PresentationAnimalModel pAnimalModel = PresentationAnimalModel.Get(instanceId, true);
				if (pAnimalModel.Begin()) {
					GridPosition position = new GridPosition(model.X, model.Y);
					// Relocation runs through the same search as in createPresentationAnimalModel,
					// with the result saved onto the UserFriendAnimalModel instead.
					if(pAnimalModel.Id != instanceId) { // 変更前のモデルであるかどうか
						// 移動できなければ、動物の置ける配置リストから、以下の移動条件を満たした位置を探す
						// ・距離が短い
						
						// 移動できるかどうか
						AnimalMoveModule moveModule = new AnimalMoveModule();
						if(!moveModule.Placeable(position)) {
							// 移動できる場所リスト
							List<GridPosition> placeable = GridProperties.GetInstance().PlaceableList(1, 1, new List<MasterObjectTypeModel.ObjectType>{MasterObjectTypeModel.ObjectType.ANIMAL}, null);
							GridPosition? nearlyPosition = null;
							float minDist = float.MaxValue;
							foreach(GridPosition p in placeable) {
								if(moveModule.Placeable(p)) {
									float x = p.x - model.X;
									float y = p.y - model.Y;
									float dist = x*x + y*y;
									if(dist < minDist) {
										minDist = dist;
										nearlyPosition = p;
									}
								}
							}
							if(nearlyPosition != null) {
								position = (GridPosition)nearlyPosition;
								model.X = position.x;
								model.Y = position.y;
								model.Save(false);
							} else {
								ErrorEngine.LogWarning("cannot find animal position for " + position.ToString());
							}
						}
					}
					
					int masterId = model.AnimalMasterId;
					pAnimalModel.Id = instanceId;
					// Friend animals get the ANIMAL type and share the PresentationAnimalModel
					// store by instance id, so they are drawn like the user's own animals.
					pAnimalModel.Type = (int)MasterObjectTypeModel.ObjectType.ANIMAL;
					pAnimalModel.MasterId = masterId;
					pAnimalModel.Position = position.ToPosition();
					MasterAnimalModel animalModel = MasterAnimalModel.Get(masterId);
					MasterObjectTypeModel typeModel = MasterObjectTypeModel.Get(animalModel.TypeMasterId);
					pAnimalModel.Width = typeModel.SizeX;
					pAnimalModel.Height = typeModel.SizeY;
					pAnimalModel.Direction = model.Direction;
					pAnimalModel.Step = model.Step;
					pAnimalModel.IsDragging = false;
					pAnimalModel.CharmMasterId = model.CharmMasterId;
					pAnimalModel.Save(true);
				}
			}
		}
		#endregion
		#region 動物
		// 動物のPresentationを作る
		private void createPresentationAnimalModel(Jalsato.Ville.ModelNotifier pMN) {
			long instanceId = (long)pMN.PrimaryValues[0];
			UserAnimalModel model = UserAnimalModel.Get(instanceId);
			if (model == null || model.Id == 0) {
				// ユーザー動物がなければ、presentation動物も削除する
				PresentationAnimalModel pAnimalModel = PresentationAnimalModel.Get(instanceId, false);
				if (pAnimalModel != null) {
					pAnimalModel.Clear(true);
				}
			} else {
				PresentationAnimalModel pAnimalModel = PresentationAnimalModel.Get(instanceId, true);
				if (pAnimalModel.Begin()) {
					GridPosition position = new GridPosition(model.X, model.Y);
					// Relocation is attempted only when the presentation model does not yet carry
					// this instance id. An animal already shown keeps its stored cell.
					if(pAnimalModel.Id != instanceId) { // 変更前のモデルであるかどうか
						// 移動できなければ、動物の置ける配置リストから、以下の移動条件を満たした位置を探す
						// ・距離が短い
						
						// 移動できるかどうか
						AnimalMoveModule moveModule = new AnimalMoveModule();
						// PlaceableList supplies 1 by 1 cells open to ANIMAL, and each is checked
						// again with AnimalMoveModule.Placeable. The one with the smallest squared
						// distance wins, with ties keeping the first found. From (5,5), the
						// candidates (6,5) at distance 1 and (5,7) at distance 4 give (6,5).
						if(!moveModule.Placeable(position)) {
							// 移動できる場所リスト
							List<GridPosition> placeable = GridProperties.GetInstance().PlaceableList(1, 1, new List<MasterObjectTypeModel.ObjectType>{MasterObjectTypeModel.ObjectType.ANIMAL}, null);
							GridPosition? nearlyPosition = null;
							float minDist = float.MaxValue;
							foreach(GridPosition p in placeable) {
								if(moveModule.Placeable(p)) {
									float x = p.x - model.X;
									float y = p.y - model.Y;
									float dist = x*x + y*y;
									if(dist < minDist) {
										minDist = dist;
										nearlyPosition = p;
									}
								}
							}
							// When a cell is found, the user animal's X and Y are overwritten and
							// saved. Otherwise a warning is logged and the animal is shown at its
							// original blocked cell.
							if(nearlyPosition != null) {
								position = (GridPosition)nearlyPosition;
								model.X = position.x;
								model.Y = position.y;
								model.Save(false);
							} else {
								ErrorEngine.LogWarning("cannot find animal position for " + position.ToString());
							}
						}
					}
					
					int masterId = model.AnimalMasterId;
					pAnimalModel.Id = instanceId;
					pAnimalModel.Type = (int)MasterObjectTypeModel.ObjectType.ANIMAL;
					pAnimalModel.MasterId = masterId;
					// The position used is the relocated cell when the search succeeded, and the
					// stored cell otherwise.
					pAnimalModel.Position = position.ToPosition();
					MasterAnimalModel animalModel = MasterAnimalModel.Get(masterId);
					MasterObjectTypeModel typeModel = MasterObjectTypeModel.Get(animalModel.TypeMasterId);
					pAnimalModel.Width = typeModel.SizeX;
					pAnimalModel.Height = typeModel.SizeY;
					pAnimalModel.Direction = model.Direction;
					pAnimalModel.Step = model.Step;
					pAnimalModel.IsDragging = false;
					pAnimalModel.CharmMasterId = model.CharmMasterId;
					pAnimalModel.Save(true);
				}
			}
		}
		#endregion
		#region 動物移動
		// 動物移動モデルの作成/変更
		private void updateAnimalMoveModel(Jalsato.Ville.ModelNotifier pMN) {
			// The move model shares the animal's instance id and is cleared when the animal is
			// missing or has Id 0.
			long instanceId = (long)pMN.PrimaryValues[0];
			UserAnimalModel animalModel = UserAnimalModel.Get(instanceId);
			AnimalMoveModel moveModel = AnimalMoveModel.Get(instanceId, false);
			if (animalModel == null || animalModel.Id == 0) {
				// ユーザー動物がなければ、移動モデルも削除する
				if (moveModel != null) {
					moveModel.Clear(false);
				}
			} else {
				// 移動モデルが動物と同じ位置になっているかどうか
				if (moveModel != null) {
					// An existing move model is forced idle with From and To both on the animal's
					// cell, which stops any movement in progress. Its speed, rate and size stay as
					// they were.
					moveModel.State = AnimalMoveModel.StateIdle;
					moveModel.To = moveModel.From = new GridPosition(animalModel.X, animalModel.Y);
					moveModel.Save(false);
				} else {
					// A new move model takes Speed and Rate from the animal's action master for
					// its current step, and its size from the object type. Because these are set
					// only at creation, a later step change does not update them here.
					moveModel = AnimalMoveModel.Get(animalModel.Id, true);
					moveModel.Id = animalModel.Id;
					moveModel.State = AnimalMoveModel.StateIdle;
					int masterActionId = MasterAnimalModel.Get(animalModel.AnimalMasterId).ActionMasterId;
					MasterAnimalActionModel actionModel = MasterAnimalActionModel.Get(masterActionId);
					UserAnimalModel.StepType step = (UserAnimalModel.StepType)animalModel.Step;
					// GetSpeed is treated as milliseconds, so a value of 500 becomes a half-second
					// TimeSpan.
					moveModel.Speed = System.TimeSpan.FromMilliseconds(actionModel.GetSpeed(step));
					moveModel.Rate = actionModel.GetRate(step);
					int masterTypeId = MasterAnimalModel.Get(animalModel.AnimalMasterId).TypeMasterId;
					MasterObjectTypeModel typeModel = MasterObjectTypeModel.Get(masterTypeId);
					moveModel.Width = typeModel.SizeX;
					moveModel.Height = typeModel.SizeY;
					moveModel.To = moveModel.From = new GridPosition(animalModel.X, animalModel.Y);
					moveModel.Save(false);
				}
			}
		}
		#endregion
		#region 友達の動物移動
		// 友達の動物移動モデルの作成/変更
		private void updateFriendAnimalMoveModel(Jalsato.Ville.ModelNotifier pMN) {
			if(pMN.PrimaryValues.GetLength(0) == 0) {
				return;
			}
			long instanceId = (long)pMN.PrimaryValues[0];
			UserFriendAnimalModel animalModel = UserFriendAnimalModel.Get(instanceId);
			AnimalMoveModel moveModel = AnimalMoveModel.Get(instanceId, false);
			if (animalModel == null || animalModel.Id == 0) {
				// ユーザー動物がなければ、移動モデルも削除する
				if (moveModel != null) {
					moveModel.Clear(false);
				}
			} else {
				// 移動モデルが動物と同じ位置になっているかどうか
				if (moveModel != null) {
					moveModel.State = AnimalMoveModel.StateIdle;
					moveModel.To = moveModel.From = new GridPosition(animalModel.X, animalModel.Y);
					moveModel.Save(false);
				} else {
					moveModel = AnimalMoveModel.Get(animalModel.Id, true);
					moveModel.Id = animalModel.Id;
					moveModel.State = AnimalMoveModel.StateIdle;
					int masterActionId = MasterAnimalModel.Get(animalModel.AnimalMasterId).ActionMasterId;
					MasterAnimalActionModel actionModel = MasterAnimalActionModel.Get(masterActionId);
					UserAnimalModel.StepType step = (UserAnimalModel.StepType)animalModel.Step;
					moveModel.Speed = System.TimeSpan.FromMilliseconds(actionModel.GetSpeed(step));
					moveModel.Rate = actionModel.GetRate(step);
					int masterTypeId = MasterAnimalModel.Get(animalModel.AnimalMasterId).TypeMasterId;
					MasterObjectTypeModel typeModel = MasterObjectTypeModel.Get(masterTypeId);
					moveModel.Width = typeModel.SizeX;
					moveModel.Height = typeModel.SizeY;
					moveModel.To = moveModel.From = new GridPosition(animalModel.X, animalModel.Y);
					moveModel.Save(false);
				}
			}
		}
		#endregion
		#region ローカル関数
		// 友達の動物かどうか
		bool IsFriendAnimal(long mInstanceId)
		{
			// Compares the id against the single friend animal returned by FriendAnimalModule.
			UserFriendAnimalModel friendAnimal = new FriendAnimalModule().GetFriendAnimalModel();			

			return(mInstanceId == friendAnimal.Id)?true:false;
		}
		#endregion
	}
}
