/*
 * Drives the main screen as a per-frame state machine. It opens in a start-game state that looks
 * for an interrupted hunt, breeding, minigame or concentration round, then builds a Garden and
 * ticks it every frame. When the garden reports a destination or a Start* request is pending, it
 * leaves for a sub-scene, creates a fresh object for it, and updates it until IsDone. It then
 * returns through StateStartGarden with a start state that records where it came from. A shared
 * UserEvent queue, filled by PushUserEvent and drained by PopUserEvent, also feeds the IsModal and
 * IsQuestNotice properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Jalsato.Ville;
using Jalsato.Ville.Support;

using static Jalsato.Service.Eden.Main;
using Jalsato.Service.Eden.MiniGame.Concentration;

namespace Jalsato.Service.Eden
{
	public class Game
	{
		/// <summary>
		/// Set by the constructor, so it refers to the most recently created Game.
		/// </summary>
		public static Game Current;
		
		public bool IsFriendCome = false;
		private bool isFriendRandomBoxOpen = false;
		public bool IsFriendRandomBoxOpen
		{
			get{
				return isFriendRandomBoxOpen;
			}
			set{
				isFriendRandomBoxOpen = value;
			}
		}

        private bool mIsFriendAnimalLocatable = true;
		public bool IsFriendAnimalLocatable
		{
			get{
				return mIsFriendAnimalLocatable;
			}
			set{
				mIsFriendAnimalLocatable = value;
			}
		}

		/// <summary>
		/// True if any existing sub-scene object reports a neighbor garden; a null object counts as
		/// false. Friend and Others objects stay assigned after their scene ends, so their flags
		/// still count here later.
		/// </summary>
		public bool IsNeighborGarden
		{
			get
			{
				if (   (mFriend      == null || mFriend.IsNeighborGarden      == false)
				    && (mGarden      == null || mGarden.IsNeighborGarden      == false)
					&& (mGarden      == null || mGarden.IsNeighborGardenFromMapTap == false)
				    && (mOthers      == null || mOthers.IsNeighborGarden      == false))
				{
					return false;
				}
				return true;
			}
		}
		
		/// <summary>
		/// Reads true only while the flag is set and no user events are queued. The setter stores
		/// the flag alone.
		/// </summary>
		public bool IsQuestNotice { get { return this.mIsQuestNotice && this.mUserEventQueue.Count == 0; } set { this.mIsQuestNotice = value; } }

		/// <summary>
		/// True only while the garden state is active, interaction is allowed, events are waiting,
		/// the garden is idle and no web view is open. Because of the &amp;&amp; order, mGarden is
		/// read only after mIsGarden is found true.
		/// </summary>
		public bool IsModal
		{
			get
			{
				return ViewEngine.GetInstance().IsInteractive
					&& this.mIsGarden
					&& this.mUserEventQueue.Count != 0
					&& this.mGarden.IsBusy == false
					&& WebViewEngine.Instance.ExistsWebView() == false;
			}
		}
		        
		/// <summary>
		/// An invite must be pending and every listed activity (tutorial, continued hunt, breeding,
		/// minigame, notice table, modal events, quest notice, concentration) must be absent. It
		/// reads mGarden.IsBusy directly and is evaluated from StateGarden, where a garden has been
		/// built.
		/// </summary>
		public bool IsStartInvite { get { return this.mRequireInvite && !TutorialEngine.GetInstance().IsBusy && !AnimalHuntModel.Get(true).IsContinuedPlay() && !AnimalBreedingModel.TableExists && !MinigameModel.Get(true).IsContinued() && !this.mGarden.IsBusy && !UserNoticeModel.TableExists && !this.IsModal && !this.IsQuestNotice && !ConcentrationModel.TableExists; } }

		
		/// <summary>
		/// The event queue is created before initState, so properties that read it are usable as
		/// soon as the machine starts.
		/// </summary>
		public Game()
		{
			Game.Current = this;
			this.mUserEventQueue = new List<UserEvent>();
			this.initState();
		}
		
		/// <summary>
		/// The Start* methods only raise a flag. StateGarden consumes it on a frame where no
		/// earlier branch in its chain matches, then clears it as it switches.
		/// </summary>
		public void StartAnimalEncounter()
		{
			this.mShouldStartAnimalEncounter = true;
		}
		
		public void StartAnimalBreeding()
		{
			this.mShouldStartAnimalBreeding = true;
		}
		
		/// <summary>
		/// The id is kept until StateStartMinigame passes it to the Minigame constructor; the
		/// default is 0.
		/// </summary>
		public void StartMinigame(int minigameEventIdForScroll = 0)
		{
			this.mShouldStartMinigame = true;
			this.mMinigameEventIdForScroll = minigameEventIdForScroll;
		}
		
		public void StartConcentration()
		{
			this.mShouldStartConcentration = true;
		}

		public void Update()
		{
			this.execState();
			
			// Resume is handled only in the garden and outside the tutorial. ResumeHandled is
			// called before CheckGrowth so the resume request is consumed once.
			if (AnimalMain.Instance.ShouldHandleResume && !TutorialEngine.GetInstance().IsBusy && this.mIsGarden)
			{
				// ガーデンでResume処理
				AnimalMain.Instance.ResumeHandled();
				this.mGarden.CheckGrowth(true, true);
			}
		}
		
		/// <summary>
		/// With isNext set and a non-empty queue, the event goes at index 1, right behind the head
		/// that PopUserEvent returns next: [A,B] plus C gives [A,C,B]. If any SHARE event is
		/// queued, the event is inserted before the last entry: [A,S] plus C gives [A,C,S].
		/// Otherwise it is appended.
		/// </summary>
		public void PushUserEvent(UserEvent.EVENT_TYPE pEventType, Hashtable pParams = null, bool isNext = false)
		{
			UserEvent e = new UserEvent();
			e.Type = pEventType;
			e.Data = pParams;
			if (isNext && this.mUserEventQueue.Count > 0)
			{
				this.mUserEventQueue.Insert(1, e);
			}
			else if (this.mUserEventQueue.Where(m => m.Type == UserEvent.EVENT_TYPE.SHARE).Any())
			{
				this.mUserEventQueue.Insert(this.mUserEventQueue.Count-1, e);
			}
			else
			{
				this.mUserEventQueue.Add(e);
			}
		}
		
		/// <summary>
		/// Removes and returns the front entry (first in, first out), or null when the queue is
		/// empty.
		/// </summary>
		public UserEvent PopUserEvent()
		{
			if (this.mUserEventQueue.Count == 0)
			{
				return null;
			}
			UserEvent e = this.mUserEventQueue[0];
			this.mUserEventQueue.RemoveAt(0);
			return e;
		}
		
		private void initState()
		{
			this.mStateMachine = new StateMachine("Game");
			this.mStateMachine.Spawn(this.StateStartGame);
		}
		
		private void execState()
		{
			this.mStateMachine.Exec();
		}
		
		/// <summary>
		/// When the session resumed a run through the start-game popup (Continued), the garden
		/// restarts in UserNotice instead of AnimalBreeding. The encounter, concentration and
		/// minigame states use the same mapping.
		/// </summary>
		private void StateAnimalBreeding()
		{
			this.mAnimalBreeding.Update();
			if (this.mAnimalBreeding.IsDone)
			{
				if (this.mGardenStartState == Garden.StartState.Continued)
				{
					this.mGardenStartState = Garden.StartState.UserNotice;
				}
				else
				{
					this.mGardenStartState = Garden.StartState.AnimalBreeding;	
				}
				this.mStateMachine.SwitchTo(this.StateStartGarden);
			}
		}
		
		private void StateAnimalEncounter()
		{
			this.mAnimalEncounter.Update();
			// Besides IsDone, this waits until the "Common.Transition" view is no longer prepared
			// before rebuilding the garden.
			if (this.mAnimalEncounter.IsDone && !ViewEngine.GetInstance().IsPrepared("Common.Transition"))
			{
				if (this.mGardenStartState == Garden.StartState.Continued)
				{
					this.mGardenStartState = Garden.StartState.UserNotice;
				}
				else
				{
					this.mGardenStartState = Garden.StartState.AnimalEncounter;
				}
				this.mStateMachine.SwitchTo(this.StateStartGarden);
			}
		}
		
		private void StateConcentration()
		{
			this.mConcentration.Update();
			if (this.mConcentration.IsDone)
			{
				if (this.mGardenStartState == Garden.StartState.Continued)
				{
					this.mGardenStartState = Garden.StartState.UserNotice;
				}
				else
				{
					this.mGardenStartState = Garden.StartState.Concentration;
				}
				this.mStateMachine.SwitchTo(this.StateStartGarden);
			}
		}
		
		/// <summary>
		/// Keeps updating the current garden until a neighbor view finishes, then rebuilds the
		/// garden.
		/// </summary>
		private void StateEndNeighBorView()
		{
			this.mGarden.Update();
			if(this.mGarden.IsNeighborViewDoneFromGarden || this.mGarden.IsNeighborViewDoneFromMapTap)
			{
				this.mStateMachine.SwitchTo(this.StateStartGarden);
			}
		}
		
		private void StateFriend()
		{
			this.mFriend.Update();
			if (this.mFriend.IsDone)
			{
				this.mGardenStartState = Garden.StartState.Friend;
				this.mStateMachine.SwitchTo(this.StateStartGarden);
			}
		}
		
		/// <summary>
		/// Checks run in a fixed priority order, and only the first match acts on a given frame.
		/// Every exit except the neighbor-view one clears mIsGarden, so IsModal and resume handling
		/// stop while a sub-scene runs.
		/// </summary>
		private void StateGarden()
		{
			this.mIsGarden = true;
			this.mGarden.Update();
			if (this.mGarden.IsDoneForOthers)
			{
				this.mIsGarden = false;
				this.mStateMachine.SwitchTo(this.StateStartOthers);
			}
			else if (this.mGarden.IsDoneForPresentBox)
			{
				this.mIsGarden = false;
				this.mStateMachine.SwitchTo(this.StateStartPresentBox);
			}
			else if (this.mGarden.IsDoneForIslandMove)
			{
				this.mIsGarden = false;
				this.mStateMachine.SwitchTo(this.StateStartIslandMove);
			}
			else if (this.mGarden.IsDoneForQuest)
			{
				this.mIsGarden = false;
				this.mStateMachine.SwitchTo(this.StateStartQuest);
			}
			else if (this.mShouldStartAnimalEncounter)
			{
				this.mIsGarden = false;
				this.mShouldStartAnimalEncounter = false;
				this.mStateMachine.SwitchTo(this.StateStartAnimalEncounter);
			}
			else if (this.mShouldStartAnimalBreeding)
			{
				this.mIsGarden = false;
				this.mShouldStartAnimalBreeding = false;
				this.mStateMachine.SwitchTo(this.StateStartAnimalBreeding);
			}
			else if (this.mGarden.IsDoneForFriend)
			{
				this.mIsGarden = false;
				this.mStateMachine.SwitchTo(this.StateStartFriend);
			}
			else if (this.IsStartInvite)
			{
				this.mIsGarden = false;
				this.mStateMachine.SwitchTo(this.StateStartInvite);
			}
			else if (this.mShouldStartMinigame)
			{
				this.mIsGarden = false;
				this.mShouldStartMinigame = false;
				this.mStateMachine.SwitchTo(this.StateStartMinigame);
			}
			else if (this.mShouldStartConcentration)
			{
				this.mIsGarden = false;
				this.mShouldStartConcentration = false;
				this.mStateMachine.SwitchTo(this.StateStartConcentration);
			}
			else if(this.mGarden.IsNeighborViewDoneFromGarden || this.mGarden.IsNeighborViewDoneFromMapTap)
			{
				this.mStateMachine.SwitchTo(this.StateEndNeighBorView);
			}
		}
		
		/// <summary>
		/// Clearing mRequireInvite stops IsStartInvite from firing again. mIsGarden is set before
		/// the garden is rebuilt, and the present box view is added only when presents are waiting.
		/// </summary>
		private void StateInvite()
		{
			this.mInvite.Update();
			if (this.mInvite.IsDone)
			{
				this.mGardenStartState = Garden.StartState.Invite;
				this.mRequireInvite = false;
				this.mIsGarden = true;
				if (UserPresentModel.Count > 0)
				{
					ViewEngine.GetInstance().AddView("Menu.Sub.Presentbox.Top");
				}
				this.mStateMachine.SwitchTo(this.StateStartGarden);
			}
		}
		
		private void StateIslandMove()
		{
			this.mIslandmove.Update();
			if (this.mIslandmove.IsDone)
			{
                this.mGardenStartState = Garden.StartState.IslandMove;
				this.mStateMachine.SwitchTo(this.StateStartGarden);
			}
		}
		
		/// <summary>
		/// Priority: a resumed run maps to UserNotice, then an existing notice table gives
		/// CheckSale, then a new island gives NewIsland, otherwise Minigame.
		/// </summary>
		private void StateMinigame()
		{
			this.mMinigame.Update();
			if (this.mMinigame.IsDone)
			{
				if (this.mGardenStartState == Garden.StartState.Continued)
				{
					this.mGardenStartState = Garden.StartState.UserNotice;
				}
				else if (UserNoticeModel.TableExists)
				{
					this.mGardenStartState = Garden.StartState.CheckSale;
				}
                else if (this.mMinigame.HasNewIsland)
                {
                    this.mGardenStartState = Garden.StartState.NewIsland;
                }
                else
				{
					this.mGardenStartState = Garden.StartState.Minigame;
				}
				this.mStateMachine.SwitchTo(this.StateStartGarden);
			}
		}
		
		private void StateOthers()
		{
			this.mOthers.Update();
			if (this.mOthers.IsDone)
			{
				this.mGardenStartState = Garden.StartState.Others;
				this.mStateMachine.SwitchTo(this.StateStartGarden);
			}
		}
		
		private void StatePresentBox()
		{
			this.mPresentBox.Update();
			if (this.mPresentBox.IsDone)
			{
				this.mGardenStartState = Garden.StartState.PresentBox;
				this.mStateMachine.SwitchTo(this.StateStartGarden);
			}
		}
		
		private void StateQuest()
		{
			this.mQuest.Update();
			if (this.mQuest.IsDone)
			{
				this.mGardenStartState = Garden.StartState.Quest;
				this.mStateMachine.SwitchTo(this.StateStartGarden);
			}
		}
		
		private void StateStartAnimalBreeding()
		{
			this.mAnimalBreeding = new AnimalBreeding();
			this.mStateMachine.SwitchTo(this.StateAnimalBreeding);
		}
		
		private void StateStartAnimalEncounter()
		{
			this.mAnimalEncounter = new AnimalEncounter();
			this.mStateMachine.SwitchTo(this.StateAnimalEncounter);
		}
		
		private void StateStartConcentration()
		{
			this.mConcentration = new Concentration();
			this.mStateMachine.SwitchTo(this.StateConcentration);
		}
		
		private void StateStartFriend()
		{
			this.mFriend = new Friend();
			this.mStateMachine.SwitchTo(this.StateFriend);
		}
		
		/// <summary>
		/// Checks resumable activities in order: tutorial, hunt, breeding, minigame, concentration.
		/// Each resumable case shows a popup whose postPopup raises the matching Start* flag and
		/// marks the start state Continued. The garden is built right away regardless, and the flag
		/// is consumed later in StateGarden.
		/// </summary>
		private void StateStartGame()
		{
			this.mGardenStartState = Garden.StartState.StartGame;
			InviteNoticeModel notice_model = InviteNoticeModel.Get(false);
			// With no invite notice model, no invite is required.
			if (notice_model != null)
			{
				this.mRequireInvite = notice_model.IsActive;
			}
			else
			{
				this.mRequireInvite = false;
			}
			
			AnimalHuntModel m = AnimalHuntModel.Get(true);
			// During the tutorial invites are suppressed; tutorial id 7 requests an animal
			// encounter directly.
			if (TutorialEngine.GetInstance().IsBusy)
			{
				this.mRequireInvite = false;
				if (TutorialEngine.GetInstance().Id == 7)
				{
					this.StartAnimalEncounter();
				}
			}
			else if (m.IsContinuedPlay())
			{
				// Interaction is blocked under a per-activity key while the popup is prepared and
				// unlocked under the same key in prePopup. The breeding and minigame branches
				// follow the same pattern.
				ViewEngine.GetInstance().BlockInteraction(EdenConstants.ANIMAL_HUNT, false);
				ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.ANIMAL_ENCOUNTER, LwfPopupWindow.Label.SHOW_OK,
					MasterTextModel.GetMessage("WindowAnimalEncounter_Popup"), string.Empty, string.Empty, string.Empty,
					prePopup:() =>
					{
						ViewEngine.GetInstance().UnlockInteraction(EdenConstants.ANIMAL_HUNT, true);
					},
					postPopup:() =>
					{
						// The encounter is requested only from the transition view's callback,
						// after the popup closes.
						ViewEngine.GetInstance().ShowTransitionView(() =>
						{
							this.StartAnimalEncounter();
						});
					}
				);
				this.mGardenStartState = Garden.StartState.Continued;
			}
			else if (AnimalBreedingModel.TableExists)
			{
				// The evolution flag is saved before the popup appears, so the stored breeding
				// state already shows the evolution in progress.
				AnimalBreedingModel am = AnimalBreedingModel.Get(true);
				am.IsInEvolution = true;
				am.Save(false);
				ViewEngine.GetInstance().BlockInteraction(EdenConstants.ANIMAL_BREEDING, false);
				ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.EVOLUTION_BOX, LwfPopupWindow.Label.SHOW_OK,
					MasterTextModel.GetMessage("PopupWindow_ToEffectEvolution"), string.Empty, string.Empty, string.Empty,
					prePopup:() =>
					{
						ViewEngine.GetInstance().UnlockInteraction(EdenConstants.ANIMAL_BREEDING, true);
					},
					postPopup:() =>
					{
						this.StartAnimalBreeding();
					}
				);
				this.mGardenStartState = Garden.StartState.Continued;
			}
			else if (MinigameModel.Get(true).IsContinued())
			{
				ViewEngine.GetInstance().BlockInteraction(EdenConstants.MINIGAME, false);
				ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.NORMAL, LwfPopupWindow.Label.SHOW_OK,
					MasterTextModel.GetMessage("PopupWindow_ToEffectMinigame"), string.Empty, string.Empty, string.Empty,
					prePopup:() =>
					{
						ViewEngine.GetInstance().UnlockInteraction(EdenConstants.MINIGAME, true);
					},
					postPopup:() =>
					{
						this.StartMinigame();
					}
				);
				this.mGardenStartState = Garden.StartState.Continued;
			}
			else if (ConcentrationModel.TableExists)
			{
				// Unlike the other resumable branches, this one has no block/unlock pair around
				// its popup.
				ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.NORMAL, LwfPopupWindow.Label.SHOW_OK,
					MasterTextModel.GetMessage("PopupWindow_ToEffectConcentration"), string.Empty, string.Empty, string.Empty,
					postPopup:() =>
					{
						this.StartConcentration();
					}
				);
				this.mGardenStartState = Garden.StartState.Continued;
			}
			else
			{
				// With nothing to resume, the garden opens in UserNotice.
				this.mGardenStartState = Garden.StartState.UserNotice;
			}
			this.mStateMachine.SwitchTo(this.StateStartGarden);
		}
		
		private void StateStartGarden()
		{
			// Home BGM is restarted unless returning from Others or Friend, whose scenes keep
			// their own audio.
			if (this.mGardenStartState != Garden.StartState.Others && this.mGardenStartState != Garden.StartState.Friend)
			{
				SoundEngine.GetInstance().PlayBGM(new string[]{"BGM.Home1","BGM.Home3","BGM.Home2","BGM.Home4"}, true);
			}
			
			ViewEngine.GetInstance().DismissBlackView();

			// A new Garden is built on every return, replacing the previous instance in mGarden.
			this.mGarden = new Garden(this.mGardenStartState);
			this.mStateMachine.SwitchTo(this.StateGarden);
		}
		
		private void StateStartInvite()
		{
			this.mInvite = new Invite(InviteOrigin.Tutorial);
			this.mStateMachine.SwitchTo(this.StateInvite);
		}
		
		private void StateStartIslandMove()
		{
			this.mIslandmove = new IslandMove(IslandMovePlace.MY_GARDEN);
			this.mStateMachine.SwitchTo(this.StateIslandMove);
		}
		
		private void StateStartMinigame()
		{
			this.mMinigame = new Minigame(this.mMinigameEventIdForScroll);
			this.mStateMachine.SwitchTo(this.StateMinigame);
		}
		
		private void StateStartOthers()
		{
			this.mOthers = new Others();
			this.mStateMachine.SwitchTo(this.StateOthers);
		}
		
		private void StateStartPresentBox()
		{
			this.mPresentBox = new PresentBox();
			this.mStateMachine.SwitchTo(this.StatePresentBox);
		}
		
		private void StateStartQuest()
		{
			this.mQuest = new Quest(0);
			this.mStateMachine.SwitchTo(this.StateQuest);
		}

		        
		/// <summary>
		/// Public so other code can reach the active garden; it is replaced on every
		/// StateStartGarden.
		/// </summary>
		public Garden              mGarden;
		private Others             mOthers;
		private Quest              mQuest;
		private PresentBox         mPresentBox;
		private AnimalEncounter    mAnimalEncounter;
		private AnimalBreeding     mAnimalBreeding;
		private Friend             mFriend;
		private Invite             mInvite;
		private Minigame           mMinigame;
		private Concentration      mConcentration;
		private IslandMove         mIslandmove;
		/// <summary>
		/// Request flags raised by the Start* methods and cleared in StateGarden when acted on.
		/// </summary>
		private bool               mShouldStartAnimalEncounter = false;
		private bool               mShouldStartAnimalBreeding = false;
		private bool               mShouldStartMinigame = false;
		private bool               mShouldStartConcentration = false;
		/// <summary>
		/// Pending user events, shared by PushUserEvent, PopUserEvent, IsModal and IsQuestNotice.
		/// </summary>
		private List<UserEvent>    mUserEventQueue;
		/// <summary>
		/// True while the garden state is active; it gates IsModal and resume handling in Update.
		/// </summary>
		private bool               mIsGarden = false;
		/// <summary>
		/// Tells the next Garden how it was entered; it is set by StateStartGame and each sub-scene
		/// on completion.
		/// </summary>
		private Garden.StartState  mGardenStartState;
		private int                mMinigameEventIdForScroll = 0;
		private bool               mIsQuestNotice = false;
		/// <summary>
		/// Set from the invite notice at game start and cleared once the invite scene finishes.
		/// </summary>
		private bool               mRequireInvite = false;
		private StateMachine       mStateMachine;
	}
}
