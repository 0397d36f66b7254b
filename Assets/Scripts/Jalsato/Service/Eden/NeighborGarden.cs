/*
 * Drives a visit to another player's garden as a state machine that the owner steps by calling
 * Update until IsDone is true. It asks the server for a recommended garden (user id 0) or a
 * specific one, parks the player's own island, plant, decoration, breeding and animal data in temp
 * models, and loads the neighbor's data into the same user models. From the main state it handles
 * menu events: next garden, follow or unfollow, island switch, ranking, map taps and going home.
 * Going home reloads the saved temp models. Server replies and view callbacks only set flags, and
 * the wait states poll those flags and advance when they are set.
 */
namespace Jalsato.Service.Eden
{
    using Ville.LitJson;
    using System;
    using System.Collections;
    using UnityEngine;

    public class NeighborGarden
    {
        /// <summary>
        /// Set by transition-view callbacks and polled by the wait states, so a state knows the
        /// screen transition (and, for the next-garden path, the data request before it) has
        /// finished.
        /// </summary>
        private bool mIsTransitionDone;
        /// <summary>
        /// Zero selects the recommend request and the "recommend_" key prefix; any other value
        /// selects IslandLoad and "visited_". IslandLoad replies can replace it with next_user_id.
        /// </summary>
        private long mNextUserId;
        /// <summary>
        /// Passed through to IslandLoad and to the neighbor menu view when it is opened.
        /// </summary>
        private int mRoundState;
        private int mEventId;
        private bool mFinishedCom;
        private bool mIsEndFadeOut;
        /// <summary>
        /// Last server reply, read by changeNeighborData after the wait states see that it arrived.
        /// </summary>
        private Response mResponse;
        /// <summary>
        /// Turned on by the transition's closed callback; StateWaitNeighborData then accumulates
        /// elapsed seconds into mTimeFromAnimationStart until more than 2 have passed.
        /// </summary>
        private bool mIsTimingOn;
        private float mTimeFromAnimationStart;
        private NeighborMapTap mMapTap;
        private IslandMove mIslandMove;
        private EventView mEventView;

        /// <summary>
        /// Set by the OK and Cancel callbacks of the leave-garden popup and polled by
        /// StateConfirmMyGarden.
        /// </summary>
        private bool mBackOk;
        private bool mBackCancel;
        /// <summary>
        /// Written from the async IgnoreCheck callbacks and read at the top of StateMain on a later
        /// Update; true means the check passed and the pending action may run.
        /// </summary>
        private bool mIsNotIgnoredForGarden = false;
        private bool mIsNotIgnoredForFollow = false;

        private bool mDone;
        private const float TIME_LIMIT_BEFORE_LOADING_ANIM = 2f;

        /// <summary>
        /// The defaults start a visit to a recommended garden. Building the object spawns the state
        /// machine at StateStart, but nothing runs until the first Update.
        /// </summary>
        public NeighborGarden(long nextUserId = 0L, int roundState = 0, int eventId = 0)
        {
            this.mNextUserId = nextUserId;
            this.mRoundState = roundState;
            this.mEventId = eventId;
            this.initState();
        }

        /// <summary>
        /// Replaces the current garden data with the neighbor's data from mResponse. Every
        /// user-side model is truncated first, so only the reply's content is left. Callers must
        /// have copied the player's own models to the temp models beforehand, or that data is lost.
        /// </summary>
        private void changeNeighborData()
        {
            UserIslandModel.Truncate(true);
            UserDecorationModel.Truncate(true);
            UserPlantModel.Truncate(true);
            UserAnimalModel.Truncate(true);
            UserBreedingModel.Truncate(true);
            GemNeighborModel.Truncate(true);
            RandomBoxNeighborModel.Truncate(true); 
            string str = string.Empty;
            // For example, with mNextUserId 0 the keys read are "recommend_user" and
            // "recommend_user_island".
            if (this.mNextUserId == 0L)
            {
                str = "recommend_";
            }
            else
            {
                str = "visited_";
            }
            JsonData data = this.mResponse.Data;
            NeighborUserModel model = NeighborUserModel.Get(true);
            if (data[str + "user"] != null)
            {
                JsonData data2 = data[str + "user"];
                if (data2["nickname"] != null)
                {
                    model.Nickname = data2["nickname"].ToString();
                }
                else
                {
                    model.Nickname = "Neighbor Garden";
                }
                // These fields are converted from their string form, so a missing or non-numeric
                // value throws here rather than defaulting.
                model.UserId = Convert.ToInt64(data2["user_id"].ToString());
                model.Level = Convert.ToInt32(data2["level"].ToString());
                model.ActiveIslandId = Convert.ToInt32(data2["active_island_id"].ToString());
                // Cleared before the check so that a neighbor without a leader animal shows none;
                // charm_master_id falls back to 0 when absent.
                model.LeaderAnimalMasterId = 0;
                if ((data2["leader_animal"] != null) && (data2["leader_animal"].Count > 0))
                {
                    model.LeaderAnimalMasterId = Convert.ToInt32(data2["leader_animal"]["animal_master_id"].ToString());
                    model.LeaderAnimalStep = Convert.ToInt32(data2["leader_animal"]["step"].ToString());
                    model.LeaderAnimalCharmMasterId = data2["leader_animal"]["charm_master_id"] != null ? Convert.ToInt32(data2["leader_animal"]["charm_master_id"].ToString()) : 0;
                }
            }
            if (data["is_follow"] != null)
            {
                // Only the value 1 counts as following; any other number gives false.
                model.IsFollow = Convert.ToInt32(data["is_follow"].ToString()) == 1 ? true : false;
            }
            // Islands are loaded with the active island id taken from the user block above, so
            // that block must be parsed first.
            new IslandModule().LoadAll(data[str + "user_island"], model.ActiveIslandId);
            model.Save(false);

            // 次のみんなの庭でもランダムBOXを表示させたい
            if (data["random_box"] != null && data["random_box"].Count > 0)
            {
                int toX = Convert.ToInt32(data["random_box"]["x"].ToString());
                int toY = Convert.ToInt32(data["random_box"]["y"].ToString());
                long islandMasterId = Convert.ToInt64(data["random_box"]["island_master_id"].ToString());
                bool isFriendAnimal;
                // Accepts either capitalisation of true; any other text, including "1", gives
                // false.
                if (data["random_box"]["is_friend_animal"].ToString() == "true" || data["random_box"]["is_friend_animal"].ToString() == "True")
                {
                    isFriendAnimal = true;
                }
                else
                {
                    isFriendAnimal = false;
                }
                RandomBoxNeighborModel randomBox = RandomBoxNeighborModel.Get(islandMasterId, true);
                randomBox.IslandMasterId = islandMasterId;
                // The island id is also kept in a static so the map-tap flow can find this box
                // later. When a reply has no box, the static keeps the last value set.
                mFriendGardenIslandMasterId = islandMasterId;
                randomBox.X = toX;
                randomBox.Y = toY;
                randomBox.Visible = true;
                randomBox.IsFriendAnimal = isFriendAnimal;
                randomBox.Save(true);
            }
            // みんなの庭のマジベリ
            if (data["gem_neighbor"] != null && data["gem_neighbor"].Count > 0)
            {
                long gemIslandMasterId = Convert.ToInt64(data["gem_neighbor"]["island_master_id"].ToString());
                GemNeighborModel gem = GemNeighborModel.Get(gemIslandMasterId, true);
                gem.IslandMasterId = gemIslandMasterId;
                gem.GridPosition = new GridPosition(Convert.ToInt32(data["gem_neighbor"]["x"].ToString()), Convert.ToInt32(data["gem_neighbor"]["y"].ToString()));
                // The gem shows only when it sits on the neighbor's active island.
                gem.Visible = gemIslandMasterId == model.ActiveIslandId;
                gem.Save(true);
            }
            // 友達動物獲得演出時のフレンド動物の情報を更新します.
            if (Game.Current.IsFriendRandomBoxOpen == true)
            {
                (new FriendAnimalModule()).FinishFriendIconAnimation();
            }
        }

        /// <summary>
        /// Written by changeNeighborData and read by NeighborMapTap when a random box is opened.
        /// </summary>
        public static long mFriendGardenIslandMasterId { get; private set; }

        /// <summary>
        /// Restores the player's own garden: it clears the neighbor's data, then reloads each user
        /// model from the temp copy saved in StateWaitNeighborData. The friend animal icon is added
        /// again, and the info panel is told the player is back home.
        /// </summary>
        private void loadUserTempModel()
        {
            UserAnimalModel.Truncate(true);
            UserIslandModel.Truncate(true);
            UserDecorationModel.Truncate(true);
            UserPlantModel.Truncate(true);
            UserBreedingModel.Truncate(true);
            GemNeighborModel.Truncate(true);
            RandomBoxNeighborModel.Truncate(true);
            UserAnimalTempModel.LoadUserModel();
            UserFriendAnimalTempModel.LoadUserModel();
            UserIslandTempModel.LoadUserModel();
            UserPlantTempModel.LoadUserModel();
            UserDecorationTempModel.LoadUserModel();
            UserBreedingTempModel.LoadUserModel();
            AnimalMoveTempModel.LoadUserModel( true );
            // 友達動物獲得演出中は自分の庭を表示しても友達動物のアイコンと動物を非表示にして対戦状態を保ちます.
            if (Game.Current.IsFriendRandomBoxOpen == true)
            {
                (new AnimalModule()).RemoveFriendAnimal();
            }
            var friend = new FriendAnimalModule();
            friend.AddFriendAnimalIcon(EdenConstants.FRIEND_MODEL_INSTANCEID);
            new PresentationInfoMainModule().ReturnMyGarden();
        }

        public bool IsDone
        {
            get
            {
                return this.mDone;
            }
        }

        /// <summary>
        /// Issues the request and stores the reply in mResponse before calling callback. The
        /// callback runs on both success and error; the caller inspects ErrorCode afterwards.
        /// </summary>
        private void requestNeighborData(Action callback)
        {
            if (this.mNextUserId == 0L)
            {
                new CommunicationModule().RecommendIslandLoad(delegate (Response res) {
                    this.mResponse = res;
                    callback();
                }, null);
            }
            else
            {
                new CommunicationModule().IslandLoad(this.mNextUserId, this.mRoundState, delegate (Response res) {
                    this.mResponse = res;
                    // Keeps the id returned by the server so later requests and the key prefix in
                    // changeNeighborData use it.
                    if (res.Data["next_user_id"] != null)
                    {
                        this.mNextUserId = Convert.ToInt64(res.Data["next_user_id"].ToString());
                    }
                    callback();
                }, null);
            }
        }

        private void initState()
        {
            this.mStateMachine = new Jalsato.Ville.StateMachine("NeighborGarden");
            this.mStateMachine.Spawn(new Action(this.StateStart));
        }

        /// <summary>
        /// Map input is re-enabled and animals are advanced on every call, before the current state
        /// runs.
        /// </summary>
        public void Update()
        {
            Interaction.Instance.SetMapEnable(true);
            AnimalEngine.GetInstance().Update();
            this.execState();
        }

        /// <summary>
        /// Returns the map camera to its default zoom and bounds. The new size is copied into
        /// PresentationCameraModel so the stored camera state matches the real camera.
        /// </summary>
        private void resetCamraConfiguration()
        {
            MapCamera.Instance.camera.orthographicSize = MapCamera.ORTHOGRAPHIC_SIZE_DEFAULT;
            MapCamera.Instance.AdjustScreenBounds();
            new ActiveMapElementModule().Clear();
            Jalsato.Ville.PresentationCameraModel c = Jalsato.Ville.PresentationCameraModel.Get(true);
            c.Current.OrthographicSize = MapCamera.Instance.camera.orthographicSize;
            c.Save(false);
        }

        private Jalsato.Ville.StateMachine mStateMachine;

        private void execState()
        {
            this.mStateMachine.Exec();
        }

        /// <summary>
        /// Polls once per Update until the popup opened on EscapePress reports OK (go home) or
        /// Cancel (stay).
        /// </summary>
        private void StateConfirmMyGarden()
        {
            if (this.mBackOk)
            {
                this.mStateMachine.SwitchTo(new Action(this.StateGoMyGarden));
            }
            else if (this.mBackCancel)
            {
                this.mStateMachine.SwitchTo(new Action(this.StateMain));
            }
        }

        /// <summary>
        /// Final state. It clears the neighbor user record and sets mDone so the owner stops
        /// calling Update.
        /// </summary>
        private void StateDone()
        {
            this.resetCamraConfiguration();
            NeighborUserModel.Truncate(false);
            this.mDone = true;
            this.mStateMachine.Exit();
        }

        /// <summary>
        /// The own-garden data is restored inside the transition callback, while the screen is
        /// covered. StateWaitGoMyGarden waits for that callback before finishing.
        /// </summary>
        private void StateGoMyGarden()
        {
            this.mIsTransitionDone = false;
            ViewEngine.GetInstance().ShowTransitionView(() => {
                this.loadUserTempModel();
                // 遷移画面を確実に閉じるためにライフサイクルを利用します.
                ViewEngine.GetInstance().OpenTransitionEffect();
                this.mIsTransitionDone = true;
            } , false);
            this.mStateMachine.SwitchTo(new Action(this.StateWaitGoMyGarden));
        }

        /// <summary>
        /// Main idle state. The ignore-check results are consumed first and cleared so each one
        /// triggers only one switch. Then at most one queued menu event is handled per call,
        /// because every matched case returns. Events with other names are popped and dropped.
        /// </summary>
        private void StateMain()
        {
            if (mIsNotIgnoredForGarden == true)
            {
                mIsNotIgnoredForGarden = false;
                this.mStateMachine.SwitchTo(new Action(this.StateNextRequestNeighborData));
            }
            if (mIsNotIgnoredForFollow == true)
            {
                mIsNotIgnoredForFollow = false;
                ViewEngine.GetInstance().BlockInteraction(EdenConstants.NEIGHBOR_FOLLOW, false);
                this.mStateMachine.SwitchTo(new Action(this.StateRequestFollow));
            }
            Jalsato.Ville.EventInfo info;
            while (ViewEngine.GetInstance().TryPopEvent("Menu.Main.Neighbor", out info))
            {
                switch (info.Name)
                {
                    case "NeighborNextPress":
                        // The check is asynchronous and the state does not change here. The
                        // callback only sets mIsNotIgnoredForGarden, which the top of this method
                        // reads on a later call.
                        new CommunicationModule().IgnoreCheck(mNextUserId, delegate (Response r)
                        {
                            // 無視されている場合
                            if (Convert.ToBoolean(r.Data["is_ignored"].ToString()))
                            {
                                // もう一度みんなの庭を訪れるのを禁止
                                mIsNotIgnoredForGarden = false;

                                ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.S, LwfPopupWindow.BackgroundType.NORMAL, LwfPopupWindow.Label.SHOW, MasterTextModel.GetErrorMessage(31902), string.Empty, string.Empty, string.Empty,
                                    0, 0, 0, 0, 0, 0, -1, -1, null, null, null, null, null, null, null, false, false, null, null, null);
                            }
                            else
                            {
                                mIsNotIgnoredForGarden = true;
                            }
                        }, null);
                        return;
                    case "MinePress":
                        this.mStateMachine.SwitchTo(new Action(this.StateGoMyGarden));
                        return;
                    case "IslandPress":
                        ViewEngine.GetInstance().ShowBlackView();
                        this.mStateMachine.SwitchTo(new Action(this.StateStartIslandMove));
                        return;
                    case "EscapePress":
                        // Both answers are cleared before the popup opens so that an answer from
                        // an earlier popup cannot end StateConfirmMyGarden at once.
                        this.mBackOk = false;
                        this.mBackCancel = false;
                        ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.S, LwfPopupWindow.BackgroundType.NORMAL, LwfPopupWindow.Label.SHOW_OK_CANCEL, MasterTextModel.GetMessage("PopupWindow_NeighborGarden_Confirm"), string.Empty, string.Empty, string.Empty,
                            0, 0, 0, 0, 0, 0, -1, -1, null, null, null, null, () => { mBackOk = true; }, () => { mBackCancel = true; }, null, false, false, null, null, null);
                        this.mStateMachine.SwitchTo(new Action(this.StateConfirmMyGarden));
                        return;
                    case "FollowPress":
                            // Same pattern as NeighborNextPress, but it checks the neighbor being
                            // shown and sets mIsNotIgnoredForFollow.
                            new CommunicationModule().IgnoreCheck(NeighborUserModel.Get(true).UserId, delegate(Response r)
                            {
                                // 無視されている場合
                                if (Convert.ToBoolean(r.Data["is_ignored"].ToString()))
                                {
                                    // もう一度ボタンクリックでフォローするのを禁止
                                    mIsNotIgnoredForFollow = false;

                                    ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.S, LwfPopupWindow.BackgroundType.NORMAL, LwfPopupWindow.Label.SHOW, MasterTextModel.GetErrorMessage(31901), string.Empty, string.Empty, string.Empty,
                                        0, 0, 0, 0, 0, 0, -1, -1, null, null, null, null, null, null, null, false, false, null, null, null);
                                }
                                else
                                {
                                    mIsNotIgnoredForFollow = true;
                                }
                            }, null);
                        return;
                    case "CancelFollowPress":
                        // Interaction is blocked under the follow key; StateWaitFollowingResponse
                        // unlocks it when the reply arrives.
                        ViewEngine.GetInstance().BlockInteraction(EdenConstants.NEIGHBOR_FOLLOW, false);
                        this.mStateMachine.SwitchTo(new Action(this.StateRequestUnfollow));
                        return;
                    case "RankingPress":
                        this.mStateMachine.SwitchTo(new Action(this.StateStartRankingView));
                        return;
                }
            }
            // A tapped map object hands control to NeighborMapTap. That class clears
            // ActiveObjectUpdated when it finishes, so the tap does not restart.
            if (Interaction.Instance.ActiveObjectUpdated)
            {
                this.mStateMachine.SwitchTo(new Action(this.StateStartNeighborMapTap));
            }
        }

        /// <summary>
        /// Steps the tap sub-flow each Update and returns to the main state once it reports done.
        /// </summary>
        private void StateNeighborMapTapped()
        {
            this.mMapTap.Update();
            if (this.mMapTap.IsDone)
            {
                this.mStateMachine.SwitchTo(new Action(this.StateMain));
            }
        }

        /// <summary>
        /// The transition view opens only after the reply has arrived. Its callback sets
        /// mIsTransitionDone, so one flag covers both the request and the animation.
        /// </summary>
        private void StateNextRequestNeighborData()
        {
            ViewEngine.GetInstance().BlockInteraction(EdenConstants.COMMON_TRANSITION, true);
            this.mIsTransitionDone = false;
            this.requestNeighborData(delegate {
                ViewEngine.GetInstance().ShowTransitionView(() => {
                    this.mIsTransitionDone = true;
                } , true);
            });
            this.mStateMachine.SwitchTo(new Action(this.StateWaitNextNeighborData));
        }

        private void StateRequestFollow()
        {
            this.mFinishedCom = false;
            NeighborUserModel model = NeighborUserModel.Get(true);
            // mFinishedCom is set whether or not the send succeeded. The follow state is taken
            // from whether a FollowUserModel entry now exists for the user, and the popup appears
            // only on success.
            new FollowUserModule().SendFollowAdd(model.UserId, model.Nickname, false, delegate (bool isSuccess) {
                this.mFinishedCom = true;
                if (isSuccess)
                {
                    NeighborUserModel model2 = NeighborUserModel.Get(true);
                    model2.IsFollow = FollowUserModel.Get(model.UserId, false) != null;
                    model2.Save(false);
                    new PresentationMenuMainNeighborModule().UpdateFollowButton();
                    ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.S, LwfPopupWindow.BackgroundType.NORMAL, LwfPopupWindow.Label.SHOW_OK, MasterTextModel.GetMessage("PopupWindow_Follow_Message").Replace("#{Name}", model.Nickname), string.Empty, string.Empty, string.Empty,
                        0, 0, 0, 0, 0, 0, -1, -1, null, null, null, null, null, null, null, false, false, null, null, null);
                }
            });
            this.mStateMachine.SwitchTo(new Action(this.StateWaitFollowingResponse));
        }

        /// <summary>
        /// First data request of the visit; the transition started in StateStart keeps playing
        /// meanwhile.
        /// </summary>
        private void StateRequestNeighborData()
        {
            this.mFinishedCom = false;
            this.requestNeighborData(delegate {
                this.mFinishedCom = true;
            });
            this.mStateMachine.SwitchTo(new Action(this.StateWaitNeighborData));
        }

        private void StateRequestUnfollow()
        {
            this.mFinishedCom = false;
            NeighborUserModel model = NeighborUserModel.Get(true);
            // The callback marks the neighbor as unfollowed without looking at any result.
            new FollowUserModule().SendFollowRemove(model.UserId, delegate {
                this.mFinishedCom = true;
                NeighborUserModel model2 = NeighborUserModel.Get(true);
                model2.IsFollow = false;
                model2.Save(false);
                new PresentationMenuMainNeighborModule().UpdateFollowButton();
                ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.S, LwfPopupWindow.BackgroundType.NORMAL, LwfPopupWindow.Label.SHOW_OK, MasterTextModel.GetMessage("PopupWindow_Unfollow_Message").Replace("#{Name}", model.Nickname), string.Empty, string.Empty, string.Empty,
                    0, 0, 0, 0, 0, 0, -1, -1, null, null, null, null, null, null, null, false, false, null, null, null);
            });
            this.mStateMachine.SwitchTo(new Action(this.StateWaitFollowingResponse));
        }

        /// <summary>
        /// Opens the neighbor transition view with two callbacks. One fires when it closes and lets
        /// StateWaitNeighborData proceed; the other fires when its fade-out ends and lets
        /// StateWaitFadeOut proceed. The data request starts right after, so the animation and the
        /// download overlap.
        /// </summary>
        private void StateStart()
        {
            // 演出画面後のコールバック定義
            Action action = delegate {
                this.mIsTimingOn = true;
                this.mIsTransitionDone = true;
            };

            Action action2 = delegate {
                this.mIsEndFadeOut = true;
            };
            Hashtable data = new Hashtable();
            data["closedAction"] = action;
            data["fadeOutAction"] = action2;
            ViewEngine.GetInstance().AddView("Window.Neighbor.Transition", data, ViewEngine.DepthParams[ViewEngine.Depth.TRANSITION_NEIGHBOR], null);
            ViewEngine.GetInstance().ShowBlackView();
            ViewEngine.GetInstance().BlockInteraction(EdenConstants.NEIGHBOR_TRANSITION, false);
            this.mStateMachine.SwitchTo(new Action(this.StateRequestNeighborData));
        }

        /// <summary>
        /// The island-move flow is created here and stepped by StateWaitIslandMove.
        /// </summary>
        private void StateStartIslandMove()
        {
            this.mIslandMove = new IslandMove(IslandMovePlace.NEIGHBOR_GARDEN);
            this.mStateMachine.SwitchTo(new Action(this.StateWaitIslandMove));
        }

        private void StateStartNeighborMapTap()
        {
            this.mMapTap = new NeighborMapTap(NeighborUserModel.Get(true).UserId);
            this.mStateMachine.SwitchTo(new Action(this.StateNeighborMapTapped));
        }

        private void StateStartRankingView()
        {
            // mEventId picks which ranking the view shows.
            this.mEventView = new EventView(EventView.TYPE.RankingNeighborGarden, this.mEventId);
            this.mStateMachine.SwitchTo(new Action(this.StateWaitRankingView));
        }

        /// <summary>
        /// After the fade-out ends, the left menu is replaced with the neighbor menu and its
        /// buttons are refreshed from the just-saved NeighborUserModel. Input is re-enabled before
        /// waiting for the info panel.
        /// </summary>
        private void StateWaitFadeOut()
        {
            if (this.mIsEndFadeOut)
            {
                ViewEngine.GetInstance().DismissBlackView();
                ViewEngine.GetInstance().RemoveView("Menu.Main.Menu.Left", false);
                ViewEngine.GetInstance().ChangeView("Menu.Main.Neighbor", this.mRoundState, false, null);
                PresentationMenuMainNeighborModule module = new PresentationMenuMainNeighborModule();
                module.UpdateFollowButton();
                module.UpdateNeighborIslandButton();
                ViewEngine.GetInstance().AllowInteraction();
                this.mStateMachine.SwitchTo(new Action(this.StateWaitInfoMain));
            }
        }

        private void StateWaitFollowingResponse()
        {
            if (this.mFinishedCom)
            {
                ViewEngine.GetInstance().UnlockInteraction(EdenConstants.NEIGHBOR_FOLLOW, true);
                this.mStateMachine.SwitchTo(new Action(this.StateMain));
            }
        }

        private void StateWaitGoMyGarden()
        {
            if (this.mIsTransitionDone)
            {
                this.mStateMachine.SwitchTo(new Action(this.StateDone));
            }
        }

        /// <summary>
        /// The neighbor info is written only once "Info.Main" reports it is prepared, so the update
        /// reaches a ready view.
        /// </summary>
        private void StateWaitInfoMain()
        {
            if (ViewEngine.GetInstance().IsPrepared("Info.Main"))
            {
                new PresentationInfoMainModule().UpdateNeighborInfo();
                this.mStateMachine.SwitchTo(new Action(this.StateMain));
            }
        }

        private void StateWaitIslandMove()
        {
            this.mIslandMove.Update();
            if (this.mIslandMove.IsDone)
            {
                ViewEngine.GetInstance().DismissBlackView();
                ViewEngine.GetInstance().ChangeView("Menu.Main.Neighbor", this.mRoundState, false, null);
                new PresentationInfoMainModule().UpdateNeighborInfo();
                this.mStateMachine.SwitchTo(new Action(this.StateMain));
            }
        }

        /// <summary>
        /// Waits for both the reply and the end of the transition animation. On an error, or no
        /// reply, the visit ends without touching the user models, so the player's own data stays
        /// in place.
        /// </summary>
        private void StateWaitNeighborData()
        {
            if (this.mIsTimingOn)
            {
                // For example, at 60 frames per second (about 0.0167 s per frame) the timer passes
                // 2 after roughly 121 frames and is then reset.
                this.mTimeFromAnimationStart += Time.deltaTime;
                if (this.mTimeFromAnimationStart > 2f)
                {
                    this.mIsTimingOn = false;
                    this.mTimeFromAnimationStart = 0f;
                }
            }
            if (this.mFinishedCom && this.mIsTransitionDone)
            {
                if ((this.mResponse == null) || (this.mResponse.ErrorCode != 200))
                {
                    new PresentationWindowNeighborTransitionModule().OpenTransition();
                    this.mStateMachine.SwitchTo(new Action(this.StateDone));
                }
                else
                {
                    // The player's own models must be copied to the temp models before
                    // changeNeighborData truncates them; loadUserTempModel later restores from
                    // these copies.
                    UserIslandTempModel.SaveUserModel();
                    UserDecorationTempModel.SaveUserModel();
                    UserPlantTempModel.SaveUserModel();
                    UserBreedingTempModel.SaveUserModel();
                    AnimalMoveTempModel.SaveUserModel();
                    UserAnimalTempModel.SaveUserModel();
                    UserFriendAnimalTempModel.SaveUserModel();
                    this.resetCamraConfiguration();
                    this.changeNeighborData();
                    new PresentationWindowNeighborTransitionModule().OpenTransition();
                    ViewEngine.GetInstance().RemoveView("Common.Loading", false);

                    this.mStateMachine.SwitchTo(new Action(this.StateWaitFadeOut));
                }
            }
        }

        /// <summary>
        /// Only mIsTransitionDone is checked, because it is set inside the request callback. A
        /// failed next-garden load sends the player home instead of leaving the previous neighbor
        /// on screen.
        /// </summary>
        private void StateWaitNextNeighborData()
        {
            if (this.mIsTransitionDone)
            {
                if ((this.mResponse == null) || (this.mResponse.ErrorCode != 200))
                {
                    this.loadUserTempModel();
                    // 遷移画面を確実に閉じるためにライフサイクルを利用します.
                    ViewEngine.GetInstance().OpenTransitionEffect();
                    this.mStateMachine.SwitchTo(new Action(this.StateDone));
                }
                else
                {
                    this.changeNeighborData();
                    this.resetCamraConfiguration();
                    PresentationMenuMainNeighborModule module = new PresentationMenuMainNeighborModule();
                    module.UpdateFollowButton();
                    module.UpdateNeighborIslandButton();
                    new PresentationInfoMainModule().UpdateNeighborInfo();
                    ViewEngine.GetInstance().OpenTransitionEffect();
                    this.mStateMachine.SwitchTo(new Action(this.StateMain));
                }
            }
        }

        /// <summary>
        /// When the player picks a user in the ranking, that id becomes mNextUserId. A non-zero id
        /// makes the next request use IslandLoad for that user.
        /// </summary>
        private void StateWaitRankingView()
        {
            this.mEventView.Update();
            if (this.mEventView.IsDone)
            {
                if (this.mEventView.IsVisit)
                {
                    this.mNextUserId = this.mEventView.SelectedId;
                    this.mStateMachine.SwitchTo(new Action(this.StateNextRequestNeighborData));
                }
                else
                {
                    this.mStateMachine.SwitchTo(new Action(this.StateMain));
                }
            }
        }
    }
}
