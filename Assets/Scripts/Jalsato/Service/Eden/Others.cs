/*
 * Drives the "Others" menu as a state machine that the owner advances by calling Update each frame
 * until IsDone turns true. StateMain reads one menu event per frame and moves into a sub-state for
 * help, information, inquiry, config, user, or the plant and animal books. Most sub-states drain
 * their own view's event queue and return by changing the view back to "Window.Menu.Others" and
 * switching to StateMain. The nickname, inquiry and event-view sub-flows are objects created on
 * entry and updated from their state each frame. The flow ends through StateDone, or through
 * StateRestart after a successful logout.
 */
using System.Collections;
using UnityEngine;

namespace Jalsato.Service.Eden
{
    public class Others
    {
        /// <summary>
        /// Set by StateDone or StateRestart; the owner stops updating this object once IsDone reads
        /// true.
        /// </summary>
        private bool mDone;
        /// <summary>
        /// mLogoutSuccess and mLogoutFailure are raised from Authorizer.DirectLogout callbacks and
        /// consumed by StateWaitLogout, which polls them each frame.
        /// </summary>
        private bool mLogoutSuccess;
        private bool mLogoutFailure;
        /// <summary>
        /// mOk and mCancel are raised by the logout popup's button callbacks and consumed by
        /// StateWaitLogoutPopup.
        /// </summary>
        private bool mOk;
        private bool mCancel;
        private WebViewObject mWebViewObject;
        /// <summary>
        /// Null until the first InfoPress, which is why IsNeighborGarden checks for null before
        /// reading it.
        /// </summary>
        private EventView mEventView;
        /// <summary>
        /// mNickname and mInquiry are replaced with a new instance on each press, so every visit
        /// starts that sub-flow from its first state.
        /// </summary>
        private Nickname mNickname;
        private Inquiry mInquiry;
        private Jalsato.Ville.StateMachine mStateMachine;

        public Others()
        {
            initState();
        }

        public bool IsNeighborGarden
        {
            get
            {
                // False before any information view has been opened.
                return mEventView != null && mEventView.IsNeighborGarden;
            }
        }

        public bool IsDone
        {
            get
            {
                return mDone;
            }
        }

        public void Update()
        {
            execState();
        }

        private void initState()
        {
            mStateMachine = new Jalsato.Ville.StateMachine("Others");
            mStateMachine.Spawn(StateStart);
        }

        private void execState()
        {
            mStateMachine.Exec();
        }

        /// <summary>
        /// The back branch uses the same condition as AnimalBookPress, so leaving the book returns
        /// to the island list when the book was likely entered from it. With one island and no
        /// limited animals it goes straight back to the menu instead.
        /// </summary>
        private void StateAnimalBook()
        {
            Jalsato.Ville.EventInfo eventInfo;
            while (ViewEngine.GetInstance().TryPopEvent("Window.Book.Animal", out eventInfo))
            {
                switch (eventInfo.Name)
                {
                    case "BackPress":
                    case "EscapePress":
                        if (UserIslandModel.Count > 1 || UserAnimalCollectionModel.HasLimitedAnimal())
                        {
                            Hashtable views = new Hashtable();
                            views["bookType"] = MasterCollectionModel.BookType.BOOK_ANIMAL;
                            ViewEngine.GetInstance().ChangeView("Window.Menu.Island.Book", views);
                            mStateMachine.SwitchTo(StateWaitBookAnimalIslandSelection);
                        }
                        else
                        {
                            ViewEngine.GetInstance().ChangeView("Window.Menu.Others");
                            mStateMachine.SwitchTo(StateMain);
                        }
                        break;
                    case "HitEvent":
                        // A direct unboxing cast, so the event data must be a boxed int or an
                        // InvalidCastException is thrown.
                        int tag = (int)eventInfo.Data;
                        new PresentationWindowBookAnimalModule().ShowDetail(tag);
                        break;
                    case "OpenEnd":
                        // The detail panel is cleared and the flow moves to StateAnimalDetail,
                        // which reacts only to close or escape.
                        new PresentationWindowBookAnimalModule().ClearDetail();
                        mStateMachine.SwitchTo(StateAnimalDetail);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the same "Window.Book.Animal" queue as StateAnimalBook; while the detail is open,
        /// events other than close or escape are popped and dropped.
        /// </summary>
        private void StateAnimalDetail()
        {
            Jalsato.Ville.EventInfo eventInfo;
            while (ViewEngine.GetInstance().TryPopEvent("Window.Book.Animal", out eventInfo))
            {
                switch (eventInfo.Name)
                {
                    case "ClosePress":
                    case "EscapePress":
                        mStateMachine.SwitchTo(StateAnimalBook);
                        break;
                }
            }
        }

        /// <summary>
        /// "On" presses mute or disable and store 0, while "Off" presses unmute or enable and store
        /// 1. Each change is saved at once so it persists even if the app stops before the menu
        /// closes.
        /// </summary>
        private void StateConfig()
        {
            Jalsato.Ville.EventInfo eventInfo;
            while (ViewEngine.GetInstance().TryPopEvent("Window.Config", out eventInfo))
            {
                switch (eventInfo.Name)
                {
                    case "BackPress":
                    case "EscapePress":
                        ViewEngine.GetInstance().ChangeView("Window.Menu.Others");
                        mStateMachine.SwitchTo(StateMain);
                        break;
                    case "GoEtcPress":
                        new Jalsato.Ville.DashboardModule().Launch("6");
                        break;
                    case "OnBgmPress":
                        SoundEngine.GetInstance().MuteBGM(true);
                        PlayerPrefs.SetInt("ConfigBGM", 0);
                        PlayerPrefs.Save();
                        break;
                    case "OffBgmPress":
                        SoundEngine.GetInstance().MuteBGM(false);
                        PlayerPrefs.SetInt("ConfigBGM", 1);
                        PlayerPrefs.Save();
                        break;
                    case "OnSePress":
                        SoundEngine.GetInstance().MuteAllSE(true);
                        PlayerPrefs.SetInt("ConfigSe", 0);
                        PlayerPrefs.Save();
                        break;
                    case "OffSePress":
                        SoundEngine.GetInstance().MuteAllSE(false);
                        PlayerPrefs.SetInt("ConfigSe", 1);
                        PlayerPrefs.Save();
                        break;
                    case "OnNotificationPress":
                        // Turning notifications off also clears already scheduled plant
                        // notifications; turning them back on only updates the stored flags.
                        new Jalsato.Ville.LocalNotificationModule().ClearPlantNotification();
                        PlayerPrefs.SetInt("ConfigLocalNotification", 0);
                        PlayerPrefs.SetInt("ConfigRemoteNotification", 0);
                        PlayerPrefs.Save();
                        break;
                    case "OffNotificationPress":
                        PlayerPrefs.SetInt("ConfigLocalNotification", 1);
                        PlayerPrefs.SetInt("ConfigRemoteNotification", 1);
                        PlayerPrefs.Save();
                        break;
                }
            }
        }

        private void StateDone()
        {
            mDone = true;
            mStateMachine.Exit();
        }

        /// <summary>
        /// Uses if rather than while, so at most one help-view event is handled per frame.
        /// </summary>
        private void StateHelp()
        {
            Jalsato.Ville.EventInfo eventInfo;
            ViewEngine viewEngine = ViewEngine.GetInstance();
            if (viewEngine.TryPopEvent("Common.Information", out eventInfo))
            {
                switch (eventInfo.Name)
                {
                    case "ClosePress":
                    case "EscapePress":
                        // Clears menu events queued while the help page was open, so StateMain
                        // does not act on presses made behind the page.
                        viewEngine.ClearEvent("Window.Menu.Others");
                        viewEngine.RemoveView("Common.Information");
                        mStateMachine.SwitchTo(StateMain);
                        break;
                }
            }
        }

        private void StateInformation()
        {
            // The event view is advanced from here every frame until it reports done.
            mEventView.Update();
            if (!mEventView.IsDone)
            {
                return;
            }

            // A visit ends the whole Others flow without restoring the menu view; otherwise the
            // menu is shown again.
            if (mEventView.IsVisit)
            {
                mStateMachine.SwitchTo(StateDone);
            }
            else
            {
                ViewEngine.GetInstance().ChangeView("Window.Menu.Others");
                mStateMachine.SwitchTo(StateMain);
            }
        }

        private void StateInquiry()
        {
            mInquiry.Update();
            // Returns to StateMain without calling ChangeView.
            if (mInquiry.IsDone)
            {
                mStateMachine.SwitchTo(StateMain);
            }
        }

        private void StateMain()
        {
            Jalsato.Ville.EventInfo eventInfo;
            // Only one menu event is taken per frame; later events stay queued for following
            // frames or for the sub-state's cleanup.
            if (ViewEngine.GetInstance().TryPopEvent("Window.Menu.Others", out eventInfo))
            {
                switch (eventInfo.Name)
                {
                    case "RewardPress":
                    {
                        User localUser = Platform.GetLocalUser();
                        // Each reward press is silently ignored when there is no local user.
                        // Reward3Press also requires the plugin to have finished initializing.
                        if (localUser != null)
                        {
                            JalsatoAdsReward.ShowOfferwall(localUser.id);
                        }
                        break;
                    }
                    case "Reward2Press":
                    {
                        User localUser = Platform.GetLocalUser();
                        if (localUser != null)
                        {
                            string title = MasterTextModel.GetMessage("WindowMenuOthers_Reward_Title");
                            string caption = MasterTextModel.GetMessage("WindowMenuOthers_Reward_Back");
                            CAReward.StartReward(localUser.id, title, caption);
                        }
                        break;
                    }
                    case "Reward3Press":
                    {
                        User localUser = Platform.GetLocalUser();
                        if (localUser != null && MetapsPluginAndroid.IsInitializationFinished())
                        {
                            MetapsPluginAndroid.LaunchOfferWall(localUser.id, null);
                        }
                        break;
                    }
                    case "InfoPress":
                        mEventView = new EventView(EventView.TYPE.Information, 0);
                        mStateMachine.SwitchTo(StateInformation);
                        break;
                    case "HelpPress":
                    {
                        Hashtable views = new Hashtable();
                        views["open_url"] = "?action_help_categories=true";
                        ViewEngine.GetInstance().AddView("Common.Information", views);
                        mStateMachine.SwitchTo(StateHelp);
                        break;
                    }
                    case "ReferencePress":
                        // For example, with two islands the island selection list is shown. With
                        // one island and no limited plants the plant book opens directly on the
                        // active island's ISLAND collection list.
                        if (UserIslandModel.Count > 1 || UserPlantCollectionModel.HasLimitedPlant())
                        {
                            Hashtable views = new Hashtable();
                            views["bookType"] = MasterCollectionModel.BookType.BOOK_PLANT;
                            ViewEngine.GetInstance().ChangeView("Window.Menu.Island.Book", views);
                            mStateMachine.SwitchTo(StateWaitBookPlantIslandSelection);
                        }
                        else
                        {
                            Hashtable views = new Hashtable();
                            views["islandId"] = EdenUserModel.Get(true).ActiveIslandId;
                            views["collectionIdList"] = MasterCollectionModel.GetCollectionIdList(
                                MasterCollectionModel.BookType.BOOK_PLANT,
                                MasterCollectionModel.BookCategoryType.ISLAND,
                                EdenUserModel.Get(true).ActiveIslandId);
                            ViewEngine.GetInstance().ChangeView("Window.Book.Plant", views);
                            mStateMachine.SwitchTo(StatePlantBook);
                        }
                        break;
                    case "AnimalBookPress":
                        if (UserIslandModel.Count > 1 || UserAnimalCollectionModel.HasLimitedAnimal())
                        {
                            Hashtable views = new Hashtable();
                            views["bookType"] = MasterCollectionModel.BookType.BOOK_ANIMAL;
                            ViewEngine.GetInstance().ChangeView("Window.Menu.Island.Book", views);
                            mStateMachine.SwitchTo(StateWaitBookAnimalIslandSelection);
                        }
                        else
                        {
                            Hashtable views = new Hashtable();
                            views["islandId"] = EdenUserModel.Get(true).ActiveIslandId;
                            views["collectionIdList"] = MasterCollectionModel.GetCollectionIdList(
                                MasterCollectionModel.BookType.BOOK_ANIMAL,
                                MasterCollectionModel.BookCategoryType.ISLAND,
                                EdenUserModel.Get(true).ActiveIslandId);
                            ViewEngine.GetInstance().ChangeView("Window.Book.Animal", views);
                            mStateMachine.SwitchTo(StateAnimalBook);
                        }
                        break;
                    case "ConfigPress":
                        ViewEngine.GetInstance().ChangeView("Window.Config");
                        mStateMachine.SwitchTo(StateConfig);
                        break;
                    case "BackPress":
                    case "EscapePress":
                        // Ends the flow; StateDone sets mDone so the owner can stop updating.
                        mStateMachine.SwitchTo(StateDone);
                        break;
                    case "JalsatoPress":
                        new Jalsato.Ville.DashboardModule().Launch("1");
                        break;
                    case "UserPress":
                        ViewEngine.GetInstance().ChangeView("Window.User");
                        mStateMachine.SwitchTo(StateUser);
                        break;
                    case "InquiryPress":
                        mInquiry = new Inquiry();
                        mStateMachine.SwitchTo(StateInquiry);
                        break;
                }
            }
        }

        private void StatePlantBook()
        {
            Jalsato.Ville.EventInfo eventInfo;
            while (ViewEngine.GetInstance().TryPopEvent("Window.Book.Plant", out eventInfo))
            {
                switch (eventInfo.Name)
                {
                    case "BackPress":
                    case "EscapePress":
                        if (UserIslandModel.Count > 1 || UserPlantCollectionModel.HasLimitedPlant())
                        {
                            Hashtable views = new Hashtable();
                            views["bookType"] = MasterCollectionModel.BookType.BOOK_PLANT;
                            ViewEngine.GetInstance().ChangeView("Window.Menu.Island.Book", views);
                            mStateMachine.SwitchTo(StateWaitBookPlantIslandSelection);
                        }
                        else
                        {
                            ViewEngine.GetInstance().ChangeView("Window.Menu.Others");
                            mStateMachine.SwitchTo(StateMain);
                        }
                        break;
                    case "HitEvent":
                        int tag = (int)eventInfo.Data;
                        new PresentationWindowBookPlantModule().ShowDetail(tag);
                        break;
                    case "OpenEnd":
                        new PresentationWindowBookPlantModule().ClearDetail();
                        mStateMachine.SwitchTo(StatePlantDetail);
                        break;
                }
            }
        }

        private void StatePlantDetail()
        {
            Jalsato.Ville.EventInfo eventInfo;
            while (ViewEngine.GetInstance().TryPopEvent("Window.Book.Plant", out eventInfo))
            {
                switch (eventInfo.Name)
                {
                    case "ClosePress":
                    case "EscapePress":
                        mStateMachine.SwitchTo(StatePlantBook);
                        break;
                }
            }
        }

        /// <summary>
        /// Same effect as StateDone. It is reached only from StateWaitLogout after AnimalMain has
        /// been restarted.
        /// </summary>
        private void StateRestart()
        {
            mDone = true;
            mStateMachine.Exit();
        }

        private void StateStart()
        {
            // Clears the popup and logout flags before the menu is shown.
            mOk = false;
            mCancel = false;
            mLogoutSuccess = false;
            mLogoutFailure = false;
            ViewEngine.GetInstance().ShowBlackView();
            ViewEngine.GetInstance().ChangeView("Window.Menu.Others");
            // Releases the interaction lock keyed by EdenConstants.OTHERS so the menu can take
            // input.
            ViewEngine.GetInstance().UnlockInteraction(EdenConstants.OTHERS, true);
            mStateMachine.SwitchTo(StateMain);
        }

        /// <summary>
        /// Shows an OK/Cancel popup whose callbacks do three things: one unlocks the LOGIN
        /// interaction key, one blocks it and raises mOk, and one raises mCancel. The flow then
        /// moves to StateWaitLogoutPopup, which polls those flags.
        /// </summary>
        private void StateStartLogoutPopup()
        {
            string message = MasterTextModel.GetMessage("WindowUser_Change_Account");
            ViewEngine.GetInstance().ShowPopup(
                LwfPopupWindow.WindowType.M,
                LwfPopupWindow.BackgroundType.NORMAL,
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
                    ViewEngine.GetInstance().UnlockInteraction(EdenConstants.LOGIN, true);
                },
                null,
                () => {
                    ViewEngine.GetInstance().BlockInteraction(EdenConstants.LOGIN, true);
                    mOk = true;
                },
                () => {
                    mCancel = true;
                },
                null,
                false,
                false,
                null,
                null,
                null);
            mStateMachine.SwitchTo(StateWaitLogoutPopup);
        }

        private void StateUser()
        {
            Jalsato.Ville.EventInfo eventInfo;
            // Drains the user window's events; transitions happen inside the loop, so events after
            // a transition in the same frame are still read here.
            while (ViewEngine.GetInstance().TryPopEvent("Window.User", out eventInfo))
            {
                switch (eventInfo.Name)
                {
                    case "BackPress":
                    case "EscapePress":
                        ViewEngine.GetInstance().ChangeView("Window.Menu.Others");
                        mStateMachine.SwitchTo(StateMain);
                        break;
                    case "ChangeNicknamePress":
                        // Created without the tutorial flag, so the nickname page can be closed
                        // with close or escape.
                        mNickname = new Nickname();
                        mStateMachine.SwitchTo(StateWaitNicknameInput);
                        break;
                    case "CodeIssuePress":
                        Ggeeplugin.Platform.ShowMigrationShowDialog();
                        break;
                }
            }
        }

        /// <summary>
        /// Both selection states look up the island for the tapped tag. An id of -1 is skipped by
        /// break, which leaves the switch but keeps draining the queue. The states return right
        /// after a transition so no further selection events are handled in this state.
        /// </summary>
        private void StateWaitBookAnimalIslandSelection()
        {
            Jalsato.Ville.EventInfo eventInfo;
            while (ViewEngine.GetInstance().TryPopEvent("Window.Menu.Island.Book", out eventInfo))
            {
                switch (eventInfo.Name)
                {
                    case "BackPress":
                    case "EscapePress":
                        ViewEngine.GetInstance().ChangeView("Window.Menu.Others");
                        mStateMachine.SwitchTo(StateMain);
                        return;
                    case "HitEvent":
                        // Convert.ToInt32 accepts any convertible payload, unlike the direct cast
                        // used in the book states.
                        int tag = System.Convert.ToInt32(eventInfo.Data);
                        int islandId = new PresentationWindowMenuIslandBookModule().GetSelectIslandId(tag);
                        if (islandId == -1)
                        {
                            break;
                        }

                        // The limited-book island id selects the LIMITED collection category; any
                        // other id selects ISLAND.
                        bool isLimitedIsland = (islandId == EdenConstants.LIMITED_BOOK_ISLAND_MASTER_ID);

                        Hashtable views = new Hashtable();
                        views["islandId"] = islandId;
                        if (isLimitedIsland)
                        {
                            views["collectionIdList"] = MasterCollectionModel.GetCollectionIdList(
                                MasterCollectionModel.BookType.BOOK_ANIMAL,
                                MasterCollectionModel.BookCategoryType.LIMITED,
                                islandId);
                        }
                        else
                        {
                            views["collectionIdList"] = MasterCollectionModel.GetCollectionIdList(
                                MasterCollectionModel.BookType.BOOK_ANIMAL,
                                MasterCollectionModel.BookCategoryType.ISLAND,
                                islandId);
                        }
                        ViewEngine.GetInstance().ChangeView("Window.Book.Animal", views);
                        mStateMachine.SwitchTo(StateAnimalBook);
                        return;
                }
            }
        }

        private void StateWaitBookPlantIslandSelection()
        {
            Jalsato.Ville.EventInfo eventInfo;
            while (ViewEngine.GetInstance().TryPopEvent("Window.Menu.Island.Book", out eventInfo))
            {
                switch (eventInfo.Name)
                {
                    case "BackPress":
                    case "EscapePress":
                        ViewEngine.GetInstance().ChangeView("Window.Menu.Others");
                        mStateMachine.SwitchTo(StateMain);
                        return;
                    case "HitEvent":
                        int tag = System.Convert.ToInt32(eventInfo.Data);
                        int islandId = new PresentationWindowMenuIslandBookModule().GetSelectIslandId(tag);
                        if (islandId == -1)
                        {
                            break;
                        }

                        bool isLimitedIsland = (islandId == EdenConstants.LIMITED_BOOK_ISLAND_MASTER_ID);

                        Hashtable views = new Hashtable();
                        views["islandId"] = islandId;
                        if (isLimitedIsland)
                        {
                            views["collectionIdList"] = MasterCollectionModel.GetCollectionIdList(
                                MasterCollectionModel.BookType.BOOK_PLANT,
                                MasterCollectionModel.BookCategoryType.LIMITED,
                                islandId);
                        }
                        else
                        {
                            views["collectionIdList"] = MasterCollectionModel.GetCollectionIdList(
                                MasterCollectionModel.BookType.BOOK_PLANT,
                                MasterCollectionModel.BookCategoryType.ISLAND,
                                islandId);
                        }
                        ViewEngine.GetInstance().ChangeView("Window.Book.Plant", views);
                        mStateMachine.SwitchTo(StatePlantBook);
                        return;
                }
            }
        }

        /// <summary>
        /// Polled every frame until a logout callback raises a flag. On success the LOGIN lock is
        /// released, AnimalMain restarts, and the flow ends through StateRestart. On failure the
        /// session id cleared earlier is restored and the flow returns to StateUser without
        /// changing the view.
        /// </summary>
        private void StateWaitLogout()
        {
            if (mLogoutSuccess)
            {
                mLogoutSuccess = false;
                ViewEngine.GetInstance().UnlockInteraction(EdenConstants.LOGIN, true);
                AnimalMain.Instance.Restart();
                mStateMachine.SwitchTo(StateRestart);
            }
            else if (mLogoutFailure)
            {
                mLogoutFailure = false;
                CommunicationModule.RestoreSessionId();
                ViewEngine.GetInstance().UnlockInteraction(EdenConstants.LOGIN, true);
                mStateMachine.SwitchTo(StateUser);
            }
        }

        private void StateWaitLogoutPopup()
        {
            if (mOk)
            {
                mOk = false;
                // DirectLogout completes through its callbacks. Failure can arrive either as
                // success == false or through the second callback, and both raise mLogoutFailure.
                Authorizer.DirectLogout(
                    (success) =>
                    {
                        if (success)
                        {
                            Jalsato.Ville.ErrorEngine.LogWarning("JalsatoLogout: success");
                            mLogoutSuccess = true;
                        }
                        else
                        {
                            Jalsato.Ville.ErrorEngine.LogWarning("JalsatoLogout:onLogout: failure");
                            mLogoutFailure = true;
                        }
                    },
                    (message_) =>
                    {
                        Jalsato.Ville.ErrorEngine.LogWarning("JalsatoLogout:onFailure {0}", message_);
                        mLogoutFailure = true;
                    });
                // The session id is cleared after the logout call returns; StateWaitLogout
                // restores it if logout fails.
                CommunicationModule.ClearSessionId();
                mStateMachine.SwitchTo(StateWaitLogout);
            }
            if (mCancel)
            {
                mCancel = false;
                // Cancel releases the LOGIN lock and returns to the user window; no logout request
                // is made.
                ViewEngine.GetInstance().UnlockInteraction(EdenConstants.LOGIN, true);
                mStateMachine.SwitchTo(StateUser);
            }
        }

        private void StateWaitNicknameInput()
        {
            mNickname.Update();
            // Nickname reports done right after sending its request, so the result popup may
            // appear after the flow is back in StateUser.
            if (mNickname.IsDone)
            {
                mStateMachine.SwitchTo(StateUser);
            }
        }
    }
}
