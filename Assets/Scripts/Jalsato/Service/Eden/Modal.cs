/*
 * Plays one user event (quest complete, level-up, level-up unlock, max exp, animal growth, charm
 * or birth, minigame popups, or sharing) as a chain of states on a StateMachine. StateStart picks
 * a view name and a next state from the event type and opens that view. Wait states poll until the
 * view is prepared, and event states drain that view's event queue and switch to StateDone when it
 * reports its finishing event. StateDone sets IsDone, removes the view and exits the machine. The
 * owner must call Update every frame until IsDone is true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class Modal
	{
		private Main.UserEvent mUserEvent;
		private ShareAnimal mShareAnimal;
		
		private bool mIsDone;
		private bool mFinishedCom;
		private StateMachine mStateMachine;
		
		/// <summary>
		/// Becomes true when the birth view reports ShowAnimalEnd; until then close or escape
		/// presses in the birth state do nothing.
		/// </summary>
		private bool showAnimalEnd;
		
		/// <summary>
		/// Lets each popup state show its popup only once; the StateWait* states reset it before
		/// entering.
		/// </summary>
		private bool mDidShowPopup;
		/// <summary>
		/// Set by the popup's OK callback and checked on the following Update calls, so the state
		/// change happens inside execState and not inside the callback.
		/// </summary>
		private bool mIsOK;
		
		/// <summary>
		/// Stays null for minigame, share and unlock events, which use a popup or ShareAnimal
		/// instead of a view; StateDone removes the view under this name.
		/// </summary>
		private string mViewName;
		
		public Modal( Main.UserEvent pUserEvent )
		{
			mUserEvent = pUserEvent;
			
			initState();
		}
		
		/// <summary>
		/// The sound and communication engines are advanced before the current state runs, so a
		/// state sees this frame's processed results.
		/// </summary>
		public void Update()
		{
			SoundEngine.GetInstance().Update();
			
			CommunicationEngine.GetInstance().Process();
			
			execState();
		}
		
		public bool IsDone
		{
			get{ return mIsDone; }
		}
		
		private void initState()
		{
			mStateMachine = new StateMachine("Modal");
			
			// StateStart is always the first state; it runs on the first Update, not in the
			// constructor.
			mStateMachine.Spawn(new Action(StateStart));
		}
		private void execState()
		{
			mStateMachine.Exec();
		}
		
		private void StateAnimalBirth()
		{
			EventInfo pEventInfo;
			// The loop pops every pending birth event in one frame; after SwitchTo it keeps
			// draining this view's queue for the rest of that frame.
			while( ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Birth", out pEventInfo) )
			{
				switch( pEventInfo.Name )
				{
				case "ShowAnimalEnd":
					showAnimalEnd = true;
					break;
				case "GetSuccessClosePress":
				case "EscapePress":
					// The flag is cleared at once, so a second close press has no effect until
					// another ShowAnimalEnd arrives.
					if(showAnimalEnd)
					{
						showAnimalEnd = false;
						
						LwfViewMap lwfMap;
						
						lwfMap  = ViewEngine.GetInstance().Map;
						lwfMap.MapRoot.SetActive(true);
						// The callback closes the birth module once the transition runs; the birth
						// view itself is removed only on BirthEnd.
						ViewEngine.GetInstance().ShowTransitionView(
							()=>{ new PresentationPopupEffectBirthModule().Close(); }, false);
					}
					break;
				case "BirthEnd":
					ViewEngine.GetInstance().DismissBlackView();
					ViewEngine.GetInstance().RemoveView( "Popup.Effect.Birth" , false);
					ViewEngine.GetInstance().OpenTransitionEffect();
					
					mStateMachine.SwitchTo( new Action(StateDone) );
					break;
				}
			}
		}
		
		private void StateComplete()
		{
			EventInfo pEventInfo;
			while( ViewEngine.GetInstance().TryPopEvent("Window.Message.Quest.Complete", out pEventInfo) )
			{
				switch( pEventInfo.Name )
				{
				case "FinishEvent":
					
					PresentationMenuSubQuestTopModule pModule;
					pModule = new PresentationMenuSubQuestTopModule();
					// The not-read count is refreshed before finishing, using a newly created
					// PresentationMenuSubQuestTopModule.
					pModule.UpdateNotReadCount();
					
					mStateMachine.SwitchTo( new Action(StateDone) );
					break;
				}
			}
		}
		
		private void StateDone()
		{
			mIsDone = true;
			
			ViewEngine.GetInstance().RemoveView( mViewName , false);
			mStateMachine.Exit();
		}
		
		private void StateLevelup()
		{
			EventInfo pEventInfo;
			
			while( ViewEngine.GetInstance().TryPopEvent("Window.Message.User.Levelup", out pEventInfo) )
			{
				switch( pEventInfo.Name )
				{
				case "FinishEvent":
					mStateMachine.SwitchTo( new Action(StateDone) );
					break;
				case "BeforePrepare":
					// The LWF movie comes in the event data; the user event's Hashtable must
					// contain "before_level" (and "after_level" for the animation steps) as boxed
					// ints, because LevelUp casts them directly.
					LevelUp.SetBeforePrepare((LWF.Movie)pEventInfo.Data, mUserEvent.Data);
					break;
				case "BeforeAnimation":
					LevelUp.SetBeforeAnimation((LWF.Movie)pEventInfo.Data, mUserEvent.Data);
					break;
				case "AfterAnimation":
					LevelUp.SetAfterAnimation((LWF.Movie)pEventInfo.Data, mUserEvent.Data);
					break;
				}
			}
		}
		
		private void StateLevelupUnLock()
		{
			EventInfo pEventInfo;
			
			while( ViewEngine.GetInstance().TryPopEvent("Window.Message.User.Levelupunlock", out pEventInfo) )
			{
				switch( pEventInfo.Name )
				{
				case "UnlockFinish":
					TutorialEngine.GetInstance().Event(TutorialEvent.WindowMessageUserLevelupunlock_UnlockFinish, null);
					mStateMachine.SwitchTo( new Action(StateDone) );
					break;
				case "BeforePrepare":
					LevelUp.SetBeforePrepare((LWF.Movie)pEventInfo.Data, mUserEvent.Data);
					break;
				case "BeforeAnimation":
					LevelUp.SetBeforeAnimation((LWF.Movie)pEventInfo.Data, mUserEvent.Data);
					break;
				case "AfterAnimation":
					LevelUp.SetAfterAnimation((LWF.Movie)pEventInfo.Data, mUserEvent.Data);
					break;
				case "SetRow":
					// Either check returns from the whole state method, so any events still queued
					// stay there until the next Update.
					if( mUserEvent == null )
					{
						ErrorEngine.LogError("Current User Event is null.");
						return;
					}
					
					if( mUserEvent.Type != Main.UserEvent.EVENT_TYPE.LEVELUP_UNLOCK )
					{
						ErrorEngine.LogError("User Event Type error.");
						return;
					}
					List<Hashtable> pHashtable = (List<Hashtable>)mUserEvent.Data["unlock_models"];
					LWF.Movie movie = (LWF.Movie)pEventInfo.Data;
					if(movie[LevelUpUnlockLabels.MOVIE_STAMPS] != null)
					{
						
						// Fewer than five unlocked models play ROW1; for example four play ROW1
						// and five or more play ROW2.
						if(pHashtable.Count < 5 ){
							movie[LevelUpUnlockLabels.MOVIE_STAMPS].GotoAndPlay(LevelUpUnlockLabels.LABEL_ROW1);
						}else{
							movie[LevelUpUnlockLabels.MOVIE_STAMPS].GotoAndPlay(LevelUpUnlockLabels.LABEL_ROW2);
						}
					}
					break;
				}
			}
		}
		
		private void StateMaxExp()
		{
			EventInfo pEventInfo;
			
			while( ViewEngine.GetInstance().TryPopEvent("Window.Message.Plant.Maxexp", out pEventInfo) )
			{
				switch( pEventInfo.Name )
				{
				case "FinishEvent":
					mStateMachine.SwitchTo( new Action(StateDone) );
					break;
				}
			}
		}
		
		private void StateMinigameEventIncentive()
		{
			// Shows the popup on the first pass only; later passes just wait for mIsOK.
			if( !mDidShowPopup )
			{
				mDidShowPopup = true;
				mIsOK = false;
				
				ViewEngine.GetInstance().ShowPopup(
					LwfPopupWindow.WindowType.M,
					LwfPopupWindow.BackgroundType.NORMAL,
					LwfPopupWindow.Label.SHOW_OK,
					MasterTextModel.GetMessage("PopupWindow_MinigameEventIncentive"),
					string.Empty,
					string.Empty,
					string.Empty,
					0, 0, 0, 0, 0, 0, -1, -1,
					null, null, null, null,
					delegate()
					{
						mIsOK = true;
					},
					null,
					null,
					false,
					false,null,null,null);
			} 
			
			if( mIsOK )
			{
				mIsOK = false;
				mStateMachine.SwitchTo( new Action(StateDone) );
			}
		}
		
		private void StateNewAnimalCharm()
		{
			EventInfo pEventInfo;
			
			while( ViewEngine.GetInstance().TryPopEvent("Window.Message.Animal.Charm", out pEventInfo) )
			{
				switch( pEventInfo.Name )
				{
				case "AnimalCharmFinish":
					mStateMachine.SwitchTo( new Action(StateDone) );
					break;
				}
			}
		}
		
		private void StateNewAnimalGrowth()
		{
			EventInfo pEventInfo;
			
			while( ViewEngine.GetInstance().TryPopEvent("Window.Message.Animal.Growth", out pEventInfo) )
			{
				switch( pEventInfo.Name )
				{
				case "FinishEvent":
					ViewEngine.GetInstance().RemoveView( "Window.Message.Animal.Growth" , false);
					mStateMachine.SwitchTo( new Action(StateDone) );
					break;
				}
			}
		}
		
		private void StateStart()
		{
			Action nextAction;
			
			// Any event type not listed leaves mViewName unset, opens no view and switches the
			// machine to a null action.
			switch(mUserEvent.Type)
			{
			case Main.UserEvent.EVENT_TYPE.QUEST_COMPLETE:
				mViewName = "Window.Message.Quest.Complete";
				nextAction = new Action(StateComplete);
				break;
				
			case Main.UserEvent.EVENT_TYPE.LEVELUP:
				mViewName = "Window.Message.User.Levelup";
				nextAction = new Action(StateWaitLevelupLoad);
				break;
				
			case Main.UserEvent.EVENT_TYPE.LEVELUP_UNLOCK:
				mViewName = "Window.Message.User.Levelupunlock";
				nextAction = new Action(StateWaitLevelupUnlockLoad);
				break;
				
			case Main.UserEvent.EVENT_TYPE.MAX_EXP:
				mViewName = "Window.Message.Plant.Maxexp";
				nextAction = new Action(StateMaxExp);
				break;
				
			case Main.UserEvent.EVENT_TYPE.NEW_ANIMAL_GROWTH:
				mViewName = "Window.Message.Animal.Growth";
				nextAction = new Action(StateNewAnimalGrowth);
				break;
			
			case Main.UserEvent.EVENT_TYPE.ANIMAL_CHARM:
				mViewName = "Window.Message.Animal.Charm";
				nextAction = new Action(StateNewAnimalCharm);
				break;
				
			case Main.UserEvent.EVENT_TYPE.ANIMAL_BIRTH:
				mViewName = "Popup.Effect.Birth";
				nextAction = new Action(StateWaitAnimalBirthLoad);
				break;
			
			case Main.UserEvent.EVENT_TYPE.MINIGAME_EVENT:
				mViewName = null;
				nextAction = new Action( StateWaitMinigameEventIncentive );
				break;
			
			case Main.UserEvent.EVENT_TYPE.SHARE:
				mViewName = null;
				nextAction = new Action( StateStartShareAnimal );
				break;
			
			case Main.UserEvent.EVENT_TYPE.MINIGAME_UNLOCK:
				mViewName = null;
				nextAction = new Action( StateWaitUnlockPopup );
				break;
				
			default:
				nextAction = null;
				break;
			}
			
			if( mViewName != null )
			{
				// Only the birth view receives the active island id as an extra argument when it
				// is above 1; for example island 2 passes "2", while island 1 uses the plain
				// AddView.
				if( mViewName == "Popup.Effect.Birth" &&
					EdenUserModel.Get(true).ActiveIslandId > 1)
				{
					ViewEngine.GetInstance().AddView( mViewName , mUserEvent, -1, EdenUserModel.Get(true).ActiveIslandId.ToString() );
				}
				else
				{
					ViewEngine.GetInstance().AddView( mViewName , mUserEvent, -1 );
				}
			}
			
			mStateMachine.SwitchTo( nextAction );
		}
		
		private void StateStartShareAnimal()
		{
			// ShareAnimal receives the event's data table, and StateWaitShareAnimal advances it on
			// each frame.
			mShareAnimal = new ShareAnimal( mUserEvent.Data );
			
			mStateMachine.SwitchTo( new Action(StateWaitShareAnimal) );
		}

		
		private void StateUnlockPopup()
		{
			if( !mDidShowPopup )
			{
				mDidShowPopup = true;
				mIsOK = false;
				
				// target_value is turned to a string and parsed as an int minigame id; that
				// minigame's IslandMasterId then selects the island.
				int value = Convert.ToInt32( mUserEvent.Data["target_value"].ToString() );
				MasterMinigameModel minigameModel = MasterMinigameModel.Get((int)value);
				MasterIslandModel islandModel = MasterIslandModel.Get(minigameModel.IslandMasterId);

				string stage = islandModel.Name;
				string minigameName = minigameModel.Name;
				string message = MasterTextModel.GetMessage("PopupWindow_Minigame_Unlock");
				// {#Name} receives the island name and {#StageName} receives the minigame name.
				message = message.Replace("{#Name}", stage);
				message = message.Replace("{#StageName}", minigameName);
				
				ViewEngine.GetInstance().ShowPopup(
					LwfPopupWindow.WindowType.M,
					LwfPopupWindow.BackgroundType.NORMAL,
					LwfPopupWindow.Label.SHOW_OK,
					message, 
					string.Empty,
					string.Empty,
					string.Empty,
					0, 0, 0, 0, 0, 0, -1, -1,
					null, null, null, null,
					delegate()
					{
						mIsOK = true;
					},
					null,
					null,
					false,
					false,null,null,null);
			}
			
			if( mIsOK )
			{
				mIsOK = false;
				mStateMachine.SwitchTo( new Action(StateDone) );
			}
		}
		
		private void StateWaitAnimalBirthLoad()
		{
			// Checked on every Update until the view is ready; showAnimalEnd is reset so a press
			// left over from an earlier birth cannot close this one.
			if( ViewEngine.GetInstance().IsPrepared(mViewName) )
			{
				ViewEngine.GetInstance().ShowBlackView();
				ViewEngine.GetInstance().OpenTransitionEffect();
				showAnimalEnd = false;
				
				mStateMachine.SwitchTo( new Action(StateAnimalBirth) );
			}
		}
		
		private void StateWaitLevelupLoad()
		{
			if( ViewEngine.GetInstance().IsPrepared(mViewName) )
			{
				// The sound plays only once the view is prepared, so it starts together with the
				// window.
				SoundEngine.GetInstance().PlaySE("Code.Levelup");
				mStateMachine.SwitchTo( new Action(StateLevelup) );
			}
		}
		
		private void StateWaitLevelupUnlockLoad()
		{
			if( ViewEngine.GetInstance().IsPrepared(mViewName) )
			{
				SoundEngine.GetInstance().PlaySE("Code.LevelupUnlock");
				mStateMachine.SwitchTo( new Action(StateLevelupUnLock) );
			}
		}
		
		private void StateWaitMinigameEventIncentive()
		{
			// Clears the shared popup flag so StateMinigameEventIncentive shows its popup once on
			// entry; StateWaitUnlockPopup does the same for the unlock popup.
			mDidShowPopup = false;
			
			mStateMachine.SwitchTo( new Action(StateMinigameEventIncentive) );
		}
		
		private void StateWaitShareAnimal()
		{
			// ShareAnimal is advanced here on each frame; the modal finishes only after it reports
			// IsDone.
			mShareAnimal.Update();

			if(mShareAnimal.IsDone)
				mStateMachine.SwitchTo( new Action(StateDone) );
		}
		
		private void StateWaitUnlockPopup()
		{
			mDidShowPopup = false;
			
			mStateMachine.SwitchTo( new Action(StateUnlockPopup) );
		}
		
		/// <summary>
		/// Sets the digit clips of the level counter in an LWF movie. Letter1 is the ones digit,
		/// Letter2 the tens, and so on.
		/// </summary>
		private class LevelUp
		{
			private static readonly string LABEL_BEFORE_LEVELUP = "LevelBefore";
			private static readonly string LABEL_AFTER_LEVELUP = "LevelAfter";
			private static readonly string LABEL_DIGIT = "Letter";
			private static readonly string LABEL_ANIMATION_STOP = "STOP";
			private static readonly string LABEL_ANIMATION_HIDE = "HIDE";
			private static readonly string LABEL_ANIMATION_STAY = "STAY";
			private static readonly string LABEL_ANIMATION_SHOW = "SHOW";
			private static readonly string LABEL_ANIMATION_HIDDEN = "HIDDEN";
			
			public static void SetBeforePrepare( LWF.Movie movie, Hashtable pParams)
			{
				int beforeLevel = (int)pParams["before_level"];
				int digit = getDigitNum(beforeLevel);
				
				if( movie[LABEL_BEFORE_LEVELUP] != null)
				{
					// The label is "D" plus the digit count; for example, level 42 selects "D2".
					movie[LABEL_BEFORE_LEVELUP].GotoLabel("D" + digit.ToString());
					
					for( int i=0; i<digit; ++i)
					{
						string letterName = LABEL_DIGIT + (i + 1).ToString();
						
						movie[LABEL_BEFORE_LEVELUP][letterName].GotoAndStop(LABEL_ANIMATION_STOP);
						
						// Takes digit i counting from the ones place; for 42, i=0 gives 2 and i=1
						// gives 4. A digit of 0 is sent to frame 10, while 1 to 9 use the frame of
						// the same number.
						int showNumber = beforeLevel / (int)Math.Pow(10, i) % 10;
						if( showNumber == 0 )
						{ showNumber = 10; }
						
						movie[LABEL_BEFORE_LEVELUP][letterName][LABEL_DIGIT].GotoFrame( showNumber );
					}
				}
			}
			
			public static void SetBeforeAnimation( LWF.Movie movie, Hashtable pParams)
			{
				int beforeLevel = (int)pParams["before_level"];
				int afterLevel = (int)pParams["after_level"];
				// The digit count comes from afterLevel, so a new leading digit is included;
				// showBit marks the positions whose digit changes. For 9→10 both positions change,
				// and for 12→13 only the ones position changes.
				int digit = getDigitNum(afterLevel);
				bool[] showBit = new bool[digit];
				
				for(int i=0; i<digit; ++i)
				{
					int numberBase = (int)Math.Pow(10, i);
					int showBefore = (int)(beforeLevel / numberBase % 10);
					int showAfter = (int)(afterLevel / numberBase % 10);
					
					showBit[i] = (showBefore != showAfter) ? true : false;
				}
				
				if( movie[LABEL_BEFORE_LEVELUP] != null)
				{
					for( int i=0; i<digit; ++i)
					{
						string letterName = LABEL_DIGIT + (i + 1).ToString();
						
						string animationStatus = string.Empty;
						if( showBit[i] )
						{
							// For example, the changed ones digit of a two-digit level plays
							// "HIDE2-1", while an unchanged tens digit plays "STAY2-2".
							animationStatus = LABEL_ANIMATION_HIDE + digit.ToString() + "-" + (i + 1).ToString();
						}
						else
						{
							animationStatus = LABEL_ANIMATION_STAY + digit.ToString() + "-" + (i + 1).ToString();
						}
						movie[LABEL_BEFORE_LEVELUP][letterName].GotoAndPlay( animationStatus );
					}
				}
			}
			
			public static void SetAfterAnimation( LWF.Movie movie, Hashtable pParams)
			{
				int beforeLevel = (int)pParams["before_level"];
				int afterLevel = (int)pParams["after_level"];
				int digit = getDigitNum(afterLevel);
				bool[] showBit = new bool[digit];
				
				for(int i=0; i<digit; ++i)
				{
					int numberBase = (int)Math.Pow(10, i);
					int showBefore = (int)(beforeLevel / numberBase % 10);
					int showAfter = (int)(afterLevel / numberBase % 10);
					
					showBit[i] = (showBefore != showAfter) ? true : false;
				}
				
				if( movie[LABEL_AFTER_LEVELUP] != null)
				{
					movie[LABEL_AFTER_LEVELUP].GotoLabel("D" + digit.ToString());
					
					for( int i=0; i<digit; ++i)
					{
						string letterName = LABEL_DIGIT + (i + 1).ToString();
						
						string animationStatus = string.Empty;
						if( showBit[i] )
						{
							animationStatus = LABEL_ANIMATION_SHOW + digit.ToString() + "-" + (i + 1).ToString();
						}
						else
						{
							// Unchanged positions play HIDDEN on the after movie; only changed
							// positions get a new digit frame below.
							animationStatus = LABEL_ANIMATION_HIDDEN;
						}
						movie[LABEL_AFTER_LEVELUP][letterName].GotoAndPlay( animationStatus );
						
						if( showBit[i] )
						{
							int showNumber = afterLevel / (int)Math.Pow(10, i) % 10;
							if( showNumber == 0 )
							{ showNumber = 10; }
							
							movie[LABEL_AFTER_LEVELUP][letterName][LABEL_DIGIT].GotoFrame( showNumber );
						}
					}
				}
			}
			
			/// <summary>
			/// The do-while counts at least one digit, so 0 gives 1; for example 105 gives 3
			/// (105→10→1→0).
			/// </summary>
			private static int getDigitNum(int number)
			{
				int retVal = 0;
				int remainder = number;
				
				do
				{
					retVal++;
					remainder = remainder/10;
				}while( remainder > 0);
				
				return retVal;
			}
		}
		
		/// <summary>
		/// Names used by the level-up unlock view: the stamps clip and its one-row and two-row
		/// labels.
		/// </summary>
		private class LevelUpUnlockLabels
		{
			public static readonly string MOVIE_STAMPS = "Stamps";
			
			public static readonly string LABEL_ROW1 = "ROW1";
			public static readonly string LABEL_ROW2 = "ROW2";
		}
	}
}
