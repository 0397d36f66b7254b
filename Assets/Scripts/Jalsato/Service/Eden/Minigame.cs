/*
 * Runs the whole minigame flow as one state machine that is stepped once per frame. The flow
 * fetches heart data, offers stage or event, helper and animal selection, then runs the game.
 * Afterwards it handles continue or abort, the result and reward screens, a new island or an
 * island expansion, and an offer to follow the helper. Each state is a private method: it either
 * acts once and switches, polls a completion flag set by a network or view callback, or pops
 * events from named views each frame. Network callbacks write their results into models and raise
 * mFinished flags that the waiting states poll. Shared popups such as the heart purchase, the
 * help, the gem shop and the closed-event notice find their way back through Action fields that
 * the opening state fills in. The owner calls Update every frame and reads IsDone to learn when
 * the flow has exited.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Jalsato.Ville;
using Jalsato.Service.Eden.MiniGame.Harvest;
using Jalsato.Service.Eden.MiniGame.Drop;
using Jalsato.Service.Eden.MiniGame;
using POPUPWINDOW_TYPECODE = LwfPopupWindow.WindowType;
using POPUPWINDOW_BACKGROUND_TYPECODE = LwfPopupWindow.BackgroundType;
using POPUPWINDOW_MESSAGE_LABEL = LwfPopupWindow.Label;

namespace Jalsato.Service.Eden
{
    public class Minigame
    {
		/// <summary>
		/// Number of deck slots that must be filled before a run can start.
		/// StateCheckAnimalSelection compares the count of slot ids from UserDeckModel with this
		/// value and shows the empty-slots popup on any other count.
		/// </summary>
		public const int MINIGAME_USER_ANIMAL_TOTAL = 5;
		/// <summary>
		/// Highest message number in the new-island character talk. Keys are built as
		/// NewIsland{island}_Character_Message{n}: StateStartCharacterMessage shows n = 1, and each
		/// press while n is below this value shows the next one, so messages 1 to 4 appear before
		/// the fifth press hides the talk.
		/// </summary>
		public const int NEWISLAND_CHARACTER_MESSAGE_MAX = 4;

        /// <summary>
        /// State to return to when the heart purchase popup closes. Every state that adds
        /// Window.Menu.Minigame.Heart stores itself here first, and StateHeartPopup and
        /// StateCheckExchangeHeart switch back to it.
        /// </summary>
        private Action mHeartPopupFromAction;
        /// <summary>
        /// State to return to once the gem shop finishes in StateWaitBuyGem. It is the continue
        /// screen when a continue could not be paid for, and the heart popup when a heart exchange
        /// could not.
        /// </summary>
        private Action mGemPopupFromAction;
        /// <summary>
        /// State entered after the closed-event popup is acknowledged. It is set just before
        /// switching to StateShowEventClosedPopup, so the confirm screen and the stage list can
        /// each rebuild their own view.
        /// </summary>
        private Action mEventClosedToAction;
        /// <summary>
        /// State that StateWaitHelp returns to after the help popup is closed.
        /// </summary>
        private Action mHelpPopupFromAction;

        /// <summary>
        /// True while the selection menus are showing, so that Update polls heart recovery. It is
        /// set when the first heart data arrives in StateWaitPlayTimeDataResponse and cleared when
        /// a run is started from the confirm screen.
        /// </summary>
        private bool mInMinigameMenu;
        private bool isWaitingMinigameCheckResponse;

		/// <summary>
		/// Set by the completion callback that StateShowExpansion passes to MapIsland.Expand, and
		/// polled by StateWaitShowExpansion.
		/// </summary>
		private bool mIsEndExpand;
		/// <summary>
		/// Both island flags are cleared before each end request and set from user_island in the
		/// response: an expand_num of 0 marks a new island, and any other value marks an expansion.
		/// </summary>
		private bool mHasExpand;
		private bool mHasNewIsland;
		/// <summary>
		/// Raised by the IslandMove success callback and polled by StateWaitIslandMoveCom.
		/// </summary>
		private bool mFinishedIslandMoveCom;

		/// <summary>
		/// Passed to HarvestMain when a run is rebuilt after a resume. StateStartContinue sets it
		/// to true when the saved State is 2 and to false when it is 3 or 4.
		/// </summary>
		private bool mIsForceFinish;
		/// <summary>
		/// True while the stage list shows an event's stages rather than the active island's. It
		/// decides which id is passed to the menu view, and whether start and stage taps first
		/// check that the event is still open.
		/// </summary>
		private bool mIsEvent;

		/// <summary>
		/// Completion flags for the asynchronous requests. Each request state clears its flag
		/// before sending, the callback sets it, and the matching wait state polls it every frame.
		/// Callbacks that set the flag only on an OK status leave it false after a failed response,
		/// so the wait state does not advance.
		/// </summary>
		private bool mFinishedFriendCom;
		private bool mFinishedMinigamePlayDataCom;
		private bool mFinishedMinigameStartCom;
		private bool mFinishedMinigameEndCom;
		private bool mFinishedFollowAddCom;
		private bool mFinishedGemContinueCom;
		private bool mFinishedRestartCom;
		private bool mFinishedPurchaseHeartCom;

		/// <summary>
		/// Friend id picked in the helper list. It is sent as the helper in MinigameStart, used to
		/// build the confirm and recommended-team views, and used to look up the helper's animal
		/// instance id.
		/// </summary>
		private long mSelectedFriendId;
		/// <summary>
		/// Zero-based page of the helper list. The prev and next buttons change it, and
		/// StateRemoveFriendView resets it to 0 so the next visit starts on the first page.
		/// </summary>
		private int mFriendCurrentPage;
		/// <summary>
		/// Total helper count returned by the first friend list load in StateRequestFriendsData. It
		/// is static, so every instance shares the latest value.
		/// </summary>
		public static int mTotalFriends;

        private bool mDone;
        /// <summary>
        /// Answer flags for the single-answer popups: follow helper, closed event and retry end.
        /// Each is reset before its popup is shown, so an answer from an earlier popup cannot carry
        /// over.
        /// </summary>
        private bool mOk;
        private bool mCancel;
		/// <summary>
		/// True when the chosen stage has a PlayCount of 0. StateCheckGameStart then plays the
		/// enter effect, and the tutorial for ids 1 to 3, before the start request is sent.
		/// </summary>
		private bool isFirsTimeInSelectedStage;
		/// <summary>
		/// Shared by every ShowTransitionView step. It is cleared before the transition and set at
		/// the end of the callback, after the view swap under the covered screen is done; the
		/// paired wait state polls it.
		/// </summary>
		private bool mIsClosedTransition;
        /// <summary>
        /// Tells how the end request finished. It is true after the response callback has run,
        /// whatever the status, and false when the retry-limit callback fired, which leads to the
        /// retry popup.
        /// </summary>
        private bool mFinishedMinigameEndComSuccess;

		/// <summary>
		/// Extra animal capacity granted by the end response, computed as after_animal_max minus
		/// before_animal_max. For example, 30 after and 25 before gives 5, which is passed to the
		/// expand popup.
		/// </summary>
		private int mAddAnimalMax;
		/// <summary>
		/// Island master id read from user_island in the end response. It drives the new-island
		/// effect, the IslandMove request, the expand popup and the character message keys.
		/// </summary>
		private int mExpandIslandMasterId;
        /// <summary>
        /// Event chosen in the special list. StateSetEventStage passes it to the menu view as the
        /// id, and the start and stage taps check that this event is still open.
        /// </summary>
        private int mSelectedEventMasterId;

		/// <summary>
		/// The running game, built as HarvestMain or DropMain from the stage master's GameType
		/// inside a transition callback. It stays null until one of those callbacks has run, which
		/// is why Update checks it before stepping the game.
		/// </summary>
		private MiniGame.MiniGameMain mMinigameMain;
        /// <summary>
        /// The gem shop and invite flows run as sub-flows: their states call Update every frame and
        /// move on once IsDone turns true.
        /// </summary>
        private PopupShopGem mShopGem;
        private Invite mInvite;

		/// <summary>
		/// Event id given by the caller. A value of 0 opens the active island's regular stage list;
		/// any other value opens the event background and the special event list instead.
		/// </summary>
		private int mMinigameEventIdForScroll;

        /// <summary>
        /// Number of the character message currently shown, counted from 1 up to
        /// NEWISLAND_CHARACTER_MESSAGE_MAX.
        /// </summary>
        private int mCharacterMessageId;
		/// <summary>
		/// Filled in by the web view handler that setWebViewAction registers. StateWaitBannerInput
		/// consumes the flag and clears it before acting on the stored type.
		/// </summary>
		private bool mIsWebViewAction;
		private EdenConstants.BANNER_WEBVIEW_ACTION_TYPE mWebViewActionType;

        private StateMachine mStateMachine;
        /// <summary>
        /// Answers from the abort confirmation popup, reset in StateShowAbortConfirmation and
        /// polled by StateWaitAbortConfirmation.
        /// </summary>
        private bool mContinueConfirmOk;
        private bool mContinueConfirmCancel;

        /// <summary>
        /// Stores the event id and spawns the state machine at StateStart. No state runs until the
        /// first Update call.
        /// </summary>
        public Minigame(int minigameEventIdForScroll)
        {
            this.mMinigameEventIdForScroll = minigameEventIdForScroll;

            this.initState();
        }

        /// <summary>
        /// Becomes true in StateDone. The owner polls this to know the flow has exited.
        /// </summary>
        public bool IsDone
        {
            get
            {
                return this.mDone;
            }
        }

        /// <summary>
        /// True when the last end-of-game response unlocked a new island rather than expanding the
        /// current one.
        /// </summary>
        public bool HasNewIsland
        {
            get
            {
                return mHasNewIsland;
            }
        }

        /// <summary>
        /// Called once per frame by the owner. While the menus are up it may request fresh heart
        /// data; then it steps the running game and finally the current state, so a state sees
        /// changes the game made in the same frame.
        /// </summary>
        public void Update()
        {
            if (this.mInMinigameMenu)
            {
                // Requests a heart refresh only when hearts are below the recovery cap and the
                // recovery timer reads 0. For example, 3 hearts against a RecoveryHeartMax of 5
                // triggers a request, while 5 hearts does not.
                int currentHeart = UserStatusModel.Get(true).HeartCount;
                int maxStoredHeart = MinigameBalanceModel.Get(true).RecoveryHeartMax;
                MinigameHeartConfirmModule helper = new MinigameHeartConfirmModule();

                if (currentHeart < maxStoredHeart && helper.GetRestTime() == 0)
                {
                    this.CallMinigameCheckApi();
                }
            }

            if (mMinigameMain != null) mMinigameMain.Update();
            this.execState();
        }

		/// <summary>
		/// Uses mFinishedMinigamePlayDataCom as an in-flight guard. It clears the flag before
		/// sending and sets it again only after an OK response has loaded minigame_heart, so calls
		/// made meanwhile return without sending anything.
		/// </summary>
		public void CallMinigameCheckApi()
        {
            if (this.mFinishedMinigamePlayDataCom)
            {
                this.mFinishedMinigamePlayDataCom = false;
                CommunicationModule module = new CommunicationModule();

                System.Action<Response> successCallback = (res) =>
                {
                    if (res.IsStatusOK)
                    {
                        MinigameModule tModule = new MinigameModule();
                        tModule.LoadMinigameHeartData(res.Data["minigame_heart"]);
                        this.mFinishedMinigamePlayDataCom = true;
                    }
                };

                // Same check request that StateRequestPlayTimeData sends, but with false as the
                // second argument and no failure handler.
                module.MinigameCheck(0, false, successCallback, null);
            }
        }

        /// <summary>
        /// Removes every selection menu view. Both callers run it while a transition covers the
        /// screen, so the menus vanish unseen.
        /// </summary>
        private void clearMinigameSelectView()
        {
            ViewEngine.GetInstance().RemoveView("Window.Menu.Minigame", false);
            ViewEngine.GetInstance().RemoveView("Window.Menu.Minigame.Background", false);
            ViewEngine.GetInstance().RemoveView("Window.Menu.Minigame.Friend", false);
            ViewEngine.GetInstance().RemoveView("Window.Menu.Minigame.Confirm", false);
            ViewEngine.GetInstance().RemoveView("Window.Menu.Minigame.Animal", false);
            ViewEngine.GetInstance().RemoveView("Window.Menu.Minigame.Special", false);
        }

        private void clearMinigameEffectView()
        {
            ViewEngine.GetInstance().RemoveView("Popup.Effect.Minigame.Enter", false);
        }

        /// <summary>
        /// Shows a single-button M popup with no callback. The calling state does not wait on it
        /// and keeps polling its own events while the popup is open.
        /// </summary>
        private void ShowPopup(string message)
        {
            ViewEngine.GetInstance().ShowPopup(
                POPUPWINDOW_TYPECODE.M,
                POPUPWINDOW_BACKGROUND_TYPECODE.NORMAL,
                POPUPWINDOW_MESSAGE_LABEL.SHOW_OK,
                message,
                string.Empty,
                string.Empty, 
                string.Empty, 
                0, 0, 0, 0, 0, 0, 
                -1, 
                -1, 
                null,
                null, null, null, null, null, null, false, false, null, null, null);
        }

		/// <summary>
		/// Registers a handler for system.ChangeState messages from the announce web view. Messages
		/// missing type or id are ignored. A shop_gem or invite message raises mIsWebViewAction
		/// with the matching type, while any other type logs a warning and lowers the flag. The
		/// handler runs outside the state machine, and StateWaitBannerInput acts on the flag at its
		/// next step.
		/// </summary>
		private void setWebViewAction()
		{
			Jalsato.Ville.WebViewEngine.Instance.AddHandler("system.ChangeState",
				(h) =>
				{
					if (h["type"] == null || h["id"] == null)
					{
						return;
					}

					this.mIsWebViewAction = true;

					string changeType = (string)h["type"];
					switch (changeType)
					{
						case "shop_gem":
							this.mWebViewActionType = EdenConstants.BANNER_WEBVIEW_ACTION_TYPE.ShopGem;
							break;

						case "invite":
							this.mWebViewActionType = EdenConstants.BANNER_WEBVIEW_ACTION_TYPE.Invite;
							break;

						default:
							ErrorEngine.LogWarning("Change Type is not registerd. changeStateType={0}", changeType);
							this.mIsWebViewAction = false;
							break;
					}
				});
		}

        private void initState()
        {
            // The state machine is created here, and the constructor is its only caller, so each
            // Minigame instance runs one flow from StateStart.
            this.mStateMachine = new StateMachine("Minigame");
            this.mStateMachine.Spawn(this.StateStart);
        }

        private void execState()
        {
            this.mStateMachine.Exec();
        }

        /// <summary>
        /// Polls three event queues in turn: the confirm view, then the animal view, then the main
        /// menu. A return after a switch leaves any further events queued for the next state. Start
        /// runs three checks in order: the event is still open, there are enough hearts for the
        /// current stage, and all deck slots are filled.
        /// </summary>
        private void StateCheckAnimalSelection()
        {
            EventInfo confirmInfo;
            while (ViewEngine.GetInstance().TryPopEvent("Window.Menu.Minigame.Confirm", out confirmInfo))
            {
                switch (confirmInfo.Name)
                {
                    case "ReselectPress":
                        mStateMachine.SwitchTo(this.StateSelectAnimals);
                        return;

                    // Fills the deck with the recommended team for the chosen helper and stays in
                    // this state.
                    case "RecommendedPress":
                        new PresentationWindowMenuMinigameConfirmModule().SetRecommendTeam(
                            this.mSelectedFriendId);
                        return;

                    case "StartPress":
						// Applies only to event stages. If the event has closed meanwhile, the
						// popup leads back to the rebuilt event list.
						if (mIsEvent && !MasterMinigameEventModel.Get(mSelectedEventMasterId).IsOpen())
						{
							mEventClosedToAction = this.StateViewSettingBeforeEventSelection;
                            mStateMachine.SwitchTo(this.StateShowEventClosedPopup);
                            return;
						}

						// For example, 2 hearts against a RequiredHeart of 3 opens the heart
						// popup, which returns here when closed.
						if (UserStatusModel.Get(true).HeartCount < MasterMinigameModel.Get(
                            MinigameModel.Get(true).MinigameMasterId).RequiredHeart)
						{
							ViewEngine.GetInstance().AddView("Window.Menu.Minigame.Heart", null);
                            mHeartPopupFromAction = this.StateCheckAnimalSelection;
							mStateMachine.SwitchTo(this.StateHeartPopup);
							return;
						}

						List<long> deckIds = UserDeckModel.Get(true).GetSlotIds();
                        // For example, 4 slot ids means a slot is empty: the popup is shown and
                        // the break keeps this state, so the loop goes on to the next confirm
                        // event.
                        if (deckIds.Count != Minigame.MINIGAME_USER_ANIMAL_TOTAL)
                        {
                            ShowPopup(MasterTextModel.GetMessage("WindowMenuMinigame_EmptySlots"));
                        }
                        else
                        {
							// Stops Update's heart recovery polling for the length of the run.
							mInMinigameMenu = false;

							new PresentationWindowMenuMinigameModule().MinigameStartTapped();
							new PresentationWindowMenuMinigameConfirmModule().LaunchHeartAnimation();

							SoundEngine.GetInstance().PlaySE("Code.GotHeartShining");

							mStateMachine.SwitchTo(this.StateStartHeartAnimation);
							return;
                        }
                        break;

                    // This case breaks rather than returns, so the loop keeps popping confirm
                    // events during this same step.
                    case "HelpPress":
                        mHelpPopupFromAction = this.StateCheckAnimalSelection;
                        mStateMachine.SwitchTo(this.StateShowHelp);
                        break;
                }
            }

            EventInfo animalInfo;
            while (ViewEngine.GetInstance().TryPopEvent("Window.Menu.Minigame.Animal", out animalInfo))
            {
                switch (animalInfo.Name)
                {
                    case "EscapePress":
                        new PresentationWindowMenuMinigameConfirmModule().GoToLabel("HIDE");
                        new PresentationWindowMenuMinigameFriendModule().GoToLabel("SHOW");
                        mStateMachine.SwitchTo(this.StateSelectHelper);
                        return;
                }
            }

            EventInfo info;
            // Events popped while the view engine is not interactive are dropped, not kept for
            // later.
            while (ViewEngine.GetInstance().TryPopEvent("Window.Menu.Minigame", out info))
            {
                if (!ViewEngine.GetInstance().IsInteractive)
                {
                    continue;
                }

                switch (info.Name)
                {
                    case "BackPress":
                    case "EscapePress":
                        new PresentationWindowMenuMinigameConfirmModule().GoToLabel("HIDE");
                        new PresentationWindowMenuMinigameFriendModule().GoToLabel("SHOW");
                        mStateMachine.SwitchTo(this.StateSelectHelper);
                        return;

                    // For example, 8 hearts plus a RecoveryHeartForGem of 5 against a
                    // StoredHeartMax of 10 gives 13 > 10, so the limit popup shows. With 5 hearts
                    // the sum is exactly 10, which is allowed.
                    case "BuyHeartPress":
						int currentHeartMinus = UserStatusModel.Get(true).HeartCount;
						int maxStoredHeartMinus = MinigameBalanceModel.Get(true).StoredHeartMax;
                        int recoveryHeart = MinigameBalanceModel.Get(true).RecoveryHeartForGem;

                        if (currentHeartMinus + recoveryHeart > maxStoredHeartMinus)
                        {
                            ShowPopup(MasterTextModel.GetMessage("WindowMenuMinigameHeart_BuyLimit"));
                        }
                        else
                        {
                            ViewEngine.GetInstance().AddView("Window.Menu.Minigame.Heart", null);
                            mHeartPopupFromAction = this.StateCheckAnimalSelection;
                            mStateMachine.SwitchTo(this.StateHeartPopup);
                            return;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the first menu. With event id 0 it shows the active island's background and
        /// regular stages, then checks the stage tutorial. Otherwise it shows the event background
        /// and the special list, with isEnd false and the given eventMasterId, then checks the
        /// event tutorial.
        /// </summary>
        private void StateCheckCameFromInfo()
        {
            Hashtable parameter = new Hashtable();
            parameter["isEvent"] = this.mIsEvent;
            parameter["id"] = EdenUserModel.Get(true).ActiveIslandId;
			parameter["isEnabledButton"] = true;

            if (this.mMinigameEventIdForScroll == 0)
            {
                 ViewEngine.GetInstance().ChangeView("Window.Menu.Minigame.Background", "island_" + EdenUserModel.Get(true).ActiveIslandId, false);
				 parameter["isSpecial"] = false;
				 ViewEngine.GetInstance().AddView("Window.Menu.Minigame", parameter);

				 mStateMachine.SwitchTo(this.StateSelectStage);
            }
            else
            {
                ViewEngine.GetInstance().ChangeView("Window.Menu.Minigame.Background", "event", false);
				parameter["isSpecial"] = true;
				ViewEngine.GetInstance().AddView("Window.Menu.Minigame", parameter);

                Hashtable hashTable = new Hashtable();
                hashTable["isEnd"] = false;
                hashTable["eventMasterId"] = mMinigameEventIdForScroll;
                ViewEngine.GetInstance().AddView(
                    "Window.Menu.Minigame.Special",
                    hashTable);
                mStateMachine.SwitchTo(this.StateCheckFirstTutorialFromInfo);
            }
        }

        /// <summary>
        /// Reached at the end of the result paths. When the helper can be followed, it shows an
        /// OK/Cancel popup with the helper's nickname, level, animal rarity and animal, whose
        /// buttons raise mOk or mCancel for StateConfirmFollow. Otherwise it finishes.
        /// </summary>
        private void StateCheckCanFollowHelper()
        {
            MinigameHelperModel helper = MinigameHelperModel.Get(true);
            if (helper.CanFollow)
            {
				this.mOk = this.mCancel = false;

                int helperLevel = helper.Level;
                int helperRarity = MasterAnimalModel.Get(helper.AnimalMasterId).Rarity;

				UIAnimalData animalData = new UIAnimalData(helper.AnimalMasterId, helper.Step, false, true, helper.AnimalCharmMasterId);
                ViewEngine.GetInstance().ShowPopup(
                                POPUPWINDOW_TYPECODE.M,
                                POPUPWINDOW_BACKGROUND_TYPECODE.FOLLOW_AFTER_MINIGAME,
                                POPUPWINDOW_MESSAGE_LABEL.SHOW_OK_CANCEL,
                                MasterTextModel.GetMessage("PopupWindow_FollowAfterMinigame"),
                                helper.Nickname,
                                string.Empty, 
                                string.Empty, 
                                0,
                                0,
                                0,
                                0,
                                helperLevel,
                                helperRarity,
                                -1,
                                -1,
                                animalData,
                                null,
                                null,
                                null,
                                delegate {
                                    mOk = true;
                                },
                                delegate {
                                    mCancel = true;
                                }, 
                                null,
                                false,
                                false,
                                null, null, null);

                mStateMachine.SwitchTo(this.StateConfirmFollow);
            }
            else
            {
                this.mStateMachine.SwitchTo(this.StateDone);
            }
        }

		/// <summary>
		/// Checks that a continue can be paid for. For example, 2 gems against a ContinueGem of 3
		/// opens the gem shop, which returns to the continue screen so the player can press yes
		/// again.
		/// </summary>
		private void StateCheckContinueDetails()
		{
			var data = UserStatusModel.Get(true);
			int gemContinue = MinigameBalanceModel.Get(true).ContinueGem;
			if (data.Gem < gemContinue)
			{
                this.mGemPopupFromAction = this.StateWaitContinueScreen;
                mStateMachine.SwitchTo(this.StateStartBuyGem);
			}
			else
			{
				this.mStateMachine.SwitchTo(this.StateSendContinueAndEffect);
			}
		}

        /// <summary>
        /// Checks gems first, then the heart cap. Too few gems opens the shop, which returns to the
        /// heart popup. A purchase that would exceed StoredHeartMax closes the heart popup and
        /// returns to the state that opened it.
        /// </summary>
        private void StateCheckExchangeHeart()
        {
            var data = UserStatusModel.Get(true);
            int gemExchange = MinigameBalanceModel.Get(true).ExchangeHeartForGem;
            if ( data.Gem < gemExchange )
			{
                this.mGemPopupFromAction = this.StateHeartPopup;
                mStateMachine.SwitchTo(this.StateStartBuyGem);
			}
            else
            {
                int currentHeart = UserStatusModel.Get(true).HeartCount;
                int maxStoredHeart = MinigameBalanceModel.Get(true).StoredHeartMax;
                int recoveryHeart = MinigameBalanceModel.Get(true).RecoveryHeartForGem;
                if (currentHeart + recoveryHeart > maxStoredHeart)
                {
                    ShowPopup(MasterTextModel.GetMessage("WindowMenuMinigameHeart_BuyLimit"));
                    ViewEngine.GetInstance().RemoveView("Window.Menu.Minigame.Heart", false);
                    mStateMachine.SwitchTo(this.mHeartPopupFromAction);
                    return;
                }
				this.mStateMachine.SwitchTo(this.StateSendHeartPurchaseRequest);
            }
        }

		/// <summary>
		/// Entered after the first-clear transition. The map root is shown again except when a new
		/// island follows, since the island move shows the map itself. A new island wins over an
		/// expansion, and with neither the flow goes on to the follow offer.
		/// </summary>
		private void StateCheckExpand()
		{
			if (!this.mHasNewIsland )
			{
				global::ViewEngine viewEngine = ViewEngine.GetInstance();
				var map = viewEngine.Map;
				map.MapRoot.SetActive(true);
			}

			if( mHasNewIsland )
			{
				this.mStateMachine.SwitchTo(this.StateStartNewIslandAnimation);
			}
			else if( this.mHasExpand )
			{
				this.mStateMachine.SwitchTo(this.StateStartExpandCameraTransition);
			}
			else
			{
				this.mStateMachine.SwitchTo(this.StateCheckCanFollowHelper);
			}
		}

        /// <summary>
        /// Treats the player as new when there are no user minigame records at all, or when the
        /// record for stage 1 has a PlayCount of 0.
        /// </summary>
        private void StateCheckFirstTutorialFromInfo()
        {
			// 初回プレイか確認
            if (UserMinigameModel.Count == 0 || 
                UserMinigameModel.Find().Where(i => i.MinigameMasterId == 1 && i.PlayCount == 0).Count() > 0)
            {
                this.mStateMachine.SwitchTo(this.StateStartTutorialBeforeEvent);
            }
            else
            {
                this.mStateMachine.SwitchTo(this.StateWaitLoadSpecialViewBeforeEventSelection);
            }
        }

        /// <summary>
        /// Stages never played get the enter effect first; others go straight to the start request.
        /// </summary>
        private void StateCheckGameStart()
        {
            if (this.isFirsTimeInSelectedStage)
            {
                this.mStateMachine.SwitchTo(this.StateStartTransitionBeforeMinigameEnter);
            }
            else
            {
                this.mStateMachine.SwitchTo(this.StateSaveStartGameData);
            }
        }

        /// <summary>
        /// A ClearCount of exactly 1 means this run was the first clear, so the result letter and
        /// reward are shown. Any other count goes straight to the closing transition.
        /// </summary>
        private void StateCheckResultDetails()
        {
            // 初回クリアか確認
            if (UserMinigameModel.Get(
                MinigameModel.Get(true).MinigameMasterId, true).ClearCount == 1)
            {
                this.mStateMachine.SwitchTo(this.StateShowResult);
            }
            else
            {
                this.mStateMachine.SwitchTo(this.StateStartTransitionAfterClearNotFirst);
            }
        }

        /// <summary>
        /// On a clear, waits for the clear effect to end. On a failure, marks the game failed,
        /// records a gem trace with the island id under the continue route, and waits for the
        /// continue choice.
        /// </summary>
        private void StateCheckStageClear()
        {
            if (MinigameModel.Get(true).IsClear)
            {
                this.mStateMachine.SwitchTo(this.StateWaitClearShowEnd);
            }
            else
            {
                this.mMinigameMain.SetFailed();

                EdenUserModel model = EdenUserModel.Get(true);
                Logger.Trace.Gem.Add(Logger.Trace.Gem.RouteCode.CONTINUE_MINIGAME, model.ActiveIslandId);
                this.mStateMachine.SwitchTo(this.StateWaitContinueScreen);
            }
        }

		/// <summary>
		/// Starts the gem shop or the invite flow, and both end in the abort transition. The web
		/// view and the announce view are torn down only in those two cases; any other type returns
		/// first and leaves the banner open.
		/// </summary>
		private void StateCheckWebViewAction()
		{
			switch (mWebViewActionType)
			{
				case EdenConstants.BANNER_WEBVIEW_ACTION_TYPE.ShopGem:
					mShopGem = new PopupShopGem(false);
					mStateMachine.SwitchTo(this.StatePopupShopGem);
					break;

				case EdenConstants.BANNER_WEBVIEW_ACTION_TYPE.Invite:
					mInvite = new Invite(InviteOrigin.Banner);
					mStateMachine.SwitchTo(this.StateInvite);
					break;

				default:
					this.mStateMachine.SwitchTo(this.StateWaitBannerInput);
					return;
			}

			Jalsato.Ville.WebViewEngine.Instance.Destroy();
			ViewEngine.GetInstance().RemoveView("Common.Announce", false);
		}

        /// <summary>
        /// Waits while neither flag is set. OK sends the follow request, and Cancel finishes at
        /// once.
        /// </summary>
        private void StateConfirmFollow()
        {
            if (mOk)
            {
                this.mStateMachine.SwitchTo(this.StateSendFollowAdd);
            }
            else if (mCancel)
            {
                this.mStateMachine.SwitchTo(this.StateDone);
            }
        }

        /// <summary>
        /// Ends the flow: raises IsDone, shows the map root again and exits the state machine.
        /// </summary>
        private void StateDone()
        {
            this.mDone = true;
            var map = ViewEngine.GetInstance().Map;
            map.MapRoot.SetActive(true);
            this.mStateMachine.Exit();
        }

        /// <summary>
        /// Handles special list events before main menu events, so a pick in the list takes effect
        /// before any button event queued in the same frame.
        /// </summary>
        private void StateEventSelection()
        {
            EventInfo scrollInfo;
            while (ViewEngine.GetInstance().TryPopEvent("Window.Menu.Minigame.Special", out scrollInfo))
            {
                switch (scrollInfo.Name)
                {
                    case "HitEvent":
                        // The event data is the row index in the special list, used to read that
                        // row's event master id.
                        int minigameUserListIndex = System.Convert.ToInt32(scrollInfo.Data);

                        this.mSelectedEventMasterId =
                            PresentationWindowMenuMinigameSpecialListModel.Get(
                            minigameUserListIndex, true).EventMasterId;

                        new PresentationWindowMenuMinigameSpecialModule().GoToLabel("HIDE");

                        mStateMachine.SwitchTo(this.StateSetEventStage);
                        return;

                    // Rebuilds the special list with isEnd true and waits again for it to load
                    // before handling input.
                    case "UpdateView":
                        ViewEngine.GetInstance().RemoveView("Window.Menu.Minigame.Special", false);
                        Hashtable parameter = new Hashtable();
                        parameter["isEnd"] = true;
                        ViewEngine.GetInstance().AddView("Window.Menu.Minigame.Special", parameter);
                        mStateMachine.SwitchTo(this.StateWaitLoadSpecialViewBeforeEventSelection);
                        return;
                }
            }

            EventInfo info;
            while (ViewEngine.GetInstance().TryPopEvent("Window.Menu.Minigame", out info))
            {
                switch (info.Name)
                {
                    case "BackPress":
                        // Clears every view before finishing, since going back from the event list
                        // leaves the minigame menus.
                        global::ViewEngine.GetInstance().ClearView();
                        this.mStateMachine.SwitchTo(this.StateDone);
                        return;

                    case "BuyHeartPress":
                        int currentHeart = UserStatusModel.Get(true).HeartCount;
                        int maxStoredHeart = MinigameBalanceModel.Get(true).StoredHeartMax;
                        int recoveryHeart = MinigameBalanceModel.Get(true).RecoveryHeartForGem;
                        if (currentHeart + recoveryHeart > maxStoredHeart)
                        {
                            ShowPopup(MasterTextModel.GetMessage("WindowMenuMinigameHeart_BuyLimit"));
                        }
                        else
                        {
                            ViewEngine.GetInstance().AddView("Window.Menu.Minigame.Heart", null);
                            this.mHeartPopupFromAction = this.StateEventSelection;
                            this.mStateMachine.SwitchTo(this.StateHeartPopup);
                        }
                        // Returns in both branches, so main menu events still queued stay for the
                        // next state.
                        return;

                    case "HelpPress":
                        this.mHelpPopupFromAction = this.StateEventSelection;
                        this.mStateMachine.SwitchTo(this.StateShowHelp);
                        return;

                    // Goes back to the regular stages. The background is switched to the island,
                    // the menu is rebuilt with its buttons disabled, and the special list is
                    // hidden; StateSetNormal enables the buttons once the hide ends.
                    case "RegularPress":
                    case "EscapePress":
                        // 内部的にはイベントに入っていないので切り替える
                        new PresentationWindowMenuMinigameBackgroundModule().SetChange(
                            "island_" + EdenUserModel.Get(true).ActiveIslandId);

                        ViewEngine.GetInstance().RemoveView("Window.Menu.Minigame", false);

						System.Collections.Hashtable hashTableForStageSelect= new Hashtable();
						hashTableForStageSelect["isEvent"] = this.mIsEvent;
						hashTableForStageSelect["id"] = EdenUserModel.Get(true).ActiveIslandId;
						hashTableForStageSelect["isEnabledButton"] = false;
						hashTableForStageSelect["isSpecial"] = false;
                        ViewEngine.GetInstance().AddView(
                            "Window.Menu.Minigame",
                            hashTableForStageSelect);

                        new PresentationWindowMenuMinigameSpecialModule().GoToLabel("HIDE");
                        mStateMachine.SwitchTo(this.StateSetNormal);
                        return;
                }
            }
        }

        /// <summary>
        /// The gem trace is logged for every event popped from the heart view, before its name is
        /// checked. Close returns to the state stored in mHeartPopupFromAction.
        /// </summary>
        private void StateHeartPopup()
        {
            EventInfo heartInfo;
            while (ViewEngine.GetInstance().TryPopEvent("Window.Menu.Minigame.Heart", out heartInfo))
            {
				Logger.Trace.Gem.Add(Logger.Trace.Gem.RouteCode.PURCHASE_MINIGAME_HEART, EdenUserModel.Get(true).ActiveIslandId);

                switch (heartInfo.Name)
                {
                    case "ClosePress":
                    case "EscapePress":
                        ViewEngine.GetInstance().RemoveView("Window.Menu.Minigame.Heart", false);
                        mStateMachine.SwitchTo(this.mHeartPopupFromAction);
                        return;

					case "HeartExchangePress":
						mStateMachine.SwitchTo(this.StateCheckExchangeHeart);
						return;
                }
            }
        }

		private void StateInvite()
		{
			mInvite.Update();

			if (mInvite.IsDone)
			{
				mStateMachine.SwitchTo(this.StateStartTransitionAfterAbortGame);
			}
		}

        /// <summary>
        /// Waits until the enter effect view, added under the previous transition, is prepared, and
        /// then opens the transition to reveal it.
        /// </summary>
        private void StateLoadMinigameEnterView()
        {
            if (ViewEngine.GetInstance().IsPrepared("Popup.Effect.Minigame.Enter"))
            {
                ViewEngine.GetInstance().OpenTransitionEffect();
                this.mStateMachine.SwitchTo(this.StateWaitMinigameEnter);
            }
        }

        /// <summary>
        /// Adds the result effect view. StateWaitMinigameResultView waits for it to be prepared
        /// before the clear check uses it.
        /// </summary>
        private void StateLoadMinigameResultView()
        {
            ViewEngine.GetInstance().AddView("Popup.Effect.Minigame.Result", null);
            this.mStateMachine.SwitchTo(this.StateWaitMinigameResultView);
        }

        /// <summary>
        /// Stays here while the game runs and sends the end request once the game reports game
        /// over.
        /// </summary>
        private void StateMain()
        {
            if (this.mMinigameMain.IsGameOver())
            {
                this.mStateMachine.SwitchTo(this.StateSendMinigameEndNotForce);
            }
        }

		private void StatePopupShopGem()
		{
			mShopGem.Update();

			if (mShopGem.IsDone)
			{
				mStateMachine.SwitchTo(this.StateStartTransitionAfterAbortGame);
			}
		}

		/// <summary>
		/// Finishes only after the follow request's completion callback has run.
		/// </summary>
		private void StateReceivedFollowAdd()
		{
			if (this.mFinishedFollowAddCom)
			{
				this.mStateMachine.SwitchTo(this.StateDone);
			}
		}

        /// <summary>
        /// Waits for the friend view's hide animation to end before removing the friend and animal
        /// views. The page is reset so the helper list reopens on its first page.
        /// </summary>
        private void StateRemoveFriendView()
        {
            EventInfo friendInfo;
            while (ViewEngine.GetInstance().TryPopEvent("Window.Menu.Minigame.Friend", out friendInfo))
            {
                switch (friendInfo.Name)
                {
                    case "HideEnd":
                        ViewEngine.GetInstance().RemoveView("Window.Menu.Minigame.Friend", false);
                        ViewEngine.GetInstance().RemoveView("Window.Menu.Minigame.Animal", false);
                        this.mFriendCurrentPage = 0;
                        this.mStateMachine.SwitchTo(this.StateWaitStageSelection);
                        break;
                }
            }
        }

		/// <summary>
		/// Sends the end request for an aborted run with a score of 0 and true as the third
		/// argument. The callback loads the minigame data and copies the user_minigame counts and
		/// max score into the saved UserMinigameModel. No failure handler is passed.
		/// </summary>
		private void StateRequestAbortGame()
		{
			this.mFinishedMinigameEndCom = false;
			MinigameModel model = MinigameModel.Get(true);
			CommunicationModule communicationModule = new CommunicationModule();
			communicationModule.MinigameEnd(model.MinigameInstanceId,
										 0,
										 true,
				delegate(Response response)
				{
					if (response.IsStatusOK)
					{
						// ミニゲーム終了レスポンス処理
						MinigameModule module = new MinigameModule();
						module.LoadMinigameData(response.Data["minigame"]);

						// ユーザーミニゲームレスポンス処理
						Jalsato.Ville.LitJson.JsonData userMinigame = response.Data["user_minigame"];
						// Each field is turned into text and then parsed as an int.
						int userMinigameMasterId = Convert.ToInt32(userMinigame["minigame_master_id"].ToString());
						int userMinigamePlayCount = Convert.ToInt32(userMinigame["play_count"].ToString());
						int userMinigameClearCount = Convert.ToInt32(userMinigame["clear_count"].ToString());
						int userMinigameMaxScore = Convert.ToInt32(userMinigame["max_score"].ToString());
						UserMinigameModel userMinigameModel = UserMinigameModel.Get(userMinigameMasterId, true);
						userMinigameModel.MinigameMasterId = userMinigameMasterId;
						userMinigameModel.PlayCount = userMinigamePlayCount;
						userMinigameModel.ClearCount = userMinigameClearCount;
						userMinigameModel.MaxScore = userMinigameMaxScore;
						userMinigameModel.Save(false);
						this.mFinishedMinigameEndCom = true;
					}
				});
			this.mStateMachine.SwitchTo(this.StateWaitResponseAbortGame);
		}

        /// <summary>
        /// Hides the map root behind the helper list and requests 20 helpers using the current page
        /// value. The success callback stores the total helper count in mTotalFriends.
        /// </summary>
        private void StateRequestFriendsData()
        {
            this.mFinishedFriendCom = false;
            
			var map = ViewEngine.GetInstance().Map;
			map.MapRoot.SetActive(false);

            CommunicationModule communicationModule = new CommunicationModule();

            communicationModule.MinigameHelpLoad(20, 
				this.mFriendCurrentPage, delegate(Response response)
            {
                if (response.IsStatusOK)
                {
                    mTotalFriends = new MinigameFriendModule().LoadMinigameFriendModel(response.Data);
                    this.mFinishedFriendCom = true;
                }
            }, null);


            mStateMachine.SwitchTo(this.StateWaitFriendsDataResponse);
        }

		/// <summary>
		/// First request of the flow. It loads the heart data, and its wait state then opens the
		/// menus.
		/// </summary>
		private void StateRequestPlayTimeData()
		{
			this.mFinishedMinigamePlayDataCom = false;

			CommunicationModule module = new CommunicationModule();
			module.MinigameCheck(0, true, 
				delegate(Response res)
				{
					if (res.IsStatusOK)
					{
						// ミニゲーム挑戦可能(消費)回数情報処理
						MinigameModule tModule = new MinigameModule();
						tModule.LoadMinigameHeartData(res.Data["minigame_heart"]);

						this.mFinishedMinigamePlayDataCom = true;
					}
				});

			mStateMachine.SwitchTo(this.StateWaitPlayTimeDataResponse);
		}

		/// <summary>
		/// Waits for the restart response sent by StateStartContinue before running the resume
		/// transition.
		/// </summary>
		private void StateRestart()
		{
			if (this.mFinishedRestartCom)
			{
				this.mStateMachine.SwitchTo(this.StateStartTransitionAfterContinue);
			}
		}

		/// <summary>
		/// Passes straight to StateWaitSaveAnimalSelection, which hides the animal view and shows
		/// the confirm view again.
		/// </summary>
		private void StateSaveAnimalSelection()
		{
			this.mStateMachine.SwitchTo(this.StateWaitSaveAnimalSelection);
		}

		/// <summary>
		/// Sends the start request with the stage master id, the deck slot ids, the chosen friend
		/// and that friend's animal instance id. The callback loads the minigame data, the hearts,
		/// the deck and the user status before raising the flag.
		/// </summary>
		private void StateSaveStartGameData()
		{
			this.mFinishedMinigameStartCom = false;

            int helperAnimalIndId = MinigameFriendModel.Get(this.mSelectedFriendId, true).AnimalInstanceId;
            int minigameMasterId = MinigameModel.Get(true).MinigameMasterId;
            List<long> deckIds = UserDeckModel.Get(true).GetSlotIds();

            new CommunicationModule().MinigameStart(minigameMasterId,
                deckIds.ToArray(),
                this.mSelectedFriendId,
                helperAnimalIndId,
				delegate(Response response)
				{
					if (response.IsStatusOK)
					{
						// ミニゲーム開始レスポンス処理
						MinigameModule minigameModule = new MinigameModule();
						minigameModule.LoadMinigameData(response.Data["minigame"]);

						// ミニゲーム挑戦可能(消費)回数情報処理
						minigameModule.LoadMinigameHeartData(response.Data["minigame_heart"]);

						// ユーザーデッキ情報処理
						UserCommonModule userCommonModule = new UserCommonModule();
						userCommonModule.UpdateDeck(response.Data["user_deck"], false);

						// ユーザーステート情報処理
						userCommonModule.UpdateStatus(response.Data, true);

						this.mFinishedMinigameStartCom = true;
					}
				});

			mStateMachine.SwitchTo(this.StateWaitSaveStartGameData);
		}

		/// <summary>
		/// Hides the confirm view and fills the animal list. An existing animal view is shown again
		/// through its SHOW label; otherwise a new one is added.
		/// </summary>
		private void StateSelectAnimals()
		{
            // 確認画面を隠す
            new PresentationWindowMenuMinigameConfirmModule().GoToLabel("HIDE");

            // どの動物を連れていくか選択する画面を出す
            new PresentationWindowMenuMinigameAnimalModule().ShowSelectableAnimals();

			if (ViewEngine.GetInstance().HasView("Window.Menu.Minigame.Animal"))
			{
				new PresentationWindowMenuMinigameAnimalModule().GoToLabel("SHOW");
			}
			else
			{
				ViewEngine.GetInstance().AddView("Window.Menu.Minigame.Animal", false);
			}
			this.mStateMachine.SwitchTo(this.StateWaitLoadAnimalSelectView);
		}

        /// <summary>
        /// Drops any main menu events still queued, so a press from the previous screen is not
        /// replayed on the helper list. Then it adds the friend view with the current page and
        /// isFirst true.
        /// </summary>
        private void StateSelectHelper()
        {
            ViewEngine.GetInstance().ClearEvent("Window.Menu.Minigame");
            Hashtable hashTable = new Hashtable();
            hashTable["currentPage"] = this.mFriendCurrentPage;
            hashTable["isFirst"] = true;
            ViewEngine.GetInstance().AddView(
                "Window.Menu.Minigame.Friend",
                hashTable);

            this.mStateMachine.SwitchTo(this.StateWaitLoadHelperView);
        }

        /// <summary>
        /// Shows the before-first-play tutorial to new players, using the same check as
        /// StateCheckFirstTutorialFromInfo.
        /// </summary>
        private void StateSelectStage()
        {
			// 初回プレイか確認
			if (UserMinigameModel.Count == 0 || 
				UserMinigameModel.Find().Where(i => i.MinigameMasterId == 1 && i.PlayCount == 0).Count() > 0)
			{
				this.mStateMachine.SwitchTo(this.StateStartTutorialBeforeSelectStage);
			}
			else
			{
				this.mStateMachine.SwitchTo(this.StateWaitStageSelection);
			}
        }

		/// <summary>
		/// Sends the continue request and starts the CONTINUE result frame at the same time.
		/// StateWaitContinueAndEffect waits for both the response and the ContinueEnd event.
		/// </summary>
		private void StateSendContinueAndEffect()
		{
			this.mFinishedGemContinueCom = false;

            MinigameModel model = MinigameModel.Get(true);
            new CommunicationModule().MinigameContinue(model.MinigameInstanceId,
                (response) =>
                {
                    if (response.IsStatusOK)
                    {
                        // ミニゲーム継続レスポンス処理
                        MinigameModule minigameModule = new MinigameModule();
                        minigameModule.LoadMinigameData(response.Data["minigame"]);

                        // ユーザーステート情報処理
                        new UserCommonModule().UpdateStatus(response.Data, true);

                        this.mFinishedGemContinueCom = true;
                    }
                });

			// 演出のチェック入れをここで行う
			new PresentationPopupEffectMinigameResultModule().SetResultFrame("CONTINUE");

			mStateMachine.SwitchTo(this.StateWaitContinueAndEffect);
		}

		/// <summary>
		/// The follow request's completion callback raises the flag without checking a status.
		/// </summary>
		private void StateSendFollowAdd()
		{
			this.mFinishedFollowAddCom = false;

            MinigameHelperModel helper = MinigameHelperModel.Get(true);
            new FollowUserModule().SendFollowAdd(helper.UserId, helper.Nickname, true,
                delegate
                {
                    this.mFinishedFollowAddCom = true;
                });

			mStateMachine.SwitchTo(this.StateReceivedFollowAdd);
		}

		/// <summary>
		/// Sends the gem heart purchase request with 24 as its first argument. On an OK response it
		/// loads the hearts and status, then shows a popup where #{Quantity} is replaced by
		/// RecoveryHeartForGem, for example "5". The flag rises only when the player presses OK on
		/// that popup.
		/// </summary>
		private void StateSendHeartPurchaseRequest()
		{
			this.mFinishedPurchaseHeartCom = false;

			CommunicationModule communicationModule = new CommunicationModule();
			communicationModule.GemPurchaseHeart(24, delegate(Response response)
			{
				if (response.IsStatusOK)
				{
					// ミニゲーム挑戦可能(消費)回数応答処理
					new MinigameModule().LoadMinigameHeartData(response.Data["minigame_heart"]);

					// ユーザーステータス情報処理
					new UserCommonModule().UpdateStatus(response.Data, true);

					// 獲得ポップアップ
                    string message = MasterTextModel.GetMessage("WindowMenuMinigameHeart_PopupPurchase").Replace(
                        "#{Quantity}", MinigameBalanceModel.Get(true).RecoveryHeartForGem.ToString());

					ViewEngine.GetInstance().ShowPopup(
						global::LwfPopupWindow.WindowType.S,
						global::LwfPopupWindow.BackgroundType.NORMAL,
						global::LwfPopupWindow.Label.SHOW_OK,
						message,
						string.Empty,
						string.Empty,
						string.Empty,
						0,
						0,
						0,
						0,
						0, 
						0,
						-1,
						-1,
						null,
						null,
						null,
						null,
						delegate{
							this.mFinishedPurchaseHeartCom = true;
						},
						null,
						null,
						false,
						false,
						null, null, null);
				}
			});
			mStateMachine.SwitchTo(this.StateWaitHeartPurchaseRequest);
		}

		/// <summary>
		/// Reads the score before clearing the island and completion flags, then sends the normal
		/// end request. Two callbacks are passed: the response callback and a retry-limit handler.
		/// The wait state picks the next step from which of them ran.
		/// </summary>
		private void StateSendMinigameEndNotForce()
		{
			int score = this.mMinigameMain.Score();

			this.mHasNewIsland = false;
			this.mHasExpand = false;
			this.mFinishedMinigameEndCom = false;
            this.mFinishedMinigameEndComSuccess = false;

			MinigameModel model = MinigameModel.Get(true);
			CommunicationModule communicationModule = new CommunicationModule();

			communicationModule.MinigameEnd(model.MinigameInstanceId,
										 score,
										 false,
				delegate(Response response)
				{
					if (response.IsStatusOK)
					{
						// ミニゲーム終了レスポンス処理
						MinigameModule module = new MinigameModule();
						module.LoadMinigameData(response.Data["minigame"]);

						// ユーザーミニゲームレスポンス処理
						Jalsato.Ville.LitJson.JsonData userMinigame = response.Data["user_minigame"];
						int userMinigameMasterId = Convert.ToInt32(userMinigame["minigame_master_id"].ToString());
						int userMinigamePlayCount = Convert.ToInt32(userMinigame["play_count"].ToString());
						int userMinigameClearCount = Convert.ToInt32(userMinigame["clear_count"].ToString());
						int userMinigameMaxScore = Convert.ToInt32(userMinigame["max_score"].ToString());
						UserMinigameModel userMinigameModel = UserMinigameModel.Get(userMinigameMasterId, true);
						userMinigameModel.MinigameMasterId = userMinigameMasterId;
						userMinigameModel.PlayCount = userMinigamePlayCount;
						userMinigameModel.ClearCount = userMinigameClearCount;
						userMinigameModel.MaxScore = userMinigameMaxScore;
						userMinigameModel.Save(false);

                        // 報酬受け取り
                        UserCommonModule userCommonModule = new UserCommonModule();
                        // Rewards, unlocks, island data and balance are each applied only when
                        // their key is present in the response.
                        if (response.Data["user_present"] != null)
                        {
                            // 報酬受け取りを反映
                            Jalsato.Ville.LitJson.JsonData rewardDataArray = response.Data["user_present"];
                            for (int i = 0; i < rewardDataArray.Count; ++i)
                            {
                                userCommonModule.UpdatePresent(rewardDataArray[i], true);
                            }
                        }

                        // アンロックデータ反映
                        if (response.Data["unlock_list"] != null)
                        {
                            userCommonModule.UpdateUserUnlockData(response.Data["unlock_list"]);
                        }

						// 土地解放情報処理
						if( response.Data["user_island"] != null )
						{
							this.mExpandIslandMasterId = Convert.ToInt32(response.Data["user_island"]["island_master_id"].ToString());

							// 現在の島を解放、もしくは切り替え
							IslandDisableObjectModel.Truncate(false);
							new IslandModule().Load(response.Data["user_island"], this.mExpandIslandMasterId);

							// 解放か拡大かを確認
							int expand_num = Convert.ToInt32( response.Data["user_island"]["expand_num"].ToString() );
							// For example, an expand_num of 0 marks a newly unlocked island, while
							// 2 marks an expansion of the current one.
							if( expand_num == 0 )
							{
								this.mHasNewIsland = true;
							}
							else
							{
								this.mHasExpand = true;
							}
						}

                        // デッキ枠拡大情報処理
                        if (response.Data["balance"] != null && response.Data["balance"].Count > 0)
                        {
							Jalsato.Ville.LitJson.JsonData execution = response.Data["balance"]["execution"];
							int afterAnimalMax = Convert.ToInt32(execution["after_animal_max"].ToString());
							this.mAddAnimalMax = afterAnimalMax - Convert.ToInt32(execution["before_animal_max"].ToString());

							// 島情報を更新
							var island = UserIslandModel.Get(EdenUserModel.Get(true).ActiveIslandId, true);
							// Stores the new animal capacity on the active island's record.
							island.AnimalMax = afterAnimalMax;
							island.Save();

							// バランスモデルを更新
							Jalsato.Ville.LitJson.JsonData balance = response.Data["balance"]["balance"];
							int nextAnimalMax = Convert.ToInt32(balance["next_animal_max"].ToString());
							int gemToExpandAnimalMax = Convert.ToInt32(balance["gem_to_expand_animal_max"].ToString());
							bool isDiscountAnimalMax = Convert.ToBoolean(balance["is_discount_animal_max"].ToString());
							int discountGemToExpandAnimalMax = Convert.ToInt32(balance["discount_gem_to_expand_animal_max"].ToString());

							var balanceModel = UserBalanceModel.Get(true);
							balanceModel.NextAnimalMax = nextAnimalMax;
							balanceModel.GemToExpandAnimalMax = gemToExpandAnimalMax;
							balanceModel.IsDiscountAnimalMax = isDiscountAnimalMax;
							balanceModel.DiscountGemToExpandAnimalMax = discountGemToExpandAnimalMax;
							balanceModel.Save();
                        }
					}
                    // Set outside the status check, so a non-OK response also counts as finished
                    // and leads on to the result view.
                    this.mFinishedMinigameEndComSuccess = true;
                    this.mFinishedMinigameEndCom = true;
				}, 
                () =>
                {
					// ミニゲーム終了APIがリトライ限界数に達したらでてくる想定。
                    this.mFinishedMinigameEndComSuccess = false;
                    this.mFinishedMinigameEndCom = true;
                },
                null);

			this.mStateMachine.SwitchTo(this.StateWaitMinigameEndNotForce);
		}

		/// <summary>
		/// Sends the restart after a paid continue. Only an OK response raises the flag that
		/// StateWaitRestartAfterContinue polls.
		/// </summary>
		private void StateSendRestartAfterContinue()
		{
			this.mFinishedRestartCom = false;

			MinigameModel model = MinigameModel.Get(true);
			CommunicationModule communicationModule = new CommunicationModule();
			communicationModule.MinigameRestart(model.MinigameInstanceId,
										 delegate(Response response)
				{
					if (response.IsStatusOK)
					{
						// ミニゲーム再開レスポンス処理
						MinigameModule module = new MinigameModule();
						module.LoadMinigameData(response.Data["minigame"]);
						this.mFinishedRestartCom = true;
					}
				});

			mStateMachine.SwitchTo(this.StateWaitRestartAfterContinue);
		}

		/// <summary>
		/// Reloads the helper list at an offset of page times 20. For example, page 2 asks from 40.
		/// Unlike the first load, it does not store the total count.
		/// </summary>
		private void StateSendUpdateHelperLoad()
		{
			this.mFinishedFriendCom = false;

			int pageNum = 0;
			pageNum = this.mFriendCurrentPage * 20;
            CommunicationModule module = new CommunicationModule();
            module.MinigameHelpLoad(20, pageNum, delegate(Response response)
            {
                if (response.IsStatusOK)
                {
                    new MinigameFriendModule().LoadMinigameFriendModel(response.Data);

                    this.mFinishedFriendCom = true;
                }
            }, null);

		    this.mStateMachine.SwitchTo(this.StateWaitUpdateHelperLoad);
		}

        /// <summary>
        /// Waits for the background change to end, then enables the menu buttons and waits for the
        /// special list to load.
        /// </summary>
        private void StateSetEvent()
        {
            EventInfo info;
            while (ViewEngine.GetInstance().TryPopEvent("Window.Menu.Minigame.Background", out info))
            {
                switch (info.Name)
                {
                    case "BgChangeEnd":
                        new PresentationWindowMenuMinigameModule().SetButtonEnabled();
                        this.mStateMachine.SwitchTo(this.StateWaitLoadSpecialViewBeforeEventSelection);
                        break;
                }
            }
        }

        /// <summary>
        /// Marks event mode and rebuilds the menu with the chosen event's id, so the stage list
        /// shows that event's stages.
        /// </summary>
        private void StateSetEventStage()
        {
            this.mIsEvent = true;

			ViewEngine.GetInstance().RemoveView("Window.Menu.Minigame", false);
			Hashtable hashTable = new Hashtable();
			hashTable["isEvent"] = this.mIsEvent;
			hashTable["id"] = this.mSelectedEventMasterId;
			hashTable["isEnabledButton"] = true;
			hashTable["isSpecial"] = false;
			ViewEngine.GetInstance().AddView( "Window.Menu.Minigame", hashTable);

            this.mStateMachine.SwitchTo(this.StateWaitStageSelection);
        }

        /// <summary>
        /// Waits for the special list's hide to end, then removes it, enables the menu buttons and
        /// returns to stage selection.
        /// </summary>
        private void StateSetNormal()
        {
			EventInfo info;
			while (ViewEngine.GetInstance().TryPopEvent("Window.Menu.Minigame.Special", out info))
			{
				switch (info.Name)
				{
				case "HideEnd":
					ViewEngine.GetInstance().RemoveView("Window.Menu.Minigame.Special", false);
                    new PresentationWindowMenuMinigameModule().SetButtonEnabled();
					this.mStateMachine.SwitchTo(this.StateWaitStageSelection);
					break;
				}
			}
        }

		/// <summary>
		/// Resets both answers, then shows an OK/Cancel popup asking to abort. Its buttons raise
		/// the flags that StateWaitAbortConfirmation polls.
		/// </summary>
		private void StateShowAbortConfirmation()
		{
			this.mContinueConfirmOk = this.mContinueConfirmCancel = false;
			ViewEngine.GetInstance().ShowPopup(
				POPUPWINDOW_TYPECODE.M,
				POPUPWINDOW_BACKGROUND_TYPECODE.NORMAL,
				POPUPWINDOW_MESSAGE_LABEL.SHOW_OK_CANCEL,
				MasterTextModel.GetMessage("PopupWindow_Minigame_AbortConfirmation"),
				string.Empty, string.Empty, string.Empty,
				0, 0, 0, 0, 0, 0, -1, -1, null, null, null, null,
				delegate {	// ok
					this.mContinueConfirmOk = true;
				},
				delegate {	// cancel
					this.mContinueConfirmCancel = true;
				},
				null, false, false, null, null, null);

			this.mStateMachine.SwitchTo(this.StateWaitAbortConfirmation);
		}

		/// <summary>
		/// Adds the after-clear help for stage 1 or stage 2. StateWaitClearScreen switches here
		/// only for those two ids, so the wait state always has a popup to close.
		/// </summary>
		private void StateShowAfterClearTutorial()
		{
			int minigameMasterId = MinigameModel.Get(true).MinigameMasterId;

			if (minigameMasterId == 1)
			{
				ViewEngine.GetInstance().AddView("Popup.Help.Minigame", 
					MinigameTutorialSetting.AFTER_CLEAR_STAGE1);
			}
			else if (minigameMasterId == 2)
			{
				ViewEngine.GetInstance().AddView("Popup.Help.Minigame", 
					MinigameTutorialSetting.AFTER_CLEAR_STAGE2);
			}

			this.mStateMachine.SwitchTo(this.StateWaitAfterClearTutorial);
		}

        /// <summary>
        /// Reuses the confirm view when it exists, rebuilding its list for the chosen friend and
        /// showing it; otherwise it adds a new confirm view.
        /// </summary>
        private void StateShowAnimalChecking()
        {
            if (ViewEngine.GetInstance().HasView("Window.Menu.Minigame.Confirm"))
            {
                PresentationWindowMenuMinigameConfirmModule mModule = new PresentationWindowMenuMinigameConfirmModule();
                mModule.CreateList(this.mSelectedFriendId);
                mModule.GoToLabel("SHOW");
            }
            else
            {
                global::ViewEngine.GetInstance().AddView("Window.Menu.Minigame.Confirm",
                    this.mSelectedFriendId);
            }

            this.mStateMachine.SwitchTo(this.StateWaitLoadConfirmView);
        }

        /// <summary>
        /// Shows a one-button popup saying the event is closed. OK raises mOk, and the wait state
        /// then goes to mEventClosedToAction.
        /// </summary>
        private void StateShowEventClosedPopup()
        {
            this.mOk = false;

            ViewEngine.GetInstance().ShowPopup(
                global::LwfPopupWindow.WindowType.M,
                global::LwfPopupWindow.BackgroundType.NORMAL,
                global::LwfPopupWindow.Label.SHOW_OK,
                MasterTextModel.GetMessage("PopupWindow_ClosedEvent"),
                string.Empty,
                string.Empty,
                string.Empty,
                0, 0, 0, 0, 0, 0, -1, -1, null, null, null, null,
                delegate
                {
                    this.mOk = true;
                },
                null,
                null,
                false,
                false,
                null, null, null);

            this.mStateMachine.SwitchTo(this.StateWaitEventClosedPopup);
        }

		/// <summary>
		/// Passes the extra animal capacity and the island id to the expand message view.
		/// </summary>
		private void StateShowExpandPopup()
		{
			Hashtable hashTable = new Hashtable();
			hashTable["popupType"] = "expand";
			hashTable["addAnimalMax"] = this.mAddAnimalMax;
			hashTable["expandIslandMasterId"] = this.mExpandIslandMasterId;
			ViewEngine.GetInstance().AddView("Window.Message.Expand", hashTable);
			this.mStateMachine.SwitchTo(this.StateWaitExpandPopup);
		}

		/// <summary>
		/// Plays the island's expand animation. Its completion callback raises mIsEndExpand.
		/// </summary>
		private void StateShowExpansion()
		{
			this.mIsEndExpand = false;
			MapIsland island = (MapIsland)ViewEngine.GetInstance().Map.GetMapElement(typeof(PresentationIslandModel), EdenUserModel.Get(true).ActiveIslandId);
			island.Expand( delegate(){ mIsEndExpand = true; } );
			this.mStateMachine.SwitchTo(this.StateWaitShowExpansion);
		}

		private void StateShowGetIncentive()
		{
			new PresentationPopupEffectMinigameResultModule().SetEffectFrame("REWARD");
			this.mStateMachine.SwitchTo(this.StateWaitGetIncentive);
		}

        /// <summary>
        /// Picks the help by the furthest progress, checked from the highest stage down. For
        /// example, a player who has cleared stage 2 but not yet played stage 3 gets
        /// AFTER_CLEAR_STAGE2_FROM_START.
        /// </summary>
        private void StateShowHelp()
        {
            // 最大ステージを優先
            if (UserMinigameModel.Get(3, true).PlayCount > 0)
            {
                ViewEngine.GetInstance().AddView("Popup.Help.Minigame",
                    MinigameTutorialSetting.BEFORE_PLAYING_STAGE3_FROM_START);
            }
            else if (UserMinigameModel.Get(2, true).ClearCount > 0)
            {
                ViewEngine.GetInstance().AddView("Popup.Help.Minigame",
                    MinigameTutorialSetting.AFTER_CLEAR_STAGE2_FROM_START);
            }
            else if (UserMinigameModel.Get(2, true).PlayCount > 0)
            {
                ViewEngine.GetInstance().AddView("Popup.Help.Minigame",
                    MinigameTutorialSetting.BEFORE_PLAYING_STAGE2_FROM_START);
            }
            else if (UserMinigameModel.Get(1, true).ClearCount > 0)
            {
                ViewEngine.GetInstance().AddView("Popup.Help.Minigame",
                    MinigameTutorialSetting.AFTER_CLEAR_STAGE1_FROM_START);
            }
            else if (UserMinigameModel.Get(1, true).PlayCount > 0)
            {
                ViewEngine.GetInstance().AddView("Popup.Help.Minigame",
                    MinigameTutorialSetting.BEFORE_PLAYING_STAGE1_FROM_START);
            }
            else
            {
                ViewEngine.GetInstance().AddView("Popup.Help.Minigame",
                    MinigameTutorialSetting.BEFORE_FIRST_PLAY_FROM_START);
            }

            this.mStateMachine.SwitchTo(this.StateWaitHelp);
        }

		/// <summary>
		/// Shows the new-island message. When it finishes, the character talk starts.
		/// </summary>
		private void StateShowNewIslandPopup()
		{
			Hashtable hashTable = new Hashtable();
			hashTable["popupType"] = "new_island";
			ViewEngine.GetInstance().AddView("Window.Message.Expand", hashTable);
			this.mStateMachine.SwitchTo(this.StateWaitNewIslandPopup);
		}

		/// <summary>
		/// Moves the result effect to its LETTER frame; the player presses OK to go on to the
		/// reward.
		/// </summary>
		private void StateShowResult()
		{
			new PresentationPopupEffectMinigameResultModule().SetEffectFrame("LETTER");
			this.mStateMachine.SwitchTo(this.StateWaitShowResult);
		}

        /// <summary>
        /// Shown when the end request gave up after its retries. OK sends the end request again
        /// with the current score.
        /// </summary>
        private void StateShowRetryMinigameEndPopup()
        {
            this.mOk = false;

            ViewEngine.GetInstance().ShowPopup(
                global::LwfPopupWindow.WindowType.M,
                global::LwfPopupWindow.BackgroundType.NORMAL,
                global::LwfPopupWindow.Label.SHOW_OK,
                MasterTextModel.GetMessage("PopupWindow_MinigameRetry"),
                string.Empty,
                string.Empty,
                string.Empty,
                0, 0, 0, 0, 0, 0, -1, -1, null, null, null, null,
                delegate
                {
                    this.mOk = true;
                },
                null,
                null,
                false,
                false,
                null, null, null);

            this.mStateMachine.SwitchTo(this.StateWaitRetryMinigameEndPopup);
        }

		/// <summary>
		/// Resumes a saved run when MinigameModel reports IsContinued; otherwise it starts from the
		/// heart data request.
		/// </summary>
		private void StateStart()
		{
			if (MinigameModel.Get(true).IsContinued())
			{
				this.mStateMachine.SwitchTo(this.StateStartContinue);
			}
			else
			{
				this.mStateMachine.SwitchTo(this.StateRequestPlayTimeData);
			}
		}

		/// <summary>
		/// Opens the gem shop as a sub-flow; mGemPopupFromAction decides where it returns.
		/// </summary>
		private void StateStartBuyGem()
		{
            this.mShopGem = new PopupShopGem(true);
            mStateMachine.SwitchTo(this.StateWaitBuyGem);
		}

		/// <summary>
		/// Starts the new-island character talk at message 1, with the character and message views
		/// shown through their SHOW_LB labels.
		/// </summary>
		private void StateStartCharacterMessage()
		{
			// ここから起動
			SoundEngine.GetInstance().PlayBGM("BGM.Home1", true);

			this.mCharacterMessageId = 1;

			string key = string.Format("NewIsland{0}_Character_Message{1}", this.mExpandIslandMasterId, this.mCharacterMessageId);
			string message = MasterTextModel.GetMessage(key);
			new PresentationTutorialCharacterModule().SetLabel("SHOW_LB");
			new PresentationTutorialplusMessageModule().SetMessage(message, "SHOW_LB", true);

			ViewEngine.GetInstance().AddView("Tutorialplus.Message", null);
			ViewEngine.GetInstance().AddView("Tutorial.Character", null);

			mStateMachine.SwitchTo(this.StateWaitCharacterMessage);
		}

		/// <summary>
		/// A saved State of 2 rebuilds the run at once with forced finish. A State of 3 or 4 first
		/// sends a restart and rebuilds without it. Any other value makes no switch, so this state
		/// runs again on the next frame.
		/// </summary>
		private void StateStartContinue()
		{
			MinigameModel model = MinigameModel.Get(true);
			if (model.State == 2)
			{
				this.mIsForceFinish = true;
				this.mStateMachine.SwitchTo(this.StateStartTransitionAfterContinue);
			}
			else if (model.State == 3 || model.State == 4)
			{
				this.mFinishedRestartCom = false;

				CommunicationModule communicationModule = new CommunicationModule();
				communicationModule.MinigameRestart(model.MinigameInstanceId,
											 delegate(Response response)
				{
					if (response.IsStatusOK)
					{
						// ミニゲーム再開レスポンス処理
						MinigameModule module = new MinigameModule();
						module.LoadMinigameData(response.Data["minigame"]);
						this.mFinishedRestartCom = true;
					}
				});

				this.mIsForceFinish = false;
				this.mStateMachine.SwitchTo(this.StateRestart);
			}
		}

		/// <summary>
		/// Pushes the camera to the island centre, using integer halves of the island size. For
		/// example, a size of 21 by 16 gives grid (10, 8).
		/// </summary>
		private void StateStartExpandCameraTransition()
		{
			MasterIslandModel master = MasterIslandModel.Get(EdenUserModel.Get(true).ActiveIslandId);
			Vector3 pos = new GridPosition(master.SizeX / 2, master.SizeY / 2).ToPosition();
			new PresentationCameraModule().Push(pos.x, pos.y, 3f);
			this.mStateMachine.SwitchTo(this.StateWaitExpandCameraTransition);
		}

		/// <summary>
		/// Waits for the confirm view's heart spend animation to end before deciding whether the
		/// enter effect is needed.
		/// </summary>
		private void StateStartHeartAnimation()
        {
            EventInfo confirmInfo;
            while (ViewEngine.GetInstance().TryPopEvent("Window.Menu.Minigame.Confirm", out confirmInfo))
            {
                switch (confirmInfo.Name)
                {
                    case "HeartSpendEnd":
						mStateMachine.SwitchTo(this.StateCheckGameStart);
						return;
                }
            }
        }

		/// <summary>
		/// Sends the move to the new island. On success it removes the shop views, updates the
		/// balance, changes the map to that island while skipping its event, and shows the map
		/// root.
		/// </summary>
		private void StateStartIslandMoveCom()
		{
			this.mFinishedIslandMoveCom = false;

			new CommunicationModule().IslandMove(this.mExpandIslandMasterId, delegate(Response response)
			{
				if (response.IsStatusOK)
				{
                    // ショップのアイテム切り替わりを消す
                    global::ViewEngine.GetInstance().RemoveView("Menu.Main.Shop.Plant", true);
                    global::ViewEngine.GetInstance().RemoveView("Menu.Main.Shop.Decoration", true);

					// 島情報変更
					new UserCommonModule().UpdateBalanceModel(response.Data["balance"]);
					bool isSkipEvent = true;
					new IslandModule().ChangeMap(this.mExpandIslandMasterId, isSkipEvent);

					// マップを出しておく
					var map = ViewEngine.GetInstance().Map;
					map.MapRoot.SetActive(true);
					this.mFinishedIslandMoveCom = true;
				}
			});

			this.mStateMachine.SwitchTo(this.StateWaitIslandMoveCom);
		}

		/// <summary>
		/// Switches the BGM and plays the island expand effect for the unlocked island.
		/// </summary>
		private void StateStartNewIslandAnimation()
		{
			// BGM変更
			SoundEngine.GetInstance().PlayBGM("BGM.Opening1", true);

			ViewEngine.GetInstance().AddView("Popup.Effect.Island.Expand", this.mExpandIslandMasterId);
			this.mStateMachine.SwitchTo(this.StateWaitNewIslandAnimation);
		}

		/// <summary>
		/// Sets the island-move zoom power, places the camera far over the island centre, then
		/// zooms near and starts the white cloud transition. The power is set back to the default
		/// when the transition is done.
		/// </summary>
		private void StateStartShowingNewIsland()
		{
			SoundEngine.GetInstance().StopBGM();
			SoundEngine.GetInstance().PlaySE("Code.Island.Transition.In");

			PresentationCameraModel cameraModel = PresentationCameraModel.Get(true);
			cameraModel.Current.OrthographicTransitionPower = PresentationCameraModule.ISLAND_MOVE_ORTHOGRAPHICSIZE_TRANSITON_POWER;

			MasterIslandModel master = MasterIslandModel.Get(EdenUserModel.Get(true).ActiveIslandId);
			Vector3 pos = new GridPosition(master.SizeX / 2, master.SizeY / 2).ToPosition();
			new PresentationCameraModule().SetPositionImmediately(pos.x, pos.y, 0, PresentationCameraModule.ISLAND_MOVE_ZOOM_FAR);
			new PresentationCameraModule().Change(pos.x, pos.y, PresentationCameraModule.ISLAND_MOVE_ZOOM_NEAR);
			Hashtable hashTable = new Hashtable();
			hashTable["label"] = "WHITE";
			ViewEngine.GetInstance().AddView("Popup.Effect.Island.Transition", hashTable);

			this.mStateMachine.SwitchTo(this.StateWaitShowingNewIsland);
		}

		/// <summary>
		/// Plays the gem effect and its sound. StateWaitThrowGem waits for the effect to finish
		/// before restarting the game.
		/// </summary>
		private void StateStartThrowGem()
		{
			ViewEngine.GetInstance().AddView("Popup.Effect.Magicberry", null);
			SoundEngine.GetInstance().PlaySE("Code.Fertilizer");

			mStateMachine.SwitchTo(this.StateWaitThrowGem);
		}

		/// <summary>
		/// The transition callback runs once the screen is covered. It opens the transition again,
		/// removes the result view, finishes the game and shows the map root before raising
		/// mIsClosedTransition.
		/// </summary>
		private void StateStartTransitionAfterAbortGame()
		{
			this.mIsClosedTransition = false;
			ViewEngine.GetInstance().ShowTransitionView(delegate()
			{
				ViewEngine.GetInstance().OpenTransitionEffect();
				ViewEngine.GetInstance().RemoveView("Popup.Effect.Minigame.Result", false);
				mMinigameMain.Finish();

				// マップを出しておく
				var map = ViewEngine.GetInstance().Map;
				map.MapRoot.SetActive(true);

				this.mIsClosedTransition = true;
			}, false);
			this.mStateMachine.SwitchTo(this.StateWaitTransitionAfterAbortGame);
		}

		/// <summary>
		/// Leaves the map root hidden here; StateCheckExpand decides whether to show it.
		/// </summary>
		private void StateStartTransitionAfterClearFirst()
		{
			this.mIsClosedTransition = false;
			ViewEngine.GetInstance().ShowTransitionView(delegate()
			{
				ViewEngine.GetInstance().RemoveView("Popup.Effect.Minigame.Result", false);
				ViewEngine.GetInstance().OpenTransitionEffect();
				this.mIsClosedTransition = true;
			}, false);
			this.mStateMachine.SwitchTo(this.StateWaitTransitionAfterClearFirst);
		}

		/// <summary>
		/// Removes the result view and shows the map root under the covered screen.
		/// </summary>
		private void StateStartTransitionAfterClearNotFirst()
		{
			this.mIsClosedTransition = false;
			ViewEngine.GetInstance().ShowTransitionView(delegate()
			{
				ViewEngine.GetInstance().RemoveView("Popup.Effect.Minigame.Result", false);
				ViewEngine.GetInstance().OpenTransitionEffect();

				// マップを出しておく
				var map = ViewEngine.GetInstance().Map;
				map.MapRoot.SetActive(true);

				this.mIsClosedTransition = true;
			}, false);
			this.mStateMachine.SwitchTo(this.StateWaitTransitionAfterClearNotFirst);
		}

		/// <summary>
		/// Clears every view, then rebuilds the saved run under the covered screen. The game is
		/// built from its GameType, and HarvestMain is given the saved score and the forced-finish
		/// flag.
		/// </summary>
		private void StateStartTransitionAfterContinue()
		{
			this.mIsClosedTransition = false;
			ViewEngine.GetInstance().ClearView();
			ViewEngine.GetInstance().ShowTransitionView(delegate()
			{
				ViewEngine.GetInstance().ShowBlackView();

				// マップを待機しておく
				var map = ViewEngine.GetInstance().Map;
				map.MapRoot.SetActive(false);

				// ミニゲーム開始
				List<long> iDecks = UserDeckModel.Get(true).GetSlotIds();
                MinigameModel minigameModel = MinigameModel.Get(true);
                MasterMinigameModel master = MasterMinigameModel.Get(minigameModel.MinigameMasterId);
                switch (master.GameType)
                {
                    case (int)MasterMinigameModel.GAMETYPE.HARVEST: 
                        this.mMinigameMain = new HarvestMain(minigameModel.MinigameMasterId, iDecks, minigameModel.Score, this.mIsForceFinish);
                        break;
                    case (int)MasterMinigameModel.GAMETYPE.DROP:
                        this.mMinigameMain = new DropMain();
                        break;
                }

				ViewEngine.GetInstance().OpenTransitionEffect();
				this.mIsClosedTransition = true;
			}, false);

			this.mStateMachine.SwitchTo(this.StateWaitTransitionAfterContinue);
		}

		/// <summary>
		/// Removes the selection and enter views under the covered screen, then builds a fresh game
		/// for the stage from its GameType and the deck.
		/// </summary>
		private void StateStartTransitionBeforeMain()
		{
			this.mIsClosedTransition = false;
			ViewEngine.GetInstance().ShowTransitionView(delegate()
			{
				clearMinigameSelectView();
				clearMinigameEffectView();

                int minigameMasterId = MinigameModel.Get(true).MinigameMasterId;

                List<long> iDecks = UserDeckModel.Get(true).GetSlotIds();
                MasterMinigameModel master = MasterMinigameModel.Get(minigameMasterId);
                switch (master.GameType)
                {
                    case (int)MasterMinigameModel.GAMETYPE.HARVEST:
                        this.mMinigameMain = new HarvestMain(minigameMasterId, iDecks);
                        break;
                    case (int)MasterMinigameModel.GAMETYPE.DROP:
                        this.mMinigameMain = new DropMain();
                        break;
                }

				ViewEngine.GetInstance().OpenTransitionEffect();
				this.mIsClosedTransition = true;
			}, false);

			this.mStateMachine.SwitchTo(this.StateWaitTransitionBeforeMain);
		}

		/// <summary>
		/// Adds the enter effect under the covered screen. The selection menus are removed by the
		/// wait state afterwards.
		/// </summary>
		private void StateStartTransitionBeforeMinigameEnter()
		{
			this.mIsClosedTransition = false;
			ViewEngine.GetInstance().ShowTransitionView(delegate()
				{
					ViewEngine.GetInstance().AddView("Popup.Effect.Minigame.Enter", null);
					this.mIsClosedTransition = true;
				}, false);

			this.mStateMachine.SwitchTo(this.StateWaitTransitionBeforeMiniGameEnter);
		}

		private void StateStartTutorialBeforeEvent()
		{
			ViewEngine.GetInstance().AddView("Popup.Help.Minigame", 
				MinigameTutorialSetting.BEFORE_FIRST_PLAY);

			mStateMachine.SwitchTo(this.StateWaitTutorialBeforeEvent);
		}

		/// <summary>
		/// Adds the before-play help for stages 1 to 3. StateWaitMinigameEnter comes here only for
		/// those ids.
		/// </summary>
		private void StateStartTutorialBeforeMinigame()
		{
			int minigameMasterId = MinigameModel.Get(true).MinigameMasterId;

			if (minigameMasterId == 1)
			{
				ViewEngine.GetInstance().AddView("Popup.Help.Minigame", 
					MinigameTutorialSetting.BEFORE_PLAYING_STAGE1);
			}
			else if (minigameMasterId == 2)
			{
				ViewEngine.GetInstance().AddView("Popup.Help.Minigame", 
					MinigameTutorialSetting.BEFORE_PLAYING_STAGE2);
			}
			else if (minigameMasterId == 3)
			{
				ViewEngine.GetInstance().AddView("Popup.Help.Minigame", 
					MinigameTutorialSetting.BEFORE_PLAYING_STAGE3);
			}

			mStateMachine.SwitchTo(this.StateWaitTutorialBeforeMinigame);
		}

		private void StateStartTutorialBeforeSelectStage()
		{
			ViewEngine.GetInstance().AddView("Popup.Help.Minigame", 
				MinigameTutorialSetting.BEFORE_FIRST_PLAY);

			mStateMachine.SwitchTo( this.StateWaitTutorialBeforeSelectStage );
		}

        /// <summary>
        /// Reached after the closed-event popup shown from the confirm screen. It removes the
        /// helper and animal views, hides the confirm view, rebuilds the special list and leaves
        /// event mode.
        /// </summary>
        private void StateViewSettingBeforeEventSelection()
        {
            ViewEngine.GetInstance().RemoveView("Window.Menu.Minigame.Friend", false);
            ViewEngine.GetInstance().RemoveView("Window.Menu.Minigame.Animal", false);
            new PresentationWindowMenuMinigameConfirmModule().GoToLabel("HIDE");

            ViewEngine.GetInstance().RemoveView("Window.Menu.Minigame.Special", false);
            ViewEngine.GetInstance().AddView("Window.Menu.Minigame.Special");

            PresentationWindowMenuMinigameModule module = new PresentationWindowMenuMinigameModule();
            module.GoToLabel("SWAP_END");
            module.SetStageButton("REGULAR");
            mIsEvent = false;

            this.mStateMachine.SwitchTo(this.StateWaitViewSettingBeforeEventSelection);
        }

		/// <summary>
		/// Reached after the closed-event popup shown from the stage list. It leaves event mode,
		/// hides the stage menu and rebuilds the special list.
		/// </summary>
		private void StateViewSettingFromStageSelectionToEvent()
		{
			this.mIsEvent = false;
			PresentationWindowMenuMinigameModule module = new PresentationWindowMenuMinigameModule();
			module.GoToLabel("HIDE2");
			module.SetStageButton("REGULAR");

			ViewEngine.GetInstance().RemoveView("Window.Menu.Minigame.Special", false);
			ViewEngine.GetInstance().AddView("Window.Menu.Minigame.Special");

            this.mStateMachine.SwitchTo(this.StateWaitLoadSpecialViewBeforeEventSelection);
		}

		/// <summary>
		/// OK marks the game given up and sends the abort end request. Cancel goes back to the
		/// continue choice.
		/// </summary>
		private void StateWaitAbortConfirmation()
		{
			if (this.mContinueConfirmOk)
			{
				mMinigameMain.SetGiveup();
				this.mStateMachine.SwitchTo(this.StateRequestAbortGame);
			}
			else if (this.mContinueConfirmCancel)
			{
				this.mStateMachine.SwitchTo(this.StateWaitContinueScreen);
			}
		}

		private void StateWaitAfterClearTutorial()
		{
			EventInfo info;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Help.Minigame", out info))
			{
				switch (info.Name)
				{
					case "ClosePress":
					case "EscapePress":
						ViewEngine.GetInstance().RemoveView("Popup.Help.Minigame", false);
						this.mStateMachine.SwitchTo(this.StateCheckResultDetails);
						return;
				}
			}
		}

        /// <summary>
        /// Handles animal list events before main menu events. A tap on an animal toggles it and
        /// stays in this state, while back on either view saves and returns to the confirm screen.
        /// </summary>
        private void StateWaitAnimalSelection()
        {
            EventInfo animalInfo;
            while (ViewEngine.GetInstance().TryPopEvent("Window.Menu.Minigame.Animal", out animalInfo))
            {
                switch (animalInfo.Name)
                {
                    case "HitEvent":
                        int minigameUserListIndex = System.Convert.ToInt32(animalInfo.Data);
                        new PresentationWindowMenuMinigameAnimalModule().Select(minigameUserListIndex);
                        return;

                    case "BackPress":
                    case "EscapePress":
                        this.mStateMachine.SwitchTo(this.StateSaveAnimalSelection);
                        return;
                }
            }

            EventInfo info;
            while (ViewEngine.GetInstance().TryPopEvent("Window.Menu.Minigame", out info))
            {
                switch (info.Name)
                {
                    case "BackPress":
                    case "EscapePress":
                        this.mStateMachine.SwitchTo(this.StateSaveAnimalSelection);
                        return;

                    // Uses the same heart cap rule as the other menus and returns here when the
                    // heart popup closes.
                    case "BuyHeartPress":
                        int currentHeart = UserStatusModel.Get(true).HeartCount;
                        int maxStoredHeart = MinigameBalanceModel.Get(true).StoredHeartMax;
                        int recoveryHeart = MinigameBalanceModel.Get(true).RecoveryHeartForGem;
                        if (currentHeart + recoveryHeart > maxStoredHeart)
                        {
                            ShowPopup(MasterTextModel.GetMessage("WindowMenuMinigameHeart_BuyLimit"));
                        }
                        else
                        {
                            ViewEngine.GetInstance().AddView("Window.Menu.Minigame.Heart", null);
                            this.mHeartPopupFromAction = this.StateWaitAnimalSelection;
                            this.mStateMachine.SwitchTo(this.StateHeartPopup);
                            return;
                        }
                        break;
                }
            }
        }

		/// <summary>
		/// A pending web view action wins over the announce view's events. Closing the announce
		/// view takes the abort transition.
		/// </summary>
		private void StateWaitBannerInput()
		{
			if (mIsWebViewAction)
			{
				mIsWebViewAction = false;
				mStateMachine.SwitchTo(this.StateCheckWebViewAction);
				return;
			}

			EventInfo info;
			while (ViewEngine.GetInstance().TryPopEvent("Common.Announce", out info))
			{
				switch (info.Name)
				{
				case "ClosePress":
				case "EscapePress":
					ViewEngine.GetInstance().RemoveView("Common.Announce", false);
					this.mStateMachine.SwitchTo(this.StateStartTransitionAfterAbortGame);
					break;
				}
			}
		}

		/// <summary>
		/// Steps the gem shop each frame and returns to the stored state once the shop is done.
		/// </summary>
		private void StateWaitBuyGem()
		{
            this.mShopGem.Update();
			if (this.mShopGem.IsDone)
			{
                this.mStateMachine.SwitchTo(this.mGemPopupFromAction);
			}
		}

		/// <summary>
		/// Each press shows the next message while the count is below the maximum; at the maximum
		/// it starts the hide labels instead. The talk ends on HideStop, when both views are
		/// removed.
		/// </summary>
		private void StateWaitCharacterMessage()
		{
			EventInfo materiaInfo;
			while (ViewEngine.GetInstance().TryPopEvent("Tutorialplus.Message", out materiaInfo))
			{
				switch (materiaInfo.Name)
				{
				case "MessagePress":
					if (this.mCharacterMessageId < NEWISLAND_CHARACTER_MESSAGE_MAX)
					{
						this.mCharacterMessageId++;

						string key = string.Format("NewIsland{0}_Character_Message{1}", this.mExpandIslandMasterId, this.mCharacterMessageId);
						string message = MasterTextModel.GetMessage(key);
						new PresentationTutorialplusMessageModule().SetMessage(message, "SHOW_STOP_LB", true);
					}
					else
					{
						new PresentationTutorialplusMessageModule().SetLabel("HIDE_LB");
						new PresentationTutorialCharacterModule().SetLabel("HIDE_LB");
					}
					break;

				case "HideStop":
					ViewEngine.GetInstance().RemoveView("Tutorialplus.Message", false);
					ViewEngine.GetInstance().RemoveView("Tutorial.Character", false);
					mStateMachine.SwitchTo(this.StateCheckCanFollowHelper);
					break;
				}
			}
		}

        /// <summary>
        /// On OK, a first clear of stage 1 or 2 first shows the after-clear help; every other case
        /// goes straight to the result checks.
        /// </summary>
        private void StateWaitClearScreen()
        {
            EventInfo resultInfo;
            while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Minigame.Result", out resultInfo))
            {
                switch (resultInfo.Name)
                {
                    case "OkPress":
						int minigameMasterId = MinigameModel.Get(true).MinigameMasterId;

						if (minigameMasterId == 1 || minigameMasterId == 2)
						{
							UserMinigameModel model = UserMinigameModel.Get(minigameMasterId, true);

							if (model.ClearCount == 1)
							{
								this.mStateMachine.SwitchTo(this.StateShowAfterClearTutorial);
								return;
							}
						}

                        this.mStateMachine.SwitchTo(this.StateCheckResultDetails);
						return;
                }
            }
        }

        /// <summary>
        /// Marks the game successful and finishes it once the clear effect has ended.
        /// </summary>
        private void StateWaitClearShowEnd()
        {
			EventInfo resultInfo;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Minigame.Result", out resultInfo))
			{
				switch (resultInfo.Name)
				{
				case "ClearShowEnd":
					this.mMinigameMain.SetSuccess();
					this.mMinigameMain.Finish();
					this.mStateMachine.SwitchTo(this.StateWaitClearScreen);
					break;
				}
			}
        }

		/// <summary>
		/// Ignores result events until the continue response has arrived, so ContinueEnd is handled
		/// only after the server has accepted the continue.
		/// </summary>
		private void StateWaitContinueAndEffect()
		{
			if (!this.mFinishedGemContinueCom)
			{
				return;
			}

			EventInfo info;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Minigame.Result", out info))
			{
				switch (info.Name)
				{
				case "ContinueEnd":
					mStateMachine.SwitchTo(this.StateStartThrowGem);
					return;
				}
			}
		}

		/// <summary>
		/// Yes goes to the payment check, and No asks to confirm the abort.
		/// </summary>
		private void StateWaitContinueScreen()
		{
			EventInfo info;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Minigame.Result", out info))
			{
				switch (info.Name)
				{
				case "YesPress":
					mStateMachine.SwitchTo(this.StateCheckContinueDetails);
					return;

				case "NoPress":
					mStateMachine.SwitchTo(this.StateShowAbortConfirmation);
					return;
				}
			}
		}

        /// <summary>
        /// Waits for the OK on the closed-event popup, then goes to the state stored in
        /// mEventClosedToAction.
        /// </summary>
        private void StateWaitEventClosedPopup()
        {
            if (!this.mOk)
            {
                return;
            }

            this.mStateMachine.SwitchTo(this.mEventClosedToAction);
        }

		/// <summary>
		/// Starts the expand animation once the camera push has finished moving.
		/// </summary>
		private void StateWaitExpandCameraTransition()
		{
			if( !PresentationCameraModel.Get(true).InTransition )
			{
				this.mStateMachine.SwitchTo(this.StateShowExpansion);
			}
		}

		/// <summary>
		/// Removes the expand message when it ends and goes on to the follow offer.
		/// </summary>
		private void StateWaitExpandPopup()
		{
			EventInfo info;
			while (ViewEngine.GetInstance().TryPopEvent("Window.Message.Expand", out info))
			{
				switch (info.Name)
				{
				case "FinishEvent":
					ViewEngine.GetInstance().RemoveView("Window.Message.Expand", false);
					this.mStateMachine.SwitchTo(this.StateCheckCanFollowHelper);
					break;
				}
			}
		}

        /// <summary>
        /// Moves the stage menu to its info label once the helper data has arrived, then opens the
        /// helper list.
        /// </summary>
        private void StateWaitFriendsDataResponse()
        {
            if (this.mFinishedFriendCom)
            {
                new PresentationWindowMenuMinigameModule().GoToLabel("STAGE_INFO");
                mStateMachine.SwitchTo(this.StateSelectHelper);
            }
        }

		/// <summary>
		/// OK on the reward screen starts the first-clear closing transition.
		/// </summary>
		private void StateWaitGetIncentive()
		{
			EventInfo info;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Minigame.Result", out info))
			{
				switch (info.Name)
				{
				case "OkPress":
					this.mStateMachine.SwitchTo(this.StateStartTransitionAfterClearFirst);
					break;
				}
			}
		}

		/// <summary>
		/// Returns to the heart popup, which is still open after a purchase, so the player can buy
		/// again or close it.
		/// </summary>
		private void StateWaitHeartPurchaseRequest()
		{
			if (this.mFinishedPurchaseHeartCom)
			{
				mStateMachine.SwitchTo(this.StateHeartPopup);
			}
		}

        private void StateWaitHelp()
        {
            EventInfo info;
            while (ViewEngine.GetInstance().TryPopEvent("Popup.Help.Minigame", out info))
            {
                switch (info.Name)
                {
                    case "ClosePress":
                    case "EscapePress":
                        ViewEngine.GetInstance().RemoveView("Popup.Help.Minigame", false);
                        mStateMachine.SwitchTo(this.mHelpPopupFromAction);
                        break;
                }
            }
        }

        /// <summary>
        /// Handles helper list events before main menu events. A tap stores the friend and opens
        /// the confirm view, and the page buttons step the page and reload the list.
        /// </summary>
        private void StateWaitHelperSelection()
        {
            EventInfo helperInfo;
            while (ViewEngine.GetInstance().TryPopEvent("Window.Menu.Minigame.Friend", out helperInfo))
            {
                switch (helperInfo.Name)
                {
                    case "HitEvent":
                        int minigameUserListIndex = System.Convert.ToInt32(helperInfo.Data);
                        this.mSelectedFriendId = new PresentationWindowMenuMinigameFriendModule().GetMinigameFriendId(minigameUserListIndex);

                        new PresentationWindowMenuMinigameFriendModule().GoToLabel("HIDE");

                        this.mStateMachine.SwitchTo(this.StateShowAnimalChecking);
                        return;

                    case "PrevPagePress":
                        this.mFriendCurrentPage--;
                        this.mStateMachine.SwitchTo(this.StateSendUpdateHelperLoad);
                        return;

                    case "NextPagePress":
                        this.mFriendCurrentPage++;
                        this.mStateMachine.SwitchTo(this.StateSendUpdateHelperLoad);
                        return;
                }
            }

            EventInfo info;
            while (ViewEngine.GetInstance().TryPopEvent("Window.Menu.Minigame", out info))
            {
                switch (info.Name)
                {
                    case "BackPress":
                    case "EscapePress":
                        new PresentationWindowMenuMinigameFriendModule().GoToLabel("HIDE");
                        new PresentationWindowMenuMinigameModule().GoToLabel("SHOW");

                        // Outside event mode, the stage menu's button is set back to the special
                        // entry when leaving the helper list.
                        if (!mIsEvent)
                        {
                            new PresentationWindowMenuMinigameModule().SetStageButton( "SPECIAL" );
                        }
                        this.mStateMachine.SwitchTo(this.StateRemoveFriendView);
                        break;

                    case "BuyHeartPress":
                        int currentHeart = UserStatusModel.Get(true).HeartCount;
                        int maxStoredHeart = MinigameBalanceModel.Get(true).StoredHeartMax;
                        int recoveryHeart = MinigameBalanceModel.Get(true).RecoveryHeartForGem;
                        if (currentHeart + recoveryHeart > maxStoredHeart)
                        {
                            ShowPopup(MasterTextModel.GetMessage("WindowMenuMinigameHeart_BuyLimit"));
                        }
                        else
                        {
                            ViewEngine.GetInstance().AddView("Window.Menu.Minigame.Heart", null);
                            this.mHeartPopupFromAction = this.StateWaitHelperSelection;
                            this.mStateMachine.SwitchTo(this.StateHeartPopup);
                            return;
                        }
                        break;
                }
            }
        }

		private void StateWaitIslandMoveCom()
		{
			if( this.mFinishedIslandMoveCom )
			{
				this.mStateMachine.SwitchTo(this.StateStartShowingNewIsland);
			}
		}

        /// <summary>
        /// Each of these load gates waits until its view is prepared before the state that reads
        /// that view's input begins.
        /// </summary>
        private void StateWaitLoadAnimalSelectView()
        {
            if (ViewEngine.GetInstance().IsPrepared("Window.Menu.Minigame.Animal"))
            {
                mStateMachine.SwitchTo(this.StateWaitAnimalSelection);
            }
        }

        private void StateWaitLoadConfirmView()
        {
            if (ViewEngine.GetInstance().IsPrepared("Window.Menu.Minigame.Confirm"))
            {
                mStateMachine.SwitchTo(this.StateCheckAnimalSelection);
            }
        }

        private void StateWaitLoadHelperView()
        {
            if (ViewEngine.GetInstance().IsPrepared("Window.Menu.Minigame.Friend"))
            {
                mStateMachine.SwitchTo(this.StateWaitHelperSelection);
            }
        }

        private void StateWaitLoadSpecialViewBeforeEventSelection()
        {
            if (ViewEngine.GetInstance().IsPrepared("Window.Menu.Minigame.Special"))
            {
                mStateMachine.SwitchTo(this.StateEventSelection);
            }
        }

		/// <summary>
		/// Shows the result view after a response, or the retry popup when the retry-limit handler
		/// ended the request.
		/// </summary>
		private void StateWaitMinigameEndNotForce()
		{
			if (this.mFinishedMinigameEndCom)
			{
                if(this.mFinishedMinigameEndComSuccess)
				    this.mStateMachine.SwitchTo(this.StateLoadMinigameResultView);
                else
                    this.mStateMachine.SwitchTo(this.StateShowRetryMinigameEndPopup);
			}
		}

		/// <summary>
		/// When the enter effect is done, stages 1 to 3 show their before-play help; other stages
		/// send the start request directly.
		/// </summary>
		private void StateWaitMinigameEnter()
		{
			EventInfo info;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Minigame.Enter", out info))
			{
				switch (info.Name)
				{
				case "Done":
					// 最初の3か所はチュートリアル
					int minigameMasterId = MinigameModel.Get(true).MinigameMasterId;
					if (minigameMasterId == 1 || minigameMasterId == 2 || minigameMasterId == 3)
					{
						this.mStateMachine.SwitchTo(this.StateStartTutorialBeforeMinigame);
					}
					else
					{
						this.mStateMachine.SwitchTo(this.StateSaveStartGameData);
					}
					return;
				}
			}
		}

		private void StateWaitMinigameResultView()
		{
			if (ViewEngine.GetInstance().IsPrepared("Popup.Effect.Minigame.Result"))
			{
				this.mStateMachine.SwitchTo(this.StateCheckStageClear);
			}
		}

		/// <summary>
		/// Starts the island move request when the letter in the expand effect is pressed.
		/// </summary>
		private void StateWaitNewIslandAnimation()
		{
			EventInfo info;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Island.Expand", out info))
			{
				switch (info.Name)
				{
				case "LetterPress":
					this.mStateMachine.SwitchTo(this.StateStartIslandMoveCom);
					break;
				}
			}
		}

		private void StateWaitNewIslandPopup()
		{
			EventInfo info;
			while (ViewEngine.GetInstance().TryPopEvent("Window.Message.Expand", out info))
			{
				switch (info.Name)
				{
				case "FinishEvent":
					ViewEngine.GetInstance().RemoveView("Window.Message.Expand", false);
					this.mStateMachine.SwitchTo(this.StateStartCharacterMessage);
					break;
				}
			}
		}

		/// <summary>
		/// Once heart data has arrived, marks the menus as open, puts up the black view and builds
		/// the first menu.
		/// </summary>
		private void StateWaitPlayTimeDataResponse()
		{
			if (this.mFinishedMinigamePlayDataCom)
			{
                this.mInMinigameMenu = true;

				ViewEngine.GetInstance().ShowBlackView();
				mStateMachine.SwitchTo(this.StateCheckCameFromInfo);
			}
		}

		/// <summary>
		/// After the abort response arrives, shows the banner from NoticeBannerModel 4 when one
		/// exists, registering the web view handler first; otherwise it takes the abort transition.
		/// </summary>
		private void StateWaitResponseAbortGame()
		{
			if( !this.mFinishedMinigameEndCom )
			{
				return;
			}
			NoticeBannerModel noticeModel = NoticeBannerModel.Get(4, false);
			if (noticeModel != null)
			{
				// The route query carries the banner's NoticeType.
				string category = string.Format("?action_notice_banner=true&route={0}", noticeModel.NoticeType.ToString());
				System.Collections.Hashtable parameter = new System.Collections.Hashtable();
				parameter["open_url"] = category; // url
				parameter["type"] = EventView.TYPE.Default;
				ViewEngine.GetInstance().AddView("Common.Announce", parameter);
				setWebViewAction();
				this.mStateMachine.SwitchTo(this.StateWaitBannerInput);
			}
			else
			{
				this.mStateMachine.SwitchTo(this.StateStartTransitionAfterAbortGame);
			}
		}

		private void StateWaitRestartAfterContinue()
		{
			if (this.mFinishedRestartCom)
			{
				this.mStateMachine.SwitchTo(this.StateMain);
			}
		}

        private void StateWaitRetryMinigameEndPopup()
        {
            if (this.mOk)
            {
                mStateMachine.SwitchTo(this.StateSendMinigameEndNotForce);
            }
        }

		/// <summary>
		/// Hides the animal view and returns to the confirm view, which rebuilds its list for the
		/// current deck.
		/// </summary>
		private void StateWaitSaveAnimalSelection()
		{
            new PresentationWindowMenuMinigameAnimalModule().GoToLabel("HIDE");
			this.mStateMachine.SwitchTo(this.StateShowAnimalChecking);
		}

		private void StateWaitSaveStartGameData()
		{
			if (this.mFinishedMinigameStartCom)
			{
				this.mStateMachine.SwitchTo(this.StateStartTransitionBeforeMain);
			}
		}

		private void StateWaitShowExpansion()
		{
			if( mIsEndExpand )
			{
				this.mStateMachine.SwitchTo(this.StateShowExpandPopup);
			}
		}

		private void StateWaitShowResult()
		{
			EventInfo info;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Minigame.Result", out info))
			{
				switch (info.Name)
				{
				case "OkPress":
					mStateMachine.SwitchTo(this.StateShowGetIncentive);
					return;
				}
			}
		}

		/// <summary>
		/// ShowWhite removes the expand effect and ends the clouds under the white screen. Done
		/// restores the default zoom power, stops the camera transition and shows the new-island
		/// message.
		/// </summary>
		private void StateWaitShowingNewIsland()
		{
			EventInfo info;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Island.Transition", out info))
			{
				switch (info.Name)
				{
				case "ShowWhite":
					ViewEngine.GetInstance().RemoveView("Popup.Effect.Island.Expand", false);
					new PresentationPopupEffectIslandTransitionModule().FinishCloudsEffect();
					return;

				case "Done":
					PresentationCameraModel cameraModel = PresentationCameraModel.Get(true);
					cameraModel.Current.OrthographicTransitionPower = CameraData.DEFAULT_ORTHOGRAPHICSIZE_TRANSITON_POWER;
					new PresentationCameraModule().StopTransition();

					ViewEngine.GetInstance().RemoveView("Popup.Effect.Island.Transition", false);
					this.mStateMachine.SwitchTo(this.StateShowNewIslandPopup);
					return;
				}
			}
		}

        /// <summary>
        /// Events popped while the view engine is not interactive are dropped. A stage tap moves on
        /// only when SelectStage accepts the index.
        /// </summary>
        private void StateWaitStageSelection()
        {
            EventInfo info;
            while (ViewEngine.GetInstance().TryPopEvent("Window.Menu.Minigame", out info))
            {
                if (!ViewEngine.GetInstance().IsInteractive)
                {
                    continue;
                }

                switch (info.Name)
                {
                    case "HitEvent":
                        int minigameUserListIndex = System.Convert.ToInt32(info.Data);
                        if (new PresentationWindowMenuMinigameModule().SelectStage(minigameUserListIndex))
                        {
							int minigameMasterId = MinigameModel.Get(true).MinigameMasterId;

							// An event that closed after the list was shown leads to the closed
							// popup, and then back to a rebuilt event list.
							if (this.mIsEvent && !MasterMinigameEventModel.Get(mSelectedEventMasterId).IsOpen())
							{
								this.mEventClosedToAction = this.StateViewSettingFromStageSelectionToEvent;
								this.mStateMachine.SwitchTo(this.StateShowEventClosedPopup);
							}
							else
							{
								// For example, a PlayCount of 0 sets the flag to true, so the
								// enter effect and tutorial run before the start request.
								this.isFirsTimeInSelectedStage = UserMinigameModel.Get(
								minigameMasterId, true).PlayCount > 0 ? false : true;

								this.mStateMachine.SwitchTo(this.StateRequestFriendsData);
							}
                        }
						return;

                    case "BackPress":
                    case "EscapePress":
                        // In event mode, back returns to the event list; otherwise it clears all
                        // views and finishes.
                        if (this.mIsEvent)
                        {
							this.mIsEvent = false;
							PresentationWindowMenuMinigameModule module = new PresentationWindowMenuMinigameModule();
							module.GoToLabel("HIDE2");
							module.SetStageButton("REGULAR");

                            new PresentationWindowMenuMinigameSpecialModule().GoToLabel("SHOW");
							this.mStateMachine.SwitchTo(this.StateEventSelection);
                        }
						else
						{
							ViewEngine.GetInstance().ClearView();
							this.mStateMachine.SwitchTo(this.StateDone);
						}
						return;

                    case "BuyHeartPress":
						int currentHeart = UserStatusModel.Get(true).HeartCount;
						int maxStoredHeart = MinigameBalanceModel.Get(true).StoredHeartMax;
                        int recoveryHeart = MinigameBalanceModel.Get(true).RecoveryHeartForGem;
						if (currentHeart + recoveryHeart > maxStoredHeart)
						{
                            ShowPopup(MasterTextModel.GetMessage("WindowMenuMinigameHeart_BuyLimit"));
						}
						else
						{
							ViewEngine.GetInstance().AddView("Window.Menu.Minigame.Heart");
                            this.mHeartPopupFromAction = this.StateWaitStageSelection;
							this.mStateMachine.SwitchTo(this.StateHeartPopup);
						}
						return;

                    case "HelpPress":
                        this.mHelpPopupFromAction = this.StateWaitStageSelection;
                        this.mStateMachine.SwitchTo(this.StateShowHelp);
                        return;

                    // Switches the background to the event one, hides the stage menu and adds the
                    // special list. StateSetEvent waits for the background change to end.
                    case "SpecialPress":
						new PresentationWindowMenuMinigameBackgroundModule().SetChange("event");
						PresentationWindowMenuMinigameModule module2 = new PresentationWindowMenuMinigameModule();
						module2.GoToLabel("HIDE2");
						module2.SetChangeStageType("REGULAR");
						ViewEngine.GetInstance().AddView("Window.Menu.Minigame.Special");
                        mStateMachine.SwitchTo(this.StateSetEvent);
						return;
                }
            }
        }

		/// <summary>
		/// When the gem effect is done, removes the result and gem views, releases the EFFECT_GEM
		/// interaction lock, marks the game continued and sends the restart.
		/// </summary>
		private void StateWaitThrowGem()
		{
			EventInfo info;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Magicberry", out info))
			{
				switch (info.Name)
				{
				case "Done":
					ViewEngine.GetInstance().RemoveView("Popup.Effect.Minigame.Result", false);
					ViewEngine.GetInstance().RemoveView("Popup.Effect.Magicberry", false);
					ViewEngine.GetInstance().UnlockInteraction(EdenConstants.EFFECT_GEM, true);

					mMinigameMain.SetContinue();
					mStateMachine.SwitchTo(this.StateSendRestartAfterContinue);
					break;
				}
			}
		}

		private void StateWaitTransitionAfterAbortGame()
		{
			if (this.mIsClosedTransition)
			{
				this.mStateMachine.SwitchTo(this.StateDone);
			}
		}

		private void StateWaitTransitionAfterClearFirst()
		{
			if (this.mIsClosedTransition)
			{
				this.mStateMachine.SwitchTo(this.StateCheckExpand);
			}
		}

		/// <summary>
		/// Dismisses the black view before the follow offer.
		/// </summary>
		private void StateWaitTransitionAfterClearNotFirst()
		{
			if (this.mIsClosedTransition)
			{
				ViewEngine.GetInstance().DismissBlackView();
				this.mStateMachine.SwitchTo(this.StateCheckCanFollowHelper);
			}
		}

		private void StateWaitTransitionAfterContinue()
		{
			if (this.mIsClosedTransition)
			{
				mStateMachine.SwitchTo(this.StateMain);
			}
		}

		private void StateWaitTransitionBeforeMain()
		{
			if (this.mIsClosedTransition)
			{
				mStateMachine.SwitchTo(this.StateMain);
			}
		}

		/// <summary>
		/// Removes the selection menus under the covered screen before waiting for the enter effect
		/// to load.
		/// </summary>
		private void StateWaitTransitionBeforeMiniGameEnter()
		{
			if (this.mIsClosedTransition)
			{
				clearMinigameSelectView();

				this.mStateMachine.SwitchTo(this.StateLoadMinigameEnterView);
			}
		}

		/// <summary>
		/// Each tutorial wait removes the help popup on close and goes on to the state its tutorial
		/// came before.
		/// </summary>
		private void StateWaitTutorialBeforeEvent()
		{
			EventInfo info;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Help.Minigame", out info))
			{
				switch (info.Name)
				{
				case "ClosePress":
				case "EscapePress":
					ViewEngine.GetInstance().RemoveView("Popup.Help.Minigame", false);
					mStateMachine.SwitchTo(this.StateWaitLoadSpecialViewBeforeEventSelection);
					return;
				}
			}
		}

		private void StateWaitTutorialBeforeMinigame()
		{
			EventInfo info;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Help.Minigame", out info))
			{
				switch (info.Name)
				{
				case "ClosePress":
				case "EscapePress":
					ViewEngine.GetInstance().RemoveView("Popup.Help.Minigame", false);
					mStateMachine.SwitchTo(this.StateSaveStartGameData);
					return;
				}
			}
		}

		private void StateWaitTutorialBeforeSelectStage()
		{
			EventInfo info;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Help.Minigame", out info))
			{
				switch (info.Name)
				{
				case "ClosePress":
				case "EscapePress":
					ViewEngine.GetInstance().RemoveView("Popup.Help.Minigame", false);
					mStateMachine.SwitchTo(this.StateWaitStageSelection);
					return;
				}
			}
		}

		/// <summary>
		/// Replaces the friend view with one for the new page, with isFirst false, and waits for it
		/// to load.
		/// </summary>
		private void StateWaitUpdateHelperLoad()
		{
			if (this.mFinishedFriendCom)
			{
				Hashtable hashTable = new Hashtable();
				hashTable["currentPage"] = this.mFriendCurrentPage;
                hashTable["isFirst"] = false;
				ViewEngine.GetInstance().RemoveView(
					"Window.Menu.Minigame.Friend", false);
				ViewEngine.GetInstance().AddView(
					"Window.Menu.Minigame.Friend",
					hashTable);
				this.mStateMachine.SwitchTo(this.StateWaitLoadHelperView);
			}
		}

        /// <summary>
        /// Waits for the confirm view's hide to end, then removes it and waits for the rebuilt
        /// special list to load.
        /// </summary>
        private void StateWaitViewSettingBeforeEventSelection()
        {
            EventInfo info;
            while (ViewEngine.GetInstance().TryPopEvent("Window.Menu.Minigame.Confirm", out info))
            {
                switch (info.Name)
                {
                case "HideEnd":
                    ViewEngine.GetInstance().RemoveView("Window.Menu.Minigame.Confirm", false);
                    this.mStateMachine.SwitchTo(this.StateWaitLoadSpecialViewBeforeEventSelection);
                    break;
                }
            }
        }
    }
}
