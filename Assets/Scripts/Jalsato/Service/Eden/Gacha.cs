/*
 * Runs a gacha screen flow as a state machine that advances only when the owner calls Update each
 * frame. Each state either polls flags set by server-response, popup or transition callbacks, or
 * drains events from the current view, and then switches to the next state. The path goes from an
 * announce web view that supplies a gacha id, to loading the gacha top window, then validation
 * with a confirm popup, the lottery request, and the result effect, and then back to the top
 * window. Failures show an error popup and end in StateDone, which sets IsDone. Values such as
 * gachaId, priceType, lotteryType and lotteryCount are written by earlier responses and read by
 * later requests.
 */
namespace Jalsato.Service.Eden
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Jalsato.Ville;

    /// <summary>
    /// Owned by a caller that calls Update every frame and can stop once IsDone becomes true.
    /// </summary>
    public class Gacha
    {
        /// <summary>
        /// Passed as the view data of "Popup.Effect.Gacha" and carries the item id and type of the
        /// last prize parsed from the lottery response.
        /// </summary>
        public class GachaEffectInfo
        {
            public int itemId;
            
            public Gacha.ItemType itemType;
        }

        /// <summary>
        /// Set only in StateDone, after both gacha views are removed and the state machine has
        /// exited.
        /// </summary>
        public bool IsDone;

        /// <summary>
        /// Rarity of the last prize in the lottery response, passed as an int to JudgeRarity when
        /// the effect requests it.
        /// </summary>
        private Rarity rarity;
        
        private int itemId;
        
        private ItemType itemType;

        /// <summary>
        /// The view whose events the waiting states drain; it is "Common.Announce" or
        /// "Window.Gacha", depending on which view was opened last.
        /// </summary>
        private string mViewName;

        /// <summary>
        /// Set by the web view handler when a gachaId arrives and consumed in StateWaitInput to
        /// leave the announce view.
        /// </summary>
        private bool mIsWebViewAction;

        /// <summary>
        /// Set by the transition callback after the result effect is closed;
        /// StateWaitTransitionAfterGacha waits on it.
        /// </summary>
        private bool mIsClosedTransition;

        /// <summary>
        /// Filled by casting the server's item_type integer, so a value outside these members still
        /// casts without error.
        /// </summary>
        public enum ItemType
        {
            PLANT = 1,

            DECORATION = 2,

            GEM = 3,

            LOCAL_POINT = 4,

            ANIMAL = 5,

            MEDAL = 6,

            CHARM_PIECE = 7
        }

        /// <summary>
        /// Only these two rarities store a prize name; any other rarity value skips the name
        /// assignment.
        /// </summary>
        public enum Rarity
        {
            NORMAL = 1,

            RARE = 2
        }

        public enum PriceType
        {
            POINT = 1,
            
            GEM = 2,
        }
        
        /// <summary>
        /// Set by the play button pressed, then overwritten by the load conditions and by the
        /// validate response before the lottery request uses it.
        /// </summary>
        public PriceType priceType;

        public enum LotteryType
        {
            NORMAL = 1,
        }

        public LotteryType lotteryType;

        public int lotteryCount;

        private int gachaPoint;

        private string term;

        /// <summary>
        /// Cleared when ShowPopup opens a popup and set by its post-popup delegate; the failure and
        /// point-shortage wait states poll it.
        /// </summary>
        private bool mIsPostPopup;

        /// <summary>
        /// Zero after a reset; otherwise holds one of 33001–33003 or a non-200 error_code from
        /// validation, and is used to pick the error message.
        /// </summary>
        private int errorCode;

        /// <summary>
        /// mOk and mCancel are set by the confirm popup delegates and cleared together once
        /// StateWaitValidateGachaResponse acts on either.
        /// </summary>
        private bool mOk;

        private bool mCancel;
        
        private StateMachine mStateMachine;

        private int gachaId;

        /// <summary>
        /// Failure flag for the lottery request; it is set on every failed lottery response, not
        /// only on the three listed error codes.
        /// </summary>
        private bool isGachaResponseError;

        private bool isReceivedLotteryResponse;

        private bool isLoadResponseError;

        private bool isReceivedResponse;

        /// <summary>
        /// Point balance from the last GachaLoad response, shown as the before-value in the point
        /// confirm popup.
        /// </summary>
        private int currentPoint;
        
        private bool isReceivedValidateResponse;
        
        private bool isValidateGacha;

        /// <summary>
        /// Set when the effect reports ShowGachaEnd; until then a close press on the effect is
        /// ignored.
        /// </summary>
        private bool showGachaEnd;

        public Gacha()
        {
            this.initState();
        }

        /// <summary>
        /// 該当する処理が行われた時に常に実行される関数
        /// </summary>
        public void Update()
        {
            // States only advance here, so nothing in the flow moves unless the owner keeps
            // calling Update.
            SoundEngine.GetInstance().Update();
            CommunicationEngine.GetInstance().Process();
            this.execState();
        }

        private void ShowPopup(string message)
        {
            // Cleared before opening, so a flag left true by an earlier popup cannot let a waiting
            // state pass at once.
            this.mIsPostPopup = false;
            // The only delegate given is the post-popup one, which marks the popup as finished for
            // the polling states.
            ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.NORMAL, LwfPopupWindow.Label.SHOW_OK, message, string.Empty, string.Empty, string.Empty, 0, 0, 0, 0, 0, 0, -1, -1, null, null, null, new LwfPopupWindow.PostPopupDelegator(() => this.mIsPostPopup = true), null, null, null, false, false);
        }

        private void ShowConfirmPopup(string message, PriceType priceType, int beforeValue, int useValue)
        {
            LwfPopupWindow.BackgroundType background = LwfPopupWindow.BackgroundType.NORMAL;
            // Gem purchases use the magic-berry background; every other price type keeps the
            // normal one.
            if (priceType == PriceType.GEM) {
                background = LwfPopupWindow.BackgroundType.MAGICBERRY_USE2;
            }
            // useValue and beforeValue go into the popup's numeric slots. The delegates that set
            // mOk and mCancel also block CONFIRM_GACHA interaction, and
            // StateWaitValidateGachaResponse unlocks it again when it handles either flag.
            ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M, background, LwfPopupWindow.Label.SHOW_OK_CANCEL, message, string.Empty, string.Empty, string.Empty, useValue, 0, beforeValue, 0, 0, 0, -1, -1, null, null, () => {
                ViewEngine.GetInstance().UnlockInteraction(EdenConstants.CONFIRM_GACHA);
            }, null, () => {
                ViewEngine.GetInstance().BlockInteraction(EdenConstants.CONFIRM_GACHA);
                this.mOk = true;
            }, () => {
                ViewEngine.GetInstance().BlockInteraction(EdenConstants.CONFIRM_GACHA);
                this.mCancel = true;
            });
        }

        private void initState()
        {
            this.mStateMachine = new StateMachine("Gacha");
            // The first Update after construction runs StateStart.
            this.mStateMachine.Spawn(new Action(this.StateStart));
        }

        private void execState()
        {
            this.mStateMachine.Exec();
        }

        private void StateDone()
        {
            this.IsDone = true;
            // Both views are removed whatever path reached this state, so the flow ends with no
            // gacha view left open.
            ViewEngine.GetInstance().RemoveView("Popup.Effect.Gacha");
            ViewEngine.GetInstance().RemoveView("Window.Gacha");
            this.mStateMachine.Exit();
        }
        
        private void StateEffect()
        {
            // Reset on every frame spent in this state, so a true value left from an earlier run
            // is cleared before the close transition is started.
            this.mIsClosedTransition = false;
            EventInfo ev;
            // Drains every queued effect event in this frame.
            while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Gacha", out ev)) {
                switch (ev.Name) {
                    case "JudgeRarity":
                        PresentationPopupEffectGachaModule effect = new PresentationPopupEffectGachaModule();
                        effect.JudgeRarity((int)this.rarity);
                        break;
                    case "ShowGachaEnd":
                        this.showGachaEnd = true;
                        break;
                    case "GetSuccessClosePress":
                        // The flag is cleared at once, so a second close press in the same frame
                        // cannot start another transition.
                        if (this.showGachaEnd) {
                            this.showGachaEnd = false;
                            ViewEngine.GetInstance().ShowTransitionView(() => this.mIsClosedTransition = true);
                            this.mStateMachine.SwitchTo(new Action(this.StateWaitTransitionAfterGacha));
                        }
                        break;
                    case "SkipIntro":
                        new PresentationPopupEffectGachaModule().StartEffect();
                        break;
                    default:
                        break;
                }
            }
        }

        private void StateItemList()
        {
            string uri = string.Empty;
            Hashtable hash = new Hashtable();

            // For gachaId 12 the URL becomes "?action_gacha_itemlist=true&gacha_master_id=12";
            // closing it reloads the top window.
            this.mViewName = "Common.Announce";
            uri = "?action_gacha_itemlist=true";
            uri += "&gacha_master_id=" + this.gachaId;
            hash["open_url"] = uri;
            hash["type"] = EventView.TYPE.Item;
            ViewEngine.GetInstance().AddView(this.mViewName, hash, -1);

            this.mStateMachine.SwitchTo(this.StateWaitItemList);
        }

        private void StateReceiveFailed()
        {
            // errorCode may still be 0 here when the lottery failed with a code other than
            // 33001–33003.
            this.ShowPopup(MasterTextModel.GetErrorMessage(this.errorCode));

            this.mStateMachine.SwitchTo(this.StateWaitFailedWindow);
        }

        private void StateReceiveGachaTopLoad()
        {
            // The error flag is checked before the received flag, so a failure wins even if both
            // are set.
            if (this.isLoadResponseError) {
                this.mStateMachine.SwitchTo(this.StateReceiveFailed);
            } else if (this.isReceivedResponse) {
                // Cleared so the top window is added only once per load.
                this.isReceivedResponse = false;

                this.mViewName = "Window.Gacha";
                ViewEngine.GetInstance().DismissBlackView();
                ViewEngine.GetInstance().AddView(this.mViewName);

                this.mStateMachine.SwitchTo(this.StateWaitGachaTop);
            }
        }

        private void StateStart()
        {
            string uri = string.Empty;
            Hashtable hash = new Hashtable();

            // mViewName now points StateWaitInput at the announce view.
            this.mViewName = "Common.Announce";
            uri = "?action_gacha_top=true";
            hash["open_url"] = uri;
            hash["type"] = EventView.TYPE.Gacha;
            ViewEngine.GetInstance().AddView(this.mViewName, hash, -1);

            // ハンドラの追加
            WebViewEngine.Instance.AddHandler("system.Gacha", (Hashtable h) => {
                if (h["gachaId"] != null) {
                    this.mIsWebViewAction = true;
                    this.gachaId = int.Parse((string)h["gachaId"]);
                }
            });

            this.mStateMachine.SwitchTo(new Action(this.StateWaitInput));
        }
        
        private void StateStartGacha()
        {
            // Flags are reset before the request so StateWaitTransitionBeforeGacha sees only this
            // request's result.
            this.isGachaResponseError = false;
            this.errorCode = 0;
            this.isReceivedLotteryResponse = false;
            CommunicationModule communication = new CommunicationModule();
            // The same three codes passed in the list are the ones recorded as errorCode in the
            // failure branch.
            communication.GachaLottery(this.gachaId, (int)this.lotteryType, this.lotteryCount, (int)this.priceType, (Response res) => {
                if (res.IsStatusOK) {
                    Jalsato.Ville.LitJson.JsonData datum = res.Data;
                    foreach (string key in datum.Keys) {
                        Jalsato.Ville.LitJson.JsonData d = datum[key];
                        if (key.Equals("prizes")) {
                            PresentationPopupEffectGachaModel model = PresentationPopupEffectGachaModel.Get(true);
                            // Each prize overwrites rarity, itemType and itemId. For prizes [RARE
                            // "A", NORMAL "B"], the kept values are rarity NORMAL and item B, with
                            // the normal name "B" and the rare name "A".
                            foreach (Jalsato.Ville.LitJson.JsonData data in d) {
                                this.rarity = (Rarity)Convert.ToInt32(data["rarity"].ToString());
                                this.itemType = (ItemType)Convert.ToInt32(data["item_type"].ToString());
                                this.itemId = Convert.ToInt32(data["item_value"].ToString());
                                
                                switch (this.rarity) {
                                    case Rarity.NORMAL:
                                        model.GetSuccessNameText = data["item_name"].ToString();
                                        break;
                                    case Rarity.RARE:
                                        model.GetSuccessRareNameText = data["item_name"].ToString();
                                        break;
                                }
                            }
                            model.Save();
                        }
                        if (key.Equals("user_present")) {
                            new UserCommonModule().UpdatePresent(d);
                        }
                        // Status from point_result is applied only for gem draws.
                        if (key.Equals("point_result") && this.priceType == PriceType.GEM) {
                            new UserCommonModule().UpdateStatus(d, true);
                        }
                    }

                    // The received flag is set only when the transition view calls back, so the
                    // effect popup opens after the transition.
                    ViewEngine.GetInstance().ShowTransitionView(() => this.isReceivedLotteryResponse = true);
                } else {
                    this.isGachaResponseError = true;
                    // The error flag is set for every failure, but only these codes replace
                    // errorCode, which was reset to 0 before the request.
                    if (res.ErrorCode == 33001 || res.ErrorCode == 33002 || res.ErrorCode == 33003) {
                        this.errorCode = res.ErrorCode;
                        this.isGachaResponseError = true;
                    }
                }
            }, new List<int>() { 33001, 33002, 33003 });

            // The state machine moves on right away; the next state polls the flags set by the
            // callback.
            this.mStateMachine.SwitchTo(this.StateWaitTransitionBeforeGacha);
        }
        
        private void StateStartGachaTop()
        {
            this.isLoadResponseError = false;
            this.isReceivedResponse = false;

            CommunicationModule communication = new CommunicationModule();
            communication.GachaLoad(this.gachaId, (Response res) => {
                if (res.IsStatusOK) {
                    this.isLoadResponseError = false;
                    Jalsato.Ville.LitJson.JsonData datum = res.Data;

                    PresentationWindowGachaModel gacha = PresentationWindowGachaModel.Get(true);
                    gacha.Term = datum["term_text"].ToString();
                    gacha.Point = datum["point_text"].ToString();
                    gacha.Message = datum["message"].ToString();

                    this.currentPoint = Convert.ToInt32(datum["current_point"].ToString());

                    // The button group stays "NOMAL" unless any condition has a point price, which
                    // makes it "EVENT". The lottery, price and count values of the last condition
                    // are kept.
                    string btn = "NOMAL";
                    foreach (Jalsato.Ville.LitJson.JsonData data in datum["conditions"].Values) {
                        this.lotteryType = (LotteryType)Convert.ToInt32(data["lottery_type"].ToString());
                        this.priceType = (PriceType)Convert.ToInt32(data["price_type"].ToString());
                        this.lotteryCount = Convert.ToInt32(data["lottery_count"].ToString());

                        if (this.priceType == PriceType.POINT) {
                            btn = "EVENT";
                        }
                    }
                    gacha.BtnGroup = btn;

                    gacha.Banner = new UIEdenBannerData("Gacha/banner_Gacha", this.gachaId);

                    gacha.Save();

                    // Set last, after the model is saved, so the top window is added only once its
                    // data is in place.
                    this.isReceivedResponse = true;
                } else {
                    this.isLoadResponseError = true;
                }
            });
            
            // This state polls isLoadResponseError and isReceivedResponse until the callback sets
            // one of them.
            this.mStateMachine.SwitchTo(this.StateReceiveGachaTopLoad);
        }
        
        private void StateValidateGacha()
        {
            this.isValidateGacha = false;
            this.errorCode = 0;
            this.isReceivedValidateResponse = false;

            CommunicationModule communication = new CommunicationModule();
            communication.GachaValidate(this.gachaId, (int)this.priceType, (Response res) => {
                if (res.IsStatusOK) {
                    Jalsato.Ville.LitJson.JsonData d = res.Data;

                    // A status-OK response can still carry a refusal; any error_code other than
                    // 200 stops the flow, and no confirm popup is shown.
                    int errorCode = Convert.ToInt32(d["error_code"].ToString());
                    if (errorCode != 200) {
                        this.errorCode = errorCode;
                        this.isValidateGacha = false;
                        this.isReceivedValidateResponse = true;
                        return;
                    }

                    // The server's values replace the priceType chosen by the button, and they are
                    // what StateStartGacha sends.
                    this.lotteryType = (LotteryType)Convert.ToInt32(d["lottery_type"].ToString());
                    this.priceType = (PriceType)Convert.ToInt32(d["price_type"].ToString());
                    this.lotteryCount = Convert.ToInt32(d["lottery_count"].ToString());
                    this.isValidateGacha = true;
                    this.isReceivedValidateResponse = true;

                    int useValue = Convert.ToInt32(d["price_value"].ToString());
                    if (this.priceType == PriceType.GEM) {
                        UserStatusModel userStatus = UserStatusModel.Get(true);
                        // The gem before-value comes from the saved user status, while the point
                        // before-value uses currentPoint from the last top-window load.
                        this.ShowConfirmPopup(MasterTextModel.GetMessage("Gacha_UseGem"), this.priceType, userStatus.Gem, useValue);
                    } else if (this.priceType == PriceType.POINT) {
                        this.ShowConfirmPopup(MasterTextModel.GetMessage("Gacha_UsePoint"), this.priceType, this.currentPoint, useValue);
                    } else {
                        // Thrown inside the response callback for any price type other than GEM or
                        // POINT.
                        throw new EdenException("gacha price type error. {0}", this.priceType);
                    }
                } else {
                    // Only these codes mark the response as received. A failed response with any
                    // other code leaves isReceivedValidateResponse false, so the wait state keeps
                    // polling.
                    if (res.ErrorCode == 33001 || res.ErrorCode == 33002 || res.ErrorCode == 33003) {
                        this.errorCode = res.ErrorCode;
                        this.isValidateGacha = false;
                        this.isReceivedValidateResponse = true;
                    }
                }
            }, new List<int>() { 33001, 33002, 33003 });

            this.mStateMachine.SwitchTo(new Action(this.StateWaitValidateGachaResponse));
        }

        private void StateWaitConfirmShorterPoint()
        {
            if (this.mIsPostPopup) {
                // After the shortage message is dismissed, the top window is reloaded.
                this.mStateMachine.SwitchTo(new Action(this.StateStartGachaTop));
            }
        }

        private void StateWaitEffectLoad()
        {
            // The result effect starts only once its view reports being prepared; showGachaEnd is
            // reset so a close press from a previous draw cannot count.
            if (ViewEngine.GetInstance().IsPrepared("Popup.Effect.Gacha")) {
                this.showGachaEnd = false;
                ViewEngine.GetInstance().ShowBlackView();
                ViewEngine.GetInstance().OpenTransitionEffect();

                this.mStateMachine.SwitchTo(new Action(this.StateEffect));
            }
        }

        private void StateWaitFailedWindow()
        {
            if (this.mIsPostPopup) {
                // The failure popup ends the whole flow rather than returning to the top window.
                this.mStateMachine.SwitchTo(this.StateDone);
            }
        }

        private void StateWaitGachaTop()
        {
            EventInfo ev;
            // mViewName is "Window.Gacha" while in this state.
            while (ViewEngine.GetInstance().TryPopEvent(this.mViewName, out ev)) {
                switch (ev.Name) {
                    case "BackPress":
                        ViewEngine.GetInstance().RemoveView(this.mViewName);
                        // Going back removes the top window and reopens the announce web view via
                        // StateStart.
                        this.mStateMachine.SwitchTo(this.StateStart);
                        break;
                    case "PtPlayPress":
                        // priceType is set before validation because GachaValidate sends it.
                        this.priceType = PriceType.POINT;
                        this.mStateMachine.SwitchTo(this.StateValidateGacha);
                        break;
                    case "GemPlayPress":
                        this.priceType = PriceType.GEM;
                        this.mStateMachine.SwitchTo(this.StateValidateGacha);
                        break;
                    case "ItemListPress":
                        this.mStateMachine.SwitchTo(this.StateItemList);
                        break;
                }
            }
        }

        private void StateWaitInput()
        {
            EventInfo ev;
            while (ViewEngine.GetInstance().TryPopEvent(this.mViewName, out ev)) {
                switch (ev.Name) {
                    case "ClosePress":
                        ViewEngine.GetInstance().RemoveView(this.mViewName);
                        this.mStateMachine.SwitchTo(this.StateDone);
                        break;
                    case "BackPress":
                        // A back press here steps back in the web view instead of leaving the
                        // gacha flow.
                        WebViewEngine.Instance.GoBack();
                        break;
                }
            }
            
            // The web-view flag is checked after the events are drained, and it moves the flow
            // from the announce view to loading the chosen gacha's top window.
            if (this.mIsWebViewAction) {
                this.mIsWebViewAction = false;
                ViewEngine.GetInstance().RemoveView(this.mViewName);
                this.mStateMachine.SwitchTo(this.StateStartGachaTop);
            }
        }

        private void StateWaitItemList()
        {
            EventInfo ev;
            while (ViewEngine.GetInstance().TryPopEvent(this.mViewName, out ev)) {
                switch (ev.Name) {
                    case "ClosePress":
                        ViewEngine.GetInstance().RemoveView(this.mViewName);
                        // Closing the item list reloads the top window data instead of returning
                        // to the window that was left open.
                        this.mStateMachine.SwitchTo(this.StateStartGachaTop);
                        break;
                }
            }
        }

        private void StateWaitTransitionAfterGacha()
        {
            // Once the effect has closed, it is removed behind a black view and the top window is
            // reloaded with fresh data.
            if (this.mIsClosedTransition) {
                ViewEngine.GetInstance().ShowBlackView();
                ViewEngine.GetInstance().RemoveView("Popup.Effect.Gacha");
                ViewEngine.GetInstance().OpenTransitionEffect();
                this.mStateMachine.SwitchTo(this.StateStartGachaTop);
            }
        }

        private void StateWaitTransitionBeforeGacha()
        {
            // A failure goes to the error popup even if the transition has already finished.
            if (this.isGachaResponseError) {
                this.mStateMachine.SwitchTo(this.StateReceiveFailed);
            } else {
                if (this.isReceivedLotteryResponse) {
                    // Only the last prize parsed is passed to the effect popup.
                    GachaEffectInfo effect = new GachaEffectInfo();
                    effect.itemId = this.itemId;
                    effect.itemType = this.itemType;

                    ViewEngine.GetInstance().AddView("Popup.Effect.Gacha", effect);
                    this.mStateMachine.SwitchTo(new Action(this.StateWaitEffectLoad));
                }
            }
        }

        private void StateWaitValidateGachaResponse()
        {
            if (this.isReceivedValidateResponse) {
                // While validation succeeded, this state waits until one confirm delegate sets mOk
                // or mCancel. Both flags are cleared and interaction is unlocked on either path.
                if (this.isValidateGacha) {
                    // OKボタン押下
                    if (this.mOk) {
                        this.mOk = false;
                        this.mCancel = false;
                        ViewEngine.GetInstance().UnlockInteraction(EdenConstants.CONFIRM_GACHA);
                        this.mStateMachine.SwitchTo(this.StateStartGacha);
                    }
                    // キャンセルボタン押下
                    else if (this.mCancel) {
                        this.mOk = false;
                        this.mCancel = false;
                        ViewEngine.GetInstance().UnlockInteraction(EdenConstants.CONFIRM_GACHA);
                        this.mStateMachine.SwitchTo(this.StateWaitGachaTop);
                    }
                } else if (this.errorCode != 33002 && this.errorCode != 33003) {
                    this.mStateMachine.SwitchTo(this.StateReceiveFailed);
                } else if (this.errorCode == 33002 || this.errorCode == 33003) {
                    this.ShowPopup(MasterTextModel.GetErrorMessage(this.errorCode));
                    this.mStateMachine.SwitchTo(this.StateWaitConfirmShorterPoint);
                }
            }
        }
    }
}
