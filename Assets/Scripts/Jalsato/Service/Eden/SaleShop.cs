/*
 * Runs a sale-pack purchase as a state machine advanced by Update. StateStart records the gem
 * count and StateStartShop opens the sale page in the common information view, registering web
 * view handlers that only set flags. StateWaitInput turns those flags and the view's close events
 * into cancel, info or purchase transitions. After the payment popup is closed, StateWaitSdk
 * fetches the balance, judges success by whether gems rose, and reloads the present box; once both
 * have finished it moves to StateDone.
 */
using UnityEngine;
using System;
using System.Collections;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class SaleShop
	{
		/// <summary>
		/// Public and writable, unlike IsSuccess; set only in StateDone.
		/// </summary>
		public bool IsDone = false;
		/// <summary>
		/// mSuccess and mFailure are set only by the balance check in StateWaitSdk, which cannot
		/// move on until one of them is true.
		/// </summary>
		private bool mSuccess = false;
		private bool mFailure = false;
		/// <summary>
		/// These three flags are set by web view callbacks and cleared in StateWaitInput before
		/// acting, so each press is handled once.
		/// </summary>
		private bool mIsClosePress = false;
		private bool mIsInfoPress = false;
		private bool mIsPurchasePress = false;
		/// <summary>
		/// Set when the purchase-finished popup closes; StateWaitSdk clears it before sending the
		/// balance request.
		/// </summary>
		private bool mIsFinishedPayment = false;
		private bool mIsUpdatePresentboxFinished = false;
		private string mFinishedPaymentMessage;
		/// <summary>
		/// Query string built in StateStartShop and reused by StateShowInfo to send the web view
		/// back to the sale page.
		/// </summary>
		private string mUserSalepackURL;
		/// <summary>
		/// Gem count to compare against after payment: 120 before and 220 after counts as success,
		/// 120 after counts as failure.
		/// </summary>
		private int mBeforeGem;

		private StateMachine mStateMachine;

		public SaleShop ()
		{
			this.mSuccess = this.mFailure = false;
			this.initState ();
		}

		public bool IsSuccess {
			get {
				return this.mSuccess;
			}
		}

		public void Update ()
		{
			this.execState ();
		}

		#region State

		private void initState ()
		{
			this.mStateMachine = new StateMachine ("SaleShop");
			this.mStateMachine.Spawn (this.StateStart);
		}

		private void execState ()
		{
			this.mStateMachine.Exec ();
		}

		/// <summary>
		/// The cancel path goes straight to StateDone, so mSuccess stays false.
		/// </summary>
		private void StateCanceled ()
		{
			this.mStateMachine.SwitchTo (this.StateDone);
		}

		private void StateDone ()
		{
			// The present box opens only when UserPresentModel holds at least one present.
			if (UserPresentModel.Count > 0) {
				ViewEngine.GetInstance ().AddView ("Menu.Sub.Presentbox.Top");
			}

			this.IsDone = true;
			this.mStateMachine.Exit ();
		}

		private void StateShowInfo ()
		{
			EventInfo eventInfo;
			while (ViewEngine.GetInstance().TryPopEvent(EdenConstants.COMMON_INFORMATION, out eventInfo)) {
				switch (eventInfo.Name) {
				case "ClosePress":
				case "EscapePress":
					// Hides the info page, then after 300 ms loads the sale page again and
					// restores the full-size margins, before returning to StateWaitInput.
					WebView.SharedInstance ().EvaluateJS (@"
document.body.style.display='none';
setTimeout(function() {
location.href=""" + this.mUserSalepackURL + @""";
system.SetWebViewMargins(" + LwfCommonInformation.FullWidth + @"," + LwfCommonInformation.FullTopMargin + @"," + LwfCommonInformation.FullBottomMargin + @");
}, 300);");
					this.mStateMachine.SwitchTo (this.StateWaitInput);
					break;
				}
			}
		}

		private void StateStart ()
		{
			// Taken before the shop opens so StateWaitSdk has a baseline.
			this.mBeforeGem = UserStatusModel.Get (true).Gem;
			this.mStateMachine.SwitchTo (this.StateStartShop);
		}

		private void StateStartSdk ()
		{
			var salePack = UserSalePackModel.Get (true);
			var param = new Hashtable ();
			// Starts the purchase activity for the pack's ShopMasterId with the current session
			// id.
			GgeePayment.getInstance ().StartPurchaseActivity ("http://api.shopserver.example/", "api.shopserver.example", salePack.ShopMasterId, "1.0.2394", CommunicationModule.getSessionId ());

			System.Threading.Thread.Sleep (1000);

			// Closing this popup sets mIsFinishedPayment, which is what lets StateWaitSdk
			// continue; the outcome is decided later from the balance, not here.
			ViewEngine.GetInstance ().ShowPopup (LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.NORMAL, LwfPopupWindow.Label.SHOW_OK, MasterTextModel.GetMessage("PopupWindow_Purchase_Finish"), string.Empty, string.Empty, string.Empty, 0, 0, 0, 0, 0, 0, -1, -1, null, null, null, () => mIsFinishedPayment = true, null, null, null, false, false, null, null, null);

			this.mStateMachine.SwitchTo (this.StateWaitSdk);
		}

		private void StateStartShop ()
		{
			var salePack = UserSalePackModel.Get (false);
			var param = new Hashtable ();
			// ShopMasterId 7 gives "?action_user_salepack=true&shop_master_id=7".
			this.mUserSalepackURL = String.Format ("?action_user_salepack=true&shop_master_id={0}", salePack.ShopMasterId);
			param ["open_url"] = this.mUserSalepackURL;
			param ["isWebviewFullDisplay"] = true;
			ViewEngine.GetInstance().ChangeView (EdenConstants.COMMON_INFORMATION, param);

			// Handlers only raise flags; the transitions happen in StateWaitInput on the next
			// Update.
			WebView.SharedInstance ().AddHandler ("sale.ClosePress", (h) => {
				this.mIsClosePress = true;
			});

			WebView.SharedInstance ().AddHandler ("sale.InfoPress", (h) => {
				this.mIsInfoPress = true;
			});

			WebView.SharedInstance ().AddHandler ("sale.PurchasePress", (h) => {
				this.mIsPurchasePress = true;
			});

			this.mStateMachine.SwitchTo (this.StateWaitInput);
		}

		private void StateWaitInput ()
		{
			EventInfo eventInfo;
			while (ViewEngine.GetInstance().TryPopEvent(EdenConstants.COMMON_INFORMATION, out eventInfo)) {
				switch (eventInfo.Name) {
				case "ClosePress":
				case "EscapePress":
					this.mStateMachine.SwitchTo (this.StateCanceled);
					break;
				}
			}

			if (this.mIsClosePress) {
				this.mIsClosePress = false;
				this.mStateMachine.SwitchTo (this.StateCanceled);
			}

			if (this.mIsInfoPress) {
				this.mIsInfoPress = false;
				// Margins for the info page; StateShowInfo restores the full-size values on close.
				WebViewEngine.Instance.SetWebViewMargins (720, 88, 89);
				this.mStateMachine.SwitchTo (this.StateShowInfo);
			}

			if (this.mIsPurchasePress) {
				this.mIsPurchasePress = false;
				this.mStateMachine.SwitchTo (this.StateStartSdk);
			}
		}

		private void StateWaitSdk ()
		{
			// Starts the balance request and the present reload together; both finish
			// asynchronously.
			if (this.mIsFinishedPayment) {
				this.mIsFinishedPayment = false;

				var res = new CommunicationModule ();
				res.CoinBalanceGet (
					res1 => {
						if (res1.IsStatusOK) {
							var user = UserStatusModel.Get (true);
							var data = res1.Data;
							// Both balances are parsed from the response and capped at 99999999
							// before saving.
							user.Coin = global::System.Math.Min (Convert.ToInt32 (data ["balance"].ToString ()), 99999999);
							user.Gem = global::System.Math.Min (Convert.ToInt32 (data ["gem"].ToString ()), 99999999);
							user.Save ();

							// Only a strict increase counts as success; an unchanged gem count is
							// treated as a cancel.
							if (this.mBeforeGem < user.Gem) {
								// 成功した時
								this.mSuccess = true;

								// Webviewが残っているので消す
								WebViewEngine.Instance.SetVisibility (false);
								this.mFinishedPaymentMessage = MasterTextModel.GetMessage ("PopupWindow_Purchase_Success");
							} else {
								// キャンセルした時
								this.mFailure = true;
								this.mFinishedPaymentMessage = MasterTextModel.GetMessage ("PopupWindow_Purchase_Cancel");
							}

							// Moves the baseline to the new balance.
							this.mBeforeGem = user.Gem;

							ViewEngine.GetInstance ().ShowPopup (LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.NORMAL, LwfPopupWindow.Label.SHOW_OK, this.mFinishedPaymentMessage, string.Empty, string.Empty, string.Empty, 0, 0, 0, 0, 0, 0, -1, -1, null, null, null, () => {}, null, null, null, false, false, null, null, null);
						}
					}
				);

				// プレゼントUI更新
				this.UpdatePresentbox ();
			}

			if (this.mIsUpdatePresentboxFinished) {
				// Leaves only when the present reload has finished and the balance check has set a
				// result; if the balance status is not OK, neither flag is set and this state
				// keeps waiting.
				if (this.mSuccess || this.mFailure) {
					this.mIsUpdatePresentboxFinished = false;
					this.mStateMachine.SwitchTo (this.StateDone);
				}
			}
		}

		private void UpdatePresentbox ()
		{
			var mTop = new CommunicationModule ();
			mTop.UserPresentLoad (delegate(Response resPresent) {
				if (resPresent.IsStatusOK) {
					var data = resPresent.Data;
					foreach (var apiKey in data.Keys) {
						var responseData = data [apiKey];
						if (apiKey.Equals ("user_present")) {
							// The present list is truncated before the server's "user_present"
							// entries are added, so old entries do not remain.
							UserPresentModel.Truncate (false);

							var module = new UserCommonModule ();
							for (var i = 0; i < responseData.Count; ++i) {
								var idata = responseData [i];
								module.UpdatePresent (idata);
							}
						}
					}
				}

				WebView.SharedInstance ().EvaluateJS ("document.body.style.display='none';");

				// Set whatever the response status, after the web page body is hidden.
				this.mIsUpdatePresentboxFinished = true;
			});
		}

		#endregion
	}
}
