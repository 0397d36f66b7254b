/*
 * Runs the full-screen animal hunt encounter as a per-frame state machine. The constructor starts
 * the hunt music, hides the map and spawns the start state, and each Update call then executes
 * whichever state method is current. Most states drain the "Window.Animal.Encounter" event queue,
 * pass animation and button events to the presentation window module, and switch states. Popup
 * states show a dialog whose callbacks set the shared mOk or mCancel flags, and the matching wait
 * state polls those flags on later frames. Transition-view callbacks set mClosed, and any state
 * that checks it moves to StateDone, which restores the map, finalizes the hunt, removes the
 * window and sets IsDone.
 */
namespace Jalsato.Service.Eden
{
    // とあるマップ上で遭遇からスタートする動物との遭遇演出を管理するクラス
    public class AnimalEncounter
    {

        /// <summary>
        /// Reason code cast to int and passed to AnimalHuntEndModule.HuntEnd: GiveUp (1) after the
        /// give-up confirmation, MissOut (0) after the player confirms the miss-out popup instead
        /// of continuing with gems.
        /// </summary>
        public enum HuntEndType
        {
            GiveUp = 1,
            MissOut = 0,
        }

        /// <summary>
        /// Set by transition-view callbacks. Each state that checks it clears it and switches to
        /// StateDone, so one finished transition ends the encounter.
        /// </summary>
        private bool mClosed = false;
        /// <summary>
        /// Becomes true only at the end of StateDone and is read through IsDone.
        /// </summary>
        private bool mDone = false;

        /// <summary>
        /// mOk and mCancel are written by popup button callbacks and polled by the matching wait
        /// state, which clears the flag it consumes before switching so the next popup starts from
        /// false.
        /// </summary>
        private bool mOk = false;
        private bool mCancel = false;
        /// <summary>
        /// Guards the first SKIP in the introduction and non-rare escape states, so repeated SKIP
        /// events start only one skip or one transition.
        /// </summary>
        private bool mSkipped = false;
        /// <summary>
        /// True while the bundled-gem popup chain is active, and the buy-gem states read it to
        /// return to the bundled popup rather than the single use-gem popup. StateMain clears it on
        /// every frame it runs, so it only survives while that chain is away from StateMain.
        /// </summary>
        private bool mIsBundledGemThrowing = false;

		/// <summary>
		/// Cleared before the bundled-gem server call and set by its response callback whatever the
		/// status. StateWaitThrowBundledGem polls it.
		/// </summary>
		private bool mFinishedCom = false;

        /// <summary>
        /// Created in StateStartBuyGem and updated by StateWaitBuyGem until its IsDone turns true.
        /// </summary>
        private PopupShopGem mShopGem = null;

        /// <summary>
        /// Callers keep calling Update until this turns true; by then the state machine has exited.
        /// </summary>
        public bool IsDone { get { return mDone; } }

        private Jalsato.Ville.StateMachine mStateMachine = null;

		/// <summary>
		/// Constructing the object starts the encounter at once. AnimalHuntEngine must already hold
		/// the hunt model, because initState reads its PlantInstanceId.
		/// </summary>
		public AnimalEncounter()
		{
            // ステートマシンを初期化
			this.initState();
		}

		/// <summary>
		/// Call once per frame. Each call runs the current state method through the state machine,
		/// and states advance by switching to another method rather than by returning values.
		/// </summary>
		public void Update()
        {
            // ステートを実行
            this.execState();
		}

		private void initState()
        {
            SoundEngine.GetInstance().PlayBGM("BGM.AnimalHunting", true);

            AnimalHuntModel animalHunt = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
            // Clears the animal icon on the plant the hunt came from, identified by the hunt
            // model's plant instance id.
            new PlantModule().FinishAnimalIcon(animalHunt.PlantInstanceId);

			LwfViewMap lwfMap = ViewEngine.GetInstance().Map;
			// The map root stays inactive for the whole encounter and is reactivated in StateDone.
			lwfMap.MapRoot.SetActive(false);

			mStateMachine = new Jalsato.Ville.StateMachine("AnimalEncounter");
			// StateStart is the entry state; every later move between states uses SwitchTo.
			mStateMachine.Spawn(StateStart);
		}

		private void execState()
        {
			mStateMachine.Exec();
		}

		/// <summary>
		/// Teardown in a fixed order: a running tutorial is notified, the interaction lock is
		/// lifted, the map is shown, the hunt is finalized, and the black view and window are
		/// removed before the transition opens. mDone is set just before Exit, so IsDone only turns
		/// true after every teardown call has run.
		/// </summary>
		private void StateDone()
        {
            if (TutorialEngine.GetInstance().IsBusy)
            {
                TutorialEngine.GetInstance().Tutorial.Event(TutorialEvent.Animal_End);
            }

			ViewEngine.GetInstance().UnlockInteraction(EdenConstants.ANIMAL_HUNT, true);

			LwfViewMap lwfMap = ViewEngine.GetInstance().Map;
			lwfMap.MapRoot.SetActive(true);

            // 終了処理
            AnimalHuntEngine.GetInstance().FinalizeHunting();

			// 演出ウインドウを削除
            ViewEngine.GetInstance().DismissBlackView();
			ViewEngine.GetInstance().RemoveView("Window.Animal.Encounter", false);

			// ズームアウト
			ViewEngine.GetInstance().OpenTransitionEffect();

			mDone = true;
            mStateMachine.Exit();
		}

		/// <summary>
		/// Entered from the introduction when a non-rare animal is not caught. It handles events
		/// while the escape animation plays and closes the encounter after the message hides or the
		/// player skips.
		/// </summary>
		private void StateEscapeForNonRare()
        {
            var presentationWindow = new PresentationWindowAnimalEncounterModule();
            Jalsato.Ville.EventInfo eventInfo;
            // Pops every queued window event this frame. A SwitchTo inside the loop does not stop
            // it, so the remaining events of this pass are still handled by this state's switch.
            while (ViewEngine.GetInstance().TryPopEvent("Window.Animal.Encounter", out eventInfo))
            {
                Jalsato.Ville.ErrorEngine.Log("Window.Animal.Encounter : " + eventInfo.Name);

                switch (eventInfo.Name)
                {
                    case "SKIP":
                        // Skips are ignored while a tutorial runs. mSkipped lets only the first
                        // SKIP hide the message and start the transition.
                        if (!TutorialEngine.GetInstance().IsBusy)
                        {
                            if (!mSkipped)
                            {
                                mSkipped = true;
                                presentationWindow.MessageHideEnd();
                                ViewEngine.GetInstance().ShowTransitionView( () =>
                                {
                                    mClosed = true;
                                }, false);
                            }
                        }
                        break;
                    // When the message finishes hiding, the transition starts without the mSkipped
                    // guard.
                    case "MessageHideEnd":
                        presentationWindow.MessageHideEnd();
                        ViewEngine.GetInstance().ShowTransitionView(() =>
                        {
                            mClosed = true;
                        }, false);
                        break;
                    case "EscapeEnd":
                        presentationWindow.EscapeEnd();
                        break;
                }
            }

            // mClosed is set by the transition callback, which can arrive on a later frame, so
            // this state keeps polling until then.
            if (mClosed)
            {
                mClosed = false;
                mStateMachine.SwitchTo(StateDone);
            }
		}

		/// <summary>
		/// Entered after the player gives up or confirms a miss-out. It handles the escape
		/// animation and, when the hunt carries incentive points, hands over to the incentive popup
		/// instead of closing.
		/// </summary>
		private void StateEscapeForRare()
        {
            var presentationWindow = new PresentationWindowAnimalEncounterModule();
            Jalsato.Ville.EventInfo eventInfo;
            while (ViewEngine.GetInstance().TryPopEvent("Window.Animal.Encounter", out eventInfo))
            {
                Jalsato.Ville.ErrorEngine.Log("Window.Animal.Encounter : " + eventInfo.Name);

                switch (eventInfo.Name)
                {
                    case "SkipHide":
                    case "SkipEscape":
                    case "SkipMessageShow":
                    case "SkipMessageShowEnd":
                        // Skip events close the encounter only when no incentive points are
                        // pending. With points above zero they are ignored, so the dropping
                        // message and incentive popup still play.
                        if (!TutorialEngine.GetInstance().IsBusy)
                        {
                            AnimalHuntModel animalHunt = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
                            if (animalHunt.IncentivePoint == 0)
                            {
                                ViewEngine.GetInstance().ShowTransitionView(() =>
                                {
                                    mClosed = true;
                                }, false);
                            }
                        }
                        break;
                    case "MessageHideEnd":
                        presentationWindow.MessageHideEnd();

                        AnimalHuntModel animalHunt2 = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
                        // Example: IncentivePoint 0 starts the transition at once. IncentivePoint
                        // 5 shows the dropping message, and StateStartIncentivePopup then waits
                        // for the next MessageHideEnd.
                        if (animalHunt2.IncentivePoint == 0)
                        {
                            ViewEngine.GetInstance().ShowTransitionView(() =>
                            {
                                mClosed = true;
                            }, false);
                        }
                        else
                        {
                            presentationWindow.ShowDroppingMessage();
                            mStateMachine.SwitchTo(StateStartIncentivePopup);
                        }
                        break;
                    case "EscapeEnd":
                        presentationWindow.EscapeEnd();
                        break;
                    case "UIHideEnd":
                        presentationWindow.HoldHiddenUI();
                        presentationWindow.HuntEnd();
                        break;
                    case "HuntEnd":
                        // The hunt-end event is turned into UIHideEnd, so the UI is held hidden
                        // before the window's HuntEnd step runs.
                        ViewEngine.GetInstance().PushEvent("Window.Animal.Encounter", new Jalsato.Ville.EventInfo("UIHideEnd"));
                        break;
                }
            }

            if (mClosed)
            {
                mClosed = false;
                mStateMachine.SwitchTo(StateDone);
            }
		}

		/// <summary>
		/// Set only by the ShowAnimalEnd event and cleared on each entry to StateGetAnimal. Close
		/// and escape presses are ignored until it is true.
		/// </summary>
		private bool showAnimalEnd = false;
		/// <summary>
		/// Raised on ShowAnimalEnd when the hunt has a plant gimmick property item, and consumed
		/// after the event loop so the item popup opens once.
		/// </summary>
		private bool shouldShowPopup = false;
		/// <summary>
		/// Capture sequence: forwards rarity animation events to the window. After ShowAnimalEnd it
		/// either detours to the item popup, which returns here, or lets a close press start the
		/// closing transition.
		/// </summary>
		private void StateGetAnimal()
        {
			var presentationWindow = new PresentationWindowAnimalEncounterModule(); 

			Jalsato.Ville.EventInfo eventInfo;
			while (ViewEngine.GetInstance().TryPopEvent("Window.Animal.Encounter", out eventInfo))
            {
				Jalsato.Ville.ErrorEngine.Log ("Window.Animal.Encounter : " + eventInfo.Name);

				switch (eventInfo.Name)
                {
					case "JudgeRarityGet1":
						presentationWindow.JudgeRarityGet1 ();
						break;

					case "ShowRarityRare":
						presentationWindow.ShowRarityRare ();
						break;

					case "ShowRarity":
						presentationWindow.ShowRarity ();
						break;
						
					case "ShowAnimalEnd":
						showAnimalEnd = true;

						AnimalHuntModel hunt = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
						if(hunt.PlantGimmickPropertyMasterId > 0)
						{
							shouldShowPopup = true;

						}

						break;
						
					case "GetSuccessClosePress":
					case "EscapePress":

						// Close and escape presses behave the same. Both start the transition only
						// after ShowAnimalEnd, and earlier presses are dropped.
						if( showAnimalEnd )
						{

							ViewEngine.GetInstance().ShowTransitionView( () =>
							{
								mClosed = true;
							}, false);
						}
						break;

				}

			}

			// Checked after the loop, so the popup opens once the batch is handled. The flag is
			// cleared and interaction blocked first; StateWaitAnimalIncentivePopup unlocks it and
			// returns here with showAnimalEnd still true, so the next close press closes.
			if (showAnimalEnd && shouldShowPopup)
			{ 
				shouldShowPopup = false;
				ViewEngine.GetInstance ().BlockInteraction (EdenConstants.ANIMAL_HUNT, false);
				mStateMachine.SwitchTo (StateStartAnimalIncentivePopup);
			}

			if (mClosed)
			{
				mClosed = false;
				mStateMachine.SwitchTo(StateDone);
			}
		}

		// 続けるボタンから状態で大まかに分けて表示切替
		private void StateIntroduction()
		{
            // Escaping hunts and tutorial id 7 skip the introduction. These checks run before any
            // event is popped, so queued events are left for StateMain.
            var animalHunt = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
            if (animalHunt.IsEscaping == 1)
            {
                mStateMachine.SwitchTo(StateMain);
                return;
            }

            if (TutorialEngine.GetInstance().IsBusy &&
                TutorialEngine.GetInstance().Id == 7)
            {
                mStateMachine.SwitchTo(StateMain);
                return;
            }

            var presentationWindow = new PresentationWindowAnimalEncounterModule();
            Jalsato.Ville.EventInfo eventInfo;
            while (ViewEngine.GetInstance().TryPopEvent("Window.Animal.Encounter", out eventInfo))
            {
                Jalsato.Ville.ErrorEngine.Log("Window.Animal.Encounter : " + eventInfo.Name);

                switch (eventInfo.Name)
                {
                    case "SkipMessageShowIntroEnd":
                    case "SkipMessageShowEnd":
                    case "SkipShowRare":
                    case "SkipItemIconShow":
                        // A skip fast-forwards the intro: effects are muted and stopped, the run
                        // and appear animations are completed, and HeartsShowEnd plus
                        // SoundEffectOn are queued so the heart check and unmute go through their
                        // normal cases.
                        if (!TutorialEngine.GetInstance().IsBusy)
                        {
                            SoundEngine.GetInstance().MuteAllSE(true);
                            SoundEngine.GetInstance().StopAllSE();
                            presentationWindow.RunEnd(null);
                            presentationWindow.AppearEnd();
                            ViewEngine.GetInstance().PushEvent("Window.Animal.Encounter", new Jalsato.Ville.EventInfo("HeartsShowEnd"));
                            presentationWindow.MessageHideEnd();
                            presentationWindow.ShowUI();
                            ViewEngine.GetInstance().PushEvent("Window.Animal.Encounter", new Jalsato.Ville.EventInfo("SoundEffectOn"));
                        }
                        break;
                    case "RunEnd":
                        presentationWindow.RunEnd(null);
                        break;
                    case "BushTrembleEvent":
                        SoundEngine.GetInstance().PlaySE("Code.Encountering");
                        break;
                    case "ShowEnd":
                        presentationWindow.ShowEnd();
                        break;
                    case "AppearEnd":
                        // 動物が現れきったら
                        // レアではなく捕まえられたものでないならば捕まえられずに逃げる
                        var animalMasterModel = MasterAnimalModel.Get(animalHunt.AnimalMasterId);
                        // Example: a non-rare animal that the engine reports as not successful
                        // switches to StateEscapeForNonRare and plays the escape. A rare animal,
                        // or any successful hunt, finishes appearing and shows a message.
                        if (!animalMasterModel.IsRare() &&
                            !AnimalHuntEngine.GetInstance().IsSuccess())
                        {
                            mStateMachine.SwitchTo(StateEscapeForNonRare);
                            presentationWindow.EscapeForNonRareHunt();
                        }
                        else
                        {
                            presentationWindow.AppearEnd();

                            // アイテムがDropしない場合はmessage_timidを表示
                            var ah = AnimalHuntModel.Get(true);
                            // A positive PlantGimmickPropertyMasterId shows the item message; zero
                            // or less shows the timid message.
                            if (ah.PlantGimmickPropertyMasterId > 0)
                            {
                                // アイテムが送られてきていれば
                                presentationWindow.ShowItemMessage();
                            }
                            else
                            {
                                presentationWindow.ShowTimidAnimalMessage();
                            }
                        }
                        break;
                    case "HeartsShowEnd":
                        // With no bonus hearts, the static hearts are shown and play moves to
                        // StateMain. Otherwise the bonus animation runs, and its FillEnd event
                        // makes the same switch.
                        if (animalHunt.BonusHearts == 0)
                        {
                            presentationWindow.ShowStaticHearts();
                            mStateMachine.SwitchTo(StateMain);
                        }
                        else
                        {
                            presentationWindow.AnimateBonusHearts();
                        }
                        break;
                    case "FillEnd":
                        // 最初にハートが増える動物だったとき
                        if (animalHunt.BonusHearts != 0)
                        {
                            presentationWindow.ShowStaticHearts();
                            mStateMachine.SwitchTo(StateMain);
                        }
                        break;
                    case "MessageHideEnd":
                        presentationWindow.MessageHideEnd();

                        PresentationWindowAnimalEncounterModel preWindow = PresentationWindowAnimalEncounterModel.Get(true);
                        // The current message text tells which intro message just hid. After the
                        // timid or item message the hunt UI is shown, and after any other message
                        // the appear animation starts.
                        if (preWindow.MessageText == MasterTextModel.GetMessage("WindowAnimalEncounter_Message_Timid_Animal")
                            || preWindow.MessageText == MasterTextModel.GetMessage("WindowAnimalEncounter_Message_Item"))
                        {
                            presentationWindow.ShowUI();
                        }
                        else
                        {
                            presentationWindow.ShowAppear();
                        }
                        break;
                    case "SKIP":
                        // Tutorial runs ignore SKIP entirely. Otherwise every SKIP mutes and stops
                        // effects, and on the first one a non-rare animal goes to StateSkip; for a
                        // rare animal the state does not change.
                        if (TutorialEngine.GetInstance().IsBusy)
                        {
                            break;
                        }
                        SoundEngine.GetInstance().MuteAllSE(true);
                        SoundEngine.GetInstance().StopAllSE();
                        if (!mSkipped)
                        {
                            mSkipped = true;
                            var mam = MasterAnimalModel.Get(animalHunt.AnimalMasterId);
                            // レア以外ならStateSkipでスキップ処理を実行
                            if (!mam.IsRare())
                            {
                                mStateMachine.SwitchTo(StateSkip);
                            }
                        }
                        break;
                    case "AnimalGet":
						// Cleared before switching, so StateGetAnimal ignores close presses until
						// this capture's ShowAnimalEnd.
						showAnimalEnd = false;
                        
						mStateMachine.SwitchTo(StateGetAnimal);
                        presentationWindow.AnimalGet();
                        break;
                    case "UIShowEnd":
                    case "UIItemShowEnd":
                        // Both UI-show events end the same way: the UI is held visible and the
                        // blank heart animates.
                        presentationWindow.HoldUI();
                        presentationWindow.AnimateBlankHeart();
                        break;

                    case "SoundEffectOn":
                        // Effects are unmuted only when the saved ConfigSe setting is 1; otherwise
                        // they stay muted after a skip.
                        if (UnityEngine.PlayerPrefs.GetInt("ConfigSe") == 1)
                        {
                            SoundEngine.GetInstance().MuteAllSE(false);
                        }
                        break;
                    case "ItemIconShowEnd":
                        presentationWindow.ShowUI();
                        break;
                }
            }
		}

		// 通常メイン状態
		private void StateMain()
		{
            // Reset on every frame this state runs, so the bundled-gem flag only holds while the
            // popup chain that set it is active.
            mIsBundledGemThrowing = false;

            var presentationWindow = new PresentationWindowAnimalEncounterModule();

            Jalsato.Ville.EventInfo eventInfo;
            while (ViewEngine.GetInstance().TryPopEvent("Window.Animal.Encounter", out eventInfo))
            {
                Jalsato.Ville.ErrorEngine.Log("Window.Animal.Encounter : " + eventInfo.Name);

                switch (eventInfo.Name)
                {
                    case "SkipApproach":
                    case "SkipHeartSuccess":
                        // Skipping an approach or heart success queues the end event of each
                        // animation that may be running, plus SoundEffectOn.
                        if (!TutorialEngine.GetInstance().IsBusy)
                        {
                            SoundEngine.GetInstance().MuteAllSE(true);
                            SoundEngine.GetInstance().StopAllSE();
                            ViewEngine.GetInstance().PushEvent("Window.Animal.Encounter", new Jalsato.Ville.EventInfo("HeartSuccessEnd"));
                            ViewEngine.GetInstance().PushEvent("Window.Animal.Encounter", new Jalsato.Ville.EventInfo("RunEnd"));
                            ViewEngine.GetInstance().PushEvent("Window.Animal.Encounter", new Jalsato.Ville.EventInfo("FillEnd"));
                            ViewEngine.GetInstance().PushEvent("Window.Animal.Encounter", new Jalsato.Ville.EventInfo("ApproachEnd"));
                            ViewEngine.GetInstance().PushEvent("Window.Animal.Encounter", new Jalsato.Ville.EventInfo("UIShowAfterThrowEnd"));
                            ViewEngine.GetInstance().PushEvent("Window.Animal.Encounter", new Jalsato.Ville.EventInfo("SoundEffectOn"));

                            var animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
                            var required = animalHuntModel.RequiredRemains;
                            // Example: if RequiredRemains is 0 after the skip, the window's
                            // AnimalGet is called and an AnimalGet event is queued, whose case
                            // below switches to StateGetAnimal.
                            if ((0 == required))
                            {
                                presentationWindow.AnimalGet((object)null);
                                ViewEngine.GetInstance().PushEvent("Window.Animal.Encounter", new Jalsato.Ville.EventInfo("AnimalGet"));
                            }
                        }
                        break;
                    case "SkipCriticalSuccess":
                    case "SkipCriticalApproach":
                        if (!TutorialEngine.GetInstance().IsBusy)
                        {
                            // Critical successes go straight to the capture with the UI held
                            // hidden.
                            presentationWindow.HoldHiddenUI();
                            presentationWindow.AnimalGet((object)null);
                            ViewEngine.GetInstance().PushEvent("Window.Animal.Encounter", new Jalsato.Ville.EventInfo("AnimalGet"));
                        }
                        break;
                    case "SkipFail":
                        if (!TutorialEngine.GetInstance().IsBusy)
                        {
                            ViewEngine.GetInstance().PushEvent("Window.Animal.Encounter", new Jalsato.Ville.EventInfo("FailEnd"));
                            ViewEngine.GetInstance().PushEvent("Window.Animal.Encounter", new Jalsato.Ville.EventInfo("RunEnd"));
                        }
                        break;
                    case "SkipEscape":
                        if (!TutorialEngine.GetInstance().IsBusy)
                        {
                            // Setting the miss text makes the queued MessageHideEnd take its miss
                            // branch, which opens the use-gem popup.
                            var window = PresentationWindowAnimalEncounterModel.Get(true);
                            window.MessageText = MasterTextModel.GetMessage("WindowAnimalEncounter_Message_Miss");
                            ViewEngine.GetInstance().PushEvent("Window.Animal.Encounter", new Jalsato.Ville.EventInfo("EscapeEnd"));
                            ViewEngine.GetInstance().PushEvent("Window.Animal.Encounter", new Jalsato.Ville.EventInfo("MessageHideEnd"));
                        }
                        break;
                    case "SkipMessageShow":
                    case "SkipMessageShowEnd":
                        if (!TutorialEngine.GetInstance().IsBusy)
                        {
                            var window = PresentationWindowAnimalEncounterModel.Get(true);
                            // Only the return message is turned into SkipReturn; other messages
                            // are left to finish.
                            if (window.MessageText ==
                                MasterTextModel.GetMessage("WindowAnimalEncounter_Message_Animal_Return"))
                            {
                                ViewEngine.GetInstance().PushEvent("Window.Animal.Encounter", new Jalsato.Ville.EventInfo("SkipReturn"));
                            }
                        }
                        break;
                    case "SkipReturn":
                        if (!TutorialEngine.GetInstance().IsBusy)
                        {
                            var animalHunt = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
                            // Example: RequiredRemains 2 becomes 1 and is saved, so play
                            // continues. A value of 1 becomes 0, which triggers the capture below.
                            animalHunt.RequiredRemains--;
                            animalHunt.Save(false);
                            presentationWindow.ShowStaticHearts();
                            ViewEngine.GetInstance().PushEvent("Window.Animal.Encounter", new Jalsato.Ville.EventInfo("ApproachEnd"));
                            // MessageHideEndOnly hides the message without the MessageHideEnd
                            // branch that would add a lighting heart for the return message.
                            ViewEngine.GetInstance().PushEvent("Window.Animal.Encounter", new Jalsato.Ville.EventInfo("MessageHideEndOnly"));
                            ViewEngine.GetInstance().PushEvent("Window.Animal.Encounter", new Jalsato.Ville.EventInfo("RunEnd"));
                            var required = animalHunt.RequiredRemains;
                            if (0 == required)
                            {
                                presentationWindow.AnimalGet((object)null);
                                ViewEngine.GetInstance().PushEvent("Window.Animal.Encounter", new Jalsato.Ville.EventInfo("AnimalGet"));
                            }
                        }
                        break;
                    case "MessageHideEndOnly":
                        presentationWindow.MessageHideEnd();
                        break;
                    case "RunEnd":
                        presentationWindow.RunEnd(null);
                        break;
                    case "ApproachEnd":
                        presentationWindow.ApproachEnd();
                        break;
                    case "MagicBerryThrowEnd":
                        // magicberryは手動チュートリアルの演出の為だけに実装
                        if (TutorialEngine.GetInstance().IsBusy)
                        {
                            presentationWindow.ThrowGemEnd();
                        }
                        break;
                    case "FailEnd":
                        presentationWindow.FailEnd();
                        break;
                    case "EscapeEnd":
                        presentationWindow.EscapeEnd();
                        break;
                    case "HeartsShowEnd":
                        presentationWindow.ShowStaticHearts();
                        break;
                    case "HeartSuccessEnd":
                        presentationWindow.HeartSuccessEnd();
                        break;
                    case "HeartCriticalSuccessEnd":
                        presentationWindow.HeartCriticalSuccessEnd();
                        break;
                    case "FillEnd":
                        // Staticのハートを復活させる
                        // 獲得できる状態ならばApproachまでやる
                        var huntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
                        // Only HuntStatus 2 or 99 restores the static hearts and continues into
                        // the approach; any other status leaves the fill as it is.
                        if (huntModel.HuntStatus == 2 ||
                            huntModel.HuntStatus == 99)
                        {
                            presentationWindow.ShowStaticHearts();
                            presentationWindow.Approach();
                        }
                        break;
                    case "AnimalGet":
						// Cleared before the switch, as in the introduction, so close presses wait
						// for ShowAnimalEnd.
						showAnimalEnd = false;
						
						presentationWindow.HoldHiddenUI();
                        mStateMachine.SwitchTo(StateGetAnimal);
                        presentationWindow.AnimalGet();
                        break;
                    case "ReturnEnd":
                        presentationWindow.ReturnEnd();
                        break;
                    case "ThrowPress":
                        presentationWindow.ThrowPress();
                        break;
                    case "UIThrowEnd":
                        presentationWindow.ThrowAcorn();
                        break;
                    case "AcornThrowEnd":
                        presentationWindow.AcornThrowEnd();
                        break;
                    case "EscapePress":
                        // Escape is honoured only when the window model's UI state is SHOW_END or
                        // ITEM_SHOW_END. It opens the same give-up popup as GiveUpPress.
                        var escapeWindow = PresentationWindowAnimalEncounterModel.Get(true);
                        if (escapeWindow.UI == "SHOW_END" ||
                            escapeWindow.UI == "ITEM_SHOW_END")
                        {
                            mStateMachine.SwitchTo(StateStartGiveUpPopup);
                        }
                        break;
                    case "GemPress":
                        // Gem and give-up presses are ignored during tutorials. GemPress marks the
                        // bundled-gem chain before switching, so the buy-gem states later return
                        // to the bundled popup.
                        if (!TutorialEngine.GetInstance().IsBusy)
                        {
                            mIsBundledGemThrowing = true;
                            mStateMachine.SwitchTo(StateStartBundledGemPopup);
                        }
                        break;
                    case "GiveUpPress":
                        if (!TutorialEngine.GetInstance().IsBusy)
                        {
                            mStateMachine.SwitchTo(StateStartGiveUpPopup);
                        }
                        break;
                    case "MessageShowEnd":
                        presentationWindow.MessageShowEnd();
                        break;
                    case "MessageHideEnd":
                        presentationWindow.MessageHideEnd();

                        var prew = PresentationWindowAnimalEncounterModel.Get(true);
                        if (prew.MessageText ==
                            MasterTextModel.GetMessage("WindowAnimalEncounter_Message_Animal_Return"))
                        {
                            // After the return message a lighting heart is added. After the miss
                            // message the use-gem popup opens with the UI shown.
                            presentationWindow.AddLightingHeart();
                        }
                        else if (prew.MessageText == MasterTextModel.GetMessage("WindowAnimalEncounter_Message_Miss"))
                        {
                            // MissOut 救済措置ダイアログ表示へ
                            mStateMachine.SwitchTo(StateStartUseGemPopup);
                            presentationWindow.ShowUI();
                        }
                        break;
                    case "UIShowEnd":
                    case "UIItemShowEnd":
                        presentationWindow.HoldUI();
                        presentationWindow.AnimateBlankHeart();
                        break;
                    case "UIShowAfterThrowEnd":
                        presentationWindow.HoldUI();
                        // When the UI returns after a throw during a tutorial, the tutorial is
                        // notified.
                        if (TutorialEngine.GetInstance().IsBusy)
                        {
                            TutorialEngine.GetInstance().Tutorial.Event(TutorialEvent.Animal_UIShowAfterThrowEnd);
                        }
                        break;
                    case "UIHideEnd":
                        presentationWindow.HoldHiddenUI();
                        break;
				    case "SoundEffectOn":
					    if (UnityEngine.PlayerPrefs.GetInt("ConfigSe") == 1)
					    {
						    SoundEngine.GetInstance().MuteAllSE(false);
					    }
					    break;
                }
            }

            if (mClosed)
            {
                mClosed = false;
                mStateMachine.SwitchTo(StateDone);
            }
		}

		// スキップ実行状態。成功して獲得できるばあいはStateGetAnimalへ、失敗ならStateDoneへ。
		private void StateSkip()
		{
			// 動物のSEは何回も呼ばれているので全部ONに戻す
			if (UnityEngine.PlayerPrefs.GetInt("ConfigSe") == 1)
			{
				// Restores effects muted by the skip, but only when the saved ConfigSe setting is
				// 1.
				SoundEngine.GetInstance().MuteAllSE(false);
			}

            // A successful hunt jumps to the capture sequence through its skip variant. A failed
            // one starts the closing transition and stays here until the callback sets mClosed.
            if (AnimalHuntEngine.GetInstance().IsSuccess())
            {
                var presentationWindow = new PresentationWindowAnimalEncounterModule();
                showAnimalEnd = false;
                mStateMachine.SwitchTo(StateGetAnimal);
                presentationWindow.SkipAnimalGet();
            }
            else
            {
                ViewEngine.GetInstance().ShowTransitionView(() =>
                {
                    mClosed = true;
                }, false);
            }

            if (mClosed)
            {
                mClosed = false;
                mStateMachine.SwitchTo(StateDone);
            }
        }

		// 開始状態
		private void StateStart()
        {
			// Resets the per-encounter flags before the window is created.
			mClosed = false;
            mOk = false;
			mCancel = false;
            mSkipped = false;
            mIsBundledGemThrowing = false;

			ViewEngine.GetInstance().ShowBlackView();

            // 画面演出生成
			// 島ごとの画面に切り替える
			if (EdenUserModel.Get(true).ActiveIslandId == 1)
			{
				// Island 1 loads the window with no extra argument. Other islands pass their id as
				// a string, so island 3 passes "3".
				ViewEngine.GetInstance().ChangeView("Window.Animal.Encounter", null, false);
			}
			else
			{
				ViewEngine.GetInstance().ChangeView("Window.Animal.Encounter", null, false, EdenUserModel.Get(true).ActiveIslandId.ToString());
			}

			mStateMachine.SwitchTo(StateIntroduction);
		}

        /// <summary>
        /// Shows the received-item popup from StateGetAnimal. The callback that sets mOk also
        /// re-blocks interaction, and StateWaitAnimalIncentivePopup then unlocks it and returns to
        /// StateGetAnimal.
        /// </summary>
        private void StateStartAnimalIncentivePopup()
        {
            ViewEngine.GetInstance().ShowPopup(
                    LwfPopupWindow.WindowType.ML,
                    LwfPopupWindow.BackgroundType.GET_ITEM,
                    LwfPopupWindow.Label.SHOW_OK,
                    AnimalHuntModule.GetPresentPopupText(),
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
                    () =>
                    {
                        ViewEngine.GetInstance().UnlockInteraction(EdenConstants.ANIMAL_HUNT, true);
                    },
                    () =>
                    {
                        mOk = true;
                        ViewEngine.GetInstance().BlockInteraction(EdenConstants.ANIMAL_HUNT, false);
                    },
                    null,
                    null,
                    null,
                    false,
                    false,
                    AnimalHuntModule.GetPresentPopupThumbnail()
                );

            mOk = false;
            mStateMachine.SwitchTo(StateWaitAnimalIncentivePopup);
        }

        /// <summary>
        /// Bundled-gem offer: the cost is the animal's RequiredGem scaled by the balance
        /// coefficient and cast to int, shown next to the player's current gem count.
        /// </summary>
        private void StateStartBundledGemPopup()
        {
            var user = UserStatusModel.Get(true);
            var animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
            var animalMasterModel = MasterAnimalModel.Get(animalHuntModel.AnimalMasterId);
            var balance = AnimalHuntBalanceModel.Get(true);
            // Example: RequiredGem 3 with a coefficient of 2.5 gives 7.5, which the cast truncates
            // to 7.
            int consumeGem = (int)(animalMasterModel.RequiredGem * balance.GemThrowingCoefficient);
            string message = MasterTextModel.GetMessage("WindowAnimalEncounter_Popup_BundledMagicBerry_Use");

            ViewEngine.GetInstance().ShowPopup(
                   LwfPopupWindow.WindowType.M,
                   LwfPopupWindow.BackgroundType.MAGICBERRY_USE2,
                   LwfPopupWindow.Label.SHOW_OK_CANCEL,
                   message,
                   MasterTextModel.GetMessage("WindowAnimalEncounter_Popup_BundledMagicBerry_Use_Note"),
                   string.Empty,
                   string.Empty,
                   consumeGem,
                   0,
                   user.Gem,
                   0,
                   0,
                   0,
                   -1,
                   -1,
                   null,
                   null,
                   () =>
                   {
                       ViewEngine.GetInstance().UnlockInteraction(EdenConstants.ANIMAL_HUNT, true);
                   },
                   null,
                   () =>
                   {
                       ViewEngine.GetInstance().BlockInteraction(EdenConstants.ANIMAL_HUNT, false);
                       mOk = true;
                   },
                   () =>
                   {
                       ViewEngine.GetInstance().BlockInteraction(EdenConstants.ANIMAL_HUNT, false);
                       mCancel = true;
                   }
               );

            mStateMachine.SwitchTo(StateWaitBundledGemPopup);
        }

        /// <summary>
        /// The interaction lock is lifted before the shop opens. StateWaitBuyGem blocks it again
        /// once the shop reports done.
        /// </summary>
        private void StateStartBuyGem()
        {
            ViewEngine.GetInstance().UnlockInteraction(EdenConstants.ANIMAL_HUNT, true);
            mShopGem = new PopupShopGem();

            mStateMachine.SwitchTo(StateWaitBuyGem);
        }

        /// <summary>
        /// Offers to buy gems when the player cannot afford a throw. OK leads to the shop, and
        /// cancel returns to whichever gem popup sent the player here.
        /// </summary>
        private void StateStartBuyGemPopup()
        {
            string message = MasterTextModel.GetMessage("WindowAnimalEncounter_Popup_MagicBerry_Buy");

			ViewEngine.GetInstance().ShowPopup(
					LwfPopupWindow.WindowType.M,
					LwfPopupWindow.BackgroundType.MAGICBERRY,
					LwfPopupWindow.Label.SHOW_OK_CANCEL,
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
					() =>
					{
						ViewEngine.GetInstance().UnlockInteraction(EdenConstants.ANIMAL_HUNT, true);
					},
					null,
					()=>
					{
						ViewEngine.GetInstance().BlockInteraction(EdenConstants.ANIMAL_HUNT, false);
                        mOk = true;
					},
					()=>
					{
						ViewEngine.GetInstance().BlockInteraction(EdenConstants.ANIMAL_HUNT, false);
                        mCancel = true;
					}
				);

            var presentationWindow = new PresentationWindowAnimalEncounterModule();
            presentationWindow.HoldUI();

            mStateMachine.SwitchTo(StateWaitBuyGemPopup);
        }

		/// <summary>
		/// Give-up confirmation opened from StateMain. One callback discards every queued window
		/// event; OK and cancel are resolved by StateWaitGiveUpPopup.
		/// </summary>
		private void StateStartGiveUpPopup()
		{
			ViewEngine.GetInstance().ShowPopup(
					LwfPopupWindow.WindowType.S,
					LwfPopupWindow.BackgroundType.NORMAL,
					LwfPopupWindow.Label.SHOW_OK_CANCEL,
					MasterTextModel.GetMessage("WindowAnimalEncounter_Popup_Miss"),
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
					() =>
					{
						ViewEngine.GetInstance().UnlockInteraction(EdenConstants.ANIMAL_HUNT, true);
					},
					() =>
					{
						Jalsato.Ville.EventInfo eventInfo;
						while (ViewEngine.GetInstance().TryPopEvent("Window.Animal.Encounter", out eventInfo))
						{
						}
                    },
                    () =>
					{
                        mOk = true;
					},
					() =>
					{
                        mCancel = true;
					}
				);

			mStateMachine.SwitchTo(StateWaitGiveUpPopup);
		}

        /// <summary>
        /// Waits for the dropping message to hide, then shows the incentive popup with the plant
        /// name and point count filled in. Events other than MessageHideEnd are popped and only
        /// logged.
        /// </summary>
        private void StateStartIncentivePopup()
        {
            Jalsato.Ville.EventInfo eventInfo;
            while (ViewEngine.GetInstance().TryPopEvent("Window.Animal.Encounter", out eventInfo))
            {
                Jalsato.Ville.ErrorEngine.Log("Window.Animal.Encounter : " + eventInfo.Name);

                switch (eventInfo.Name)
                {
                    case "MessageHideEnd":
                        AnimalHuntModel hunt = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
                        string title = MasterTextModel.GetMessage("WindowAnimalEncounter_Message_Incentive_Title");
                        string text = MasterTextModel.GetMessage("WindowAnimalEncounter_Message_Incentive_Plant");
                        text = text.Replace("#{NAME}", hunt.IncentiveName);
                        string text2 = MasterTextModel.GetMessage("WindowAnimalEncounter_Message_Incentive_Point");
                        // Example: with IncentivePoint 5, the #{POINT} placeholder becomes "5".
                        text2 = text2.Replace("#{POINT}", hunt.IncentivePoint.ToString());

                        ViewEngine.GetInstance().ShowPopup(
                               LwfPopupWindow.WindowType.M,
                               LwfPopupWindow.BackgroundType.ANIMAL_DROP,
                               LwfPopupWindow.Label.SHOW_OK,
                               title,
                               text,
                               text2,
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
                               () =>
                               {
                                   ViewEngine.GetInstance().UnlockInteraction(EdenConstants.ANIMAL_HUNT, true);           
                               },
                               () =>
                               {
                                   mOk = true;
                               },
                               null,
                               null,
                               null,
                               false,
                               false,
                               null
                           );

                        mStateMachine.SwitchTo(StateWaitIncentivePopup);
                        break;
                }
            }
        }

        /// <summary>
        /// Sends the bundled-gem hunt request. The response callback runs later, and
        /// StateWaitThrowBundledGem waits for it.
        /// </summary>
        private void StateStartThrowBundledGem()
        {
            mFinishedCom = false;

            AnimalHuntModel model = AnimalHuntModel.Get(true);

            new CommunicationModule().AnimalGemHunt(model.HuntId
                                                        , new System.Action<Response>(
                                                        (res) =>
                                                        {
                                                            if (res.IsStatusOK)
                                                            {
                                                                var userCommon = new UserCommonModule();
                                                                // On success, the response's hunt_status is set to 3
                                                                // before the hunt model is updated from it, so the
                                                                // stored status is 3 whatever the server sent.
                                                                res.Data["hunt_status"] = 3;
                                                                AnimalHuntModule.UpdateAnimalHunt(res.Data);
                                                                userCommon.UpdateStatus(res.Data, true);

                                                                AnimalHuntModel hunt = AnimalHuntModel.Get(true);
                                                                // Presents are applied only when the hunt has a
                                                                // plant gimmick property item and the response holds
                                                                // a user_present object. Each element goes to
                                                                // UpdatePresent before the thumbnail is shown.
                                                                if (hunt.PlantGimmickPropertyMasterId > 0)
                                                                {
                                                                    var presentData = res.Data["user_present"];
                                                                    if (presentData != null && presentData.IsObject == true)
                                                                    {
                                                                        for( int i = 0; i < presentData.Count; ++i )
                                              													{
                                              														userCommon.UpdatePresent(presentData[i], true);
                                              										     }
                                                                        AnimalHuntModule.ShowPresentThumbnail();
                                                                    }
                                                                }
                                                            }

                                                            // Set and unlocked on every response, so a failed
                                                            // call also releases the wait state.
                                                            mFinishedCom = true;
                                                            ViewEngine.GetInstance().UnlockInteraction(EdenConstants.ANIMAL_HUNT, true);
                                                        }), null);

            mStateMachine.SwitchTo(StateWaitThrowBundledGem);
        }

        /// <summary>
        /// Starts the single magic berry throw. StateWaitThrowGem handles the animation events that
        /// follow.
        /// </summary>
        private void StateStartThrowGem()
        {
            var presentationWindow = new PresentationWindowAnimalEncounterModule();
            presentationWindow.PrepareToThrowGem();

            mStateMachine.SwitchTo(StateWaitThrowGem);
        }

        /// <summary>
        /// Continue offer after a miss. The message has #{Quantity} replaced by the animal's
        /// RequiredGem, a gem route trace is logged with the active island, and the UI is held
        /// while the popup is up.
        /// </summary>
        private void StateStartUseGemPopup()
        {
			UserStatusModel user = UserStatusModel.Get(true);
			var animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
			var animalMasterModel = MasterAnimalModel.Get(animalHuntModel.AnimalMasterId);
			string message = MasterTextModel.GetMessage("WindowAnimalEncounter_Popup_MagicBerry_Use").Replace("#{Quantity}", animalMasterModel.RequiredGem.ToString());

            Logger.Trace.Gem.Add(Logger.Trace.Gem.RouteCode.CONTINUE_ANIMAL_HUNT, EdenUserModel.Get(true).ActiveIslandId);
            ViewEngine.GetInstance().ShowPopup(
					LwfPopupWindow.WindowType.M,
					LwfPopupWindow.BackgroundType.MAGICBERRY_USE2,
					LwfPopupWindow.Label.SHOW_OK_CANCEL,
					message,
					MasterTextModel.GetMessage("WindowAnimalEncounter_Popup_MagicBerry_Use_Note"),
					string.Empty,
					string.Empty,
					animalMasterModel.RequiredGem,
					0,
					user.Gem,
					0,
					0,
					0,
					-1,
					-1,
					null,
					null,
					() =>
					{
						ViewEngine.GetInstance().UnlockInteraction(EdenConstants.ANIMAL_HUNT, true);
					},
					null,
					() =>
					{
						mOk = true;
					},
					() =>
					{
						ViewEngine.GetInstance().BlockInteraction(EdenConstants.ANIMAL_HUNT, false);
						mCancel = true;
					}
				);

            var presentationWindow = new PresentationWindowAnimalEncounterModule();
            presentationWindow.HoldUI();

			mStateMachine.SwitchTo(StateWaitUseGemPopup);
		}

		private void StateStartUseMissOutPopup()
		{
			ViewEngine.GetInstance().ShowPopup(
					LwfPopupWindow.WindowType.S,
					LwfPopupWindow.BackgroundType.NORMAL,
					LwfPopupWindow.Label.SHOW_OK_CANCEL,
					MasterTextModel.GetMessage("WindowAnimalEncounter_Popup_Miss"),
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
					() =>
					{
						ViewEngine.GetInstance().UnlockInteraction(EdenConstants.ANIMAL_HUNT, true);
					},
					null,
					() =>
					{
						mOk = true;
					},
					() =>
					{
						ViewEngine.GetInstance().BlockInteraction(EdenConstants.ANIMAL_HUNT, false);
						mCancel = true;
					}
				);

			mStateMachine.SwitchTo(StateWaitUseMissOutPopup);
		}

		/// <summary>
		/// Waits for OK on the item popup, then unlocks interaction and returns to StateGetAnimal,
		/// whose showAnimalEnd is still true.
		/// </summary>
		private void StateWaitAnimalIncentivePopup()
		{
			if (mOk)
            {
				mOk = false;
                ViewEngine.GetInstance().UnlockInteraction(EdenConstants.ANIMAL_HUNT, true);

                mStateMachine.SwitchTo(StateGetAnimal);
			}
		}

        /// <summary>
        /// Recomputes the bundled cost with the same formula as the popup and reads the gem count
        /// again. Example: a cost of 7 with 5 gems goes to the buy popup, and a cost of 7 with 7
        /// gems throws.
        /// </summary>
        private void StateWaitBundledGemPopup()
        {
			if (mOk)
			{
				mOk = false;

                var user = UserStatusModel.Get(true);
                var animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
                var animalMasterModel = MasterAnimalModel.Get(animalHuntModel.AnimalMasterId);
                var balance = AnimalHuntBalanceModel.Get(true);
                int consumeGem = (int)(animalMasterModel.RequiredGem * balance.GemThrowingCoefficient);
                if (consumeGem > user.Gem)
                {
                    // 購入ダイアログ表示へ
                    mStateMachine.SwitchTo(StateStartBuyGemPopup);
                }
                else
                {
                    // 投げる
                    mStateMachine.SwitchTo(StateStartThrowBundledGem);
                }
			}

            // Cancel unlocks interaction and returns to StateMain, which also clears
            // mIsBundledGemThrowing.
            if (mCancel)
            {
                mCancel = false;

                ViewEngine.GetInstance().UnlockInteraction(EdenConstants.ANIMAL_HUNT, true);
                mStateMachine.SwitchTo(StateMain);
            }
        }

        /// <summary>
        /// Updates the shop each frame. When it is done, interaction is blocked again and the
        /// player returns to the gem popup of their chain, which reads the gem count again.
        /// </summary>
        private void StateWaitBuyGem()
        {
            mShopGem.Update();
            if (mShopGem.IsDone)
            {
                ViewEngine.GetInstance().BlockInteraction(EdenConstants.ANIMAL_HUNT, false);
                if (mIsBundledGemThrowing)
                {
                    mStateMachine.SwitchTo(StateStartBundledGemPopup);
                }
                else
                {
                    mStateMachine.SwitchTo(StateStartUseGemPopup);
                }
            }
        }

        private void StateWaitBuyGemPopup()
		{
            if (mOk)
			{
				mOk = false;
                mStateMachine.SwitchTo(StateStartBuyGem);
			}

			// Cancelling the purchase sends the player back to the gem popup of the chain that
			// opened it.
			if (mCancel)
			{
				mCancel = false;
                if (mIsBundledGemThrowing)
                {
                    mStateMachine.SwitchTo(StateStartBundledGemPopup);
                }
                else
                {
                    mStateMachine.SwitchTo(StateStartUseGemPopup);
                }
            }
		}

        /// <summary>
        /// OK switches to the rare escape state and then calls HuntEnd with GiveUp (1); cancel
        /// returns to StateMain.
        /// </summary>
        private void StateWaitGiveUpPopup()
        {
            if (mOk)
            {
                mOk = false;

                mStateMachine.SwitchTo(StateEscapeForRare);

                (new AnimalHuntEndModule()).HuntEnd((int)HuntEndType.GiveUp);
            }

            if (mCancel)
            {
                mCancel = false;
                mStateMachine.SwitchTo(StateMain);
            }
        }

        private void StateWaitIncentivePopup()
        {
            if (mOk)
            {
                mOk = false;
                AnimalHuntModel hunt = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
                // Zeroing and saving IncentivePoint leaves the saved hunt with no incentive points
                // before the encounter closes.
                hunt.IncentivePoint = 0;
                hunt.Save(false);

                ViewEngine.GetInstance().ShowTransitionView(() =>
                {
                    mClosed = true;
                }, false);
            }

            if (mClosed)
            {
                mClosed = false;
                mStateMachine.SwitchTo(StateDone);
            }
        }

        /// <summary>
        /// Once the response has arrived, shows the critical heart and returns to StateMain,
        /// whether or not the call succeeded.
        /// </summary>
        private void StateWaitThrowBundledGem()
        {
            if (mFinishedCom)
            {
                var presentationWindow = new PresentationWindowAnimalEncounterModule();
                presentationWindow.ShowCriticalHeart();

                mStateMachine.SwitchTo(StateMain);
            }
        }

		/// <summary>
		/// Handles the magic berry throw. UIThrowEnd starts the throw, MagicBerryThrowEnd blocks
		/// interaction and returns to StateMain, and skips queue that end event plus SoundEffectOn.
		/// </summary>
		private void StateWaitThrowGem()
		{
			var presentationWindow = new PresentationWindowAnimalEncounterModule();

			Jalsato.Ville.EventInfo eventInfo;
			while (ViewEngine.GetInstance().TryPopEvent("Window.Animal.Encounter", out eventInfo))
			{
                Jalsato.Ville.ErrorEngine.Log("Window.Animal.Encounter : " + eventInfo.Name);

				switch (eventInfo.Name)
				{
                    case "SkipMagicberryThrow":
                    case "SkipMagicberryGlowShow":
                        if (!TutorialEngine.GetInstance().IsBusy)
                        {
                            SoundEngine.GetInstance().MuteAllSE(true);
                            SoundEngine.GetInstance().StopAllSE();
                            ViewEngine.GetInstance().PushEvent("Window.Animal.Encounter", new Jalsato.Ville.EventInfo("MagicBerryThrowEnd"));
                            ViewEngine.GetInstance().PushEvent("Window.Animal.Encounter", new Jalsato.Ville.EventInfo("SoundEffectOn"));
                        }
                        break;
					case "MagicBerryThrowEnd":
						// マジックベリーしかこのステートに来ない
						ViewEngine.GetInstance().BlockInteraction(EdenConstants.ANIMAL_HUNT, false);
						mStateMachine.SwitchTo(StateMain);
						presentationWindow.ThrowGemEnd();
						break;
                    case "UIThrowEnd":
                        presentationWindow.ThrowGem();
                        break;
					case "SoundEffectOn":
						if (UnityEngine.PlayerPrefs.GetInt("ConfigSe") == 1)
						{
							SoundEngine.GetInstance().MuteAllSE(false);
						}
						break;
				}
			}
		}

        /// <summary>
        /// OK compares a fresh gem count with RequiredGem. For example, needing 3 with 2 held goes
        /// to the buy popup, and with 3 held it throws. Cancel opens the miss-out confirmation.
        /// </summary>
        private void StateWaitUseGemPopup()
        {
			if (mOk)
			{
				mOk = false;

				// マジックベリーの所持数チェック
				UserStatusModel user = UserStatusModel.Get(true);
				var animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
				var animalMasterModel = MasterAnimalModel.Get(animalHuntModel.AnimalMasterId);
				if (animalMasterModel.RequiredGem > user.Gem)
                {
                    // 購入ダイアログ表示へ
					mStateMachine.SwitchTo(StateStartBuyGemPopup);
				}
				else
				{
					// 投げる
					mStateMachine.SwitchTo(StateStartThrowGem);
				}
			}

			if (mCancel)
			{
				mCancel = false;

                mStateMachine.SwitchTo(StateStartUseMissOutPopup);
			}
		}

		/// <summary>
		/// Confirming the miss-out hides the UI, moves to the rare escape state and calls HuntEnd
		/// with MissOut (0). Cancelling returns to the use-gem popup, so the player moves between
		/// the two popups until one is confirmed.
		/// </summary>
		private void StateWaitUseMissOutPopup()
		{
			if (mOk)
			{
				mOk = false;

				var presentationWindow = new PresentationWindowAnimalEncounterModule();
				presentationWindow.HideUI();

				mStateMachine.SwitchTo(StateEscapeForRare);

				(new AnimalHuntEndModule()).HuntEnd((int)HuntEndType.MissOut);
			}

			if (mCancel)
			{
				mCancel = false;
				mStateMachine.SwitchTo(StateStartUseGemPopup);
			}
		}

	}//AnimalEncounter

}//Jalsato.Service.Eden
