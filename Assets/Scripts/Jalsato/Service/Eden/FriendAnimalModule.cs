/*
 * Keeps the visiting friend's animal in step with the server and draws its visit balloon on the
 * map. UpdateModel copies one server record into UserFriendAnimalModel and flags the visit on
 * Game.Current. The getters and IsFriendAnimal read back the record stored under
 * EdenConstants.FRIEND_MODEL_INSTANCEID. AddFriendAnimalIcon hands the balloon drawing to the map
 * as a callback, HasAnimalIcon checks whether the balloon is present, and
 * FinishFriendIconAnimation ends the effect.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Jalsato.Service.Eden
{
public class FriendAnimalModule {
    public void UpdateModel(Jalsato.Ville.LitJson.JsonData objectData, bool isNotify = true)
    {
        // Any update marks a friend as present, even for a record whose id is not the friend
        // model's instance id.
        Game.Current.IsFriendCome = true ;

        // update data
        long   id              = Convert.ToInt64(objectData["id"].ToString());
        long   userId          = Convert.ToInt64(objectData["user_id"].ToString());
        int    islandMasterId  = Convert.ToInt32(objectData["island_master_id"].ToString());
        int    x               = Convert.ToInt32(objectData["x"].ToString());
        int    y               = Convert.ToInt32(objectData["y"].ToString());
        int    animalMasterId  = Convert.ToInt32(objectData["animal_master_id"].ToString());
        int    direction       = Convert.ToInt32(objectData["direction"].ToString());
        int    step            = Convert.ToInt32(objectData["step"].ToString());
        int    charmMasterId   = Convert.ToInt32(objectData["charm_master_id"].ToString());
        int    state           = Convert.ToInt32(objectData["state"].ToString());
        bool   canFollow       = false;
        // Only the exact text "true" sets canFollow; any other value leaves it false.
        if(objectData["can_follow"].ToString() == "true"){
            canFollow = true;
        }else{
            canFollow = false;
        }

        // Only the friend's own record decides locatability, and both coordinates must be
        // non-zero. A position such as (0,7) therefore counts as not locatable.
        if(id == EdenConstants.FRIEND_MODEL_INSTANCEID){
            // set animal state
            if (x != 0 && y != 0) {
                Game.Current.IsFriendAnimalLocatable = true ;
            } else {
                Game.Current.IsFriendAnimalLocatable = false ;
            }
        }

        UserFriendAnimalModel userFriendAnimalModel = UserFriendAnimalModel.Get(id, true);
        userFriendAnimalModel.Id              = id;
        userFriendAnimalModel.IslandMasterId  = islandMasterId;
        userFriendAnimalModel.UserId          = userId;
        userFriendAnimalModel.X               = x;
        userFriendAnimalModel.Y               = y;
        userFriendAnimalModel.AnimalMasterId  = animalMasterId;
        userFriendAnimalModel.Direction       = direction;
        userFriendAnimalModel.Step            = step;
        userFriendAnimalModel.CharmMasterId   = charmMasterId;
        userFriendAnimalModel.State           = state;
        userFriendAnimalModel.CanFollow       = canFollow;
        userFriendAnimalModel.Save(isNotify);
    }

    public UserFriendAnimalModel GetFriendAnimalModel()
    {
        // Throws EdenException instead of returning null, so IsFriendAnimal and the balloon's
        // label choice also throw when no friend record exists.
        UserFriendAnimalModel userFriendAnimalModel = UserFriendAnimalModel.Get(EdenConstants.FRIEND_MODEL_INSTANCEID, true);
        if (userFriendAnimalModel == null) {
            throw new EdenException("Selected UserFriendAnimalModel is not found.");
        }

        return userFriendAnimalModel;
    }

    /// <summary>
    /// Returns 0 and logs a warning when the animal has no map element, so the effect is placed at
    /// height 0 rather than failing.
    /// </summary>
    public float GetHeight(long instanceId)
    {
        LwfViewMap lwfViewMap = ViewEngine.GetInstance().Map;
        MapElement mapElement = lwfViewMap.GetMapElement(typeof(PresentationAnimalModel), instanceId);

        float unlockHeight = 0.0f;
        if (mapElement != null) {
            unlockHeight = mapElement.Height();
        } else {
            Jalsato.Ville.ErrorEngine.LogWarning("mapElement is null.");
        }

        return unlockHeight;
    }

    public bool IsFriendAnimal(long mInstanceId){
        UserFriendAnimalModel friendModel = new FriendAnimalModule().GetFriendAnimalModel();
        if(mInstanceId == friendModel.Id){
            return true;
        }
        return false;
    }

    public void FinishFriendIconAnimation()
    {
        new PresentationMapEffectModule().EndEffect(1L, null);
    }

    // 友達動物に傍をつける
    public void AddFriendAnimalIcon(long instanceId)
    {
        // An instance id of 0, or an id with no friend record, is ignored.
        if(instanceId == 0){
            return;
        }
        UserFriendAnimalModel userFriendAnimalModel = UserFriendAnimalModel.Get(instanceId, false);
        if(userFriendAnimalModel == null){
            return;
        }
        LwfViewMap viewMap = ViewEngine.GetInstance().Map;
        // This work is handed to the map as a callback for this animal; if the animal's element is
        // still missing when it runs, nothing is drawn.
        Action updateMap = () => {
            MapElement mapElement = viewMap.GetMapElement(typeof(PresentationAnimalModel), instanceId);
            if (mapElement == null) {
                return;
            }
            PresentationAnimalModel pModel = PresentationAnimalModel.Get(instanceId, true);
            PresentationMapEffectModule presentationMapEffectModule = new PresentationMapEffectModule();
            presentationMapEffectModule.SetData(PresentationMapEffectModule.EffectType.effect_animal_visit, pModel.PositionX, pModel.PositionY, pModel.PositionZ, GetHeight(instanceId),
                    (object obj) => {
                        Jalsato.Ville.LwfBase lwf = (Jalsato.Ville.LwfBase)obj;
                        // Parenting the effect under the animal's LWF object keeps the balloon
                        // attached to the animal's transform.
                        lwf.gameObject.transform.parent = mapElement.Lwf.gameObject.transform;
                        // Action event add.
                        lwf.ColliderReleaseAction = (object subObj) => {
                            new ActiveMapElementModule().SetByAnimalInstanceId(instanceId);
                        };
                        // The Balloon movie's label is chosen from the friend record's CanFollow
                        // value each time this delegate fires.
                        Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(lwf, "Balloon", (LWF.Movie pMovie) => {
                            if(IsFollowerable(instanceId)){
                                // ビューを「NOMAL」の場所を再生する。
                                pMovie.GotoLabel("NOMAL");
                            }else{
                                // ビューを「FOLLOW」の場所を再生する。
                                pMovie.GotoLabel("FOLLOW");
                            }
                        });
                    },
                    (object obj) => {
                    }
            );
        };
        viewMap.AddCallBack(typeof(PresentationAnimalModel), instanceId, updateMap);
    }

    private bool IsFollowerable(long mInstanceId){
        UserFriendAnimalModel friendModel = new FriendAnimalModule().GetFriendAnimalModel();
        return friendModel.CanFollow;
    }

    /// <summary>
    /// Detects the balloon by finding the first LwfEffect under the animal's LWF object and
    /// checking that its object name contains effect_animal_visit. A missing record, element or
    /// effect each give false.
    /// </summary>
    public bool HasAnimalIcon(long instanceId)
    {
        UserFriendAnimalModel userFriendAnimalModel = UserFriendAnimalModel.Get(instanceId, false);
        if(userFriendAnimalModel == null){
            return false;
        }
        LwfViewMap viewMap = ViewEngine.GetInstance().Map;
        MapElement mapElement = viewMap.GetMapElement(typeof(PresentationAnimalModel), instanceId);
        if(mapElement == null){
            return false;
        }
        LwfEffect lwfEffect = mapElement.Lwf.gameObject.GetComponentInChildren<LwfEffect>();
        if(lwfEffect == null){
            return false;
        }
        string str = lwfEffect.transform.gameObject.name;
        if(str.Contains("effect_animal_visit")){
            return true;
        }
        return false;
    }
}
}
