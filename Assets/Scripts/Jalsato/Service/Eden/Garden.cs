/*
 * Runs the main garden screen as a frame-driven state machine. Update, called once per frame,
 * checks plant and breeding growth every few seconds and closes expired shops, unless a tutorial
 * is busy or a neighbor garden is shown. It then runs the current state. Each state reads UI
 * events from named ViewEngine queues, or creates a sub-flow (shop list, purchase popup, event
 * view, invite, minigame select, neighbor garden) and polls its Update and IsDone on later frames.
 * When a sub-flow ends, the machine goes back to the top or second menu, or it exits and sets one
 * of the public IsDoneFor flags for the owner to read. Purchase flags set by CheckInfoMainEvent
 * stay set until StateDonePurchase clears them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalsato.Ville;
using L = LwfPopupWindow;
using UI = UnityEngine;
namespace Jalsato.Service.Eden
{
	public class Garden {
		/// <summary>
		/// Seconds between the local growth checks in Update, measured with realtimeSinceStartup.
		/// </summary>
		private const float INTERVAL_TIME_IN_SECONDS_CHECK = 2;
		/// <summary>
		/// While a growth request is waiting for its response, CheckGrowth sends no new one until
		/// this many seconds have passed since the last one, so a response that never arrives
		/// cannot stop growth checks for good.
		/// </summary>
		private const float INTERVAL_TIME_IN_SECONDS_CHECK_SERVER_REQUEST = 30;
		
		/// <summary>
		/// Read only once, by StateCheckInitialState. UserNotice, Others, Friend, Minigame,
		/// CheckSale, AnimalEncounter, NewIsland and Continued have their own cases there, and
		/// every other value falls through to the top menu.
		/// </summary>
		public enum StartState {
			StartGame,
			CheckSale,
			AnimalEncounter,
			AnimalBreeding,
			PresentBox,
			Quest,
			Others,
			Friend,
			Invite,
			Minigame,
			UserNotice,
			Continued,
			IslandMove,
			NewIsland,
			Concentration,
			Serialcode,
			Nickname,
		}

		/// <summary>
		/// Values start at 1 because StateWaitMinigameSelect adds 1 to the zero-based index sent by
		/// the select window.
		/// </summary>
		public enum MinigameType
		{
			Harvest = 1,
			Concentration = 2,
		}
		
		/// <summary>
		/// Created in StateStartSelectNeighborGarden and polled by StateNeighborGarden.
		/// </summary>
		private NeighborGarden mNeighborGarden;
		/// <summary>
		/// Holds the friend animal's user id, which is sent to the ignore check in
		/// StateStartFriendAnimal.
		/// </summary>
		private long mSelectedUserId = 0;
		/// <summary>
		/// Written by the ignore-check callback and read with mIsIgnoredDone in
		/// StateWaitIgnoreAnimal.
		/// </summary>
		private bool mIsNotIgnored = false;		
		/// <summary>
		/// Set when a neighbor view starts from the ticker. While it is set, IsNeighborGarden is
		/// true and Update skips the timers.
		/// </summary>
		private bool mIsNeighborGardenNow = false;
		
		private bool isNeighborView = false;
		/// <summary>
		/// Set to false when a neighbor view starts and to true when StateNeighborGarden finishes,
		/// so the owner can tell that this path has ended.
		/// </summary>
		public bool IsNeighborViewDoneFromGarden {
			get { return isNeighborView; }
			protected set { isNeighborView = value; }
		}

		/// <summary>
		/// Passes on the current MapTap's flag, and gives false before any map tap has been
		/// created.
		/// </summary>
		public bool IsNeighborViewDoneFromMapTap {
			get { return (mMapTap != null) ? mMapTap.IsNeighborViewDone : false; }
		}
		
		/// <summary>
		/// True once any event or notice view has been created. The field is only ever reassigned,
		/// never cleared, so this stays true afterwards.
		/// </summary>
		public bool IsEventViewOn {
			get { return (mEventView != null); }
		}
		
		public bool IsNeighborGardenFromMapTap {
			get { return (mMapTap != null) ? mMapTap.IsNeighborGardenNow : false; }
		}
		
		/// <summary>
		/// Cleared before each ignore check is sent and set by its callback. StateWaitIgnoreAnimal
		/// waits on it, so a result left over from an earlier check is never read.
		/// </summary>
		private bool mIsIgnoredDone = false;
		
		/// <summary>
		/// The IsDoneFor flags are set by the matching StateDoneFor states just before the machine
		/// exits, and they tell the owner which screen to move to.
		/// </summary>
		public bool IsDoneForOthers;
		public bool IsDoneForQuest;
		public bool IsDoneForPresentBox;
		public bool IsDoneForTransition;
		public bool IsDoneForAnimalEncounter;
		public bool IsDoneForFriend;
		public bool IsDoneForIslandMove;
		
		/// <summary>
		/// The IsStartBuy flags are set by CheckInfoMainEvent when a purchase button is pressed and
		/// cleared together in StateDonePurchase.
		/// </summary>
		public bool IsStartBuyAnimalCapacity;
		public bool IsStartBuyLp;
		public bool IsStartBuyMagicberry;
		
		/// <summary>
		/// Set on entering dialog-like sub-flows and cleared when they finish. IsBusy includes it.
		/// </summary>
		public bool IsDisplayingNoticeDialog;
		
		public bool IsBusy {
			get {
				return (IsStartBuyAnimalCapacity ||
						IsStartBuyLp ||
						IsStartBuyMagicberry ||
						IsDisplayingNoticeDialog);
			}
		}
		
		/// <summary>
		/// True while an event view reports a neighbor garden or a ticker-started neighbor view is
		/// active. Update then only runs the state machine.
		/// </summary>
		public bool IsNeighborGarden{
			get{
				return (mEventView != null && mEventView.IsNeighborGarden) || mIsNeighborGardenNow;
			}
		}
		
		private SaleShop mSaleShop;
		private InvitePack mInvitePack;
		private NewUserLoginBonus mNewUserLoginBonus;
		private Gacha mGacha;
		
		/// <summary>
		/// Fixed by the constructor and used only to pick the first state.
		/// </summary>
		private StartState mStartState;
		private MapTap mMapTap;
		private Invite mInvite;
		private EventView mEventView;
		private Serialcode mSerialcode;
		private Nickname mNickname;
		/// <summary>
		/// Time in realtimeSinceStartup seconds of the last local growth check. Starting at 0 means
		/// the first check runs once the game has been up more than 2 seconds.
		/// </summary>
		private float checkInterval = 0.0f;
		/// <summary>
		/// Time the last growth request was sent. The throttle in CheckGrowth uses it.
		/// </summary>
		private float timeLastGrowthChecked = 0.0f;
		/// <summary>
		/// True from sending a growth request until its callback runs.
		/// </summary>
		private bool isWaitingCheckResponse = false;
		/// <summary>
		/// Time of the last shop-closing check, compared against AnimalMain's ShopCheckInterval.
		/// </summary>
		private float timeLastShopChecked = 0.0f;
		private BuyAnimalCapacity mBuyAnimalCapacity;
		private PopupShopLp mShopLp;
		private PopupShopGem mShopGem;
		private PutObjectFromList mPutObjectFromList;
		private AnimalHouse mAnimalHouse;
		/// <summary>
		/// ShowPopup clears this and the popup's OK callback sets it. The StateWaitCant states poll
		/// it to know when the user has closed the message.
		/// </summary>
		private bool mIsPostPopup = false;
		
		/// <summary>
		/// Update applies this to the interaction map on each frame that is not in a neighbor
		/// garden. The menu start states set it to true, while the StateDoneFor states disable the
		/// map directly.
		/// </summary>
		private bool mIsInteractionMapEnable = false;
		
		/// <summary>
		/// Saves the start state before initState, because the spawned first state reads it on its
		/// first run.
		/// </summary>
		public Garden (StartState startState)
		{
			mStartState = startState;	
			initState();
		}
		
		Jalsato.Ville.StateMachine mStateMachine;
		
		/// <summary>
		/// A frame step. The neighbor-garden check comes first so that no growth or shop checks run
		/// and the interaction map is left alone while a neighbor's garden is shown.
		/// </summary>
		public void Update()
		{
			if (IsNeighborGarden) {
				execState();
				return;
			}
			Interaction.Instance.SetMapEnable(mIsInteractionMapEnable);
			// Only the timed checks are skipped while a tutorial is busy. AnimalEngine and the
			// state machine still run below.
			if (TutorialEngine.GetInstance().IsBusy == false) {
				float time = UI.Time.realtimeSinceStartup;
				// Example: checkInterval 10.0 and time 12.1 gives 12.1 > 12.0, so the checks run
				// and checkInterval becomes 12.1. The next run is after 14.1.
				if (time > checkInterval + INTERVAL_TIME_IN_SECONDS_CHECK) {
					bool checkPlantGrowth = false;
					bool checkBreedinGrowth = false;
					checkPlantGrowth = CanPlantGrowth();
					if (new AnimalBreedingModule().IsBornModel()) {
						checkBreedinGrowth = true;
					}
					// A server request is made only when a plant can blossom or a breeding model
					// is ready, and it passes which of the two apply.
					if (checkPlantGrowth || checkBreedinGrowth) {
						CheckGrowth(checkPlantGrowth, checkBreedinGrowth);
					}
					// The timer restarts whether or not a request was sent.
					checkInterval = time;
				}
				
				if (time > timeLastShopChecked + AnimalMain.Instance.ShopCheckInterval) {
					CheckShopClosed();
					timeLastShopChecked = time;
				}
			}
			
			AnimalEngine.GetInstance().Update();
			execState();
		}

		/// <summary>
		/// Empties every queued "Info.Main" event. A purchase button blocks interaction under its
		/// own key and sets its IsStartBuy flag. The return value also counts flags left set from
		/// earlier frames, so callers keep routing to StateSwitchPurchaseType until
		/// StateDonePurchase clears them.
		/// </summary>
		public bool CheckInfoMainEvent()
		{
			EventInfo e;
			while (ViewEngine.GetInstance().TryPopEvent("Info.Main", out e)) {
				switch (e.Name) {
					case "BuyAnimalCapacityPress":
						ViewEngine.GetInstance().BlockInteraction(EdenConstants.ANIMAL_CAPACITY, false);
						IsStartBuyAnimalCapacity = true;
						break;
					case "BuyLpPress":
						ViewEngine.GetInstance().BlockInteraction(EdenConstants.LP_SHOP, false);
						IsStartBuyLp = true;
						break;
					case "BuyMagicberryPress":
						ViewEngine.GetInstance().BlockInteraction(EdenConstants.GEM_SHOP, false);
						IsStartBuyMagicberry = true;
						break;
					case "LevelPress":
						EdenUserModel n = EdenUserModel.Get(true);
						// At max level nothing is shown. Otherwise the popup shows the experience
						// still needed. Example: next level needs 500 and the user has 320, so
						// #{EXP} becomes 180.
						if ( n.Level < n.LevelMax) {
							MasterBalanceModel mbm = MasterBalanceModel.Get(n.Level+1);
							UserStatusModel usm = UserStatusModel.Get(true);
							string mes = MasterTextModel.GetMessage("PopupWindow_Next_LevelUp");
							mes = mes.Replace("#{EXP}", (mbm.Exp - usm.ExpValue).ToString());
							ViewEngine.GetInstance().ShowPopup(L.WindowType.S, L.BackgroundType.NORMAL, L.Label.SHOW ,mes, string.Empty,  string.Empty, string.Empty, 0, 0, 0, 0, 0, 0, -1, -1, null, null, null, null, null, null, null, false, false, null, null, null);
						}
						break;
					
					default:
						break;
				}
			}
			return IsStartBuyAnimalCapacity || IsStartBuyLp || IsStartBuyMagicberry;
		}
		
		#region Check Server
		/// <summary>
		/// Asks the server to advance growth. It does nothing without a session id, or while an
		/// earlier request is still waiting and under 30 seconds old.
		/// </summary>
		public void CheckGrowth(bool checkPlantGrowth = true, bool checkBreedinGrowth = true)
		{
			if (!CommunicationModule.HasSessionId()) {
				return;
			}
			float time = UI.Time.realtimeSinceStartup;
			// Example: a request sent at 100s with no reply yet. A call at 120s returns here, and
			// a call at 131s sends again because 31 is not below 30.
			if (isWaitingCheckResponse && ((time - timeLastGrowthChecked) < INTERVAL_TIME_IN_SECONDS_CHECK_SERVER_REQUEST)) { //waiting check growth response
				return;
			}
			timeLastGrowthChecked = time;
			isWaitingCheckResponse = true;
			// The callback only clears the waiting flag. Growth results are handled inside
			// GrowthModule.
			new GrowthModule().Request(checkPlantGrowth, checkBreedinGrowth, ()=>{
				isWaitingCheckResponse = false;
			});
		}
		
		/// <summary>
		/// Returns true as soon as one plant that is not fully bloomed has reached blossom time.
		/// For growing plants that have not reached it, the stored Growth is synced with the
		/// computed status, saved, and a growth effect plays. Because of the break, plants after
		/// the first blossom-ready one are not synced in that pass.
		/// </summary>
		private bool CanPlantGrowth()
		{
			bool retVal = false;
			PlantConfirmModule pc = new PlantConfirmModule();
			foreach (PresentationPlantModel ppm in PresentationPlantModel.Find()) {
				//今咲いてる最中の花はスルーする
				if (ppm.Growth != (int)PlantConfirmModule.PLANT_STATUS.MAX)
				{
					//開花可能？
					bool can_blossom = pc.IsBlossomTime(ppm.Id);
					if (can_blossom) {
						retVal = true;
						break;
					}
					else if (ppm.Growth == (int)PlantConfirmModule.PLANT_STATUS.GROWING)
					{
						int statusNum = (int)pc.GetPlantStatus(ppm.Id);
						//花を咲く可能な時間経過したのにまだ咲いてないってことは植え替えで伸びたので    成長処理を呼ぶ
						if(statusNum != ppm.Growth)
						{
							ppm.Growth = statusNum;
							ppm.Save(true);
							new PlantModule().AddGrowthEffectAction(ppm.Id,null);
						}
					}
				}
			}
			return retVal;
		}
		
		/// <summary>
		/// Closes shops whose master close time has passed, checked in DateTime ticks from
		/// TimeModule. A close tick of 0 or below means no close time. Each list removes at most
		/// one shop per call because of the break, so further expired shops are removed on later
		/// interval checks.
		/// </summary>
		private void CheckShopClosed () {
			long nowtick = new TimeModule().GetCurrentTime().Ticks;
			
			bool closed = false;
			List<int> l = PlantShopModel.GetAllId();
			for (int i=0; i<l.Count; i++) {
				PlantShopModel psm = PlantShopModel.Get(l[i], true);
				MasterShopModel msm = MasterShopModel.Get (psm.ShopMasterId);
				// A shop with no master record is skipped, not removed.
				if (msm == null) { continue; }
				long closedtick = msm.GetClosedAtTime().Ticks;
				if(0 < closedtick && closedtick <= nowtick) {
					closed = true;
					psm.Remove(true);
					break;
				}
			}
			
			l = DecorationShopModel.GetAllId();
			for(int j=0; j<l.Count; j++){
				DecorationShopModel dsm = DecorationShopModel.Get(l[j], true);
				MasterShopModel msm = MasterShopModel.Get (dsm.ShopMasterId);
				if(msm == null) { continue; }
				long closedtick = msm.GetClosedAtTime().Ticks;
				if(0 < closedtick && closedtick <= nowtick) {
					closed = true;
					dsm.Remove(true);
					break;
				}
			}
			
			// The user model is notified only when something was removed, so listeners refresh
			// once per check.
			if (closed) {
				EdenUserModel.Get(true).Notify();
			}
		}
		
		/// <summary>
		/// Shows a medium OK-only popup. mIsPostPopup stays false until the OK callback runs.
		/// </summary>
		private void ShowPopup (string message)
		{
			mIsPostPopup = false;
			ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.NORMAL, L.Label.SHOW_OK, message, string.Empty,  string.Empty, string.Empty, 0, 0, 0, 0, 0, 0, -1, -1, null, null, null, ()=>{
				mIsPostPopup = true;
			}, null, null, null, false, false, null, null, null);
		}
		
		/// <summary>
		/// Checks the level first, then the animal count, and shows a message for the first rule
		/// that fails. Example: a level 4 user with 10 animals sees only the level message.
		/// </summary>
		private bool canPlayMinigame ()
		{
			bool retVal = false;
			if (EdenUserModel.Get(true).Level < 5) {
				ShowPopup(MasterTextModel.GetMessage("WindowMenuMinigame_NotMinLevel"));
			} else if (!IsAnimalCountEnough()) {
				ShowPopup(MasterTextModel.GetMessage("WindowMenuMinigame_NotEnoughAnimals"));
			} else {
				retVal = true;
			}
			return retVal;
		}
		
		/// <summary>
		/// Reads the stored model without forcing a load, and treats a missing model as no bonus.
		/// </summary>
		public bool IsNewUserLoginBonus {
			get {
				NewUserLoginBonusModel nulbm = NewUserLoginBonusModel.Get(false);
				return nulbm != null && nulbm.IsOpen;
			}
		}
		#endregion
		
		#region State
		/// <summary>
		/// Creates the machine and spawns StateCheckInitialState, which picks the real first state
		/// on the first Exec.
		/// </summary>
		private void initState() {
			mStateMachine = new Jalsato.Ville.StateMachine("Garden");
			mStateMachine.Spawn(StateCheckInitialState);
		}
		
		private void execState() {
			mStateMachine.Exec();
		}
		
		/// <summary>
		/// A purchase press cancels the animal house and waits for it to wind down. When the house
		/// finishes normally, a selected animal, plant or decoration goes to map-tap handling, and
		/// anything else returns to the top menu.
		/// </summary>
		void StateAnimalStoredList ()
		{
			if (CheckInfoMainEvent()){
				mAnimalHouse.ShouldCancel = true;
				mStateMachine.SwitchTo(StateWaitAnimalStoredListCanceled);
				return;
			}
			
			mAnimalHouse.Update();
			if (mAnimalHouse.IsDone)
			{
				PresentationActiveMapElementModel presentModel = PresentationActiveMapElementModel.Get (false);
				if (presentModel == null || presentModel.InstanceId == 0)  {
					mStateMachine.SwitchTo(StateStartTopMenu);
				} else{
					switch ((MasterObjectTypeModel.ObjectType)presentModel.Type) {
						case MasterObjectTypeModel.ObjectType.ANIMAL:
						case MasterObjectTypeModel.ObjectType.PLANT:
						case MasterObjectTypeModel.ObjectType.DECORATION:
							mStateMachine.SwitchTo(StateStartMapTapped);
							break;
						default:
							mStateMachine.SwitchTo(StateStartTopMenu);
							break;
					}	
				}
			}
		}

		/// <summary>
		/// Reached from the second menu. On failure the popup has already been shown by
		/// canPlayMinigame, and the wait state goes back to the second menu.
		/// </summary>
		void StateCheckCanPlayMinigame ()
		{
			if (canPlayMinigame())
			{
				mStateMachine.SwitchTo(StateStartMinigameSelect);
			}
			else
			{
				mStateMachine.SwitchTo(StateWaitCantPlayMinigamePopup);
			}
		}

		/// <summary>
		/// Same check for a minigame chosen in the event view. It starts the minigame with the
		/// event's selected id, and on failure it returns through StateCheckSale, not the second
		/// menu.
		/// </summary>
		void StateCheckCanPlayMinigameEvent ()
		{
			if (canPlayMinigame())
			{
				Game.Current.StartMinigame((int)mEventView.SelectedId);
				mStateMachine.SwitchTo(StateDoneForMinigame);
			}
			else
			{
				mStateMachine.SwitchTo(StateWaitCantPlayMinigameEventPopup);
			}
		}

		/// <summary>
		/// The stored-animal house opens only when UserCommonModule allows it. Otherwise error
		/// 30507 is shown and the machine goes back to the second menu after OK.
		/// </summary>
		void StateCheckCanUseAnimalStored ()
		{
			if (new UserCommonModule().CanUseAnimalStored()) {
				mStateMachine.SwitchTo(StateStartAnimalStoredList);
			} 
			else {
				mStateMachine.SwitchTo(StateStartCantUseAnimalStoredPopup);
			}
		}

		/// <summary>
		/// Runs after the special notice dialog closes and acts on the action chosen inside it. The
		/// shop actions open the shop list with the event's selected id, and any other action goes
		/// to StateCheckSale.
		/// </summary>
		void StateCheckChangeStateType ()
		{
			switch (mEventView.WebViewActionType)
			{
				case EventView.WEBVIEW_ACTION_TYPE.ShopPlant:
					mPutObjectFromList = new PutObjectFromList(PutObjectFromList.ListType.Shop, PutObjectFromList.ObjectType.Plant, (int)mEventView.SelectedId);
					mStateMachine.SwitchTo(StateShopList);
					break;
				case EventView.WEBVIEW_ACTION_TYPE.ShopDecoration:
					mPutObjectFromList = new PutObjectFromList(PutObjectFromList.ListType.Shop, PutObjectFromList.ObjectType.Decoration, (int)mEventView.SelectedId);
					mStateMachine.SwitchTo(StateShopList);
					break;
				case EventView.WEBVIEW_ACTION_TYPE.MinigameEvent:
					mStateMachine.SwitchTo(StateCheckCanPlayMinigameEvent);
					break;
				case EventView.WEBVIEW_ACTION_TYPE.Invite:
					mStateMachine.SwitchTo(StateStartInvite);
					break;
				case EventView.WEBVIEW_ACTION_TYPE.Serialcode:
					mStateMachine.SwitchTo(StateStartSerialcode);
					break;
				default:
					mStateMachine.SwitchTo(StateCheckSale);
					break;
			}
		}

		/// <summary>
		/// On a UserNotice start, the checks run in this order: just after the tutorial or
		/// returning from a neighbor view goes straight to the top menu, a new-user login bonus
		/// comes before the notice dialog, and the notice dialog comes last.
		/// </summary>
		private void StateCheckInitialState ()
		{
			switch (mStartState)
			{
				case Garden.StartState.UserNotice:
					if (AnimalMain.Instance.IsImmediatelyAfterTutorial)
					{
						mStateMachine.SwitchTo(StateStartTopMenu);
					}
					else if (AnimalMain.Instance.IsNeighborView)
					{
						mStateMachine.SwitchTo(StateStartTopMenu);
					}
					else if (IsNewUserLoginBonus)
					{
						mStateMachine.SwitchTo(StateStartNewUserLoginBonus);
					}
					else
					{
						mStateMachine.SwitchTo(StateStartUserNoticeDialog);
					}
					break;
				// These three start in the second menu.
				case Garden.StartState.Others:
				case Garden.StartState.Friend:
				case Garden.StartState.Minigame:
					mStateMachine.SwitchTo(StateStartSecondMenu);
					break;
				case Garden.StartState.CheckSale:
					mStateMachine.SwitchTo(StateCheckSale);
					break;
				case Garden.StartState.AnimalEncounter:
				case Garden.StartState.NewIsland:
					mStateMachine.SwitchTo(StateStartTopMenu);
					break;
				// No switch is made here, so the machine stays in this state and each Exec repeats
				// this empty case.
				case Garden.StartState.Continued:
					break;
				default:
					mStateMachine.SwitchTo(StateStartTopMenu);
					break;
			}
		}

		/// <summary>
		/// Chooses what to show before the top menu. Just after the tutorial, it clears that flag
		/// and asks for a nickname. Otherwise a pending notice for an open sale or invite pack
		/// opens that pack, and any other case goes to the top menu.
		/// </summary>
		void StateCheckSale ()
		{
			if (AnimalMain.Instance.IsImmediatelyAfterTutorial)
			{
				AnimalMain.Instance.IsImmediatelyAfterTutorial = false;
				mStateMachine.SwitchTo(StateStartNickname);
				return;
			}
			
			UserNoticeModel m = UserNoticeModel.Get(false);			
			if (m == null) { mStateMachine.SwitchTo(StateStartTopMenu); return; }
			UserSalePackModel u = UserSalePackModel.Get(false);
			switch ((UserNoticeModel.NoticeType)m.Type) {
				case UserNoticeModel.NoticeType.SalePack:
					if (u != null && u.IsOpen()) {
						MasterShopModel msm = MasterShopModel.Get(u.ShopMasterId);
						// If the sale pack's shop master is missing, the saved master_shop version
						// is overwritten, an error popup is shown whose OK restarts the app, and
						// the machine parks in StateWaitRestart.
						if (msm == null) {
							VersionModule.Save("master_shop","0");
							ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.NORMAL, L.Label.SHOW_OK, MasterTextModel.GetErrorMessage(1002), string.Empty,  string.Empty, string.Empty, 0, 0, 0, 0, 0, 0, -1, -1, null, null, null, ()=>{AnimalMain.Instance.Restart();}, null, null, null, false, false, null, null, null);
							mStateMachine.SwitchTo(StateWaitRestart);
							return;
						}

						mStateMachine.SwitchTo(StateStartSaleShop);
						return;
					}
					break;
				case UserNoticeModel.NoticeType.InvitePack:
					UserInvitePackModel uipm = UserInvitePackModel.Get (false);
					if (uipm != null && uipm.IsOpen()) {
						mStateMachine.SwitchTo(StateStartInvitePack);
						return;
					}
					break;
			}
			
			mStateMachine.SwitchTo(StateStartTopMenu);
		}

		/// <summary>
		/// Starts the encounter inside the transition view's callback, sets the flag and exits in
		/// the same frame.
		/// </summary>
		private void StateDoneForAnimalEncounter ()
		{
			ViewEngine.GetInstance().ShowTransitionView(()=>{
				Game.Current.StartAnimalEncounter();
			}, false);
			
			IsDoneForAnimalEncounter = true;
			mStateMachine.Exit();
		}

		/// <summary>
		/// Concentration and minigame exits only disable the map. Game has already been told to
		/// start the game, so they set no IsDoneFor flag.
		/// </summary>
		private void StateDoneForConcentration ()
		{
			Interaction.Instance.SetMapEnable(false);
			mStateMachine.Exit();
		}

		/// <summary>
		/// The flag-setting exits all follow the same order: set the flag, disable map interaction,
		/// then exit, so the owner sees the flag with the garden no longer taking taps.
		/// </summary>
		private void StateDoneForFriend ()
		{
			IsDoneForFriend = true;            
			Interaction.Instance.SetMapEnable (false);
			mStateMachine.Exit();
		}

		private void StateDoneForIslandmove ()
		{
			IsDoneForIslandMove = true;
			Interaction.Instance.SetMapEnable (false);
			mStateMachine.Exit();
		}

		private void StateDoneForMinigame ()
		{
			Interaction.Instance.SetMapEnable (false);
			mStateMachine.Exit();
		}

		private void StateDoneForOthers ()
		{
			IsDoneForOthers = true;            
			Interaction.Instance.SetMapEnable (false);
			mStateMachine.Exit();
		}

		private void StateDoneForPresentBox ()
		{
			IsDoneForPresentBox = true;            
			Interaction.Instance.SetMapEnable (false);
			mStateMachine.Exit();
		}

		private void StateDoneForQuest ()
		{
			IsDoneForQuest = true;            
			Interaction.Instance.SetMapEnable (false);
			mStateMachine.Exit();
		}

		/// <summary>
		/// Clearing all three flags is what stops CheckInfoMainEvent from returning true and
		/// sending every state back to StateSwitchPurchaseType.
		/// </summary>
		private void StateDonePurchase ()
		{
			IsStartBuyAnimalCapacity = false;
			IsStartBuyLp = false;
			IsStartBuyMagicberry = false;
			
			mStateMachine.SwitchTo(StateStartTopMenu);
		}

		/// <summary>
		/// Polls the invite flow started from a banner. When it ends, the dialog flag is cleared
		/// and sale notices are checked again.
		/// </summary>
		private void StateInvite ()
		{
			mInvite.Update();
			if (mInvite.IsDone) {
				IsDisplayingNoticeDialog = false;
				mStateMachine.SwitchTo(StateCheckSale);
			}
		}

		/// <summary>
		/// Like StateAnimalStoredList, but a list cancelled by the user returns to the top menu.
		/// </summary>
		void StateItemBoxList ()
		{
			if (CheckInfoMainEvent())
			{
				mPutObjectFromList.ShouldCancel = true;
				mStateMachine.SwitchTo(StateWaitItemBoxListCanceled);
				return;
			}
			
			mPutObjectFromList.Update();
			if (mPutObjectFromList.IsDone)
			{
				PresentationActiveMapElementModel presentModel = PresentationActiveMapElementModel.Get (false);
				if (presentModel == null || presentModel.InstanceId == 0)  {
					mStateMachine.SwitchTo(StateStartTopMenu);
				} else{
					switch ((MasterObjectTypeModel.ObjectType)presentModel.Type) {
						case MasterObjectTypeModel.ObjectType.ANIMAL:
						case MasterObjectTypeModel.ObjectType.PLANT:
						case MasterObjectTypeModel.ObjectType.DECORATION:
							mStateMachine.SwitchTo(StateStartMapTapped);
							break;
						default:
							mStateMachine.SwitchTo(StateStartTopMenu);
							break;
					}
				}
				
			}
			else if (mPutObjectFromList.IsCanceled)
			{
				mStateMachine.SwitchTo(StateStartTopMenu);
			}
		}

		/// <summary>
		/// A purchase press cancels the map tap and waits for it to end. A finished or cancelled
		/// tap goes to StateCheckSale, and an animal-encounter result leaves the garden through
		/// StateDoneForAnimalEncounter.
		/// </summary>
		void StateMapTapped ()
		{
			if (CheckInfoMainEvent())
			{
				mMapTap.ShouldCancel = true;
				mStateMachine.SwitchTo(StateWaitMapTapCanceled);
				return;
			}
			
			mMapTap.Update();
			if (mMapTap.IsDone || mMapTap.IsCanceled)
			{
				mStateMachine.YieldTo(StateCheckSale);
			}
			else if (mMapTap.IsDoneForAnimalEncounter)
			{
				mStateMachine.YieldTo(StateDoneForAnimalEncounter);
			}
		}
		
		/// <summary>
		/// When the neighbor view ends, the active map element is cleared and AnimalMain is told
		/// that a neighbor view happened before the machine exits. StateCheckInitialState reads
		/// that AnimalMain flag to skip notices on a later UserNotice start.
		/// </summary>
		private void StateNeighborGarden ()
		{
			mNeighborGarden.Update();
			if (mNeighborGarden.IsDone) {
				IsNeighborViewDoneFromGarden = true;
				new ActiveMapElementModule().Clear();
				AnimalMain.Instance.IsNeighborView = true;
				mStateMachine.Exit();
			}
		}

		private void StateStartNewUserLoginBonus ()
		{
			IsDisplayingNoticeDialog = true;
			mNewUserLoginBonus = new NewUserLoginBonus();			
			mStateMachine.SwitchTo(StateWaitNewUserLoginBonus);
		}

		/// <summary>
		/// Both the nickname flow and its popup must be closed before the machine moves on, to the
		/// new-user bonus if there is one, otherwise to the notice dialog.
		/// </summary>
		private void StateNickname ()
		{
			mNickname.Update();
			if(mNickname.IsDone && mNickname.IsPopupClosed){
				IsDisplayingNoticeDialog = false;
				if (IsNewUserLoginBonus) { 
					mStateMachine.SwitchTo(StateStartNewUserLoginBonus);
				} else {
					mStateMachine.SwitchTo(StateStartUserNoticeDialog);
				}
			}
		}

		/// <summary>
		/// Purchase presses are checked first. Each queue is then drained in a fixed order, and the
		/// first event that matches switches state and returns, so any later events stay queued.
		/// Events that do not match are dropped. A map tap is checked last.
		/// </summary>
		private void StateSecondMenu ()
		{
			if (CheckInfoMainEvent())
			{
				mStateMachine.SwitchTo(StateSwitchPurchaseType);
				return;
			}
			EventInfo e;
			while (ViewEngine.GetInstance().TryPopEvent("Menu.Main.Menu", out e)) {
				switch (e.Name) {
					case "ShopPress":
						mStateMachine.SwitchTo(StateStartShopList);
						return;
					case "FriendPress":
						mStateMachine.SwitchTo(StateDoneForFriend);
						return;
					case "ItemboxPress":
						mStateMachine.SwitchTo(StateStartItemBoxList);
						return;
					case "OthersPress":
						ViewEngine.GetInstance().BlockInteraction(EdenConstants.OTHERS, false);
						mStateMachine.SwitchTo(StateDoneForOthers);
						return;
					case "EscapePress":
						mStateMachine.SwitchTo(StateStartTopMenu);
						return;
					case "MinigamePress":
						mStateMachine.SwitchTo(StateCheckCanPlayMinigame);
						return;
					default:
						break;
				}
			}
			while (ViewEngine.GetInstance().TryPopEvent("Menu.Main.Menu.Left", out e)) {
				switch (e.Name) {
					case "IslandPress":
						mStateMachine.SwitchTo(StateDoneForIslandmove);
						return;
					case "HousePress":
						mStateMachine.SwitchTo(StateCheckCanUseAnimalStored);
						return;
					default:
						break;
				}
			}
			while (ViewEngine.GetInstance().TryPopEvent("Menu.Sub.Event.Top", out e)) {
				switch (e.Name) {
					case "EventPress":
						mStateMachine.SwitchTo(StateStartEventView);
						return;
					default:
						break;
				}
			}
			while (ViewEngine.GetInstance().TryPopEvent("Menu.Sub.Tab.Special", out e)) {
				switch (e.Name) {
					case "SpecialsalePress":
						mStateMachine.SwitchTo(StateStartUserNoticeDialog);
						return;
					default:
						break;
				}
			}			
			while (ViewEngine.GetInstance().TryPopEvent("Menu.Sub.Back", out e)) {
				switch (e.Name) {
					case "BackPress":
					case "EscapePress":
						mStateMachine.SwitchTo(StateStartTopMenu);
						return;
					default:
						break;
				}
			}
			if (Interaction.Instance.ActiveObjectUpdated) {
				mStateMachine.SwitchTo(StateStartMapTapped);
			}
		}
		
		/// <summary>
		/// Counts the user's animals except the friend animal's instance, and needs at least 5.
		/// </summary>
		private bool IsAnimalCountEnough ()
		{
			int i = UserAnimalModel.Find().Where(m=>m.Id != EdenConstants.FRIEND_MODEL_INSTANCEID).Count();
			return i >= 5;
		}

		private void StateSerialcode ()
		{
			mSerialcode.Update();
			if (mSerialcode.IsDone)
			{
				IsDisplayingNoticeDialog = false;
				mStateMachine.SwitchTo(StateCheckSale);
			}
		}

		/// <summary>
		/// Same as the item box list, except that an empty selection or a cancel goes to
		/// StateCheckSale instead of the top menu.
		/// </summary>
		private void StateShopList ()
		{
			if (CheckInfoMainEvent())
			{
				mPutObjectFromList.ShouldCancel = true;
				mStateMachine.SwitchTo(StateWaitShopListCanceled);
				return;
			}

			mPutObjectFromList.Update();
			if (mPutObjectFromList.IsDone)
			{
				PresentationActiveMapElementModel presentModel = PresentationActiveMapElementModel.Get (false);
				if (presentModel == null || presentModel.InstanceId == 0)  {
					mStateMachine.SwitchTo(StateCheckSale);
				} else{
					switch ((MasterObjectTypeModel.ObjectType)presentModel.Type) {
						case MasterObjectTypeModel.ObjectType.ANIMAL:
						case MasterObjectTypeModel.ObjectType.PLANT:
						case MasterObjectTypeModel.ObjectType.DECORATION:
							mStateMachine.SwitchTo(StateStartMapTapped);
							break;
						default:
							mStateMachine.SwitchTo(StateCheckSale);
							break;
					}
				}
			}
			else if (mPutObjectFromList.IsCanceled)
			{
				mStateMachine.SwitchTo(StateCheckSale);
			}
		}

		/// <summary>
		/// The StateStart states build a fresh sub-flow object and switch to the state that polls
		/// it, so each visit starts with new state.
		/// </summary>
		private void StateStartAnimalStoredList ()
		{
			mAnimalHouse = new AnimalHouse();
			mStateMachine.SwitchTo(StateAnimalStoredList);
		}

		private void StateStartBuyAnimalCapacity ()
		{
			mBuyAnimalCapacity = new BuyAnimalCapacity(Logger.Trace.Gem.RouteCode.EXPAND_ANIMAL_MAX_AT_PLUS_TAP);			
			mStateMachine.SwitchTo(StateWaitBuyAnimalCapacity);
		}

		private void StateStartBuyGem ()
		{
			mShopGem = new PopupShopGem(false);			
			mStateMachine.SwitchTo(StateWaitBuyGem);
		}

		private void StateStartBuyLp ()
		{
			mShopLp = new PopupShopLp();			
			mStateMachine.SwitchTo(StateWaitBuyLp);
		}

		/// <summary>
		/// Shows the error through ShowPopup so the wait state can poll mIsPostPopup.
		/// </summary>
		private void StateStartCantUseAnimalStoredPopup ()
		{
			ShowPopup(MasterTextModel.GetErrorMessage(30507));
			mStateMachine.SwitchTo(StateWaitCantUseAnimalStoredPopup);
		}

		private void StateStartEventView ()
		{
			IsDisplayingNoticeDialog = true;
			mEventView = new EventView(EventView.TYPE.Event, 0);
			mStateMachine.SwitchTo(StateWaitEventView);
		}

		/// <summary>
		/// Sends an ignore check for the friend animal's user and waits. The callback reads
		/// "is_ignored": if true, it shows error 31902 and leaves mIsNotIgnored false. It marks the
		/// check done in either case.
		/// </summary>
		private void StateStartFriendAnimal ()
		{
			mSelectedUserId = new FriendAnimalModule().GetFriendAnimalModel().UserId;
			new CommunicationModule().IgnoreCheck(mSelectedUserId,
				(r) => {
					if (Convert.ToBoolean(r.Data["is_ignored"].ToString())) {
						mIsNotIgnored = false;
						ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.S, LwfPopupWindow.BackgroundType.NORMAL, L.Label.SHOW, MasterTextModel.GetErrorMessage(31902), string.Empty,  string.Empty, string.Empty, 0, 0, 0, 0, 0, 0, -1, -1, null, null, null, null, null, null, null, false, false, null, null, null);
					}
					else{
						mIsNotIgnored = true;
					}
					mIsIgnoredDone = true;
				},
				null
			);
			mStateMachine.SwitchTo(StateWaitIgnoreAnimal);
		}

		private void StateStartGacha ()
		{
			IsDisplayingNoticeDialog = true;
			mGacha = new Gacha();			
			mStateMachine.SwitchTo(StateWaitGacha);
		}

		private void StateStartInvite ()
		{
			IsDisplayingNoticeDialog = true;
			mInvite = new Invite(InviteOrigin.Banner);
			mStateMachine.SwitchTo(StateInvite);	
		}
		
		/// <summary>
		/// Opens the invite pack and removes the current user notice.
		/// </summary>
		private void StateStartInvitePack ()
		{
			IsDisplayingNoticeDialog = true;
			mInvitePack = new InvitePack ();			
			mStateMachine.SwitchTo(StateWaitInvitePack);
			UserNoticeModel m = UserNoticeModel.Get(true);
			m.Remove(false);
		}

		private void StateStartItemBoxList ()
		{
			mPutObjectFromList = new PutObjectFromList(PutObjectFromList.ListType.Itembox, PutObjectFromList.ObjectType.Plant, 0);
			mStateMachine.SwitchTo(StateItemBoxList);
		}

		private void StateStartMapTapped ()
		{
			mMapTap = new MapTap();
			mStateMachine.SwitchTo(StateMapTapped);
		}

		private void StateStartMinigameSelect ()
		{
			ViewEngine.GetInstance().ShowBlackView();
			ViewEngine.GetInstance().AddView("Window.Menu.Minigame.Select", null);
			mStateMachine.SwitchTo(StateWaitMinigameSelect);
		}

		private void StateStartNickname ()
		{
			IsDisplayingNoticeDialog = true;
			mNickname = new Nickname(true);
			mStateMachine.SwitchTo(StateNickname);
		}

		/// <summary>
		/// Blocks interaction under LETTER_FALLING while the quest notice plays.
		/// StateWaitQuestNotice unlocks it.
		/// </summary>
		private void StateStartQuestNotice ()
		{
			new PresentationMenuSubQuestTopModule().PlayNotice();
			ViewEngine.GetInstance().BlockInteraction(EdenConstants.LETTER_FALLING, false);
			mStateMachine.SwitchTo(StateWaitQuestNotice);
		}		
		
		/// <summary>
		/// Set by StateTopMenu before a quest notice. StateWaitQuestNotice reads it to choose
		/// between the top menu and the second menu.
		/// </summary>
		bool mIsBackTop = false;
		
		/// <summary>
		/// Opens the sale shop and removes the current user notice, as the invite pack does.
		/// </summary>
		private void StateStartSaleShop ()
		{
			IsDisplayingNoticeDialog = true;
			mSaleShop = new SaleShop ();
			mStateMachine.SwitchTo(StateWaitSaleShop);
			UserNoticeModel m = UserNoticeModel.Get(true);			
			m.Remove(false);
		}

		/// <summary>
		/// Turns map interaction back on, removes the neighbor ticker, shows the main menu and adds
		/// its left panel.
		/// </summary>
		private void StateStartSecondMenu ()
		{
			mIsInteractionMapEnable = true;
			ViewEngine.GetInstance().DismissBlackView();
			ViewEngine.GetInstance().RemoveView("Menu.Sub.Ticker.Neighbor", false);
			ViewEngine.GetInstance().ChangeView("Menu.Main.Menu", null, false, null);
			ViewEngine.GetInstance().AddView("Menu.Main.Menu.Left", null);
			mStateMachine.SwitchTo(StateSecondMenu);
		}

		/// <summary>
		/// Marks the neighbor user as reached by tapping an animal, saves it, and opens the friend
		/// animal owner's garden. mIsNeighborGardenNow makes Update skip its timers from here on.
		/// </summary>
		private void StateStartSelectNeighborGarden ()
		{
			NeighborUserModel n = NeighborUserModel.Get(true);
			n.IsAnimalTap = true;
			n.Save(true);
			UserFriendAnimalModel m = UserFriendAnimalModel.Get(EdenConstants.FRIEND_MODEL_INSTANCEID, true);
			mNeighborGarden = new NeighborGarden(m.UserId, EdenConstants.NEIGHBOR_ROUNDSTATE_FROM_ANIMAL);
			IsNeighborViewDoneFromGarden = false;
			mIsNeighborGardenNow = true;
			mStateMachine.SwitchTo(StateNeighborGarden);
		}

		private void StateStartSerialcode ()
		{
			IsDisplayingNoticeDialog = true;
			mSerialcode = new Serialcode();
			mStateMachine.SwitchTo(StateSerialcode);
		}

		private void StateStartShopList ()
		{
			mPutObjectFromList = new PutObjectFromList(PutObjectFromList.ListType.Shop, PutObjectFromList.ObjectType.Plant, 0);
			mStateMachine.SwitchTo(StateShopList);
		}

		private void StateStartTopMenu ()
		{
			mIsInteractionMapEnable= true;
			ViewEngine.GetInstance().DismissBlackView();
			ViewEngine.GetInstance().ChangeView("Menu.Main.Top", null, false, null);
			mStateMachine.SwitchTo(StateTopMenu);
		}

		/// <summary>
		/// Opens the special notice view. Its result is handled by StateCheckChangeStateType.
		/// </summary>
		private void StateStartUserNoticeDialog ()
		{
			IsDisplayingNoticeDialog = true;
			mEventView = new EventView(EventView.TYPE.Special, 0);
			mStateMachine.SwitchTo(StateWaitUserNoticeDialog);
		}

		/// <summary>
		/// Handles one purchase at a time, in this order: animal capacity, then LP, then gems.
		/// </summary>
		private void StateSwitchPurchaseType ()
		{
			if (IsStartBuyAnimalCapacity) {
				mStateMachine.SwitchTo(StateStartBuyAnimalCapacity);				
			} else if (IsStartBuyLp) {
				mStateMachine.SwitchTo(StateStartBuyLp);
			} else if (IsStartBuyMagicberry) {
				mStateMachine.SwitchTo(StateStartBuyGem);
			}
		}

		/// <summary>
		/// A pending quest notice comes first, then purchase presses, then the menu queues in a
		/// fixed order, and a map tap is checked last.
		/// </summary>
		private void StateTopMenu ()
		{
			if(Game.Current.IsQuestNotice){
				mIsBackTop = true;
				mStateMachine.SwitchTo(StateStartQuestNotice);
				return;
			}
			
			if (CheckInfoMainEvent()) {
				mStateMachine.SwitchTo(StateSwitchPurchaseType);
				return;
			}
			
			EventInfo e;
			string message;
			while (ViewEngine.GetInstance().TryPopEvent("Menu.Main.Top", out e)) {
				switch (e.Name) {
					case "EscapePress":
						// Escape asks before quitting. Cancel unlocks APPLICATION_ESCAPE, and OK
						// quits the application.
						ViewEngine.GetInstance().BlockInteraction(EdenConstants.APPLICATION_ESCAPE, false);
						message = MasterTextModel.GetMessage("PopupWindow_Quit_Application");
						ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.S, LwfPopupWindow.BackgroundType.NORMAL, L.Label.SHOW_OK_CANCEL, message, string.Empty,  string.Empty, string.Empty, 0, 0, 0, 0, 0, 0, -1, -1, null, null, ()=>{
							ViewEngine.GetInstance().UnlockInteraction(EdenConstants.APPLICATION_ESCAPE, true);
						}, null, ()=>{UI.Application.Quit();}, null, null, false, false, null, null, null);
						break;
					case "MenuPress":
						mStateMachine.SwitchTo(StateStartSecondMenu);
						return;
					default:
						break;
				}
			}
			while (ViewEngine.GetInstance().TryPopEvent("Menu.Sub.Quest.Top", out e)) {
				switch (e.Name) {
					case "QuestPress":
						mStateMachine.SwitchTo(StateDoneForQuest);
						return;
					default:
						break;
				}
			}
			while (ViewEngine.GetInstance().TryPopEvent("Menu.Sub.Presentbox.Top", out e)) {
				switch (e.Name) {
					case "PresentboxPress":
						mStateMachine.SwitchTo(StateDoneForPresentBox);
						return;
					default:
						break;
				}
			}
			
			while (ViewEngine.GetInstance().TryPopEvent("Menu.Sub.Event.Top", out e)) {
				switch (e.Name) {
					case "EventPress":
						mStateMachine.SwitchTo(StateStartEventView);
						return;
					default:
						break;
				}
			}
			while (ViewEngine.GetInstance().TryPopEvent("Menu.Sub.Tab.Special", out e)) {
				switch (e.Name) {
					case "SpecialsalePress":
						mStateMachine.SwitchTo(StateStartUserNoticeDialog);
						return;
					default:
						break;
				}
			}		
			
			while (ViewEngine.GetInstance().TryPopEvent("Menu.Sub.Ticker.Neighbor", out e)) {
				switch (e.Name) {
					case "TickerPress":
						mIsIgnoredDone = false;
						mStateMachine.SwitchTo(StateStartFriendAnimal);
						return;
					default:
						break;
				}
			}
			while (ViewEngine.GetInstance().TryPopEvent("Menu.Sub.Sale", out e)) {
				switch (e.Name) {
					// The sale banner opens the invite pack when one exists, otherwise the sale
					// pack. It throws when neither is stored.
					case "MenuPress":
						UserInvitePackModel userInvitePackModel  = UserInvitePackModel.Get (false);
						UserSalePackModel userSalePackModel = UserSalePackModel.Get (false);
						if (userInvitePackModel != null) {
							mStateMachine.SwitchTo(StateStartInvitePack);
							return;
						}
						if (userSalePackModel != null) {
							mStateMachine.SwitchTo(StateStartSaleShop);
							return;
						}
						throw new EdenException("userInvitePackModel and userSalePackModel are empty.");
				}
			}
			while (ViewEngine.GetInstance().TryPopEvent("Menu.Sub.Gacha.Menu", out e)) {
				switch (e.Name) {
					case "MenuPress":
						mStateMachine.SwitchTo(StateStartGacha);
						break;
					default: 
						break;
				}
			}
			
			if (Interaction.Instance.ActiveObjectUpdated) {
				mStateMachine.SwitchTo(StateStartMapTapped);
			}
			
		}

		/// <summary>
		/// Waits until the cancelled animal house finishes, then handles the purchase that caused
		/// the cancel.
		/// </summary>
		void StateWaitAnimalStoredListCanceled ()
		{
			mAnimalHouse.Update();
			if (mAnimalHouse.IsDone)
			{
				mStateMachine.SwitchTo(StateSwitchPurchaseType);
			}
		}

		/// <summary>
		/// The three purchase waits all end in StateDonePurchase, which clears the flags and
		/// returns to the top menu.
		/// </summary>
		private void StateWaitBuyAnimalCapacity ()
		{
			mBuyAnimalCapacity.Update();
			if (mBuyAnimalCapacity.IsDone) {
				mStateMachine.SwitchTo(StateDonePurchase);
			}
		}

		private void StateWaitBuyGem ()
		{
			mShopGem.Update();
			if (mShopGem.IsDone) {
				mStateMachine.SwitchTo(StateDonePurchase);
			}
		}

		private void StateWaitBuyLp ()
		{
			mShopLp.Update();
			if (mShopLp.IsDone) {
				mStateMachine.SwitchTo(StateDonePurchase);
			}
		}

		/// <summary>
		/// Goes back to StateCheckSale once the popup's OK sets mIsPostPopup.
		/// </summary>
		void StateWaitCantPlayMinigameEventPopup ()
		{
			if (mIsPostPopup)
			{
				mStateMachine.SwitchTo(StateCheckSale);
			}
		}

		/// <summary>
		/// These two waits return to the second menu once OK is pressed.
		/// </summary>
		void StateWaitCantPlayMinigamePopup ()
		{
			if (mIsPostPopup)
			{
				mStateMachine.SwitchTo(StateSecondMenu);
			}
		}

		void StateWaitCantUseAnimalStoredPopup ()
		{
			if (mIsPostPopup)
			{
				mStateMachine.SwitchTo(StateSecondMenu);
			}
		}

		private void StateWaitEventView ()
		{
			mEventView.Update();
			if (mEventView.IsDone) {
				IsDisplayingNoticeDialog = false;
				mStateMachine.SwitchTo(StateStartTopMenu);
			}
		}

		private void StateWaitGacha ()
		{
			mGacha.Update();
			if (mGacha.IsDone) {
				IsDisplayingNoticeDialog = false;
				mStateMachine.SwitchTo(StateStartTopMenu);
			}
		}

		/// <summary>
		/// Waits for the ignore-check callback. If the user is not ignored, the flag is reset and
		/// the neighbor garden opens. If the user is ignored, the error popup is already shown and
		/// the machine returns to the top menu.
		/// </summary>
		private void StateWaitIgnoreAnimal ()
		{
			if(mIsNotIgnored && mIsIgnoredDone)
			{
				mIsNotIgnored = false;
				mStateMachine.SwitchTo(StateStartSelectNeighborGarden);
			}
			else if(mIsIgnoredDone)
			{
				mStateMachine.SwitchTo(StateStartTopMenu);
			}
		}

		private void StateWaitInvitePack ()
		{
			mInvitePack.Update();
			if (mInvitePack.IsDone) {
				IsDisplayingNoticeDialog = false;
				mStateMachine.SwitchTo(StateStartTopMenu);
			}
		}

		/// <summary>
		/// Waits for the cancelled list to end, then handles the purchase.
		/// </summary>
		void StateWaitItemBoxListCanceled ()
		{
			mPutObjectFromList.Update();
			if (mPutObjectFromList.IsDone || mPutObjectFromList.IsCanceled)
			{
				mStateMachine.SwitchTo(StateSwitchPurchaseType);
			}
		}

		/// <summary>
		/// The encounter result still wins over the purchase if the map tap ends that way.
		/// </summary>
		void StateWaitMapTapCanceled ()
		{
			mMapTap.Update();
			if (mMapTap.IsDone || mMapTap.IsCanceled)
			{
				mStateMachine.YieldTo(StateSwitchPurchaseType);
			}
			else if (mMapTap.IsDoneForAnimalEncounter)
			{
				mStateMachine.YieldTo(StateDoneForAnimalEncounter);
			}
		}

		/// <summary>
		/// Back and escape close the window and return to the second menu. HitEvent closes it and
		/// starts the chosen game.
		/// </summary>
		private void StateWaitMinigameSelect ()
		{
			EventInfo e;
			while (ViewEngine.GetInstance().TryPopEvent("Window.Menu.Minigame.Select", out e)) {
				switch (e.Name) {
					case "BackPress":
					case "EscapePress":
						ViewEngine.GetInstance().DismissBlackView();
						ViewEngine.GetInstance().RemoveView("Window.Menu.Minigame.Select", false);
						mStateMachine.SwitchTo(StateSecondMenu);
						break;
					case "HitEvent":
						ViewEngine.GetInstance().DismissBlackView();
						ViewEngine.GetInstance().RemoveView("Window.Menu.Minigame.Select", false);
						int minigameIndex = Convert.ToInt32(e.Data);
						// Example: index 0 gives 1, Harvest, which starts minigame 0. Index 1
						// gives 2, Concentration. Any other index only closes the window and
						// leaves the machine in this state.
						switch ((MinigameType)(minigameIndex+1)) {
							case MinigameType.Harvest:
								Game.Current.StartMinigame(0);
								mStateMachine.SwitchTo(StateDoneForMinigame);
								break;
							case MinigameType.Concentration:
								Game.Current.StartConcentration();
								mStateMachine.SwitchTo(StateDoneForConcentration);
								break;
						};
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// The user notice dialog always follows the login bonus.
		/// </summary>
		private void StateWaitNewUserLoginBonus ()
		{
			mNewUserLoginBonus.Update();
			if (mNewUserLoginBonus.IsDone) {
				IsDisplayingNoticeDialog = false;
				mStateMachine.SwitchTo(StateStartUserNoticeDialog);
			}
		}

		/// <summary>
		/// On "Done", the quest notice flag is cleared, the unread count is refreshed and the
		/// LETTER_FALLING lock is released before returning to the menu the notice came from.
		/// </summary>
		void StateWaitQuestNotice ()
		{
			EventInfo e;
			while (ViewEngine.GetInstance().TryPopEvent("Menu.Sub.Quest.Top", out e)) {
				switch (e.Name) {
					case "Done":
						Game.Current.IsQuestNotice = false;
						new PresentationMenuSubQuestTopModule().UpdateNotReadCount();
						ViewEngine.GetInstance().UnlockInteraction(EdenConstants.LETTER_FALLING, true);
						if(mIsBackTop){
							mStateMachine.SwitchTo(StateTopMenu);
						}
						else{
							mStateMachine.SwitchTo(StateSecondMenu);
						}
						return;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Empty on purpose: the error popup's OK callback restarts the app.
		/// </summary>
		void StateWaitRestart ()
		{
			
		}
		
		/// <summary>
		/// A successful purchase uses up one of the pack's remaining uses. Example: Remains 3
		/// becomes 2 and is saved, while Remains 1 closes the pack.
		/// </summary>
		private void StateWaitSaleShop ()
		{
			mSaleShop.Update();
			if (mSaleShop.IsDone) {
				if (mSaleShop.IsSuccess) {
					UserSalePackModel userSalePack = UserSalePackModel.Get (true);
					if (userSalePack.Remains > 1) {
						userSalePack.Remains--;
						userSalePack.Save (false);
					} else {
						userSalePack.Close ();
					}
				}
				IsDisplayingNoticeDialog = false;
				mStateMachine.SwitchTo (StateStartTopMenu);
			}
		}

		/// <summary>
		/// Waits for the cancelled shop list to end, then handles the purchase.
		/// </summary>
		void StateWaitShopListCanceled ()
		{
			mPutObjectFromList.Update();
			if (mPutObjectFromList.IsDone || mPutObjectFromList.IsCanceled)
			{
				mStateMachine.SwitchTo(StateSwitchPurchaseType);
			}
		}

		/// <summary>
		/// Goes to StateCheckChangeStateType so that an action chosen inside the notice runs next.
		/// </summary>
		private void StateWaitUserNoticeDialog ()
		{
			mEventView.Update();
			if (mEventView.IsDone) {
				IsDisplayingNoticeDialog = false;
				mStateMachine.SwitchTo(StateCheckChangeStateType);
			}
		}
		
		#endregion
	}
}
