/*
 * Runs the gem purchase flow as a state machine that advances one step per Update call, and each
 * Update also disables map interaction. StateStart records the current gem count and can first
 * show an OK/Cancel popup. StateStartList then opens the Popupshop.Gem view, and StateWaitInput
 * dispatches that view's events: a row hit starts the payment SDK, the info buttons open an
 * information view, the reward buttons launch offer walls, and close or escape cancels. When the
 * SDK finish popup closes, StateWaitSdk asks the server for the balance. It compares the new gem
 * count with the recorded one to choose a success or cancel message. Callers poll IsDone, which
 * becomes true only in StateDone, and StateDone is reached only through StateCanceled.
 */
using System;
using System.Collections;
using System.Linq;
using Jalsato.Ville;
using Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden
{
    // 課金をしてジェムを入手する
    public class PopupShopGem
    {
        // 管理状態
        private bool mIsFinishedPayment;
        /// <summary>
        /// Result text chosen in the balance callback: the success message when the gem count rose,
        /// otherwise the cancel message.
        /// </summary>
        private string mFinishedPaymentMessage;
        private bool mDone;
        private bool mSuccess;
        private bool mFailure;
        /// <summary>
        /// ShopMasterId of the row picked in StateWaitInput; it is the product handed to the
        /// payment SDK.
        /// </summary>
        private int mSelectedMasterId;
        /// <summary>
        /// Row index taken from the HitEvent data, used to look up the list model entry.
        /// </summary>
        private int mIndex;
        /// <summary>
        /// When true, StateStart shows an OK/Cancel prompt before opening the list; when false, the
        /// list opens at once.
        /// </summary>
        private bool mNeedsPopup;
        /// <summary>
        /// Set by the OK button of the opening prompt and polled by StateWaitPopupInput; reset in
        /// StateStart.
        /// </summary>
        private bool mIsOkPopup;
        /// <summary>
        /// Set by the Cancel button of the opening prompt; StateWaitPopupInput checks it before the
        /// OK flag.
        /// </summary>
        private bool mIsCancelPopup;
        /// <summary>
        /// Gem baseline for judging a purchase. It is refreshed after every balance check, so each
        /// later purchase is measured against the count after the previous one. Example: 100
        /// before, 150 after the refresh, so success is shown and the baseline becomes 150.
        /// </summary>
        private int mBeforeGem;

        // ステートマシン
        private StateMachine mStateMachine;

        // constructor
        public PopupShopGem(bool needsPopup = false)
        {
            this.mNeedsPopup = needsPopup;
            // The machine is spawned at StateStart, but no state runs until the first Update call,
            // so mNeedsPopup is read on that first frame.
            this.initState();
        }

        // 終了判定
        public bool IsDone
        {
            get { return this.mDone; }
        }

        // 成否判定
        public bool IsSuccess
        {
            get { return this.mSuccess; }
        }

        // 更新（毎フレーム更新基点となる）
        public void Update()
        {
            // Map interaction is switched off on every frame the flow is updated; this class never
            // switches it back on.
            Interaction.Instance.SetMapEnable(false);
            this.execState();
        }

        // ステートマシン初期化
        private void initState()
        {
            this.mStateMachine = new StateMachine("PopupShopGem");
            this.mStateMachine.Spawn(this.StateStart);
        }

        // ステートマシン更新
        private void execState()
        {
            this.mStateMachine.Exec();
        }

        ////////////////////////////////////////////////////////////////////////
        /* ステート */

        // ステート：キャンセルした
        private void StateCanceled()
        {
            // Removes the list view and then finishes. This is reached from close or escape in the
            // list and from Cancel in the opening prompt.
            ViewEngine.GetInstance().RemoveView("Popupshop.Gem", false);
            this.mStateMachine.SwitchTo(this.StateDone);
        }

        // ステート：終了
        private void StateDone()
        {
            // mDone is set before Exit so that IsDone is already true when the caller polls after
            // this step.
            this.mDone = true;
            this.mStateMachine.Exit();
        }

        // ステート：お知らせの表示
        private void StateShowInfo()
        {
            EventInfo _event;
            // Drains every queued event of the information view in one frame. Close or escape
            // removes that view and returns to list input.
            while (ViewEngine.GetInstance().TryPopEvent("Common.Information", out _event))
            {
                switch (_event.Name)
                {
                    case "ClosePress":
                    case "EscapePress":
                        ViewEngine.GetInstance().RemoveView("Common.Information", false);
                        this.mStateMachine.SwitchTo(this.StateWaitInput);
                        break;
                }
            }
        }

        // ステート：開始
        private void StateStart()
        {
            this.mIsOkPopup = false;
            this.mIsCancelPopup = false;
            // The coin data is refreshed before the gem count is copied into mBeforeGem, which
            // serves as the baseline StateWaitSdk compares against.
            UserStatusModel.UpdateCoin();
            mBeforeGem = UserStatusModel.Get().Gem;
            if (this.mNeedsPopup)
            {
                // Opening prompt with error text 30202. Its pre-popup delegate unlocks GEM_SHOP
                // interaction. The OK and Cancel delegates only set flags, and StateWaitPopupInput
                // acts on them on a later frame.
                ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M,
                                           LwfPopupWindow.BackgroundType.MAGICBERRY,
                                           LwfPopupWindow.Label.SHOW_OK_CANCEL,
                                           MasterTextModel.GetErrorMessage(30202),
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
                                           new LwfPopupWindow.PrePopupDelegator(delegate()
                                           {
                                               ViewEngine.GetInstance().UnlockInteraction(EdenConstants.GEM_SHOP, true);
                                           }),
                                           null,
                                           new LwfPopupWindow.ButtonDelegator(delegate()
                                           {
                                               this.mIsOkPopup = true;
                                           }),
                                           new LwfPopupWindow.ButtonDelegator(delegate()
                                           {
                                               this.mIsCancelPopup = true;
                                           }));
                this.mStateMachine.SwitchTo(this.StateWaitPopupInput);
                return;
            }
            this.mStateMachine.SwitchTo(this.StateStartList);
        }

        // ステート：課金額選択画面開始
        private void StateStartList()
        {
            // Opens the list over a black view and unlocks GEM_SHOP interaction so the view can
            // send events.
            ViewEngine.GetInstance().ShowBlackView();
            ViewEngine.GetInstance().AddView("Popupshop.Gem", null, -1, null);
            ViewEngine.GetInstance().UnlockInteraction(EdenConstants.GEM_SHOP, true);
            this.mStateMachine.SwitchTo(this.StateWaitInput);
        }

        // ステート：課金SDK開始
        private void StateStartSdk()
        {
            // Hands the selected shop master ID and the current session ID to the payment SDK.
            GgeePayment.getInstance().StartPurchaseActivity("https://api.game-server.example/",
                                                            "api.game-server.example",
                                                            this.mSelectedMasterId,
                                                            "1.0.2394",
                                                            CommunicationModule.getSessionId());
            System.Threading.Thread.Sleep(1000);
            // Completion popup. Its post-popup delegate sets mIsFinishedPayment once it closes,
            // and StateWaitSdk polls that flag. The outcome is never read from the SDK here; it is
            // inferred later from the gem balance.
            ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M,
                                               LwfPopupWindow.BackgroundType.NORMAL,
                                               LwfPopupWindow.Label.SHOW_OK,
                                               MasterTextModel.GetMessage("PopupWindow_Purchase_Finish"),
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
                                               new LwfPopupWindow.PostPopupDelegator(delegate()
                                               {
                                                   this.mIsFinishedPayment = true;
                                               }),
                                               null,
                                               null,
                                               null);
            this.mStateMachine.SwitchTo(this.StateWaitSdk);
        }

        // ステート：入力待ち
        private void StateWaitInput()
        {
            EventInfo _event;
            // Fresh table on each frame; only the two info cases fill it, with the open_url query
            // passed to the information view.
            Hashtable _category = new Hashtable();
            // Only one list event is taken per frame, unlike the loop in StateShowInfo.
            if (ViewEngine.GetInstance().TryPopEvent("Popupshop.Gem", out _event))
            {
                switch (_event.Name)
                {
                    case "HitEvent":
                        // The event data is parsed as the row index into
                        // PresentationPopupshopGemListModel.
                        this.mIndex = Convert.ToInt32(_event.Data);
                        this.mSelectedMasterId = PresentationPopupshopGemListModel.Get(this.mIndex).ShopMasterId;
                        this.mStateMachine.SwitchTo(this.StateStartSdk);
                        return;
                    case "HCSalePress":
                        // Opens the deposit popup while staying in this state.
                        new DashboardModule().LaunchDepositPopup();
                        return;
                    case "Info1Press":
                        _category["open_url"] = "?action_notice_law=true";
                        ViewEngine.GetInstance().AddView("Common.Information", _category, -1, null);
                        this.mStateMachine.SwitchTo(this.StateShowInfo);
                        return;
                    case "Info2Press":
                        _category["open_url"] = "?action_notice_coin=true";
                        ViewEngine.GetInstance().AddView("Common.Information", _category, -1, null);
                        this.mStateMachine.SwitchTo(this.StateShowInfo);
                        return;
                    case "Reward1Press":
                    {
                        // Each reward button needs a local user; with no user the press is ignored
                        // and the list stays open.
                        User _user = Platform.GetLocalUser();
                        if (_user != null)
                        {
                            JalsatoAdsReward.ShowOfferwall(_user.id);
                        }
                        return ;
                    }
                    
                    case "Reward2Press":
                    {
                        User _user = Platform.GetLocalUser();
                        if (_user != null)
                        {
                            string _title = MasterTextModel.GetMessage("WindowMenuOthers_Reward_Title");
                            string _rewardBack = MasterTextModel.GetMessage("WindowMenuOthers_Reward_Back");
                            CAReward.StartReward(_user.id,
                                _title,
                                _rewardBack);
                        }
                        return;
                    }
                    case "Reward3Press":
                    {
                        User _user = Platform.GetLocalUser();
                        if (_user != null)
                        {
                            UnityEngine.Debug.Log("Android Reward Test Start " + MetapsPluginAndroid.IsInitializationFinished());
                            // The offer wall launches only after plugin initialization reports
                            // finished; otherwise the press does nothing.
                            if (MetapsPluginAndroid.IsInitializationFinished() == true)
                            {
                                MetapsPluginAndroid.LaunchOfferWall(_user.id, null);
                            }
                        }
                        return;
                    }
                    case "ClosePress":
                    case "EscapePress":
                        this.mStateMachine.SwitchTo(this.StateCanceled);
                        return;
                }
            }
        }

        // ステート：ポップアップ入力待ち
        private void StateWaitPopupInput()
        {
            // Cancel is tested first, so if both flags were somehow set the flow cancels.
            if (this.mIsCancelPopup)
            {
                this.mStateMachine.SwitchTo(this.StateCanceled);
                return;
            }

            if (this.mIsOkPopup)
            {
                this.mStateMachine.SwitchTo(this.StateStartList);
                return;
            }
        }

        // ステート：課金SDK処理待ち
        private void StateWaitSdk()
        {
            if (this.mIsFinishedPayment)
            {
                // The flag is cleared immediately so that only one balance request is sent for
                // each closed finish popup.
                this.mIsFinishedPayment = false;
                // 通貨(無課金）情報取得
                var _comm = new CommunicationModule();
                // Asynchronous request: the callback runs later, while this state switches back to
                // list input on the same frame without waiting.
                _comm.CoinBalanceGet(delegate(Response _res)
                {
                    // On a non-OK response nothing is updated and no result popup appears.
                    if (_res.IsStatusOK == true)
                    {
                        UserStatusModel _userStatus = UserStatusModel.Get();
                        JsonData _data = _res.Data;
                        // Both values are capped at 99999999. Example: a gem value of 123456789 is
                        // stored as 99999999.
                        _userStatus.Coin = Math.Min(Convert.ToInt32(_data["balance"].ToString()), 99999999);
                        _userStatus.Gem = Math.Min(Convert.ToInt32(_data["gem"].ToString()), 99999999);
                        _userStatus.Save(true);
                        // ジェム購入情報
                        PresentationPopupshopGemModel _ppgs = PresentationPopupshopGemModel.Get();
                        _ppgs.Coin = _userStatus.Coin;
                        _ppgs.Save(true);
                        // Strictly greater: an equal or lower gem count shows the cancel message.
                        if (mBeforeGem < _userStatus.Gem)
                        {
                            mFinishedPaymentMessage = MasterTextModel.GetMessage("PopupWindow_Purchase_Success");
                        }
                        else
                        {
                            mFinishedPaymentMessage = MasterTextModel.GetMessage("PopupWindow_Purchase_Cancel");
                        }
                        // The baseline moves to the new count so a later purchase in the same
                        // session is judged on its own.
                        mBeforeGem = _userStatus.Gem;
                        ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M,
                                                                    LwfPopupWindow.BackgroundType.NORMAL,
                                                                    LwfPopupWindow.Label.SHOW_OK,
                                                                    mFinishedPaymentMessage,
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
                                                                    new LwfPopupWindow.PostPopupDelegator(delegate()
                                                                    {
                                                                    }),
                                                                    null,
                                                                    null,
                                                                    null,
                                                                    false,
                                                                    false,
                                                                    null,
                                                                    null,
                                                                    null);
                    }
                }, null);

                // The list stays open for further purchases while the balance callback is still
                // pending.
                this.mStateMachine.SwitchTo(this.StateWaitInput);
            }
        }
    }
}
