/*
 * Drives the LP purchase screen with a state machine stepped by Update. StateStartList opens the
 * Popupshop.Lp view and logs the start. In StateWaitInput, a row hit shows a confirm popup.
 * StateConfirmBuy waits for that popup to close, and on OK, StateStartComm sends the purchase
 * request while StateWaitComm waits for either callback. Code 200 shows a completion message,
 * 30202 offers the gem shop and runs a nested PopupShopGem until it is done, and any other code
 * shows its error text; each of these paths returns to the list. Close or escape removes the view
 * and sets IsDone.
 */
using System;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    // LP購入
    public class PopupShopLp
    {
        // 終了判定
        private bool mDone;
        /// <summary>
        /// Set by the confirm popup's post-popup delegate when it closes; StateConfirmBuy waits for
        /// it before reading mIsStart.
        /// </summary>
        private bool mIsPostPopup;
        /// <summary>
        /// Set only by the confirm popup's OK button; it stays false if the popup closes any other
        /// way.
        /// </summary>
        private bool mIsStart;
        /// <summary>
        /// Set by both the success and failure callbacks of the purchase request.
        /// </summary>
        private bool mIsFinished;
        /// <summary>
        /// ShopMasterId of the selected LpShopModel row, sent in the purchase request.
        /// </summary>
        private int mSelectedMasterId;

        // ステートマシン
        private StateMachine mStateMachine;

        // LP購入エラーコード
        private int mErrCode;

        // メイン画面インスタンス
        PopupShopGem mShopGem;

        // constructor
        public PopupShopLp()
        {
            this.initState();
        }

        // 終了判定
        public bool IsDone
        {
            get { return this.mDone; }
        }

        // 更新（毎フレーム更新基点となる）
        public void Update()
        {
            this.execState();
        }

        // ステートマシン初期化
        private void initState()
        {
            this.mStateMachine = new StateMachine("PopupShopLp");
            this.mStateMachine.Spawn(this.StateStart);
        }

        // ステートマシン更新
        private void execState()
        {
            this.mStateMachine.Exec();
        }

        ////////////////////////////////////////////////////////////////////////
        // ステート

        private void StateCanceled()
        {
            ViewEngine.GetInstance().RemoveView("Popupshop.Lp", false);
            this.mStateMachine.SwitchTo(this.StateDone);
        }

        /// <summary>
        /// Waits for the confirm popup to close, then either starts the request or, without OK,
        /// returns to the list.
        /// </summary>
        private void StateConfirmBuy()
        {
            if (!this.mIsPostPopup)
            {
                return;
            }
            if (this.mIsStart)
            {
                this.mStateMachine.SwitchTo(this.StateStartComm);
                return;
            }
            this.mStateMachine.SwitchTo(this.StateWaitInput);
        }

        private void StateDone()
        {
            this.mDone = true;
            this.mStateMachine.Exit();
        }

        private void StateStart()
        {
            this.mStateMachine.SwitchTo(this.StateStartList);
        }

        private void StateStartComm()
        {
            // Both values are reset before the request. mErrCode starts at 200 because the success
            // callback leaves it untouched, so 200 means success.
            this.mIsFinished = false;
            // 成功時は200, 失敗時は何かしらのエラーコード
            this.mErrCode = 200;

            var _module = new GemPurchaseLpModule();

            // Either callback marks the request finished; only the failure callback overwrites the
            // code.
            _module.Request(this.mSelectedMasterId, 4, delegate()
            {
                this.mIsFinished = true;
            }, delegate(int errCode)
            {
                this.mIsFinished = true;
                this.mErrCode = errCode;
            });

            this.mStateMachine.SwitchTo(this.StateWaitComm);
        }

        private void StateStartGemShop()
        {
            // The nested gem shop is created without its own prompt, since the insufficient-funds
            // popup has already asked. It opens straight at the gem list and is stepped from
            // StateWaitGemShop.
            this.mShopGem = new PopupShopGem(false);
            this.mStateMachine.SwitchTo(this.StateWaitGemShop);
        }

        private void StateStartInsufficientPopup()
        {
            // The button flags are cleared before the popup is shown so that a previous answer is
            // not reused.
            this.isOk = false;
            this.isCancel = false;

            // Same 30202 message as the gem shop's optional prompt. OK leads to the gem shop;
            // Cancel leads back to the LP list.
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
                                               null,
                                               null,
                                               new LwfPopupWindow.ButtonDelegator(delegate()
                                               {
                                                   this.isOk = true;
                                               }),
                                               new LwfPopupWindow.ButtonDelegator(delegate()
                                               {
                                                   this.isCancel = true;
                                               }),
                                               null);
            this.mStateMachine.SwitchTo(this.StateWaitInsufficientPopup);
        }

        private void StateStartList()
        {
            ViewEngine.GetInstance().ShowBlackView();
            // Opens the LP list over a black view and unlocks LP_SHOP interaction so the view can
            // send events.
            ViewEngine.GetInstance().AddView("Popupshop.Lp", null, -1, null);
            ViewEngine.GetInstance().UnlockInteraction(EdenConstants.LP_SHOP, true);
            // LPショップ開始ログ記録
            Logger.Trace.Gem.Add(Logger.Trace.Gem.RouteCode.PURCHASE_LP, EdenUserModel.Get(true).ActiveIslandId, false);
            this.mStateMachine.SwitchTo(this.StateWaitInput);
        }

        private void StateWaitComm()
        {
            if (this.mIsFinished == true)
            {
                // 200 is the preset success value; any other value comes from the failure
                // callback.
                switch (this.mErrCode)
                {
                    case 200:
                        // 購入時と交換時
                        string dialog = string.Empty;
                        dialog = MasterTextModel.GetMessage("PopupShop_Execute");
                        // The #{Name} placeholder in the completion text is replaced with the LP
                        // item name.
                        dialog = dialog.Replace("#{Name}", MasterTextModel.GetMessage("Item_LP"));
                        ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.S,
                                                                    LwfPopupWindow.BackgroundType.NORMAL,
                                                                    LwfPopupWindow.Label.SHOW_OK,
                                                                    dialog);
                        this.mStateMachine.SwitchTo(this.StateWaitInput);
                        return;
                    // This error code leads to the offer to buy gems rather than a plain error
                    // popup.
                    case 30202:
                        this.mStateMachine.SwitchTo(this.StateStartInsufficientPopup);
                        return;
                    default:
                        // Unknown codes show their master error text with the SHOW label, and the
                        // list stays usable.
                        ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.S,
                                                                    LwfPopupWindow.BackgroundType.NORMAL,
                                                                    LwfPopupWindow.Label.SHOW,
                                                                    MasterTextModel.GetErrorMessage(this.mErrCode));
                        this.mStateMachine.SwitchTo(this.StateWaitInput);
                        return;
                }
            }
        }

        private void StateWaitGemShop()
        {
            // Steps the nested gem shop each frame; its Update also disables map interaction.
            this.mShopGem.Update();
            if (this.mShopGem.IsDone)
            {
                // When the gem shop finishes, control returns to the LP list, which was never
                // removed.
                this.mStateMachine.SwitchTo(this.StateWaitInput);
            }
        }

        private void StateWaitInput()
        {
            EventInfo _event;
            // Only one event is taken per frame; events with a null name or any other name are
            // ignored.
            if (ViewEngine.GetInstance().TryPopEvent("Popupshop.Lp", out _event))
            {
                string _name = _event.Name;

                if (_name != null)
                {
                    if (_name == "HitEvent")
                    {
                        int _index = Convert.ToInt32(_event.Data);
                        // The HitEvent data is the row index into LpShopModel.
                        this.mSelectedMasterId = LpShopModel.Get(_index, false).ShopMasterId;
                        string _confirmDialog = string.Empty;
                                _confirmDialog = MasterTextModel.GetMessage("PopupShop_Confirm");
                                _confirmDialog = _confirmDialog.Replace("#{Name}", MasterTextModel.GetMessage("Item_LP"));
                        // Flags are reset before the confirm popup so that StateConfirmBuy reacts
                        // only to this popup.
                        this.mIsPostPopup = false;
                        this.mIsStart = false;

                        ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.S,
                                                                    LwfPopupWindow.BackgroundType.NORMAL,
                                                                    LwfPopupWindow.Label.SHOW_OK_CANCEL,
                                                                    _confirmDialog,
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
                                                                        this.mIsPostPopup = true;
                                                                    }),
                                                                    new LwfPopupWindow.ButtonDelegator(delegate()
                                                                    {
                                                                        this.mIsStart = true;
                                                                    }),
                                                                    null,
                                                                    null,
                                                                    false,
                                                                    false,
                                                                    null,
                                                                    null,
                                                                    null);
                        // Leaves input handling until the confirm popup closes.
                        this.mStateMachine.SwitchTo(this.StateConfirmBuy);
                        return;
                    }
                    else if ((_name == "ClosePress") || (_name == "EscapePress"))
                    {
                        this.mStateMachine.SwitchTo(this.StateCanceled);
                        return;
                    }
                }
            }
        }

        private void StateWaitInsufficientPopup()
        {
            // OK is tested first, so it wins if both flags are set.
            if (this.isOk)
            {
                this.mStateMachine.SwitchTo(this.StateStartGemShop);
                return;
            }

            if (this.isCancel)
            {
                this.mStateMachine.SwitchTo(this.StateWaitInput);
                return;
            }
        }
        // ボタンイベント取得
        private bool isOk = false;
        /// <summary>
        /// Both flags are written only by the insufficient-funds popup's buttons and read by
        /// StateWaitInsufficientPopup.
        /// </summary>
        private bool isCancel = false;
    }
}
