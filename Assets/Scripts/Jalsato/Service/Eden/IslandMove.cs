/*
 * Runs the island-change flow as a state machine advanced once per Update call. It starts by
 * showing the island menu and waits for the player to pick an island. If the place is
 * NEIGHBOR_GARDEN, a screen transition swaps the map locally. Otherwise it first sends a move
 * request, then plays a cloud animation that hides the map swap while the camera zooms out and
 * back in. Flags set by asynchronous callbacks are polled by the wait states, and IsDone turns
 * true once the flow has finished or been cancelled.
 */
using System;
using Jalsato.Ville;
using UnityEngine;

namespace Jalsato.Service.Eden
{
    public class IslandMove
    {
        #region 変数宣言
        /// <summary>
        /// Set only from the server callback when the move response is OK;
        /// StateWaitAddIslandMoveResponse polls it every frame.
        /// </summary>
        bool mFinishedAddIslandMoveCom = false;
        /// <summary>
        /// -1 means no island is chosen, which is also the failure value checked after
        /// GetSelectIslandId.
        /// </summary>
        int mDestinyIslandId = -1;
        IslandMovePlace mIslandMovePlace = IslandMovePlace.EDEN_GARDEN;
        /// <summary>
        /// Set only from the ShowTransitionView callback, so the map swap is known to have run
        /// before the wait state moves on.
        /// </summary>
        bool mClosedTransition = false;
        
        bool mDone = false;  //終了挙動
        StateMachine mStateMachine;  //　状態遷移クラス
        #endregion 変数宣言
        
        /// <summary>
        /// The place is fixed for the instance and is used for three things: the menu window's
        /// argument, which model gives the current island, and which move path is taken.
        /// </summary>
        public IslandMove( IslandMovePlace islandMovePlace ) {
            mIslandMovePlace = islandMovePlace;
            initState();
        }

        public bool IsDone { get { return mDone; } }

        /// <summary>
        /// Must be called every frame until IsDone is true; each call runs the current state once.
        /// </summary>
        public void Update() {
            execState();
        }
        
        void initState() {
            //ステート管理クラスの初期化
            mStateMachine = new StateMachine( "IslandMove" ) ;
            
            //スタちゃんの開始・終了挙動設定
            mStateMachine.Spawn( StateStart );
        }
        
        void execState() {
            mStateMachine.Exec();
        }
        
        #region ステート図
        //挙動の開始
        void StateAddIslandMove() {
            //OKになるまで Start Move をロックする
            mFinishedAddIslandMoveCom = false;
            // The request is asynchronous. If the status is not OK, the flag stays false and the
            // wait state does not advance.
            new CommunicationModule().IslandMove(mDestinyIslandId, (Response res) => {
                // 他の島へ移動に成功した
                if(res.IsStatusOK) {
                    mFinishedAddIslandMoveCom = true;
                    new UserCommonModule().UpdateBalanceModel(res.Data["balance"]);
                    new IslandModule().Load(res.Data["user_island"]);
                }
            });
            // The switch happens right after the request is sent, without waiting for the reply.
            mStateMachine.SwitchTo( StateWaitAddIslandMoveResponse );
        }

        void StateDone() {
            mDone = true;
            mStateMachine.Exit();
        }

        /// <summary>
        /// The active island is read again here, after ChangeMap. The camera is snapped to the far
        /// zoom and then eased in to the near zoom, which reverses the zoom-out done in
        /// StateStartCloudsAnimation.
        /// </summary>
        void StateFinishCloudsAnimation() {
            SoundEngine.GetInstance().PlaySE("Code.Island.Transition.In");

            //自分の島判定
            MasterIslandModel masterIslandModel = MasterIslandModel.Get(EdenUserModel.Get().ActiveIslandId);	
            // Integer division takes the grid centre, so a 10 by 7 island gives GridPosition(5,
            // 3).
            Vector3 positionAtCenter = new GridPosition(masterIslandModel.SizeX / 2, masterIslandModel.SizeY / 2).ToPosition();
            
            
            new PresentationCameraModule().SetPositionImmediately(positionAtCenter.x, positionAtCenter.y, 0.0f, PresentationCameraModule.ISLAND_MOVE_ZOOM_FAR);
            new PresentationCameraModule().Change(positionAtCenter.x, positionAtCenter.y, PresentationCameraModule.ISLAND_MOVE_ZOOM_NEAR);

            new PresentationPopupEffectIslandTransitionModule().FinishCloudsEffect();
            mStateMachine.SwitchTo(StateWaitFinishCloudsAnimation);
        }

        /// <summary>
        /// Runs only after the clouds have fully covered the screen ("OutEnd"), so the map swap and
        /// the closing of the shop windows are hidden.
        /// </summary>
        void StateReplaceIslandData() {
            // 所有植物ウインドウが開いていたら閉じる
            ViewEngine.GetInstance().RemoveView("Menu.Main.Shop.Plant", true);

            ViewEngine.GetInstance().RemoveView("Menu.Main.Shop.Decoration", true);

            new IslandModule().ChangeMap(mDestinyIslandId, true);

            mStateMachine.SwitchTo(StateFinishCloudsAnimation);
        }
        
        /// <summary>
        /// The black view stays up during selection. It is dismissed only on the cloud path, in
        /// StateStartCloudsAnimation.
        /// </summary>
        void StateShowIslands() {

            ViewEngine.GetInstance().ShowBlackView();
            
            ViewEngine.GetInstance().ChangeView("Window.Menu.Island", mIslandMovePlace);
            mStateMachine.SwitchTo( StateWaitIslandSelection );
        }
		
        void StateStart() {
            mStateMachine.SwitchTo( StateShowIslands );
        }

        
        /// <summary>
        /// Uses the island the player is still on, before the data is replaced. The camera is
        /// placed near and then eased out to far, with a custom transition power that is reset when
        /// the "Done" event arrives.
        /// </summary>
        void StateStartCloudsAnimation() {
            SoundEngine.GetInstance().PlaySE("Code.Island.Transition.Out");

            PresentationCameraModel cameraModel = PresentationCameraModel.Get();
            cameraModel.Current.OrthographicTransitionPower = PresentationCameraModule.ISLAND_MOVE_ORTHOGRAPHICSIZE_TRANSITON_POWER;
            
            MasterIslandModel masterIslandModel = MasterIslandModel.Get(EdenUserModel.Get().ActiveIslandId);	
            Vector3 positionAtCenter = new GridPosition(masterIslandModel.SizeX / 2, masterIslandModel.SizeY / 2).ToPosition();
            new PresentationCameraModule().SetPositionImmediately(positionAtCenter.x, positionAtCenter.y, 0.0f, PresentationCameraModule.ISLAND_MOVE_ZOOM_NEAR);
            new PresentationCameraModule().Change(positionAtCenter.x, positionAtCenter.y, PresentationCameraModule.ISLAND_MOVE_ZOOM_FAR);
             
            ViewEngine.GetInstance().DismissBlackView();
            ViewEngine.GetInstance().RemoveView("Window.Menu.Island");

            ViewEngine.GetInstance().AddView("Popup.Effect.Island.Transition", null);
            mStateMachine.SwitchTo(StateWaitStartCloudsAnimation);
        }

        /// <summary>
        /// The callback runs once the transition has closed over the screen. It then saves the
        /// destination as the neighbour's active island and swaps the map without the flag used on
        /// the cloud path.
        /// </summary>
        void StateStartCommonTransition() {
            mClosedTransition = false;
            ViewEngine.GetInstance().RemoveView("Window.Menu.Island");
            ViewEngine.GetInstance().ShowTransitionView(
                () => {
                    mClosedTransition = true;
                    NeighborUserModel neighborUserModel = NeighborUserModel.Get();
                    neighborUserModel.ActiveIslandId = mDestinyIslandId;
                    neighborUserModel.Save();
                    new IslandModule().ChangeMap(mDestinyIslandId, false);
                }
            );
            mStateMachine.SwitchTo(StateWaitCommonTransition);
        }

        void StateWaitAddIslandMoveResponse() {
            // 移動開始のレスポンスを待つ
            if(mFinishedAddIslandMoveCom) {
                mStateMachine.SwitchTo(StateStartCloudsAnimation);
            }
        }
        
        void StateWaitCommonTransition() {

            // トランジションが閉じるのを待つ
            if(mClosedTransition){
                mStateMachine.SwitchTo(StateWaitIslandLoad);
            }
        }
        
        void StateWaitFinishCloudsAnimation() {
            EventInfo eventInfo;
            // Each popped event is consumed, and events other than "Done" are dropped while the
            // loop keeps draining.
            while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Island.Transition", out eventInfo)) {
                switch (eventInfo.Name) {
                    case "Done":
                        PresentationCameraModel cameraModel = PresentationCameraModel.Get();
                        cameraModel.Current.OrthographicTransitionPower = CameraData.DEFAULT_ORTHOGRAPHICSIZE_TRANSITON_POWER;
                        new PresentationCameraModule().StopTransition();
                        ViewEngine.GetInstance().RemoveView("Popup.Effect.Island.Transition");                                                
                        mStateMachine.SwitchTo(StateDone);
                        return;
                    default:
                        break;
                }
            }
        }

        void StateWaitIslandLoad() {
            // Looks up the map element for the neighbour's active island, which the transition
            // callback has just set to the destination. The cast assumes that element is a
            // MapIsland.
            MapIsland mapIsland = (MapIsland)ViewEngine.GetInstance().Map.GetMapElement(typeof(PresentationIslandModel), NeighborUserModel.Get().ActiveIslandId);                                    
            if(mapIsland.IsLoaded) {
                // The transition is opened only after the new island is loaded, so it is never
                // revealed half-built.
                ViewEngine.GetInstance().OpenTransitionEffect();	
                mStateMachine.SwitchTo(StateDone);
            }
        }
        
        void StateWaitIslandSelection() {
            EventInfo eventInfo;
            while (ViewEngine.GetInstance().TryPopEvent("Window.Menu.Island", out eventInfo)) {
                switch (eventInfo.Name) {
                    // Both back and escape cancel the flow without moving anywhere.
                    case "BackPress":                   
                    case "EscapePress":
                        // 閉じる
                        ViewEngine.GetInstance().RemoveView("Window.Menu.Island");
                        mStateMachine.SwitchTo(StateDone);
                        return;

                    case "HitEvent":
                        // The event data is the clicked index in the menu, not an island id;
                        // GetSelectIslandId converts it.
                        int clickedIslandIndex = Convert.ToInt32(eventInfo.Data);
                        mDestinyIslandId = new PresentationWindowMenuIslandModule().GetSelectIslandId(clickedIslandIndex);

                        // 移動失敗
                        if(mDestinyIslandId == -1) {
                            // This break leaves only the switch, so the loop keeps reading the
                            // next queued events and the menu stays open.
                            break;
                        }

                        int movingSourceIslandId;
                        // The current island comes from the player's own model in EDEN_GARDEN and
                        // from the neighbour model otherwise.
                        if(mIslandMovePlace == IslandMovePlace.EDEN_GARDEN) {
                            movingSourceIslandId = EdenUserModel.Get().ActiveIslandId;
                        }else {
                            movingSourceIslandId = NeighborUserModel.Get().ActiveIslandId;
                        }

                        // 同じ島なら何もしない
                        if(movingSourceIslandId == mDestinyIslandId) {
                            ViewEngine.GetInstance().RemoveView("Window.Menu.Island");
                            mStateMachine.SwitchTo(StateDone);
                            return;
                        }
                        // 別の島なら島の移動に入る
                        else {
                            // Only NEIGHBOR_GARDEN uses the local transition path. Every other
                            // place goes through the move request and the cloud animation.
                            if(mIslandMovePlace == IslandMovePlace.NEIGHBOR_GARDEN){
								mStateMachine.SwitchTo(StateStartCommonTransition);
                            }else {
                            	mStateMachine.SwitchTo(StateAddIslandMove);
                            }
                        }
                        return;
                }
            }
        }

        /// <summary>
        /// "OutEnd" marks the point where the clouds fully cover the screen. The camera's own
        /// transition is stopped here before the map is replaced.
        /// </summary>
        void StateWaitStartCloudsAnimation() {
            EventInfo eventInfo;
            while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Island.Transition", out eventInfo)) {
                switch (eventInfo.Name) {
                    case "OutEnd":
						new PresentationCameraModule().StopTransition();
                        mStateMachine.SwitchTo(StateReplaceIslandData);
                        return;
                    default:
                        break;
                }
            }
        }
        #endregion ステート図
    }
}
