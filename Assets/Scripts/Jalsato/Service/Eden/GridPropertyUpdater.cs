/*
 * Keeps the GridProperties singleton's occupancy grid in step with model changes. Notify reads the
 * changed model type from a ModelNotifier and routes it to one of three handlers. An island change
 * resizes or clears the grid. A disabled-tile change adds or removes one cell. A plant,
 * decoration, animal or breeding change removes or moves that object's footprint. Each handler
 * reads its key from PrimaryValues, reloads the model and treats a null result as a deletion;
 * notifications for any other type are ignored.
 */
namespace Jalsato.Service.Eden
{
	using Jalsato.Ville;
	using UnityEngine;
	using static MapElement;

	/// <summary>
	/// データベース更新を行うクラス
	/// </summary>
	public class GridPropertyUpdater : Jalsato.Ville.DatabaseUpdater
	{

		/// <summary>
		/// 通知受信
		/// </summary>
		/// <param name="pObj">通知元から送られてくるデータ</param>
		public override void Notify(object pObj)
		{
			// The cast assumes the notifier always passes a ModelNotifier; any other object throws
			// InvalidCastException here.
			Jalsato.Ville.ModelNotifier mn = (Jalsato.Ville.ModelNotifier)pObj;
				System.Type type = mn.ModelType;

				if (type == typeof(UserIslandModel)) {
						this.updateSize (mn);
				} else if (type == typeof(IslandDisableObjectModel)) {
						this.updateDisableObject (mn);
				} else if (type == typeof(UserPlantModel)||type == typeof(UserDecorationModel)||type == typeof(UserAnimalModel)||type == typeof(UserBreedingModel)) {
						this.updateModel (mn);
				}
		}

	/// <summary>
	/// The island key is unboxed as an int from PrimaryValues[0]. A missing user island empties the
	/// whole grid; otherwise the grid takes the island master's SizeX by SizeY.
	/// </summary>
	private void updateSize(Jalsato.Ville.ModelNotifier pMN) {
				int islandId = (int)pMN.PrimaryValues [0];
				UserIslandModel islandModel = UserIslandModel.Get (islandId, false);
				if (islandModel == null) {
						GridProperties.GetInstance ().Clear ();
				} else {
						// Only the island's IslandMasterId is used here, because the grid
						// dimensions come from the master record, not the user record.
						MasterIslandModel master = MasterIslandModel.Get (islandModel.IslandMasterId);
						GridProperties.GetInstance ().UpdateSize (master.SizeX, master.SizeY);
				}
		}

		/// <summary>
		/// The key is (island master id, x, y) as three boxed ints. A disabled tile always covers
		/// exactly one cell at (mapX, mapY) and carries instance id 0L, so removal goes by
		/// coordinates rather than by Property.
		/// </summary>
		private void updateDisableObject(Jalsato.Ville.ModelNotifier pMN) {
				int islandMasterId = (int)pMN.PrimaryValues [0];
				int mapX = (int)pMN.PrimaryValues [1];
				int mapY = (int)pMN.PrimaryValues [2];
				IslandDisableObjectModel islandModel = IslandDisableObjectModel.Get(islandMasterId, mapX, mapY);
				if (islandModel == null) {
					GridProperties.GetInstance().Remove(mapX, mapY);
				} else {
					GridProperties.Property property = new GridProperties.Property(MasterObjectTypeModel.ObjectType.DISABLE, 0L);
					GridProperties.GetInstance().Add(property, mapX, mapY, 1, 1);
				}
		}

		/// <summary>
		/// Each branch builds a Property from the object type and instance id, which Remove and
		/// Move use as the identity. For an existing object it then resolves the footprint through
		/// the object's master record and its MasterObjectTypeModel.
		/// </summary>
		private void updateModel(Jalsato.Ville.ModelNotifier pMN) {
				// Unlike the island and disabled-tile handlers, this key is unboxed as a long, so
				// PrimaryValues[0] must hold a boxed long or the cast throws.
				long instanceId = (long)pMN.PrimaryValues [0];
				System.Type type = pMN.ModelType;
				if (type == typeof(UserPlantModel)) {
						UserPlantModel model = UserPlantModel.Get (instanceId, false);
						GridProperties.Property property = new GridProperties.Property (MasterObjectTypeModel.ObjectType.PLANT, instanceId);
						if (model == null) {
								GridProperties.GetInstance ().Remove (property);
						} else {
								MasterPlantModel plantModel = MasterPlantModel.Get (model.PlantMasterId);
								// Plants have no Direction handling, so their footprint is always
								// the type's SizeX by SizeY.
								MasterObjectTypeModel typeModel = MasterObjectTypeModel.Get (plantModel.TypeMasterId);
								int plantSizeX = typeModel.SizeX;
								int plantSizeY = typeModel.SizeY;
								int x = model.X;
								int y = model.Y;
								int sizeX = plantSizeX;
								int sizeY = plantSizeY;
								// グリッド通知
								GridProperties.GetInstance ().Move (property, x, y, sizeX, sizeY);
						}
				} else if (type == typeof(UserDecorationModel)) {
						UserDecorationModel model = UserDecorationModel.Get (instanceId, false);
						GridProperties.Property property = new GridProperties.Property (MasterObjectTypeModel.ObjectType.DECORATION, instanceId);
						if (model == null) {
								GridProperties.GetInstance ().Remove (property);
						} else {
								MasterDecorationModel decorationModel = MasterDecorationModel.Get (model.DecorationMasterId);
								MasterObjectTypeModel typeModel = MasterObjectTypeModel.Get (decorationModel.TypeMasterId);
								// When the direction is FLIPPED, width and height are swapped: a
								// type of 2 by 3 occupies 3 by 2 cells. The same swap is applied
								// to animals below.
								DirectionType direction = (DirectionType)model.Direction;
								int decorationSizeX = typeModel.SizeX;
								int decorationSizeY = typeModel.SizeY;
								if (direction == DirectionType.FLIPPED) {
										decorationSizeX = typeModel.SizeY;
										decorationSizeY = typeModel.SizeX;
								}
								int x = model.X;
								int y = model.Y;
								int sizeX = decorationSizeX;
								int sizeY = decorationSizeY;
								// グリッド通知
								GridProperties.GetInstance ().Move (property, x, y, sizeX, sizeY);
						}
				} else if (type == typeof(UserAnimalModel)) {
						UserAnimalModel model = UserAnimalModel.Get (instanceId, false);
						GridProperties.Property property = new GridProperties.Property (MasterObjectTypeModel.ObjectType.ANIMAL, instanceId);
						if (model == null) {
								GridProperties.GetInstance ().Remove (property);
						} else {
								MasterAnimalModel animalModel = MasterAnimalModel.Get (model.AnimalMasterId);
								MasterObjectTypeModel typeModel = MasterObjectTypeModel.Get (animalModel.TypeMasterId);
								DirectionType direction = (DirectionType)model.Direction;
								int animalSizeX = typeModel.SizeX;
								int animalSizeY = typeModel.SizeY;
								if (direction == DirectionType.FLIPPED) {
										animalSizeX = typeModel.SizeY;
										animalSizeY = typeModel.SizeX;
								}
								int x = model.X;
								int y = model.Y;
								int sizeX = animalSizeX;
								int sizeY = animalSizeY;
								// グリッド通知
								GridProperties.GetInstance ().Move (property, x, y, sizeX, sizeY);
						}
				} else if (type == typeof(UserBreedingModel)) {
					UserBreedingModel model = UserBreedingModel.Get(instanceId, false);
					GridProperties.Property property = new GridProperties.Property(MasterObjectTypeModel.ObjectType.BREEDING, instanceId);
					if (model == null) {
						GridProperties.GetInstance().Remove(property);
					} else {
						// A breeding site's footprint comes from a fixed type master id rather
						// than from a per-object master record.
						MasterObjectTypeModel typeModel = MasterObjectTypeModel.Get(51);
						int x = model.X;
						int y = model.Y;
						int sizeX = typeModel.SizeX;
						int sizeY = typeModel.SizeY;
						// グリッド通知
						GridProperties.GetInstance().Move(property, x, y, sizeX, sizeY);
					}
			}
		}
	}
}
