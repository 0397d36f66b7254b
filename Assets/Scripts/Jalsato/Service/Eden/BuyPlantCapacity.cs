/*
 * Runs a per-frame popup flow that lets the player spend gems to raise the active island's plant
 * maximum. The owner builds it with a route code, calls Update every frame and polls IsDone, while
 * each Update advances a StateMachine whose states are the private State* methods, entered at
 * StateStart and left at StateDone. Popup and network callbacks only set the flags mDecided,
 * mIsOk, mFinishedCom and mIsSuccess, and the matching Wait states read them on later frames to
 * choose the next state. When gems run short a PopupShopGem runs inside the flow, and an active
 * sale price can be ended through its own confirmation and request.
 */
using Jalsato.Ville;
using System;
using UnityEngine;

namespace Jalsato.Service.Eden
{
	public class BuyPlantCapacity
	{
		/// <summary>
		/// Set by the first callback handed to the OK/Cancel popups; the Wait states ignore mIsOk
		/// until this is true, so mIsOk then alone tells the two choices apart.
		/// </summary>
		private bool mDecided;

		private bool mIsOk;

		/// <summary>
		/// Cleared before each request and set by both its success and failure callbacks, so
		/// StateWaitComm and StateWaitSaleEndComm keep returning until a response arrives.
		/// </summary>
		private bool mFinishedCom;

		/// <summary>
		/// Only the success callback sets this; a finished request with it still false counts as a
		/// failure.
		/// </summary>
		private bool mIsSuccess;

		/// <summary>
		/// Becomes true only when the expand request finishes without success and is never cleared,
		/// so the owner can read it after IsDone.
		/// </summary>
		private bool mIsFailureBuyGem;

		private PopupShopGem mShopGem;

		private Invite mInvite;

		private bool mIsDone;

		/// <summary>
		/// Chooses the popup wording in getPopupMessage and is passed to the trace log and, as an
		/// int, to both server requests.
		/// </summary>
		private Logger.Trace.Gem.RouteCode routeCode;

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

		public BuyPlantCapacity(Logger.Trace.Gem.RouteCode routeCode)
		{
			this.routeCode = routeCode;
			this.initState();
		}

		/// <summary>
		/// Advances the flow by one state step per call and keeps map interaction disabled while
		/// the flow is running.
		/// </summary>
		public void Update()
		{
			this.execState();
			Interaction.Instance.SetMapEnable(false);
		}

		/// <summary>
		/// The two expand routes get the plain expand text and every other route gets the
		/// "With_Error" variant; #{NextMax} is then replaced, so a nextPlantMax of 30 yields text
		/// containing "30".
		/// </summary>
		private string getPopupMessage(int nextPlantMax)
		{
			string message;
			if (this.routeCode == Logger.Trace.Gem.RouteCode.EXPAND_PLANT_MAX || this.routeCode == Logger.Trace.Gem.RouteCode.EXPAND_PLANT_MAX_AT_PLANT_TAP)
			{
				message = MasterTextModel.GetMessage("PopupWindow_ExpandPlant");
			}
			else
			{
				message = MasterTextModel.GetMessage("PopupWindow_ExpandPlant_With_Error");
			}
			return message.Replace("#{NextMax}", nextPlantMax.ToString());
		}

		private void initState()
		{
			// StateStart is the entry state; every path through the flow ends in StateDone.
			this.mStateMachine = new StateMachine("BuyPlantCapacity");
			this.mStateMachine.Spawn(new Action(this.StateStart));
		}

		private void execState()
		{
			this.mStateMachine.Exec();
		}

		/// <summary>
		/// Reached when the gem shop closes without success: an active discount leads to the
		/// sale-end question instead of ending at once.
		/// </summary>
		private void StateCheckDone()
		{
			if (UserBalanceModel.Get(true).IsDiscountPlantMax)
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
			// The request goes ahead when the balance is at least the required amount; with 5
			// needed and 3 owned the gem shop opens, and with exactly 5 owned the request is sent.
			int gem = UserStatusModel.Get(true).Gem;
			int needGemToExpandPlantMax = UserBalanceModel.Get(true).NeedGemToExpandPlantMax;
			if (needGemToExpandPlantMax > gem)
			{
				this.mShopGem = new PopupShopGem(true);
				this.mStateMachine.SwitchTo(new Action(this.StateWaitPopupShopGem));
			}
			else
			{
				this.mStateMachine.SwitchTo(new Action(this.StateStartComm));
			}
		}

		/// <summary>
		/// After a successful gem purchase the offer is shown again rather than buying directly, so
		/// the player confirms once more.
		/// </summary>
		private void StateCheckSale()
		{
			if (UserBalanceModel.Get(true).IsDiscountPlantMax)
			{
				this.mStateMachine.SwitchTo(new Action(this.StateStartSalePopup));
			}
			else
			{
				this.mStateMachine.SwitchTo(new Action(this.StateStartNormalPopup));
			}
		}

		/// <summary>
		/// Final state: clears the black overlay, raises IsDone for the owner and leaves the state
		/// machine.
		/// </summary>
		private void StateDone()
		{
			ViewEngine.GetInstance().DismissBlackView();
			this.mIsDone = true;
			this.mStateMachine.Exit();
		}

		private void StateStart()
		{
			UserBalanceModel userBalanceModel = UserBalanceModel.Get(true);
			// The next step must not exceed the limit; with a limit of 100 and a next maximum of
			// 110 only an OK popup is shown, nothing is logged, and the flow ends once it is
			// dismissed.
			if (userBalanceModel.LimitForPlantMax < userBalanceModel.NextPlantMax)
			{
				string message = MasterTextModel.GetMessage("PopupWindow_Over_Plant_Limit");
				this.mIsOk = false;
				ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.S, LwfPopupWindow.BackgroundType.NORMAL, LwfPopupWindow.Label.SHOW_OK, message, string.Empty, string.Empty, string.Empty, 0, 0, 0, 0, 0, 0, -1, -1, null, null, null, delegate
				{
					this.mIsOk = true;
				}, null, null, null, false, false, null, null, null);
				this.mStateMachine.SwitchTo(new Action(this.StateWaitLimitErrorInput));
				return;
			}
			// Logged only when an offer is actually shown, together with whether the discount
			// applies.
			Logger.Trace.Gem.Add(this.routeCode, EdenUserModel.Get(true).ActiveIslandId, userBalanceModel.IsDiscountPlantMax);
			if (userBalanceModel.IsDiscountPlantMax)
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
			// Both flags are cleared first because the request's callbacks only ever set them to
			// true.
			this.mFinishedCom = (this.mIsSuccess = false);
			// The discount flag is sent so the request matches the price that was offered.
			new GemExpandPlantmaxModule().Request((int)this.routeCode, UserBalanceModel.Get(true).IsDiscountPlantMax, delegate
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
			string message = MasterTextModel.GetMessage("PopupWindow_ExpandPlant_Confirm");
			// Read after StateWaitEffect has notified the models, so the message shows the maximum
			// after the purchase.
			message = message.Replace("#{CurrentMax}", new IslandModule().GetActivePlantMax().ToString());
			this.mIsOk = false;
			ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.S, LwfPopupWindow.BackgroundType.NORMAL, LwfPopupWindow.Label.SHOW_OK, message, string.Empty, string.Empty, string.Empty, 0, 0, 0, 0, 0, 0, -1, -1, null, null, null, delegate
			{
				this.mIsOk = true;
			}, null, null, null, false, false, null, null, null);
			this.mStateMachine.SwitchTo(new Action(this.StateWaitConfirmPopup));
		}

		private void StateStartEffect()
		{
			// Interaction stays blocked under EFFECT_GEM until StateWaitEffect sees the effect's
			// "Done" event and unlocks it.
			ViewEngine.GetInstance().AddView("Popup.Effect.Magicberry", null, -1, null);
			SoundEngine.GetInstance().PlaySE("Code.Fertilizer");
			ViewEngine.GetInstance().BlockInteraction(EdenConstants.EFFECT_GEM, false);
			this.mStateMachine.SwitchTo(new Action(this.StateWaitEffect));
		}

		private void StateStartNormalPopup()
		{
			UserBalanceModel userBalanceModel = UserBalanceModel.Get(true);
			int activePlantMax = new IslandModule().GetActivePlantMax();
			this.mIsOk = false;
			this.mDecided = false;
			string popupMessage = this.getPopupMessage(userBalanceModel.NextPlantMax);
			int gemToExpandPlantMax = userBalanceModel.GemToExpandPlantMax;
			// Capacity gained by this purchase; with a next maximum of 40 and an active maximum of
			// 30 the popup shows 10.
			int increase = userBalanceModel.NextPlantMax - activePlantMax;
			ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.MAGICBERRY_TO_PLANT_MAX, LwfPopupWindow.Label.SHOW_OK_CANCEL, popupMessage, string.Empty, string.Empty, string.Empty, gemToExpandPlantMax, increase, 0, 0, 0, 0, -1, -1, null, null, null, delegate
			{
				this.mDecided = true;
			}, delegate
			{
				this.mIsOk = true;
			}, null, null, false, false, null, null, null);
			this.mStateMachine.SwitchTo(new Action(this.StateWaitNormalInput));
		}

		private void StateStartSaleEndComm()
		{
			// Only completion is tracked here, because StateWaitSaleEndComm ends the flow whatever
			// the response was.
			this.mFinishedCom = false;
			new CommunicationModule().GemSaleend((int)this.routeCode, delegate(Response res)
			{
				this.mFinishedCom = true;
				// The discount is cleared and saved only when the status is OK and the server
				// reports is_success as true; any other response leaves it in place.
				if (!res.IsStatusOK)
				{
					return;
				}
				if (res.Data["is_success"] != null && Convert.ToBoolean(res.Data["is_success"].ToString()))
				{
					UserBalanceModel userBalanceModel = UserBalanceModel.Get(true);
					userBalanceModel.IsDiscountPlantMax = false;
					userBalanceModel.Save(false);
				}
			}, null);
			this.mStateMachine.SwitchTo(new Action(this.StateWaitSaleEndComm));
		}

		private void StateStartSaleEndPopup()
		{
			// Accepting ends the sale, while declining returns to the sale offer, so a discounted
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
			int activePlantMax = new IslandModule().GetActivePlantMax();
			string text = MasterTextModel.GetMessage("PopupWindow_SaleTitle_Text");
			// The title carries the discounted price in #{Gem}, and the popup also receives the
			// regular price and the capacity gain.
			text = text.Replace("#{Gem}", userBalanceModel.DiscountGemToExpandPlantMax.ToString());
			this.mIsOk = false;
			this.mDecided = false;
			string popupMessage = this.getPopupMessage(userBalanceModel.NextPlantMax);
			int gemToExpandPlantMax = userBalanceModel.GemToExpandPlantMax;
			ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.MAGICBERRY_TO_PLANT_MAX_SALE, LwfPopupWindow.Label.SHOW_OK_CANCEL, popupMessage, string.Empty, string.Empty, text, gemToExpandPlantMax, userBalanceModel.NextPlantMax - activePlantMax, 0, userBalanceModel.DiscountGemToExpandPlantMax, 0, 0, -1, -1, null, null, null, delegate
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
			// Drains every queued event of the effect view this frame; only "Done" is acted on and
			// any other event name is dropped.
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Magicberry", out eventInfo))
			{
				switch (eventInfo.Name)
				{
				case "Done":
					ViewEngine.GetInstance().RemoveView("Popup.Effect.Magicberry", false);
					ViewEngine.GetInstance().UnlockInteraction(EdenConstants.EFFECT_GEM, true);
					// The user, Eden user and active island models are notified so their listeners
					// see the purchase result before the confirmation popup.
					UserStatusModel.Get(true).Notify();
					EdenUserModel.Get(true).Notify();
					UserIslandModel.Get(EdenUserModel.Get(true).ActiveIslandId, true).Notify();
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
			if (!this.mDecided)
			{
				return;
			}
			// OK checks the gem balance before any request is sent, and Cancel ends the flow.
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
			// The shop popup has no loop of its own here, so its Update must be driven every frame
			// until it reports IsDone.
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
