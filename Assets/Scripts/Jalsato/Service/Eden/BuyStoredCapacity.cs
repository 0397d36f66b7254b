/*
 * Runs the same per-frame gem purchase flow for the stored-item maximum: the owner calls Update
 * each frame and polls IsDone, while popup, network and web view callbacks set flags that the
 * State* methods read on later frames. Entered at StateStart, it checks the limit, offers a normal
 * or a sale price, buys gems through PopupShopGem when short, sends the expand request, plays the
 * effect and shows a confirmation. On the stored-tap route the normal offer can also show a notice
 * banner web view, whose ChangeState messages divert the flow to the gem shop or to an Invite
 * flow.
 */
using Jalsato.Ville;
using System;
using System.Collections;
using UnityEngine;

namespace Jalsato.Service.Eden
{
	public class BuyStoredCapacity
	{
		/// <summary>
		/// Set by the first callback handed to the OK/Cancel popups; mIsOk is only read once this
		/// is true.
		/// </summary>
		private bool mDecided;

		private bool mIsOk;

		/// <summary>
		/// Cleared before each request and set by every completion callback, so the comm Wait
		/// states return until a response arrives.
		/// </summary>
		private bool mFinishedCom;

		private bool mIsSuccess;

		/// <summary>
		/// Becomes true only when the expand request finishes without success and is never cleared,
		/// so the owner reads it after IsDone.
		/// </summary>
		private bool mIsFailureBuyGem;

		private PopupShopGem mShopGem;

		/// <summary>
		/// Created only for the banner's invite action and driven each frame by StateInvite.
		/// </summary>
		private Invite mInvite;

		private bool mIsDone;

		private Logger.Trace.Gem.RouteCode routeCode;

		/// <summary>
		/// Set from the web view handler callback and consumed by StateWaitNormalInput, which
		/// clears it before dispatching.
		/// </summary>
		private bool mIsWebViewAction;

		/// <summary>
		/// Not reset after use; only StateCheckWebViewAction reads it, right after mIsWebViewAction
		/// was seen.
		/// </summary>
		private EdenConstants.BANNER_WEBVIEW_ACTION_TYPE mWebViewActionType;

		private StateMachine mStateMachine;

		public bool IsFailureBuyGem
		{
			get
			{
				return this.mIsFailureBuyGem;
			}
		}

		public bool IsDone
		{
			get
			{
				return this.mIsDone;
			}
		}

		public BuyStoredCapacity(Logger.Trace.Gem.RouteCode routeCode)
		{
			this.routeCode = routeCode;
			this.initState();
		}

		/// <summary>
		/// Map interaction is disabled before the current state runs, on every call.
		/// </summary>
		public void Update()
		{
			Interaction.Instance.SetMapEnable(false);
			this.execState();
		}

		/// <summary>
		/// Only the plus-tap route gets the plain expand text and every other route gets the
		/// "With_Error" variant; #{NextMax} is replaced, so 120 yields text containing "120".
		/// </summary>
		private string getPopupMessage(int nextStoredMax)
		{
			string message;
			if (this.routeCode == Logger.Trace.Gem.RouteCode.EXPAND_STORED_MAX_AT_PLUS_TAP)
			{
				message = MasterTextModel.GetMessage("PopupWindow_ExpandStored");
			}
			else
			{
				message = MasterTextModel.GetMessage("PopupWindow_ExpandStored_With_Error");
			}
			return message.Replace("#{NextMax}", nextStoredMax.ToString());
		}

		private void setWebViewAction()
		{
			// A message counts only when both "type" and "id" are present; "shop_gem" and "invite"
			// set the action type, and any other type logs a warning and clears the flag again so
			// nothing is dispatched.
			WebViewEngine.Instance.AddHandler("system.ChangeState", delegate(Hashtable h)
			{
				if (h["type"] != null && h["id"] != null)
				{
					this.mIsWebViewAction = true;
					string text = (string)h["type"];
					switch (text)
					{
					case "shop_gem":
						this.mWebViewActionType = EdenConstants.BANNER_WEBVIEW_ACTION_TYPE.ShopGem;
						break;
					case "invite":
						this.mWebViewActionType = EdenConstants.BANNER_WEBVIEW_ACTION_TYPE.Invite;
						break;
					default:
						ErrorEngine.LogWarning("Change Type is not registerd. changeStateType={0}", new object[]
						{
							text
						});
						this.mIsWebViewAction = false;
						break;
					}
				}
			});
		}

		private void initState()
		{
			this.mStateMachine = new StateMachine("BuyStoredCapacity");
			this.mStateMachine.Spawn(new Action(this.StateStart));
		}

		private void execState()
		{
			this.mStateMachine.Exec();
		}

		/// <summary>
		/// Reached when the gem shop closes without success: an active discount leads to the
		/// sale-end question, otherwise the flow ends.
		/// </summary>
		private void StateCheckDone()
		{
			if (UserBalanceModel.Get(true).IsDiscountStoredMax)
			{
				this.mStateMachine.SwitchTo(new Action(this.StateStartSaleEndPopup));
			}
			else
			{
				this.mStateMachine.SwitchTo(new Action(this.StateDone));
			}
		}

		private void StateCheckGem()
		{
			// The request goes ahead when the balance covers the need; with 8 needed and 5 owned
			// the gem shop opens instead.
			int gem = UserStatusModel.Get(true).Gem;
			int needGemToExpandStoredMax = UserBalanceModel.Get(true).NeedGemToExpandStoredMax;
			if (needGemToExpandStoredMax > gem)
			{
				this.mShopGem = new PopupShopGem(true);
				this.mStateMachine.SwitchTo(new Action(this.StateWaitPopupShopGem));
			}
			else
			{
				this.mStateMachine.SwitchTo(new Action(this.StateStartComm));
			}
		}

		private void StateCheckSale()
		{
			// After a successful gem purchase the offer is shown again, so the player confirms
			// once more.
			if (UserBalanceModel.Get(true).IsDiscountStoredMax)
			{
				this.mStateMachine.SwitchTo(new Action(this.StateStartSalePopup));
			}
			else
			{
				this.mStateMachine.SwitchTo(new Action(this.StateStartNormalPopup));
			}
		}

		private void StateCheckWebViewAction()
		{
			// Both banner actions hide the offer popup and destroy the web view before handing
			// over to the shop or invite flow; any other type returns to waiting on the offer. A
			// shop opened here rejoins the normal path, so success shows the offer again.
			switch (this.mWebViewActionType)
			{
			case EdenConstants.BANNER_WEBVIEW_ACTION_TYPE.ShopGem:
				this.mShopGem = new PopupShopGem(false);
				this.mStateMachine.SwitchTo(new Action(this.StateWaitPopupShopGem));
				ViewEngine.GetInstance().HidePopup();
				WebViewEngine.Instance.Destroy();
				break;
			case EdenConstants.BANNER_WEBVIEW_ACTION_TYPE.Invite:
				this.mInvite = new Invite(InviteOrigin.Banner);
				this.mStateMachine.SwitchTo(new Action(this.StateInvite));
				ViewEngine.GetInstance().HidePopup();
				WebViewEngine.Instance.Destroy();
				break;
			default:
				this.mStateMachine.SwitchTo(new Action(this.StateWaitNormalInput));
				break;
			}
		}

		/// <summary>
		/// Final state: clears the black overlay, raises IsDone and leaves the state machine.
		/// </summary>
		private void StateDone()
		{
			ViewEngine.GetInstance().DismissBlackView();
			this.mIsDone = true;
			this.mStateMachine.Exit();
		}

		private void StateInvite()
		{
			// The invite flow is updated every frame until it is done, and the purchase flow then
			// ends without buying.
			this.mInvite.Update();
			if (!this.mInvite.IsDone)
			{
				return;
			}
			this.mStateMachine.SwitchTo(new Action(this.StateDone));
		}

		private void StateStart()
		{
			UserBalanceModel userBalanceModel = UserBalanceModel.Get(true);
			// With a limit of 200 and a next maximum of 220 only an OK popup is shown and the flow
			// ends after it; the stored-tap route gets its own wording.
			if (userBalanceModel.LimitForStoredMax < userBalanceModel.NextStoredMax)
			{
				string text = MasterTextModel.GetMessage("PopupWindow_Over_Stored_Limit");
				if (this.routeCode == Logger.Trace.Gem.RouteCode.EXPAND_STORED_MAX_AT_STORED_TAP)
				{
					text = MasterTextModel.GetMessage("PopupWindow_Over_Stored_Limit_Not_Plus_Tap");
				}
				this.mIsOk = false;
				ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.S, LwfPopupWindow.BackgroundType.NORMAL, LwfPopupWindow.Label.SHOW_OK, text, string.Empty, string.Empty, string.Empty, 0, 0, 0, 0, 0, 0, -1, -1, null, null, null, delegate
				{
					this.mIsOk = true;
				}, null, null, null, false, false, null, null, null);
				this.mStateMachine.SwitchTo(new Action(this.StateWaitLimitErrorInput));
				return;
			}
			// Logged only when an offer is actually shown, with whether the discount applies.
			Logger.Trace.Gem.Add(this.routeCode, EdenUserModel.Get(true).ActiveIslandId, userBalanceModel.IsDiscountStoredMax);
			if (userBalanceModel.IsDiscountStoredMax)
			{
				this.mStateMachine.SwitchTo(new Action(this.StateStartSalePopup));
			}
			else
			{
				this.mStateMachine.SwitchTo(new Action(this.StateStartNormalPopup));
			}
		}

		private void StateStartComm()
		{
			// Both flags are cleared first because the callbacks only ever set them to true.
			this.mFinishedCom = (this.mIsSuccess = false);
			new GemExpandStoredmaxModule().Request((int)this.routeCode, UserBalanceModel.Get(true).IsDiscountStoredMax, delegate
			{
				this.mFinishedCom = true;
				this.mIsSuccess = true;
			}, delegate
			{
				this.mFinishedCom = true;
			});
			this.mStateMachine.SwitchTo(new Action(this.StateWaitComm));
		}

		private void StateStartConfirmPopup()
		{
			string message = MasterTextModel.GetMessage("PopupWindow_ExpandStored_Confirm");
			// Read after StateWaitEffect notified EdenUserModel, so the message shows the maximum
			// after the purchase.
			message = message.Replace("#{CurrentMax}", EdenUserModel.Get(true).StoredMax.ToString());
			this.mIsOk = false;
			ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.S, LwfPopupWindow.BackgroundType.NORMAL, LwfPopupWindow.Label.SHOW_OK, message, string.Empty, string.Empty, string.Empty, 0, 0, 0, 0, 0, 0, -1, -1, null, null, null, delegate
			{
				this.mIsOk = true;
			}, null, null, null, false, false, null, null, null);
			this.mStateMachine.SwitchTo(new Action(this.StateWaitConfirmPopup));
		}

		private void StateStartEffect()
		{
			ViewEngine.GetInstance().AddView("Popup.Effect.Magicberry", null, -1, null);
			SoundEngine.GetInstance().PlaySE("Code.Fertilizer");
			// Interaction stays blocked under EFFECT_GEM until the effect's "Done" event unlocks
			// it.
			ViewEngine.GetInstance().BlockInteraction(EdenConstants.EFFECT_GEM, false);
			this.mStateMachine.SwitchTo(new Action(this.StateWaitEffect));
		}

		private void StateStartNormalPopup()
		{
			NoticeBannerModel noticeBannerModel = NoticeBannerModel.Get(3, false);
			bool bannnerWebView = false;
			// The banner appears only when NoticeBannerModel.Get(3, false) returns a model and the
			// flow came from the stored tap; bannnerWebView is then passed on to ShowPopup.
			if (noticeBannerModel != null && this.routeCode == Logger.Trace.Gem.RouteCode.EXPAND_STORED_MAX_AT_STORED_TAP)
			{
				bannnerWebView = true;
				// The banner URL is a query string that carries the notice type as its route.
				string url = string.Format("?action_notice_banner=true&route={0}", noticeBannerModel.NoticeType.ToString());
				WebViewEngine.Instance.ShowBanner(url, 550, 30, 470);
				this.setWebViewAction();
			}
			UserBalanceModel userBalanceModel = UserBalanceModel.Get(true);
			EdenUserModel edenUserModel = EdenUserModel.Get(true);
			this.mIsOk = false;
			this.mDecided = false;
			string popupMessage = this.getPopupMessage(userBalanceModel.NextStoredMax);
			int gemToExpandStoredMax = userBalanceModel.GemToExpandStoredMax;
			// Capacity gained by this purchase; with a next maximum of 120 and a current StoredMax
			// of 100 the popup shows 20.
			int increase = userBalanceModel.NextStoredMax - edenUserModel.StoredMax;
			ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.MAGICBERRY_TO_ITEM_MAX, LwfPopupWindow.Label.SHOW_OK_CANCEL, popupMessage, string.Empty, string.Empty, string.Empty, gemToExpandStoredMax, increase, 0, 0, 0, 0, -1, -1, null, null, null, delegate
			{
				this.mDecided = true;
			}, delegate
			{
				this.mIsOk = true;
			}, null, null, false, bannnerWebView, null, null, null);
			this.mStateMachine.SwitchTo(new Action(this.StateWaitNormalInput));
		}

		private void StateStartSaleEndComm()
		{
			// Only completion is tracked, because StateWaitSaleEndComm ends the flow whatever the
			// response was.
			this.mFinishedCom = false;
			new CommunicationModule().GemSaleend((int)this.routeCode, delegate(Response res)
			{
				this.mFinishedCom = true;
				if (!res.IsStatusOK)
				{
					return;
				}
				// The discount is cleared and saved only when the status is OK and is_success is
				// reported as true.
				if (res.Data["is_success"] != null && Convert.ToBoolean(res.Data["is_success"].ToString()))
				{
					UserBalanceModel userBalanceModel = UserBalanceModel.Get(true);
					userBalanceModel.IsDiscountStoredMax = false;
					userBalanceModel.Save(false);
				}
			}, null);
			this.mStateMachine.SwitchTo(new Action(this.StateWaitSaleEndComm));
		}

		private void StateStartSaleEndPopup()
		{
			// Accepting ends the sale and declining returns to the sale offer, so a discounted
			// flow closes only after a purchase attempt or after ending the sale.
			this.mIsOk = false;
			this.mDecided = false;
			string message = MasterTextModel.GetMessage("PopupWindow_SaleClose_Text");
			ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.NORMAL, LwfPopupWindow.Label.SHOW_OK_CANCEL, message, string.Empty, string.Empty, string.Empty, 0, 0, 0, 0, 0, 0, -1, -1, null, null, null, delegate
			{
				this.mDecided = true;
			}, delegate
			{
				this.mIsOk = true;
			}, null, null, false, false, null, null, null);
			this.mStateMachine.SwitchTo(new Action(this.StateWaitSaleEndPopup));
		}

		private void StateStartSalePopup()
		{
			UserBalanceModel userBalanceModel = UserBalanceModel.Get(true);
			EdenUserModel edenUserModel = EdenUserModel.Get(true);
			string text = MasterTextModel.GetMessage("PopupWindow_SaleTitle_Text");
			// The title carries the discounted price in #{Gem}, and the popup also receives the
			// regular price and the capacity gain.
			text = text.Replace("#{Gem}", userBalanceModel.DiscountGemToExpandStoredMax.ToString());
			this.mIsOk = false;
			this.mDecided = false;
			string popupMessage = this.getPopupMessage(userBalanceModel.NextStoredMax);
			int gemToExpandStoredMax = userBalanceModel.GemToExpandStoredMax;
			ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.MAGICBERRY_TO_ITEM_MAX_SALE, LwfPopupWindow.Label.SHOW_OK_CANCEL, popupMessage, string.Empty, string.Empty, text, gemToExpandStoredMax, userBalanceModel.NextStoredMax - edenUserModel.StoredMax, 0, userBalanceModel.DiscountGemToExpandStoredMax, 0, 0, -1, -1, null, null, null, delegate
			{
				this.mDecided = true;
			}, delegate
			{
				this.mIsOk = true;
			}, null, null, false, false, null, null, null);
			this.mStateMachine.SwitchTo(new Action(this.StateWaitSaleInput));
		}

		/// <summary>
		/// Success plays the purchase effect; failure ends the flow with IsFailureBuyGem set.
		/// </summary>
		private void StateWaitComm()
		{
			if (!this.mFinishedCom)
			{
				return;
			}
			if (this.mIsSuccess)
			{
				this.mStateMachine.SwitchTo(new Action(this.StateStartEffect));
			}
			else
			{
				this.mIsFailureBuyGem = true;
				this.mStateMachine.SwitchTo(new Action(this.StateDone));
			}
		}

		private void StateWaitConfirmPopup()
		{
			if (!this.mIsOk)
			{
				return;
			}
			this.mStateMachine.SwitchTo(new Action(this.StateDone));
		}

		private void StateWaitEffect()
		{
			EventInfo eventInfo;
			// Drains every queued event of the effect view this frame; only "Done" is acted on.
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Magicberry", out eventInfo))
			{
				switch (eventInfo.Name)
				{
				case "Done":
					ViewEngine.GetInstance().RemoveView("Popup.Effect.Magicberry", false);
					ViewEngine.GetInstance().UnlockInteraction(EdenConstants.EFFECT_GEM, true);
					// Only the user status and Eden user models are notified, since StoredMax is
					// read from EdenUserModel.
					UserStatusModel.Get(true).Notify();
					EdenUserModel.Get(true).Notify();
					this.mStateMachine.SwitchTo(new Action(this.StateStartConfirmPopup));
					break;
				}
			}
		}

		private void StateWaitLimitErrorInput()
		{
			if (!this.mIsOk)
			{
				return;
			}
			this.mStateMachine.SwitchTo(new Action(this.StateDone));
		}

		private void StateWaitNormalInput()
		{
			// A banner action is checked before the popup choice, and the flag is cleared so the
			// switch to StateCheckWebViewAction happens once.
			if (this.mIsWebViewAction)
			{
				this.mIsWebViewAction = false;
				this.mStateMachine.SwitchTo(new Action(this.StateCheckWebViewAction));
			}
			if (!this.mDecided)
			{
				return;
			}
			// Once the player decides, the banner web view is destroyed whichever button was
			// chosen.
			WebViewEngine.Instance.Destroy();
			if (this.mIsOk)
			{
				this.mStateMachine.SwitchTo(new Action(this.StateCheckGem));
			}
			else
			{
				this.mStateMachine.SwitchTo(new Action(this.StateDone));
			}
		}

		private void StateWaitPopupShopGem()
		{
			// The shop popup's own Update must be driven every frame until it reports IsDone.
			this.mShopGem.Update();
			if (!this.mShopGem.IsDone)
			{
				return;
			}
			if (this.mShopGem.IsSuccess)
			{
				this.mStateMachine.SwitchTo(new Action(this.StateCheckSale));
			}
			else
			{
				this.mStateMachine.SwitchTo(new Action(this.StateCheckDone));
			}
		}

		private void StateWaitSaleEndComm()
		{
			if (!this.mFinishedCom)
			{
				return;
			}
			this.mStateMachine.SwitchTo(new Action(this.StateDone));
		}

		private void StateWaitSaleEndPopup()
		{
			if (!this.mDecided)
			{
				return;
			}
			if (this.mIsOk)
			{
				this.mStateMachine.SwitchTo(new Action(this.StateStartSaleEndComm));
			}
			else
			{
				this.mStateMachine.SwitchTo(new Action(this.StateStartSalePopup));
			}
		}

		private void StateWaitSaleInput()
		{
			if (!this.mDecided)
			{
				return;
			}
			if (this.mIsOk)
			{
				this.mStateMachine.SwitchTo(new Action(this.StateCheckGem));
			}
			else
			{
				// Declining a sale offer asks whether to end the sale instead of closing straight
				// away.
				this.mStateMachine.SwitchTo(new Action(this.StateStartSaleEndPopup));
			}
		}
	}
}
