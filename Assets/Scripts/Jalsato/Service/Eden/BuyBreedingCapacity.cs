/*
 * Runs a gem purchase that raises the breeding cap of the active island as a state machine stepped
 * by Update. StateStart is spawned on construction. Each state acts once, then picks its successor
 * with SwitchTo, while popup and network callbacks only flip boolean fields that later wait states
 * poll. The path runs from a limit check, through a normal or discounted price popup and a gem
 * balance check with an optional gem shop detour, to the server request, an effect and a
 * confirmation. The caller polls IsDone and then IsFailureBuyGem.
 */
using System;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class BuyBreedingCapacity
    {
        /// <summary>
        /// mDecided is set by the first callback of a two-button popup and mIsOk by its OK
        /// callback. Each popup-start state clears the flags it relies on, because they carry over
        /// between popups.
        /// </summary>
        private bool mDecided = false;
        private bool mIsOk;
        /// <summary>
        /// Both are set from network callbacks; a finished request with mIsSuccess still false
        /// means the expansion failed.
        /// </summary>
        private bool mFinishedCom = false;
        private bool mIsSuccess = false;
        /// <summary>
        /// Raised only by a failed expansion request. A cancel or an unsuccessful gem shop visit
        /// leaves it false.
        /// </summary>
        private bool mIsFailureBuyGem = false;
        /// <summary>
        /// Recreated on each gem shortage and driven by StateWaitPopupShopGem.
        /// </summary>
        private PopupShopGem mShopGem;
        private bool mIsDone = false;
        /// <summary>
        /// Selects the popup text, is logged with the Gem trace, and is sent as an int in both
        /// requests.
        /// </summary>
        private Logger.Trace.Gem.RouteCode routeCode;
        private StateMachine mStateMachine;

        // ============================================================
        //
        //  public
        //
        // ============================================================
        public BuyBreedingCapacity(Logger.Trace.Gem.RouteCode routeCode) {
            this.routeCode = routeCode;
            this.initState();
        }

        public bool IsFailureBuyGem {
            get { return this.mIsFailureBuyGem; }
        }

        public bool IsDone {
            get { return this.mIsDone; }
        }

        /// <summary>
        /// Progress happens only inside these calls; popups, the network and the effect view are
        /// waited on by polling here.
        /// </summary>
        public void Update() {
            this.execState();
        }


        // ============================================================
        //
        //  private
        //
        // ============================================================
        private string getPopupMessage(int nextBreedingMax)
        {
            // The plus-tap route uses the plain text and any other route uses the error-variant
            // text. #{NextMax} is then filled with the next cap, e.g. 12 becomes "12".
            string text;

            if (this.routeCode == Logger.Trace.Gem.RouteCode.EXPAND_BREEDING_MAX_AT_PLUS_TAP) {
                text = MasterTextModel.GetMessage("PopupWindow_ExpandBreeding");
            } else {
                text = MasterTextModel.GetMessage("PopupWindow_ExpandBreeding_With_Error");
            }
            
            return text.Replace("#{NextMax}", nextBreedingMax.ToString());
        }

        // ============================================================
        //
        //  State
        //
        // ============================================================
        private void initState()
        {
            // Called from the constructor, so StateStart is in place before the first Update.
            this.mStateMachine = new StateMachine("BuyBreedingCapacity");

            this.mStateMachine.Spawn(this.StateStart);
        }

        private void execState()
        {
            this.mStateMachine.Exec();
        }


        /// <summary>
        /// Entered after the gem shop ends without a purchase. An active discount first leads to
        /// the sale-close question; otherwise the flow ends without a failure flag.
        /// </summary>
        private void StateCheckDone()
        {
            var balanceModel = UserBalanceModel.Get();

            if (balanceModel.IsDiscountBreedingMax == true) {
                this.mStateMachine.SwitchTo(this.StateStartSaleEndPopup);
            } else {
                this.mStateMachine.SwitchTo(this.StateDone);
            }
        }

        /// <summary>
        /// Needing exactly the gems held counts as enough (40 of 40 goes to the request); needing
        /// one more opens the gem shop.
        /// </summary>
        private void StateCheckGem()
        {
            var gem = UserStatusModel.Get().Gem;
            var needGem = UserBalanceModel.Get().NeedGemToExpandBreedingMax;

            if (needGem > gem) {
                this.mStateMachine.SwitchTo(this.StateStartPopupShopGem);
            } else {
                this.mStateMachine.SwitchTo(this.StateStartComm);
            }
        }

        /// <summary>
        /// After a successful shop visit, the price popup matching the current discount flag is
        /// shown again, so the user must confirm once more.
        /// </summary>
        private void StateCheckSale()
        {
            var balanceModel = UserBalanceModel.Get();

            if (balanceModel.IsDiscountBreedingMax == true) {
                this.mStateMachine.SwitchTo(this.StateStartSalePopup);
            } else {
                this.mStateMachine.SwitchTo(this.StateStartNormalPopup);
            }
        }

        /// <summary>
        /// Each finishing path ends here by raising IsDone and exiting the machine. Unlike the
        /// animal-cap flow, no black view is dismissed.
        /// </summary>
        private void StateDone()
        {
            this.mIsDone = true;
            this.mStateMachine.Exit();
        }

        private void StateStart()
        {
            var userBalanceModel = UserBalanceModel.Get();

            // int up処理
            if (userBalanceModel.LimitForBreedingMax < userBalanceModel.NextBreedingMax )
            {
                // Reached only when the next cap exceeds the limit, e.g. a limit of 10 with a next
                // cap of 11; a next cap of 10 proceeds. Only the OK callback is wired, and no Gem
                // trace is logged on this path.
                var messageText = MasterTextModel.GetMessage("PopupWindow_Over_Breedingt_Limit");
                mIsOk = false;
                ViewEngine.GetInstance().ShowPopup(
                    LwfPopupWindow.WindowType.S,
                    LwfPopupWindow.BackgroundType.NORMAL,
                    LwfPopupWindow.Label.SHOW_OK,
                    messageText,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    0, 0, 0, 0, 0, 0,
                    -1, -1, null, null, null, 
                    () => { mIsOk = true; },
                    null,null,null,
                    false,
                    false,
                    null,null,null
                );
                this.mStateMachine.SwitchTo(this.StateWaitLimitErrorInput);
                return;
            }


            // Logged once the limit check passes, with the active island and the discount flag.
            Logger.Trace.Gem.Add(this.routeCode, EdenUserModel.Get().ActiveIslandId, userBalanceModel.IsDiscountBreedingMax);

            if (userBalanceModel.IsDiscountBreedingMax == true)
            {
                this.mStateMachine.SwitchTo(this.StateStartSalePopup);
            }
            else
            {
                this.mStateMachine.SwitchTo(this.StateStartNormalPopup);
            }
        }

        private void StateStartComm()
        {
            // Cleared so a previous result cannot release StateWaitComm early. Success sets both
            // flags; failure sets only mFinishedCom.
            this.mFinishedCom = this.mIsSuccess = false;

            var module = new GemExpandBreedingmaxModule();

            // Uses the same discount flag that chose the price popup.
            module.Request((int)this.routeCode, UserBalanceModel.Get().IsDiscountBreedingMax, delegate() {
                this.mFinishedCom = true;
                this.mIsSuccess = true;
            }, delegate() {
                this.mFinishedCom = true;
            });

            this.mStateMachine.SwitchTo(this.StateWaitComm);
        }

        private void StateStartConfirmPopup()
        {
            var messageText = MasterTextModel.GetMessage("PopupWindow_ExpandBreeding_Confirm");
            // The current cap comes from IslandModule for the active island and is read after the
            // successful request and model notifications.
            messageText = messageText.Replace("#{CurrentMax}", new IslandModule().GetActiveBreedingMax().ToString());
            mIsOk = false;
            ViewEngine.GetInstance().ShowPopup(
                LwfPopupWindow.WindowType.S,
                LwfPopupWindow.BackgroundType.NORMAL,
                LwfPopupWindow.Label.SHOW_OK,
                messageText,
                string.Empty,
                string.Empty,
                string.Empty,
                0, 0, 0, 0, 0, 0,
                -1, -1, null, null, null, 
                () => { mIsOk = true; },
                null,null,null,
                false,
                false,
                null,null,null
            );
            this.mStateMachine.SwitchTo(this.StateWaitConfirmPopup);
        }

        private void StateStartEffect()
        {
            ViewEngine.GetInstance().AddView("Popup.Effect.Magicberry");
            SoundEngine.GetInstance().PlaySE("Code.Fertilizer");
            // Interaction stays blocked under EFFECT_GEM until the effect view reports "Done".
            ViewEngine.GetInstance().BlockInteraction(EdenConstants.EFFECT_GEM);

            this.mStateMachine.SwitchTo(this.StateWaitEffect);
        }

        private void StateStartNormalPopup()
        {
            var userBalanceModel = UserBalanceModel.Get();
            // The current cap is taken from IslandModule, not from the user model, and the
            // increase shown is the next cap minus it (e.g. 10 to 12 shows 2).
            var breedingMax = new IslandModule().GetActiveBreedingMax();
            mDecided = mIsOk = false;

            // Shows the full price and the increase. StateWaitNormalInput looks at mIsOk only
            // after mDecided is set, so a cancel leaves mIsOk false.
            ViewEngine.GetInstance().ShowPopup(
                LwfPopupWindow.WindowType.M,
                LwfPopupWindow.BackgroundType.MAGICBERRY_TO_BREEDING_MAX,
                LwfPopupWindow.Label.SHOW_OK_CANCEL,
                getPopupMessage(userBalanceModel.NextBreedingMax),
                string.Empty,
                string.Empty,
                string.Empty,
                userBalanceModel.GemToExpandBreedingMax,
                (userBalanceModel.NextBreedingMax - breedingMax),
                0,
                0,
                0,
                0,
                -1, -1, null, null, null, () => {
                    mDecided = true;
                },                
                () => { mIsOk = true; },null,null,
                false,
                false,
                null,null,null
            );

            this.mStateMachine.SwitchTo(this.StateWaitNormalInput);
        }

        private void StateStartPopupShopGem()
        {
            // The constructor argument is passed through unchanged; its meaning lies in
            // PopupShopGem.
            this.mShopGem = new PopupShopGem(true);
            this.mStateMachine.SwitchTo(this.StateWaitPopupShopGem);
        }

        private void StateStartSaleEndComm()
        {
            // Only mFinishedCom matters on the sale-end path.
            this.mFinishedCom = false;

            var module = new CommunicationModule();

            // The wait ends on any response that reaches this callback, because mFinishedCom is
            // set first. The breeding discount is cleared and saved only for an OK status whose
            // is_success text converts to true; Convert.ToBoolean accepts only "True" or "False",
            // ignoring case.
            module.GemSaleend((int)this.routeCode, delegate(Response res) {
                this.mFinishedCom = true;

                if (res.IsStatusOK == false) {
                    return;
                }

                if ((res.Data["is_success"] != null) && (Convert.ToBoolean(res.Data["is_success"].ToString()) == true)) {
                    var balanceModel = UserBalanceModel.Get();
                    balanceModel.IsDiscountBreedingMax = false;
                    balanceModel.Save(false);
                }
            }, null);

            this.mStateMachine.SwitchTo(this.StateWaitSaleEndComm);
        }

        private void StateStartSaleEndPopup()
        {
            // Asks whether to close the sale: OK sends the sale-end request, cancel returns to the
            // sale popup.
            mDecided = mIsOk = false;

            ViewEngine.GetInstance().ShowPopup(
                LwfPopupWindow.WindowType.M,
                LwfPopupWindow.BackgroundType.NORMAL,
                LwfPopupWindow.Label.SHOW_OK_CANCEL,
                MasterTextModel.GetMessage("PopupWindow_SaleClose_Text"),
                string.Empty,
                string.Empty,
                string.Empty,
                0, 0, 0, 0, 0, 0,
                -1, -1, null, null, null, () => {
                    mDecided = true;
                },                
                () => { mIsOk = true; },null,null,
                false,
                false,
                null,null,null
            );

            this.mStateMachine.SwitchTo(this.StateWaitSaleEndPopup);
        }

        private void StateStartSalePopup()
        {
            var userBalanceModel = UserBalanceModel.Get();
            var breedingMax = new IslandModule().GetActiveBreedingMax();

            var messageText = MasterTextModel.GetMessage("PopupWindow_SaleTitle_Text");
            // #{Gem} receives the discounted price. Both prices and the cap increase are passed as
            // numbers to the popup.
            messageText = messageText.Replace("#{Gem}", userBalanceModel.DiscountGemToExpandBreedingMax.ToString());
            mDecided = mIsOk = false;

            ViewEngine.GetInstance().ShowPopup(
                LwfPopupWindow.WindowType.M,
                LwfPopupWindow.BackgroundType.MAGICBERRY_TO_PLANT_MAX_SALE,
                LwfPopupWindow.Label.SHOW_OK_CANCEL,
                getPopupMessage(userBalanceModel.NextBreedingMax),
                string.Empty,
                string.Empty,
                messageText,
                userBalanceModel.GemToExpandBreedingMax,
                (userBalanceModel.NextBreedingMax - breedingMax),
                0,
                userBalanceModel.DiscountGemToExpandBreedingMax, 
                0,
                0,
                -1, -1, null, null, null, () => {
                    mDecided = true;
                },                
                () => { mIsOk = true; },null,null,
                false,
                false,
                null,null,null
);

            this.mStateMachine.SwitchTo(this.StateWaitSaleInput);
        }

// ============================================================
//
//  Wait
//
// ============================================================
        private void StateWaitComm()
        {
            // Failure is the only path that sets IsFailureBuyGem.
            if (this.mFinishedCom == false) {
                return;
            }

            if (this.mIsSuccess == true) {
                this.mStateMachine.SwitchTo(this.StateStartEffect);

            } else {
                this.mIsFailureBuyGem = true;
                this.mStateMachine.SwitchTo(this.StateDone);
            }
        }

        private void StateWaitConfirmPopup()
        {            
            if (this.mIsOk == true)
            {
                this.mStateMachine.SwitchTo(this.StateDone);
            }
        }

        private void StateWaitEffect()
        {
            EventInfo eventInfo;

            // Handles every queued event of the effect view, acting only on "Done". Interaction is
            // unlocked before the status, user and active-island models are notified, and the flow
            // then moves to the confirmation.
            while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Magicberry", out eventInfo)) {
                switch (eventInfo.Name)
                {
                    case "Done":
                        ViewEngine.GetInstance().RemoveView("Popup.Effect.Magicberry");
                        ViewEngine.GetInstance().UnlockInteraction(EdenConstants.EFFECT_GEM, true);
                        UserStatusModel.Get().Notify();
                        EdenUserModel.Get().Notify();
                        UserIslandModel.Get(EdenUserModel.Get().ActiveIslandId).Notify();
                        this.mStateMachine.SwitchTo(this.StateStartConfirmPopup);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// The over-limit popup has only OK, so the flow ends once it fires.
        /// </summary>
        private void StateWaitLimitErrorInput()
        {
            if (this.mIsOk == true)
            {
                this.mStateMachine.SwitchTo(this.StateDone);
            }
        }

        private void StateWaitNormalInput()
        {
            // OK leads to the gem check; cancel ends the flow without a failure flag.
            if (mDecided == false)
            {
                return;
            }

            if ( mIsOk )
            {
                this.mStateMachine.SwitchTo(this.StateCheckGem);
            }
            else
            {
                this.mStateMachine.SwitchTo(this.StateDone);
            }
        }

        private void StateWaitPopupShopGem()
        {
            // The gem shop popup is stepped here on each call until it reports done.
            this.mShopGem.Update();

            if (this.mShopGem.IsDone == false) {
                return;
            }

            if (this.mShopGem.IsSuccess == true) {
                this.mStateMachine.SwitchTo(this.StateCheckSale);
            } else {
                this.mStateMachine.SwitchTo(this.StateCheckDone);
            }
        }

        private void StateWaitSaleEndComm()
        {
            // Ends after the sale-end response whatever it contained.
            if (this.mFinishedCom == false) {
                return;
            }

            this.mStateMachine.SwitchTo(this.StateDone);
        }

        private void StateWaitSaleEndPopup()
        {
            // Cancel reopens the sale popup, allowing repeated switching between the two popups
            // until OK is chosen on either.
            if (mDecided == false)
            {
                return;
            }

            if ( mIsOk )
            {
                this.mStateMachine.SwitchTo(this.StateStartSaleEndComm);
            }
            else
            {
                this.mStateMachine.SwitchTo(this.StateStartSalePopup);
            }
        }

        private void StateWaitSaleInput()
        {
            // Cancel on the sale popup leads to the sale-close question instead of ending the
            // flow.
            if (mDecided == false)
            {
                return;
            }

            if ( mIsOk )
            {
                this.mStateMachine.SwitchTo(this.StateCheckGem);
            }
            else
            {
                this.mStateMachine.SwitchTo(this.StateStartSaleEndPopup);
            }
        }
    }
}
