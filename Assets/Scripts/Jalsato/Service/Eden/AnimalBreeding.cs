/*
 * Runs the animal breeding result sequence as a state machine that advances one step each time
 * Update is called. An opening transition hides the map and shows the evolution effect view. The
 * player then accepts the result or spends gems to retry it, and accepting sends a commit request
 * that removes the two source animals. A closing transition restores the map and a final OK popup
 * ends the flow. Request callbacks, popup buttons and transition callbacks only set flags, which
 * the matching wait state checks on later calls.
 */
using System;
using System.Collections.Generic;

namespace Jalsato.Service.Eden
{
    public class AnimalBreeding
    {
        /// <summary>
        /// Created only when the player lacks gems for a retry, then advanced by StateWaitBuyGem
        /// until it reports done.
        /// </summary>
        private PopupShopGem mShopGem;
        /// <summary>
        /// Set by StateDone and exposed through IsDone so the owner knows when to stop calling
        /// Update.
        /// </summary>
        private bool mDone;

        /// <summary>
        /// Cleared before each commit or retry request and set only inside the callback when the
        /// response status is OK; the receive states wait on it.
        /// </summary>
        private bool mFinishedCom;
        /// <summary>
        /// Set by the OK button of the final popup that StateDisplayResultPopup shows.
        /// </summary>
        private bool mDecided;
        /// <summary>
        /// Records whether the player pressed accept (true) or the retry button (false), and
        /// StateConfirmResultEvolution branches on it.
        /// </summary>
        private bool mIsAccepted;
        /// <summary>
        /// Counts RarityStarAnimationEnd events until the count reaches the number of breeding
        /// results.
        /// </summary>
        private int mRarityStarsAnimationEnd;
        /// <summary>
        /// Counts RarityStarEnd events, but only after a skip, until the count reaches the number
        /// of breeding results.
        /// </summary>
        private int mRarityStarsEnd;

        /// <summary>
        /// Set by SkipPressEvent and not reset afterwards, so it decides how later RarityStarEnd
        /// events are handled.
        /// </summary>
        private bool mIsSkipped;

        /// <summary>
        /// Guards the forced help page 7 so it is pushed at most once per instance.
        /// </summary>
        private bool mIsComfirmedHelp7;
        /// <summary>
        /// Set by the OK and Cancel delegates of the gem popup and cleared again by
        /// StateWaitUseGemPopup when it acts on them.
        /// </summary>
        private bool mUseGemOk;
        private bool mUseGemCancel;
        /// <summary>
        /// While true, StateDisplayResultEvolution leaves effect view events unread so buttons
        /// behind the help popup are not acted on.
        /// </summary>
        private bool mIsHelpView;

        private Jalsato.Ville.StateMachine mStateMachine;
        /// <summary>
        /// Shared by the opening and closing transitions, so it is reset to false before each
        /// ShowTransitionView call.
        /// </summary>
        private bool mIsClosedTransition;

        /// <summary>
        /// Only builds the state machine; StateStart runs on the first Update.
        /// </summary>
        public AnimalBreeding()
        {
            this.initState();
        }

        public bool IsDone
        {
            get
            {
                return this.mDone;
            }
        }

        public void Update()
        {
            this.execState();
        }

        /// <summary>
        /// Resets the per-run flags and counters and spawns the machine on StateStart; mDone,
        /// mFinishedCom, mDecided and mIsAccepted keep their default false.
        /// </summary>
        private void initState()
        {
            this.mIsComfirmedHelp7 = false;

            this.mIsHelpView = false;

            this.mIsSkipped = false;

            this.mUseGemOk = false;

            this.mUseGemCancel = false;

            this.mRarityStarsAnimationEnd = 0;

            this.mRarityStarsEnd = 0;

            this.mStateMachine = new Jalsato.Ville.StateMachine("AnimalBreeding");
            this.mStateMachine.Spawn(new Action(this.StateStart));
        }

        private void execState()
        {
            this.mStateMachine.Exec();
        }

        /// <summary>
        /// The gem cost comes from the master row of the first breeding id, so BreedingMasterIds
        /// must not be empty. For example, with BreedGem 30 a balance of 30 opens the use-gem popup
        /// and 29 opens the gem shop.
        /// </summary>
        private void StateCheckSufficientGem()
        {
            List<int> breedingMasterIds = AnimalBreedingModel.Get(true).BreedingMasterIds;
            int breedGem = MasterAnimalBreedingModel.Get(breedingMasterIds[0]).BreedGem;
            int gem = UserStatusModel.Get(true).Gem;
            if (gem >= breedGem)
            {
                this.mStateMachine.SwitchTo(new Action(this.StateStartUseGemPopup));
            }
            else
            {
                this.mStateMachine.SwitchTo(new Action(this.StateStartBuyGem));
            }
        }

        /// <summary>
        /// Accept leads to the commit request; the retry choice goes through the gem check first.
        /// </summary>
        private void StateConfirmResultEvolution()
        {
            if (this.mIsAccepted)
            {
                this.mStateMachine.SwitchTo(new Action(this.StateSendAnimalBreedingCommit));
            }
            else
            {
                this.mStateMachine.SwitchTo(new Action(this.StateCheckSufficientGem));
            }
        }

        /// <summary>
        /// Runs every frame while the result is shown. It may force the page 7 help, drains help
        /// popup events, and then reads at most one effect view event.
        /// </summary>
        private void StateDisplayResultEvolution()
        {
            // With Count 3 and RetryCount 0 the difference is 3, so the help is forced if tutorial
            // bit 512 is unset. With Count 3 and RetryCount 2 the difference is 1, so nothing is
            // forced.
            if (!this.mIsComfirmedHelp7 && !EdenUserModule.ConfirmTutorialBit(512))
            {
                int count = AnimalBreedingModel.Get(true).BreedingMasterIds.Count;
                int retryCount = AnimalBreedingModel.Get(true).RetryCount;
                if (count - retryCount != 1)
                {
                    ViewEngine.GetInstance().PushEvent("Popup.Effect.Evolution", new Jalsato.Ville.EventInfo("ForceHelp7", null));
                    this.mIsComfirmedHelp7 = true;
                }
            }
            Jalsato.Ville.EventInfo eventInfo;
            // Closing the help sends tutorial bit 512 to the server (only in the page 7 case) and
            // clears effect events queued meanwhile, including a pending ForceHelp7. It also lets
            // effect events be read again.
            while (ViewEngine.GetInstance().TryPopEvent("Popup.Help.Animal.Evolution", out eventInfo))
            {
                if (eventInfo.Name == "ClosePress" || eventInfo.Name == "EscapePress")
                {
                    ViewEngine.GetInstance().RemoveView("Popup.Help.Animal.Evolution", false);
                    int count2 = AnimalBreedingModel.Get(true).BreedingMasterIds.Count;
                    int retryCount2 = AnimalBreedingModel.Get(true).RetryCount;
                    if (count2 - retryCount2 != 1)
                    {
                        // The callback copies the server's tutorial value into EdenUserModel and
                        // saves it, so the local bit check sees the update.
                        new CommunicationModule().TutorialUpdate(512, delegate (Response res) { Jalsato.Ville.LitJson.JsonData data = res.Data; if ((object)data["user"] != null) { Jalsato.Ville.LitJson.JsonData jsonData = data["user"]; int tutorial = Convert.ToInt32(jsonData["tutorial"].ToString()); EdenUserModel edenUserModel = EdenUserModel.Get(true); edenUserModel.Tutorial = tutorial; edenUserModel.Save(false); } }, null);
                    }
                    ViewEngine.GetInstance().ClearEvent("Popup.Effect.Evolution");
                    this.mIsHelpView = false;
                }
            }
            if (this.mIsHelpView || !ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Evolution", out eventInfo))
            {
                return;
            }
            string name = eventInfo.Name;
            // A difference of exactly one between Count and RetryCount opens help page 6, and any
            // other value opens page 7.
            if (name == "ForceHelp7" || name == "HelpPress")
            {
                this.mIsHelpView = true;
                int count3 = AnimalBreedingModel.Get(true).BreedingMasterIds.Count;
                int retryCount3 = AnimalBreedingModel.Get(true).RetryCount;
                if (count3 - retryCount3 == 1)
                {
                    ViewEngine.GetInstance().AddView("Popup.Help.Animal.Evolution", HelpPage.PAGE6, -1, null);
                }
                else
                {
                    ViewEngine.GetInstance().AddView("Popup.Help.Animal.Evolution", HelpPage.PAGE7, -1, null);
                }
            }
            else if (name == "AcceptPress")
            {
                // Records the choice and hands off to StateConfirmResultEvolution, which picks the
                // commit or retry path.
                this.mIsAccepted = true;
                this.mStateMachine.SwitchTo(new Action(this.StateConfirmResultEvolution));
            }
            else if (name == "MagicberryPress")
            {
                this.mIsAccepted = false;
                this.mStateMachine.SwitchTo(new Action(this.StateConfirmResultEvolution));
            }
        }

        /// <summary>
        /// Shows the closing OK popup with the WaitBirth message; its OK delegate sets mDecided,
        /// which StateWaitDisplayResultPopup polls.
        /// </summary>
        private void StateDisplayResultPopup()
        {
            this.mDecided = false;
            ViewEngine.GetInstance().ShowPopup(global::LwfPopupWindow.WindowType.M, global::LwfPopupWindow.BackgroundType.NORMAL, global::LwfPopupWindow.Label.SHOW_OK, MasterTextModel.GetMessage("PopupWindow_WaitBirth"), string.Empty, string.Empty, string.Empty, 0, 0, 0, 0, 0, 0, -1, -1, null, null, null, delegate ()
            {
                this.mDecided = true;
            }, null, null, null, false, false, null, null, null);
            this.mStateMachine.SwitchTo(new Action(this.StateWaitDisplayResultPopup));
        }

        /// <summary>
        /// Ends the flow. It marks IsDone, clears the breeding model and exits the machine.
        /// </summary>
        private void StateDone()
        {
            this.mDone = true;
            AnimalBreedingModel.Truncate(false);
            this.mStateMachine.Exit();
        }

        /// <summary>
        /// Waits each frame until the commit callback reports success, then plays the accept
        /// effect.
        /// </summary>
        private void StateReceiveAnimalBreedingCommit()
        {
            if (this.mFinishedCom)
            {
                this.mStateMachine.SwitchTo(new Action(this.StateStartCommitEffect));
            }
        }

        /// <summary>
        /// Waits each frame until the retry callback reports success, then plays the retry effect.
        /// </summary>
        private void StateReceiveAnimalBreedingRetry()
        {
            if (this.mFinishedCom)
            {
                this.mStateMachine.SwitchTo(new Action(this.StateStartRetryEffect));
            }
        }

        /// <summary>
        /// The switch to the receive state happens at once, before the response arrives. On success
        /// the callback updates the breeding data and removes both the base and material animals
        /// from the animal models and deck slots. It then refreshes the charm and deck data.
        /// </summary>
        private void StateSendAnimalBreedingCommit()
        {
            this.mFinishedCom = false;
            new CommunicationModule().AnimalBreedingCommit(delegate (Response res)
            {
                if (res.IsStatusOK)
                {
                    new AnimalBreedingModule().UpdateUserModel(res.Data["user_breeding"], true);
                    long id = Convert.ToInt64(res.Data["base_animal_instance_id"].ToString());
                    long id2 = Convert.ToInt64(res.Data["material_animal_instance_id"].ToString());
                    UserAnimalModel.Get(id, true).Remove(true);
                    UserAnimalModel.Get(id2, true).Remove(true);
                    new AnimalCharmModule().UpdateModels(res.Data["user_animal_charm_stored"], false);
                    UserDeckModel userDeckModel = UserDeckModel.Get(true);
                    userDeckModel.RemoveSlotId(id);
                    userDeckModel.RemoveSlotId(id2);
                    new UserCommonModule().UpdateDeck(res.Data["user_deck"], false);
                    this.mFinishedCom = true;
                }
            }, null);
            this.mStateMachine.SwitchTo(new Action(this.StateReceiveAnimalBreedingCommit));
        }

        private void StateSendAnimalBreedingRetry()
        {
            this.mFinishedCom = false;
            // On success the status update carries the new gem balance, and the breeding model
            // update brings the new results and RetryCount that the retry effect labels read.
            new CommunicationModule().AnimalBreedingRetry(19, delegate (Response res)
            {
                if (res.IsStatusOK)
                {
                    new UserCommonModule().UpdateStatus(res.Data, true);
                    new AnimalBreedingModule().UpdateBreedingModel(res.Data["animal_breeding"]);
                    this.mFinishedCom = true;
                }
            }, null);
            this.mStateMachine.SwitchTo(new Action(this.StateReceiveAnimalBreedingRetry));
        }

        /// <summary>
        /// The transition callback hides the map root and raises mIsClosedTransition, which
        /// StateWaitStartTransition polls before adding the effect view.
        /// </summary>
        private void StateStart()
        {
            this.mIsClosedTransition = false;
            ViewEngine.GetInstance().ShowTransitionView(delegate ()
            {
                LwfViewMap map = ViewEngine.GetInstance().Map;
                map.MapRoot.SetActive(false);
                this.mIsClosedTransition = true;
            }, false);
            this.mStateMachine.SwitchTo(new Action(this.StateWaitStartTransition));
        }

        private void StateStartBuyGem()
        {
            this.mShopGem = new PopupShopGem(true);
            this.mStateMachine.SwitchTo(new Action(this.StateWaitBuyGem));
        }

        /// <summary>
        /// Builds the accept label from the result count and retries. Count 3 with RetryCount 0
        /// gives "ACCEPT3", and with RetryCount 1 gives "ACCEPT3_2".
        /// </summary>
        private void StateStartCommitEffect()
        {
            int retryCount = AnimalBreedingModel.Get(true).RetryCount;
            int count = AnimalBreedingModel.Get(true).BreedingMasterIds.Count;
            string text = "ACCEPT" + count.ToString();
            if (retryCount != 0)
            {
                text = text + "_" + (count - retryCount).ToString();
            }
            new PresentationPopupEffectEvolutionModule().SetEffect(text);
            this.mStateMachine.SwitchTo(new Action(this.StateWaitCommitEffect));
        }

        /// <summary>
        /// Stays in this state until the effect view is prepared, then opens the transition.
        /// </summary>
        private void StateStartEffectEvolution()
        {
            if (ViewEngine.GetInstance().IsPrepared("Popup.Effect.Evolution"))
            {
                ViewEngine.GetInstance().OpenTransitionEffect();
                this.mStateMachine.SwitchTo(new Action(this.StateWaitEffectEvolution));
            }
        }

        /// <summary>
        /// Count 3 with RetryCount 1 gives "RETRY3_2". When RetryCount is 0 no retry animation is
        /// started.
        /// </summary>
        private void StateStartRetryEffect()
        {
            int retryCount = AnimalBreedingModel.Get(true).RetryCount;
            if (retryCount != 0)
            {
                int count = AnimalBreedingModel.Get(true).BreedingMasterIds.Count;
                string effectLabel = "RETRY" + count.ToString() + "_" + (count - retryCount).ToString();
                new PresentationPopupEffectEvolutionModule().PlayRetry(effectLabel);
            }
            this.mStateMachine.SwitchTo(new Action(this.StateWaitRetryEffect));
        }

        /// <summary>
        /// Shows the gem cost from the first breeding id beside the current balance; OK and Cancel
        /// only set flags for StateWaitUseGemPopup.
        /// </summary>
        private void StateStartUseGemPopup()
        {
            int id = AnimalBreedingModel.Get(true).BreedingMasterIds[0];
            MasterAnimalBreedingModel m = MasterAnimalBreedingModel.Get(id);
            UserStatusModel userStatusModel = UserStatusModel.Get(true);
            string message = MasterTextModel.GetMessage("PopupEffectEvolution2_UseGemPopup");
            ViewEngine viewEngine = ViewEngine.GetInstance();
            int breedGem = m.BreedGem;
            int gem = userStatusModel.Gem;
            viewEngine.ShowPopup(global::LwfPopupWindow.WindowType.M, global::LwfPopupWindow.BackgroundType.MAGICBERRY_USE2, global::LwfPopupWindow.Label.SHOW_OK_CANCEL, message, string.Empty, string.Empty, string.Empty, breedGem, 0, gem, 0, 0, 0, -1, -1, null, null, null, null, delegate ()
            {
                this.mUseGemOk = true;
            }, delegate ()
            {
                this.mUseGemCancel = true;
            }, null, false, false, null, null, null);
            this.mStateMachine.SwitchTo(new Action(this.StateWaitUseGemPopup));
        }

        /// <summary>
        /// After the shop closes, control returns to the result view rather than the gem check, so
        /// the player must choose retry again.
        /// </summary>
        private void StateWaitBuyGem()
        {
            this.mShopGem.Update();
            if (this.mShopGem.IsDone)
            {
                this.mStateMachine.SwitchTo(new Action(this.StateDisplayResultEvolution));
            }
        }

        /// <summary>
        /// On Done the closing transition starts; its callback shows the map again, removes the
        /// black and effect views and then raises mIsClosedTransition.
        /// </summary>
        private void StateWaitCommitEffect()
        {
            Jalsato.Ville.EventInfo eventInfo;
            while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Evolution", out eventInfo))
            {
                if (eventInfo.Name == "Done")
                {
                    this.mIsClosedTransition = false;
                    ViewEngine.GetInstance().ShowTransitionView(delegate ()
                    {
                        LwfViewMap map = ViewEngine.GetInstance().Map;
                        map.MapRoot.SetActive(true);
                        this.mIsClosedTransition = true;
                        ViewEngine.GetInstance().DismissBlackView();
                        ViewEngine.GetInstance().RemoveView("Popup.Effect.Evolution", false);
                        ViewEngine.GetInstance().OpenTransitionEffect();
                    }, false);
                    this.mStateMachine.SwitchTo(new Action(this.StateWaitEndTransition));
                }
            }
        }

        private void StateWaitDisplayResultPopup()
        {
            if (this.mDecided)
            {
                this.mStateMachine.SwitchTo(new Action(this.StateDone));
            }
        }

        /// <summary>
        /// Reacts to events raised by the effect view in order. It places the boxes and chooses the
        /// rarity, judge and first-time labels, and Message2 or Message3 moves on to the result
        /// view.
        /// </summary>
        private void StateWaitEffectEvolution()
        {
            Jalsato.Ville.EventInfo eventInfo;
            while (ViewEngine.GetInstance().TryPopEvent("Popup.Help.Animal.Evolution", out eventInfo))
            {
                if (eventInfo.Name == "ClosePress" || eventInfo.Name == "EscapePress")
                {
                    ViewEngine.GetInstance().RemoveView("Popup.Help.Animal.Evolution", false);
                }
            }
            while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Evolution", out eventInfo))
            {
                string name = eventInfo.Name;
                if (name == "HelpPress")
                {
                    // Help opened during the effect always shows page 6.
                    ViewEngine.GetInstance().AddView("Popup.Help.Animal.Evolution", HelpPage.PAGE6, -1, null);
                }
                else if (name == "PlaceBoxes")
                {
                    int count = AnimalBreedingModel.Get(true).BreedingMasterIds.Count;
                    new PresentationPopupEffectEvolutionModule().SetEffect("BOX" + count.ToString());
                }
                else if (name == "Message1")
                {
                    // During the breeding tutorial, the first message ends tutorial 9 on the
                    // server and clears the local tutorial model without waiting for the reply.
                    if (EdenTutorialModule.ConfirmId(Jalsato.Service.Eden.Tutorial.TutorialId.ExperiencedAnimalBreeding))
                    {
                        new CommunicationModule().TutorialEnd(9, delegate (Response res) { }, null);
                        TutorialModel.Truncate(false);
                    }
                }
                else if (!(name == "Message2") && !(name == "Message3"))
                {
                    if (name == "SkipPressEvent")
                    {
                        this.mIsSkipped = true;
                    }
                    else if (name == "RarityStarEnd")
                    {
                        if (this.mIsSkipped)
                        {
                            this.mRarityStarsEnd++;
                            // With two results the second counted event sets "RARITY2_END";
                            // because the test is >=, any later event sets it again.
                            if (this.mRarityStarsEnd >= AnimalBreedingModel.Get(true).BreedingMasterIds.Count)
                            {
                                new PresentationPopupEffectEvolutionModule().SetEffect("RARITY" + AnimalBreedingModel.Get(true).BreedingMasterIds.Count.ToString() + "_END");
                            }
                        }
                    }
                    else if (name == "RarityStarAnimationEnd")
                    {
                        this.mRarityStarsAnimationEnd++;
                        // Counted whether or not the player skipped, using the same label and
                        // threshold as the skip path.
                        if (this.mRarityStarsAnimationEnd >= AnimalBreedingModel.Get(true).BreedingMasterIds.Count)
                        {
                            new PresentationPopupEffectEvolutionModule().SetEffect("RARITY" + AnimalBreedingModel.Get(true).BreedingMasterIds.Count.ToString() + "_END");
                        }
                    }
                    else if (name == "JudgeResult")
                    {
                        int count2 = AnimalBreedingModel.Get(true).BreedingMasterIds.Count;
                        new PresentationPopupEffectEvolutionModule().SetEffect("RESULT" + count2.ToString());
                    }
                    else if (name == "JudgeFirstTime")
                    {
                        // The tutorial check wins over IsInEvolution; the evolution label follows
                        // the same count and retry pattern as the accept label, such as
                        // "RESULT3_2".
                        if (EdenTutorialModule.ConfirmId(Jalsato.Service.Eden.Tutorial.TutorialId.ExperiencedAnimalBreeding))
                        {
                            new PresentationPopupEffectEvolutionModule().SetEffect("FIRST");
                        }
                        else if (AnimalBreedingModel.Get(true).IsInEvolution)
                        {
                            int count3 = AnimalBreedingModel.Get(true).BreedingMasterIds.Count;
                            int retryCount = AnimalBreedingModel.Get(true).RetryCount;
                            string text = "RESULT" + count3.ToString();
                            if (retryCount != 0)
                            {
                                text = text + "_" + (count3 - retryCount).ToString();
                            }
                            new PresentationPopupEffectEvolutionModule().SetEffect(text);
                        }
                        else
                        {
                            new PresentationPopupEffectEvolutionModule().SetEffect("NORMAL");
                        }
                    }
                }
                else
                {
                    // Switching does not stop this loop, so events still queued in this call are
                    // handled here before the next state runs.
                    this.mStateMachine.SwitchTo(new Action(this.StateDisplayResultEvolution));
                }
            }
        }

        /// <summary>
        /// Waits for the closing transition callback before showing the final popup.
        /// </summary>
        private void StateWaitEndTransition()
        {
            if (this.mIsClosedTransition)
            {
                this.mStateMachine.SwitchTo(new Action(this.StateDisplayResultPopup));
            }
        }

        /// <summary>
        /// Drops effect events left from the retry animation so they are not read as result
        /// choices, then returns to the result view on the same call.
        /// </summary>
        private void StateWaitRetryEffect()
        {
            ViewEngine.GetInstance().ClearEvent("Popup.Effect.Evolution");
            this.mStateMachine.SwitchTo(new Action(this.StateDisplayResultEvolution));
        }

        /// <summary>
        /// Once the opening transition has covered the screen, it adds the black backdrop and the
        /// effect view, which StateStartEffectEvolution waits to be prepared.
        /// </summary>
        private void StateWaitStartTransition()
        {
            if (this.mIsClosedTransition)
            {
                ViewEngine.GetInstance().ShowBlackView();
                ViewEngine.GetInstance().AddView("Popup.Effect.Evolution", null, -1, null);
                this.mStateMachine.SwitchTo(new Action(this.StateStartEffectEvolution));
            }
        }

        /// <summary>
        /// Cancel is checked first, and each flag is cleared when acted on so a later popup starts
        /// clean.
        /// </summary>
        private void StateWaitUseGemPopup()
        {
            if (this.mUseGemCancel)
            {
                this.mUseGemCancel = false;
                this.mStateMachine.SwitchTo(new Action(this.StateDisplayResultEvolution));
            }
            else if (this.mUseGemOk)
            {
                this.mUseGemOk = false;
                this.mStateMachine.SwitchTo(new Action(this.StateSendAnimalBreedingRetry));
            }
        }
    }
}
