/*
 * Keeps one "active map element" record (PresentationActiveMapElementModel) for what the player
 * has selected on the island grid: an object or a vacant cell, with its anchor cell, footprint
 * size, direction and cursor color. Raycast hits are sorted by detectObject from the hit
 * GameObject's name and passed through the SetBy methods into set. set switches the Active flag
 * from the old object's presentation model to the new one and fills position and size from
 * getObjectInfo. Rotate, MoveToGridPosition and UpdateCursor edit that record while the player
 * repositions the object. SendMove then posts the position to the server, and on failure
 * RevertMove puts the object back; Clear deactivates the object and empties the table.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Jalsato.Service.Eden
{
	public class ActiveMapElementModule
	{
		/// <summary>
		/// Instance id stored when a vacant cell is selected by SetByGridPosition, since a vacant
		/// cell has no object id.
		/// </summary>
		public static readonly int UNKNOWN_ACTIVE_ID = -1;
		/// <summary>
		/// Fraction of screen width used as the touch radius in CheckIfRaycastHit; on a
		/// 1080-pixel-wide screen it allows about 75.6 pixels around each footprint cell centre.
		/// </summary>
		public static readonly float CURSOR_MARGINE = 0.07f;

		public ActiveMapElementModule ()
		{
		}

		/// <summary>
		/// Returns without calling completed when nothing is selected. It also sends no request for
		/// types other than decoration, animal and breeding, and in that case completed is never
		/// called.
		/// </summary>
		public void SendMove (Action completed = null)
		{
			var active = PresentationActiveMapElementModel.Get ();
			if (active == null) {
				return;
			}

			// Branches on the type of the active record read before the request was sent.
			// completed runs after both success and failure, and after a failure it runs only once
			// the revert and the popup have happened.
			Action<Response> callback = (res) => {
				if (res.IsStatusOK) {
					switch ((MasterObjectTypeModel.ObjectType)active.Type) {
					case MasterObjectTypeModel.ObjectType.ANIMAL:
						new AnimalModule ().UpdateModel (res.Data);
						break;
					case MasterObjectTypeModel.ObjectType.DECORATION:
						new DecorationModule ().UpdateModel (res.Data);
						break;
					case MasterObjectTypeModel.ObjectType.BREEDING:
						var breedingModule = new AnimalBreedingModule ();
						breedingModule.UpdateUserModel (res.Data);
						// The instance id comes from the record captured at send time, not from
						// the response.
						breedingModule.CheckAndAddAnimalIconAction (active.InstanceId);
						break;
					}
				} else {
					// Resets the object and cursor to the stored position, because the server
					// rejected the new one.
					RevertMove ();
					ViewEngine.GetInstance ().ShowPopup (LwfPopupWindow.WindowType.S, LwfPopupWindow.BackgroundType.NORMAL, LwfPopupWindow.Label.SHOW, MasterTextModel.GetErrorMessage (res.ErrorCode), string.Empty, string.Empty, string.Empty, 0, 0, 0, 0, 0, 0, -1, -1, null, null, null, null, null, null, null, false, false, null, null, null);
				}

				if (completed != null) {
					completed ();
				}
			};

			switch ((MasterObjectTypeModel.ObjectType)active.Type) {
			case MasterObjectTypeModel.ObjectType.DECORATION:
				new CommunicationModule ().DecorationMove (EdenUserModel.Get ().ActiveIslandId, active.InstanceId, active.GridX, active.GridY, active.Direction, callback);
				break;
			case MasterObjectTypeModel.ObjectType.ANIMAL:
				// Uses the direction of the presentation animal when one exists and falls back to
				// the record's direction otherwise. Rotate only copies its direction to
				// decorations and the floating object.
				int animalDirection = active.Direction;
				var animal = PresentationAnimalModel.Get (active.InstanceId);
				if (animal != null) {
					animalDirection = animal.Direction;
				}
				new CommunicationModule ().AnimalMove (EdenUserModel.Get ().ActiveIslandId, active.InstanceId, active.GridX, active.GridY, animalDirection, callback);
				break;
			case MasterObjectTypeModel.ObjectType.BREEDING:
				// Breeding moves carry position only; no direction is sent.
				new CommunicationModule ().AnimalBreedingMove (EdenUserModel.Get ().ActiveIslandId, active.InstanceId, active.GridX, active.GridY, callback);
				break;
			}
		}

		/// <summary>
		/// Reads the current selection and reverts it; it does nothing when there is no selection.
		/// </summary>
		public void RevertMove ()
		{
			var active = PresentationActiveMapElementModel.Get ();
			if (active == null) {
				return;
			}

			RevertMove ((MasterObjectTypeModel.ObjectType)active.Type, active.InstanceId);
		}

		/// <summary>
		/// Puts the object back at its last stored place. Decorations and breedings re-save the
		/// fetched user model. Animals get their presentation position reset to
		/// AnimalMoveModel.From and stop dragging. With revertCursor false the active record is
		/// left as it is. A missing model clears the selection, and other types are ignored.
		/// </summary>
		public void RevertMove (MasterObjectTypeModel.ObjectType type, long instanceId, bool revertCursor = true)
		{
			switch (type) {
			case MasterObjectTypeModel.ObjectType.DECORATION:
				var decoration = UserDecorationModel.Get (instanceId);
				if (decoration != null) {
					decoration.Save ();
					if (revertCursor) {
						set (type, instanceId, decoration.GridPosition, MapCursor.Color.WHITE);
					}
				} else {
					Clear ();
				}
				break;
			case MasterObjectTypeModel.ObjectType.ANIMAL:
				var animalMove = AnimalMoveModel.Get (instanceId);
				var presentationAnimal = PresentationAnimalModel.Get (instanceId);
				if (animalMove != null && presentationAnimal != null) {
					presentationAnimal.Position = animalMove.From.ToPosition ();
					presentationAnimal.IsDragging = false;
					presentationAnimal.Save ();
					if (revertCursor) {
						set (type, instanceId, animalMove.From, MapCursor.Color.WHITE);
					}
				} else {
					Clear ();
				}
				break;
			case MasterObjectTypeModel.ObjectType.BREEDING:
				var breeding = UserBreedingModel.Get (instanceId);
				if (breeding != null) {
					breeding.Save ();
					if (revertCursor) {
						set (type, instanceId, breeding.GridPosition, MapCursor.Color.WHITE);
					}
				} else {
					Clear ();
				}
				break;
			}
		}

		/// <summary>
		/// Flips the direction between 0 and 1, and any value other than 0 becomes 0. It copies the
		/// new direction to the decoration presentation (only when Id &gt; 0) and to the floating
		/// object (only when it has an instance id). It then runs UpdateCursor so the color matches
		/// the rotated footprint.
		/// </summary>
		public void Rotate ()
		{
			var active = PresentationActiveMapElementModel.Get ();
			if (active == null) {
				return;
			}

			active.Direction = active.Direction == 0 ? 1 : 0;
			active.Save (false);

			var presentationDecoration = PresentationDecorationModel.Get (active.InstanceId);
			if (presentationDecoration != null && presentationDecoration.Id > 0) {
				presentationDecoration.Direction = active.Direction;
				presentationDecoration.Save ();
			}

			var floatingObject = FloatingObjectModel.Get ();
			if (floatingObject != null && floatingObject.InstanceId != 0) {
				floatingObject.Direction = active.Direction;
				floatingObject.Save ();
			}

			UpdateCursor ();
		}

		/// <summary>
		/// Asks IslandModule whether the footprint fits at the anchor with the current direction,
		/// passing the active instance id. Placeable turns the cursor blue and enables the confirm
		/// control; otherwise it turns red and confirm is disabled.
		/// </summary>
		public void UpdateCursor ()
		{
			var active = PresentationActiveMapElementModel.Get ();
			if (active == null) {
				return;
			}

			var confirmModule = new PresentationMapConfirmNormalModule ();
			var islandModule = new IslandModule ();
			long instanceId = active.InstanceId;
			if (islandModule.IsPlaceable (active.GridPosition, active.SizeX, active.SizeY, (MapElement.DirectionType)active.Direction, 0, instanceId, 0, 0)) {
				active.Color = (int)MapCursor.Color.BLUE;
				confirmModule.SetEnable (true);
			} else {
				active.Color = (int)MapCursor.Color.RED;
				confirmModule.SetEnable (false);
			}

			active.Save ();
		}

		/// <summary>
		/// Does nothing when the table does not exist. setActive must run before Truncate, because
		/// it needs the type and id from the record that Truncate removes.
		/// </summary>
		public void Clear ()
		{
			bool exists = PresentationActiveMapElementModel.TableExists;
			if (exists) {
				var active = PresentationActiveMapElementModel.Get ();
				setActive ((MasterObjectTypeModel.ObjectType)active.Type, active.InstanceId, false);
				PresentationActiveMapElementModel.Truncate (false);
				Interaction.Instance.ActiveObjectUpdated = true;
			}
		}

		/// <summary>
		/// Each SetBy method looks up the stored model for the id. When none is found it returns
		/// and leaves the current selection unchanged; otherwise it selects that object with a
		/// white cursor.
		/// </summary>
		public void SetByPlantInstanceId (long instanceId)
		{
			UserPlantModel plant = UserPlantModel.Get (instanceId);
			if (plant == null) {
				return;
			}
			set (MasterObjectTypeModel.ObjectType.PLANT, instanceId, plant.GridPosition, MapCursor.Color.WHITE);
		}

		public void SetByGemNeighborInstanceId (long instanceId)
		{
			GemNeighborModel gemNeighbor = GemNeighborModel.Get (instanceId);
			if (gemNeighbor == null) {
				return;
			}
			set (MasterObjectTypeModel.ObjectType.NEIGHBOR_GEM, instanceId, gemNeighbor.GridPosition, MapCursor.Color.WHITE);
		}

		public void SetByRandomNeighborInstanceId (long instanceId)
		{
			RandomBoxNeighborModel randomBoxNeighbor = RandomBoxNeighborModel.Get (instanceId);
			if (randomBoxNeighbor == null) {
				return;
			}
			set (MasterObjectTypeModel.ObjectType.NEIGHBOR_RANDOMBOX, instanceId, randomBoxNeighbor.GridPosition, MapCursor.Color.WHITE);
		}

		public void SetByDecorationInstanceId (long instanceId)
		{
			UserDecorationModel decoration = UserDecorationModel.Get (instanceId);
			if (decoration == null) {
				return;
			}
			set (MasterObjectTypeModel.ObjectType.DECORATION, instanceId, decoration.GridPosition, MapCursor.Color.WHITE);
		}

		/// <summary>
		/// Friend animals are read from UserFriendAnimalModel and own animals from UserAnimalModel;
		/// both are selected as ANIMAL.
		/// </summary>
		public void SetByAnimalInstanceId (long instanceId)
		{
			if (new FriendAnimalModule ().IsFriendAnimal (instanceId)) {
				UserFriendAnimalModel friendAnimal = UserFriendAnimalModel.Get (instanceId);
				if (friendAnimal == null) {
					return;
				}
				set (MasterObjectTypeModel.ObjectType.ANIMAL, instanceId, friendAnimal.GridPosition, MapCursor.Color.WHITE);
			} else {
				UserAnimalModel animal = UserAnimalModel.Get (instanceId);
				if (animal == null) {
					return;
				}
				set (MasterObjectTypeModel.ObjectType.ANIMAL, instanceId, animal.GridPosition, MapCursor.Color.WHITE);
			}
		}

		public void SetByBreedingInstanceId (long instanceId)
		{
			UserBreedingModel breeding = UserBreedingModel.Get (instanceId);
			if (breeding == null) {
				return;
			}
			set (MasterObjectTypeModel.ObjectType.BREEDING, instanceId, breeding.GridPosition, MapCursor.Color.WHITE);
		}

		/// <summary>
		/// Works from the object the grid reports at the cell, not from a raycast.
		/// </summary>
		public void SetByGridPosition (GridPosition gridPos)
		{
			GridProperties.Property property;
			if (!GridProperties.GetInstance ().TryGetIntersectingObject (out property, gridPos.x, gridPos.y)) {
				return;
			}

			MasterObjectTypeModel.ObjectType type = property.objectType;
			long instanceId = property.instanceId;

			// A vacant cell or an animal cell acts as a toggle. With a selection present it clears
			// it. With none, it selects the cell as VACANT with UNKNOWN_ACTIVE_ID, so an animal is
			// never selected through this path. DISABLE cells always clear, and any other type is
			// selected with its own instance id.
			if (type == MasterObjectTypeModel.ObjectType.VACANT || type == MasterObjectTypeModel.ObjectType.ANIMAL) {
				if (PresentationActiveMapElementModel.TableExists) {
					Clear ();
					return;
				}

				type = MasterObjectTypeModel.ObjectType.VACANT;
				instanceId = UNKNOWN_ACTIVE_ID;
			} else if (type == MasterObjectTypeModel.ObjectType.DISABLE) {
				Clear ();
				return;
			}

			set (type, instanceId, gridPos, MapCursor.Color.WHITE);
		}

		/// <summary>
		/// Moves only the anchor cell. It does not recompute Color or the confirm state;
		/// UpdateCursor does that.
		/// </summary>
		public void MoveToGridPosition (GridPosition gridPos)
		{
			var active = PresentationActiveMapElementModel.Get ();
			if (active == null) {
				return;
			}

			active.GridX = gridPos.x;
			active.GridY = gridPos.y;
			active.Save ();
		}

		/// <summary>
		/// Unlike the other SetBy methods, the cursor color comes from the caller.
		/// </summary>
		public void SetByFloatingObject (FloatingObjectModel floatingObject, MapCursor.Color color)
		{
			set ((MasterObjectTypeModel.ObjectType)floatingObject.ObjectType, floatingObject.InstanceId, floatingObject.GridPosition, color);
		}

		/// <summary>
		/// Returns false when the hit is off the grid or falls on the active element's anchor cell,
		/// so that tapping the selected object does not reselect it. Otherwise it returns
		/// detectObject's result, which can be true for a type this garden mode ignores, leaving
		/// the selection unchanged.
		/// </summary>
		public bool SetByRaycastHit (RaycastHit hitInfo)
		{
			GridPosition gridPos;
			if (!GridPosition.GridPositionFromHitPoint (hitInfo.point, out gridPos)) {
				return false;
			}

			// under touch of active object
			var active = PresentationActiveMapElementModel.Get ();
			if (active != null && active.GridX == gridPos.x && active.GridY == gridPos.y) {
				return false;
			}

			bool ret;
			// In the player's own garden, plants, decorations, animals, breedings and vacant cells
			// are selectable; in a neighbor garden only gems and random boxes are.
			if (!Game.Current.IsNeighborGarden) {
				MasterObjectTypeModel.ObjectType type;
				long instanceId;
				GridPosition gridPositionForVacant;
				ret = detectObject (hitInfo, out type, out instanceId, out gridPositionForVacant);
				if (ret) {
					switch (type) {
					case MasterObjectTypeModel.ObjectType.PLANT:
						SetByPlantInstanceId (instanceId);
						break;
					case MasterObjectTypeModel.ObjectType.DECORATION:
						SetByDecorationInstanceId (instanceId);
						break;
					case MasterObjectTypeModel.ObjectType.ANIMAL:
						SetByAnimalInstanceId (instanceId);
						break;
					case MasterObjectTypeModel.ObjectType.BREEDING:
						SetByBreedingInstanceId (instanceId);
						break;
					case MasterObjectTypeModel.ObjectType.VACANT:
						SetByGridPosition (gridPositionForVacant);
						break;
					}
				}
			} else {
				MasterObjectTypeModel.ObjectType type;
				long instanceId;
				GridPosition gridPositionForVacant;
				ret = detectObject (hitInfo, out type, out instanceId, out gridPositionForVacant);
				if(ret) {
					switch (type) {
					case MasterObjectTypeModel.ObjectType.NEIGHBOR_GEM:
						SetByGemNeighborInstanceId (instanceId);
						break;
					case MasterObjectTypeModel.ObjectType.NEIGHBOR_RANDOMBOX:
						SetByRandomNeighborInstanceId (instanceId);
						break;
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Decides whether a touch belongs to the current selection, trying three tests in order.
		/// The first is the grid footprint; the second, when Arrow is set, is a screen-space
		/// distance test around each footprint cell; the last is name-based detection compared
		/// against the record.
		/// </summary>
		public bool CheckIfRaycastHit (RaycastHit hitInfo)
		{
			PresentationActiveMapElementModel active = PresentationActiveMapElementModel.Get ();
			if (active == null) {
				return false;
			}

			// under touch of active object
			GridPosition gridPos;
			if (GridPosition.GridPositionFromHitPoint (hitInfo.point, out gridPos)) {
				if (active.CheckIfGridPositionInside (gridPos)) {
					return true;
				}
			}

			// extends touch
			if (active.Arrow) {
				Vector3 hitPoint = Camera.main.WorldToScreenPoint (hitInfo.point);
				// Zeroing z makes the distance a 2D pixel distance on screen, ignoring depth.
				hitPoint.z = 0;
				int sizeX = active.SizeX;
				int sizeY = active.SizeY;
				// For the east-west direction the footprint's width and depth are swapped to match
				// the rotated object.
				if (active.Direction == (int)MapElement.DirectionType.EAST_WEST) {
					int swap = sizeX;
					sizeX = sizeY;
					sizeY = swap;
				}
				// The footprint extends toward lower x and y from the anchor. With the anchor at
				// (10,10) and size 2x3 it covers x 9..10 and y 8..10.
				for (int x = 0; x < sizeX; ++x) {
					for (int y = 0; y < sizeY; ++y) {
						GridPosition tmpGridPos = new GridPosition (active.GridPosition.x - x, active.GridPosition.y - y);
						var gridWorldPos = tmpGridPos.ToCenterPosition ();
						var gridScreenPos = Camera.main.WorldToScreenPoint (gridWorldPos);
						gridScreenPos.z = 0;
                        var distance = Vector3.Distance(gridScreenPos, hitPoint); 
						if (distance < CURSOR_MARGINE * Screen.width) 
						{
							return true;
						}
					}
				}
			}

			MasterObjectTypeModel.ObjectType type;
			long instanceId;
			// gridPos is reused as the out argument; detectObject sets a real cell only for VACANT
			// and leaves it at (0,0) otherwise.
			if (detectObject (hitInfo, out type, out instanceId, out gridPos)) {
				switch (type) {
				case MasterObjectTypeModel.ObjectType.VACANT:
					// A vacant selection matches only when the touched cell is its anchor cell.
					return (active.GridPosition.x == gridPos.x && active.GridPosition.y == gridPos.y);
				case MasterObjectTypeModel.ObjectType.ANIMAL:
				case MasterObjectTypeModel.ObjectType.PLANT:
				case MasterObjectTypeModel.ObjectType.DECORATION:
				case MasterObjectTypeModel.ObjectType.BREEDING:
					// An object matches only when both its type and its instance id equal the
					// selection's.
					return (active.Type == (int)type && active.InstanceId == instanceId);
				}
			}

			return false;
		}

		/// <summary>
		/// Sorts the hit by substrings of the GameObject name, and the order of the checks matters:
		/// Plant, then Decoration, then Animal. Next it asks AnimalMoveModule whether an animal
		/// sits at the hit point, returning true at once with that id. Then come Gem,
		/// RandomBoxNeighbor and Breeding, and anything else is VACANT with the cell under the hit
		/// point.
		/// </summary>
		bool detectObject (RaycastHit hitInfo, out MasterObjectTypeModel.ObjectType type, out long instanceId, out GridPosition gridPositionForVacant)
		{
			instanceId = 0;
			// Out parameters must be assigned on every path; type is set inside each branch below.
			gridPositionForVacant.x = gridPositionForVacant.y = 0;
			string name = hitInfo.transform.gameObject.name;

			if (name.Contains ("Plant")) {
				type = MasterObjectTypeModel.ObjectType.PLANT;
			} else if (name.Contains ("Decoration")) {
				type = MasterObjectTypeModel.ObjectType.DECORATION;
			} else if (name.Contains ("Animal")) {
				type = MasterObjectTypeModel.ObjectType.ANIMAL;
			} else {
				if (new AnimalMoveModule ().Exists (hitInfo.point, out instanceId)) {
					type = MasterObjectTypeModel.ObjectType.ANIMAL;
					return true;
				}
				if (name.Contains ("Gem")) {
					type = MasterObjectTypeModel.ObjectType.NEIGHBOR_GEM;
				} else if (name.Contains ("RandomBoxNeighbor")) {
					type = MasterObjectTypeModel.ObjectType.NEIGHBOR_RANDOMBOX;
				} else if (name.Contains("Breeding")) {
					type = MasterObjectTypeModel.ObjectType.BREEDING;
				} else {
					type = MasterObjectTypeModel.ObjectType.VACANT;
					return GridPosition.GridPositionFromHitPoint (hitInfo.point, out gridPositionForVacant);
				}
			}
			// The id is the last underscore-separated part of the name: 2 parts are expected in a
			// neighbor garden and 3 in the player's own. A name like "Decoration_5_1234" yields
			// 1234. Any other part count or a non-numeric id returns false.
			string[] split = name.Split ('_');
			if (Game.Current.IsNeighborGarden) {
				return ((split.Length == 2) && long.TryParse (split [1], out instanceId));
			} else {
				return ((split.Length == 3) && long.TryParse (split [2], out instanceId));
			}
		}

		public void SetForTutorial (MasterObjectTypeModel.ObjectType newType, long newInstanceId, GridPosition gridPos)
		{
			set (newType, newInstanceId, gridPos, MapCursor.Color.WHITE);
		}

		/// <summary>
		/// exists is read before Get(true) and decides whether there is a previous selection to
		/// deactivate. Reselecting the same type and id skips the deactivation, so the object stays
		/// active.
		/// </summary>
		void set (MasterObjectTypeModel.ObjectType newType, long newInstanceId, GridPosition gridPos, MapCursor.Color color)
		{
			bool exists = PresentationActiveMapElementModel.TableExists;
			var active = PresentationActiveMapElementModel.Get (true);

			if (exists) {
				long instanceId = active.InstanceId;
				MasterObjectTypeModel.ObjectType type = (MasterObjectTypeModel.ObjectType)active.Type;
				if (type != newType || instanceId != newInstanceId) {
					setActive (type, instanceId, false);
				}
			}

			setActive (newType, newInstanceId);
				
			Hashtable info = getObjectInfo (newType, newInstanceId);
			active.Type = (int)newType;
			active.InstanceId = newInstanceId;
			// The stored object position wins over the tapped cell. Selecting a decoration stored
			// at (4,7) by tapping its cell (5,8) gives GridX 4 and GridY 7.
			active.GridX = info ["GridX"] != null ? (int)info ["GridX"] : gridPos.x;
			active.GridY = info ["GridY"] != null ? (int)info ["GridY"] : gridPos.y;
			active.Color = (int)color;
			active.IsDragging = false;
			active.Arrow = false;
			// When the info has no size or direction, the record keeps the values from the
			// previous selection.
			if (info ["SizeX"] != null) {
				active.SizeX = (int)info ["SizeX"];
			}
			if (info ["SizeY"] != null) {
				active.SizeY = (int)info ["SizeY"];
			}
			if (info ["Direction"] != null) {
				active.Direction = (int)info ["Direction"];
			}
			active.Save ();
		}

		/// <summary>
		/// Skips only when a vacant cell with a non-zero id is already selected. Otherwise it
		/// raycasts through the centre of the screen, and if nothing is hit or detected it falls
		/// back to the island centre: an island of 20x15 gives cell (10,7).
		/// </summary>
		public void MoveToCenterIfNotVacant ()
		{
			var active = PresentationActiveMapElementModel.Get (true);
			if (active == null || active.InstanceId == 0 || active.Type != (int)MasterObjectTypeModel.ObjectType.VACANT) {

				RaycastHit hitInfo = new RaycastHit ();
				Camera mainCamera = Camera.main;
				Ray ray = mainCamera.ScreenPointToRay (new Vector2 (mainCamera.pixelWidth / 2f, mainCamera.pixelHeight / 2f));
				MasterObjectTypeModel.ObjectType type = MasterObjectTypeModel.ObjectType.VACANT;
				long instanceId = 0;
				GridPosition gridPositionForVacant;
				if (!Physics.Raycast (ray, out hitInfo) || !detectObject (hitInfo, out type, out instanceId, out gridPositionForVacant)) {
					var island = MasterIslandModel.Get (EdenUserModel.Get ().ActiveIslandId);
					gridPositionForVacant = new GridPosition (island.SizeX / 2, island.SizeY / 2);
				}

				set (type, instanceId, gridPositionForVacant, MapCursor.Color.WHITE);
			}
		}

		/// <summary>
		/// Sets the Active flag only on presentation models that exist and have Id &gt; 0; vacant
		/// and neighbor types have no model to change.
		/// </summary>
		void setActive (MasterObjectTypeModel.ObjectType type, long instanceId, bool isActive = true)
		{
			switch (type) {
			case MasterObjectTypeModel.ObjectType.PLANT:
				var presentationPlant = PresentationPlantModel.Get (instanceId);
				if (presentationPlant != null && presentationPlant.Id > 0) {
					presentationPlant.Active = isActive;
					presentationPlant.Save ();
				}
				break;
			case MasterObjectTypeModel.ObjectType.DECORATION:
				var presentationDecoration = PresentationDecorationModel.Get (instanceId);
				if (presentationDecoration != null && presentationDecoration.Id > 0) {
					presentationDecoration.Active = isActive;
					presentationDecoration.Save ();
				}
				break;
			case MasterObjectTypeModel.ObjectType.ANIMAL:
				var presentationAnimal = PresentationAnimalModel.Get (instanceId);
				if (presentationAnimal != null && presentationAnimal.Id > 0) {
					presentationAnimal.Active = isActive;
					presentationAnimal.Save ();
				}
				break;
			case MasterObjectTypeModel.ObjectType.BREEDING:
				var presentationBreeding = PresentationBreedingModel.Get (instanceId);
				if (presentationBreeding != null && presentationBreeding.Id > 0) {
					presentationBreeding.Active = isActive;
					presentationBreeding.Save ();
				}
				break;
			}
		}

		/// <summary>
		/// Fills SizeX, SizeY, Direction, GridX and GridY. For the four object types it prefers the
		/// stored user model and falls back to the floating object being placed. Sizes come from
		/// MasterObjectTypeModel for the resolved type id, and breedings use the fixed id 51. When
		/// neither source exists, typeId stays -1 and the table is empty, so set keeps the tapped
		/// cell and the previous size.
		/// </summary>
		Hashtable getObjectInfo (MasterObjectTypeModel.ObjectType type, long instanceId)
		{
			Hashtable ret = new Hashtable ();
			int typeId = -1;
			int direction = 0;
			int gridX = 0;
			int gridY = 0;
			switch (type) {
			case MasterObjectTypeModel.ObjectType.PLANT:
				UserPlantModel plant = UserPlantModel.Get (instanceId);
				// Plants never supply a direction, so it stays 0.
				if (plant != null && plant.Id != 0L) {
					var master = MasterPlantModel.Get (plant.PlantMasterId);
					typeId = master.TypeMasterId;
					gridX = plant.X;
					gridY = plant.Y;
				} else {
					var floatingObject = FloatingObjectModel.Get ();
					if (floatingObject != null && floatingObject.InstanceId != 0L) {
						var master = MasterPlantModel.Get (floatingObject.MasterId);
						typeId = master.TypeMasterId;
						gridX = floatingObject.GridPosition.x;
						gridY = floatingObject.GridPosition.y;
					}
				}
				break;
			case MasterObjectTypeModel.ObjectType.DECORATION:
				UserDecorationModel decoration = UserDecorationModel.Get (instanceId);
				if (decoration != null && decoration.Id != 0L) {
					var master = MasterDecorationModel.Get (decoration.DecorationMasterId);
					typeId = master.TypeMasterId;
					direction = decoration.Direction;
					gridX = decoration.X;
					gridY = decoration.Y;
				} else {
					var floatingObject = FloatingObjectModel.Get ();
					if (floatingObject != null && floatingObject.InstanceId != 0L) {
						var master = MasterDecorationModel.Get (floatingObject.MasterId);
						typeId = master.TypeMasterId;
						gridX = floatingObject.GridPosition.x;
						gridY = floatingObject.GridPosition.y;
					}
				}
				break;
			case MasterObjectTypeModel.ObjectType.ANIMAL:
				UserAnimalModel animal = UserAnimalModel.Get (instanceId);
				AnimalMoveModel animalMove = AnimalMoveModel.Get (instanceId);
				// The animal branch also needs an AnimalMoveModel; without one it uses the
				// floating-object fallback.
				if (animal != null && animal.Id != 0L && animalMove != null) {
					var master = MasterAnimalModel.Get (animal.AnimalMasterId);
					typeId = master.TypeMasterId;
					direction = animal.Direction;
					gridX = animalMove.From.x;
					gridY = animalMove.From.y;
					// Selecting an animal drops any pending move target by setting To back to
					// From.
					animalMove.To = animalMove.From;
					animalMove.Save (false);
				} else {
					var floatingObject = FloatingObjectModel.Get ();
					if (floatingObject != null && floatingObject.InstanceId != 0L) {
						var master = MasterAnimalModel.Get (floatingObject.MasterId);
						typeId = master.TypeMasterId;
						gridX = floatingObject.GridPosition.x;
						gridY = floatingObject.GridPosition.y;
					}
				}
				break;
			case MasterObjectTypeModel.ObjectType.BREEDING:
				UserBreedingModel breeding = UserBreedingModel.Get (instanceId);
				if (breeding != null && breeding.Id != 0L) {
					typeId = 51;
					gridX = breeding.X;
					gridY = breeding.Y;
				} else {
					var floatingObject = FloatingObjectModel.Get ();
					if (floatingObject != null && floatingObject.InstanceId != 0L) {
						typeId = 51;
						gridX = floatingObject.GridPosition.x;
						gridY = floatingObject.GridPosition.y;
					}
				}
				break;
			// Vacant, neighbor and any other types get a 1x1 footprint with direction 0 and no
			// grid position, so set uses the tapped cell.
			default:
				ret ["SizeX"] = 1;
				ret ["SizeY"] = 1;
				ret ["Direction"] = direction;
				break;
			}

			if (typeId != -1) {
				var master = MasterObjectTypeModel.Get (typeId);
				ret ["SizeX"] = master.SizeX;
				ret ["SizeY"] = master.SizeY;
				ret ["Direction"] = direction;
				ret ["GridX"] = gridX;
				ret ["GridY"] = gridY;
			}

			return ret;
		}
	}
}
