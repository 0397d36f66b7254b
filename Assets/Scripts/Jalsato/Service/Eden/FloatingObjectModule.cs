/*
 * Manages the single object the player holds over the island map before placing it, stored in the
 * persisted FloatingObjectModel. Start fills that model with the object's type, size, position and
 * facing, and shows it with a red or green cursor. CanAddMore and MoveToNextCandidate look for a
 * placeable footprint directly beside the current one. The SendPut methods ask the server to place
 * the object, and Clear resets its instance id. Every public method reads that shared model, so
 * the other methods depend on Start having filled it.
 */
using System;
using System.Collections.Generic;


namespace Jalsato.Service.Eden
{

public class FloatingObjectModule
{
    /// <summary>
    /// These are the four neighbouring spots tried around the footprint, in the rotation order used
    /// by tryGetAddMoreDirection. MAX equals 4 and serves as both the loop bound and the modulus.
    /// </summary>
    private enum ADDMORE_DIRECTION : int {
        NORTH_EAST = 0,
        SOUTH_EAST = 1,
        SOUTH_WEST = 2,
        NORTH_WEST = 3,
        MAX
    }

    public FloatingObjectModule() { }
    /// <summary>
    /// Returns true when at least one of the four neighbouring footprints, checked starting at
    /// NORTH_EAST, is placeable. The found direction is discarded and nothing is saved.
    /// </summary>
    public bool CanAddMore()
    {
        FloatingObjectModel floatingObj = FloatingObjectModel.Get(true);
        ADDMORE_DIRECTION dir;
        return tryGetAddMoreDirection(
            out dir, floatingObj.GridPosition, floatingObj.SizeX, floatingObj.SizeY, (MapElement.DirectionType) floatingObj.Direction);
    }

    /// <summary>
    /// Shifts the floating object to a placeable neighbour, preferring the direction of its last
    /// move. newPrevPosition receives the position before the shift; passing it back as
    /// prevPosition on the next call keeps the same heading.
    /// </summary>
    public bool MoveToNextCandidate(GridPosition? prevPosition, out GridPosition nextPosition, out GridPosition newPrevPosition)
    {
        FloatingObjectModel floatingObj = FloatingObjectModel.Get(true);
        newPrevPosition = floatingObj.GridPosition;

        ADDMORE_DIRECTION dir;
        if (!tryGetAddMoreDirection(out dir,
                floatingObj.GridPosition, floatingObj.SizeX, floatingObj.SizeY, (MapElement.DirectionType) floatingObj.Direction, getDesiredDirection(floatingObj.GridPosition, prevPosition))) {
            // With no placeable neighbour, nextPosition is (0,0) and the floating object is
            // cleared, so callers must check the return value before using nextPosition.
            nextPosition = new GridPosition(0, 0);
            Clear();
            return false;
        }

        // A sound plays only after a spot is found; animals and other types move silently.
        switch ((MasterObjectTypeModel.ObjectType) floatingObj.ObjectType) {
        case MasterObjectTypeModel.ObjectType.DECORATION:
            SoundEngine.GetInstance().PlaySE("Code.PlacingDecoration");
            break;
        case MasterObjectTypeModel.ObjectType.PLANT:
            SoundEngine.GetInstance().PlaySE("Code.DroppingSeed");
            break;
        default:
            break;
        }

        nextPosition = getNextPosition(dir, floatingObj.GridPosition,
                floatingObj.SizeX, floatingObj.SizeY, (MapElement.DirectionType) floatingObj.Direction);
        // The new position is saved, so the next call and the SendPut methods start from it.
        floatingObj.GridPosition = nextPosition;
        floatingObj.Save(true);
        return true;
    }

    /// <summary>
    /// Tries directions from desiredDirection in the order NORTH_EAST, SOUTH_EAST, SOUTH_WEST,
    /// NORTH_WEST, wrapping around, and stops at the first placeable footprint. For example,
    /// starting at SOUTH_WEST it tries SOUTH_WEST, NORTH_WEST, NORTH_EAST, SOUTH_EAST. On false,
    /// after four steps, direction has wrapped back to desiredDirection.
    /// </summary>
    private bool tryGetAddMoreDirection(out ADDMORE_DIRECTION direction,
            GridPosition gridPos, int sizeX, int sizeY, MapElement.DirectionType objDirection, ADDMORE_DIRECTION desiredDirection = ADDMORE_DIRECTION.NORTH_EAST)
    {
        direction = desiredDirection;
        // Each candidate is checked with the same size and facing as the current object.
        IslandModule islandModule = new IslandModule();
            
        for (int i = (int) ADDMORE_DIRECTION.MAX; i > 0; --i) {
            
            GridPosition nextPos
                = getNextPosition(direction, gridPos, sizeX, sizeY, objDirection);
    
            if (islandModule.IsPlaceable(nextPos, sizeX, sizeY, objDirection)) {
                return true;
            }
                
            direction = (ADDMORE_DIRECTION) (((int) direction + 1) % (int) ADDMORE_DIRECTION.MAX);
        }
        return false;
    }

    /// <summary>
    /// Returns the grid position of a same-size footprint next to basePos, offset by one full width
    /// or height. An unknown direction returns basePos unchanged.
    /// </summary>
    private GridPosition getNextPosition(ADDMORE_DIRECTION direction, GridPosition basePos,
            int sizeX, int sizeY, MapElement.DirectionType flipState = MapElement.DirectionType.DEFAULT)
    {
        // A flipped object lies with its width and height swapped, so the offsets swap too. For
        // example, a 2×3 object at (5,5) moves NORTH_EAST to (5,2) and SOUTH_EAST to (7,5); when
        // flipped, the same moves give (5,3) and (8,5).
        if (flipState == MapElement.DirectionType.FLIPPED) {
            int tmp = sizeX;
            sizeX = sizeY;
            sizeY = tmp;
        }
        switch (direction) {
        case ADDMORE_DIRECTION.NORTH_EAST:
            return new GridPosition(basePos.x,           basePos.y - sizeY);
        case ADDMORE_DIRECTION.SOUTH_EAST:
            return new GridPosition(basePos.x + sizeX,           basePos.y);
        case ADDMORE_DIRECTION.SOUTH_WEST:
            return new GridPosition(basePos.x,           basePos.y + sizeY);
        case ADDMORE_DIRECTION.NORTH_WEST:
            return new GridPosition(basePos.x - sizeX,           basePos.y);
        default:
            return basePos;
        }
    }

    /// <summary>
    /// Picks the direction of the last move from prevPos to currentPos, and a change in y takes
    /// precedence over a change in x. For example, prev (5,8) to current (5,5) gives NORTH_EAST,
    /// and prev (3,5) to current (5,5) gives SOUTH_EAST. With no previous position, or no movement,
    /// it falls back to NORTH_EAST.
    /// </summary>
    private ADDMORE_DIRECTION getDesiredDirection(GridPosition currentPos, GridPosition? prevPos)
    {
        if (!prevPos.HasValue) {
            return ADDMORE_DIRECTION.NORTH_EAST;
        }
        GridPosition prevPosX = prevPos.Value;
        if (prevPosX.y != currentPos.y) {
            if (prevPosX.y > currentPos.y) {
                return ADDMORE_DIRECTION.NORTH_EAST;
            } else {
                return ADDMORE_DIRECTION.SOUTH_WEST;
            }
        } else {
            if (prevPosX.x != currentPos.x) {
                if (prevPosX.x > currentPos.x) {
                    return ADDMORE_DIRECTION.NORTH_WEST;
                } else {
                    return ADDMORE_DIRECTION.SOUTH_EAST;
                }
            }
        }
        return ADDMORE_DIRECTION.NORTH_EAST;
    }

    /// <summary>
    /// Only the instance id is reset to 0, and the other fields keep their values. When the table
    /// does not exist, nothing is written.
    /// </summary>
    public void Clear()
    {
        if (FloatingObjectModel.TableExists) {
            FloatingObjectModel.Get(true).InstanceId = 0;
            FloatingObjectModel.Get(true).Save(true);
        }
    }

    /// <summary>
    /// Fills the floating-object model from the chosen item and shows it on the map. Decorations
    /// and animals take their size from master object type data, plants are always 1×1, and any
    /// other type keeps the size the model already held.
    /// </summary>
    public void Start(MasterObjectTypeModel.ObjectType type, int masterId, GridPosition gridPos, long instanceId,
        int step, MapElement.DirectionType direction = MapElement.DirectionType.DEFAULT)
    {
        FloatingObjectModel floatingObj = FloatingObjectModel.Get(true);
        floatingObj.InstanceId = instanceId;
        floatingObj.ObjectType = (int) type;
        // The object is tied to the island that is active at start, and the SendPut methods send
        // this island id.
        floatingObj.IslandMasterId = EdenUserModel.Get(true).ActiveIslandId;
        floatingObj.MasterId = masterId;
        floatingObj.Step = step;
        floatingObj.GridPosition = gridPos;
        floatingObj.IsActive = true;
        floatingObj.Direction = (int) direction;
        switch (type) {
        case MasterObjectTypeModel.ObjectType.DECORATION:
            {
                MasterObjectTypeModel masterObjectType
                    = MasterObjectTypeModel.Get(MasterDecorationModel.Get(masterId).TypeMasterId);
                floatingObj.SizeX = masterObjectType.SizeX;
                floatingObj.SizeY = masterObjectType.SizeY;
                SoundEngine.GetInstance().PlaySE("Code.PlacingDecoration");
                break;
            }
        case MasterObjectTypeModel.ObjectType.PLANT:
            floatingObj.SizeX = 1;
            floatingObj.SizeY = 1;
            SoundEngine.GetInstance().PlaySE("Code.DroppingSeed");
            break;
        case MasterObjectTypeModel.ObjectType.ANIMAL:
            {
                MasterObjectTypeModel masterObjectType
                    = MasterObjectTypeModel.Get(MasterAnimalModel.Get(masterId).TypeMasterId);
                floatingObj.SizeX = masterObjectType.SizeX;
                floatingObj.SizeY = masterObjectType.SizeY;
                SoundEngine.GetInstance().PlaySE("Code.PlacingDecoration");
                break;
            }
        default:
            break;
        }
        floatingObj.Save(true);
        // The cursor starts red and turns green only if the whole footprint at gridPos, with its
        // current facing, is placeable.
        MapCursor.Color cursorColor = MapCursor.Color.RED;
        if (new IslandModule().IsPlaceable(gridPos, floatingObj.SizeX, floatingObj.SizeY, (MapElement.DirectionType) floatingObj.Direction)) {
            cursorColor = MapCursor.Color.GREEN;
        }
        new ActiveMapElementModule().SetByFloatingObject(floatingObj, cursorColor);
        new Jalsato.Ville.PresentationCameraModule().PushToActiveMapElement();
    }

    /// <summary>
    /// Places the held object from the item box, sending puttingFrom 2 and the object's own master
    /// id. Animals and other types send nothing, and neither callback runs.
    /// </summary>
    public void SendPutFromItemBox(Action onSuccess, Action<int> onFailure)
    {
        FloatingObjectModel floatingObj = FloatingObjectModel.Get(true);
        switch ((MasterObjectTypeModel.ObjectType) floatingObj.ObjectType) {
        case MasterObjectTypeModel.ObjectType.DECORATION:
            sendPutDecoration(floatingObj.IslandMasterId, floatingObj.MasterId, 2, floatingObj.GridPosition, floatingObj.Direction, onSuccess, onFailure);
            break;
        case MasterObjectTypeModel.ObjectType.PLANT:
            sendPutPlant(floatingObj.IslandMasterId, floatingObj.MasterId, 2, floatingObj.GridPosition, onSuccess, onFailure);
            break;
        default:
            break;
        }
    }

    /// <summary>
    /// Places the held object as a shop purchase, sending puttingFrom 1 and the shop entry id
    /// instead of the object's master id. Only decorations and plants are handled.
    /// </summary>
    public void SendPutFromShop(Action onSuccess, Action<int> onFailure, int shopMasterId)
    {
        FloatingObjectModel floatingObj = FloatingObjectModel.Get(true);
        switch ((MasterObjectTypeModel.ObjectType) floatingObj.ObjectType) {

        case MasterObjectTypeModel.ObjectType.DECORATION: 
            sendPutDecoration(floatingObj.IslandMasterId, shopMasterId, 1, floatingObj.GridPosition, floatingObj.Direction, onSuccess, onFailure);
            break;

        case MasterObjectTypeModel.ObjectType.PLANT: 
            sendPutPlant(floatingObj.IslandMasterId, shopMasterId, 1, floatingObj.GridPosition, onSuccess, onFailure);
            break;

        default:
            break;
        }
    }

    /// <summary>
    /// Buys and places the held object with gems. Unlike the other two put paths, this one calls
    /// back only after the server replies.
    /// </summary>
    public void SendPutWithGem(Action onSuccess, Action<int> onFailure, int shopMasterId, int routeCode)
    {
        FloatingObjectModel floatingObj = FloatingObjectModel.Get(true);
        switch ((MasterObjectTypeModel.ObjectType) floatingObj.ObjectType) {

        case MasterObjectTypeModel.ObjectType.DECORATION: 
            sendPutDecorationWithGem(floatingObj.IslandMasterId, shopMasterId, floatingObj.GridPosition, floatingObj.Direction, routeCode, onSuccess, onFailure);
            break;

        case MasterObjectTypeModel.ObjectType.PLANT: 
            sendPutPlantWithGem(floatingObj.IslandMasterId, shopMasterId, floatingObj.GridPosition, routeCode, onSuccess, onFailure);
            break;

        default:
            break;
        }
    }

    /// <summary>
    /// puttingFrom 1, the shop path, adds the paid sound. While a tutorial is busy no request is
    /// queued, but onSuccess still runs.
    /// </summary>
    private void sendPutPlant(int islandMasterId, int masterId, int puttingFrom, GridPosition pos, Action onSuccess, Action<int> onFailure) 
    {
        if (puttingFrom == 1) {
            SoundEngine.GetInstance().PlaySE("Code.Paid");
        }

        if (!TutorialEngine.GetInstance().IsBusy) {
            PlantPutRequest request = new PlantPutRequest(islandMasterId, masterId, puttingFrom, pos.x, pos.y, onFailure);
            Jalsato.Ville.CommunicationEngine.GetInstance().AddRequest(request, false);
        }
        // onSuccess runs as soon as the request is queued, without waiting for the server;
        // onFailure is handed to the request instead.
        onSuccess();
    }

    private void sendPutDecoration(int islandMasterId, int masterId, int puttingFrom, GridPosition pos, int direction, Action onSuccess, Action<int> onFailure)
    {
        if (puttingFrom == 1) {
            SoundEngine.GetInstance().PlaySE("Code.Paid");
        }

        // Unlike plants, decorations are queued even while a tutorial is busy.
        DecorationPutRequest request = new DecorationPutRequest(islandMasterId, masterId, puttingFrom, pos.x, pos.y, direction, onFailure);
        Jalsato.Ville.CommunicationEngine.GetInstance().AddRequest(request, false);
        onSuccess();
    }

    private void sendPutPlantWithGem(int islandMasterId, int shopMasterId, GridPosition pos, int routeCode, Action onSuccess, Action<int> onFailure)
    {
        SoundEngine.GetInstance().PlaySE("Code.Paid");
        new CommunicationModule().GemPurchasePlant(islandMasterId, shopMasterId, pos.x, pos.y, routeCode,
                (Response res) => {
                    // On success, the returned point and gem balances replace the local ones where
                    // present. Each returned user_plant entry then updates its plant model before
                    // onSuccess runs. Any other status passes the error code to onFailure.
                    if (res.IsStatusOK) {
                        UserStatusModel userStatusModel = UserStatusModel.Get(true);
                        if (res.Data["lp"] != null && res.Data["lp"]["after_point"] != null) {
                            userStatusModel.Point = Convert.ToInt32(res.Data["lp"]["after_point"].ToString());
                        }
                        if (res.Data["gem"] != null && res.Data["gem"]["after_point"] != null) {
                            userStatusModel.Gem = Convert.ToInt32(res.Data["gem"]["after_point"].ToString());
                        }
                        userStatusModel.Save(false);
                        
                        Jalsato.Ville.LitJson.JsonData userArray = res.Data["user_plant"];
                        for (int i = 0; i < userArray.Count; i++) {
                            Jalsato.Ville.LitJson.JsonData data = userArray[i];
                            new PlantModule().UpdateModel(data, true);
                        }

                        onSuccess();
                    } else {
                        onFailure(res.ErrorCode);
                    }
                },
                // watchable error code
                new List<int>{
                    30202, // Gem is not enough
                    30304  // Land area is not enough
                }
        );
    }

    private void sendPutDecorationWithGem(int islandMasterId, int shopMasterId, GridPosition pos, int direction, int routeCode, Action onSuccess, Action<int> onFailure)
    {
        SoundEngine.GetInstance().PlaySE("Code.Paid");
        new CommunicationModule().GemPurchaseDecoration(islandMasterId, shopMasterId, pos.x, pos.y, direction, routeCode, 
                (Response res) => {
                    if (res.IsStatusOK) {
                        UserStatusModel userStatusModel = UserStatusModel.Get(true);
                        if (res.Data["lp"] != null && res.Data["lp"]["after_point"] != null) {
                            userStatusModel.Point = Convert.ToInt32(res.Data["lp"]["after_point"].ToString());
                        }
                        if (res.Data["gem"] != null && res.Data["gem"]["after_point"] != null) {
                            userStatusModel.Gem = Convert.ToInt32(res.Data["gem"]["after_point"].ToString());
                        }
                        // This follows the same flow as the plant purchase, but returned
                        // user_decoration entries update decoration models and the returned quest
                        // data is applied as well.
                        userStatusModel.Save(true);
                        for (int i = 0; i < res.Data["user_decoration"].Count; i++) {
                            new DecorationModule().UpdateModel(res.Data["user_decoration"][i], true);
                        }

                        new UserCommonModule().UpdateQuest(res.Data["quest"]);
                        onSuccess();
                    } else {
                        onFailure(res.ErrorCode);
                    }
                },
                // watchable error code
                new List<int>{
                    30202, // Gem is not enough
                    30304  // Land area is not enough
                }
        );
    }
}

}
