/*
 * Handles serial code entry in the common information web view. StateStart opens the input page
 * and registers a handler that stores the sent code and raises a flag. StateWaitInput commits the
 * code when that flag is set and ends on close or escape. The commit callback shows a popup with a
 * success or error message and, on success, reloads presents into UserPresentModel. StateDone
 * removes the web view, opens the present box if presents exist, sets IsDone and exits.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class Serialcode
	{
		private bool mDone = false;
		/// <summary>
		/// Raised by the web view handler and cleared before the commit request, so each sent code
		/// is committed once.
		/// </summary>
		private bool mIsSendSerialcode;
		private string mSerialcode;
		private StateMachine mStateMachine;
		/// <summary>
		/// Popup text; cleared when the popup closes.
		/// </summary>
		private string mMessage;

		public Serialcode ()
		{
			this.initState ();
		}

		public bool IsDone {
			get {
				return mDone;
			}
		}

		public void Update ()
		{
			this.execState ();
		}

		/// <summary>
		/// The handler only stores data; the request is made from StateWaitInput on a later Update.
		/// </summary>
		private void registHandler ()
		{
			WebView.SharedInstance ().AddHandler ("system.SendSerialcode", (d) => {
				// as string yields null when the value is not a string.
				this.mSerialcode = d ["serialcode"] as string;
				this.mIsSendSerialcode = true;
			});
		}

		#region State

		private void initState ()
		{
			this.mStateMachine = new StateMachine ("Serialcode");
			this.mStateMachine.Spawn (this.StateStart);
		}

		private void execState ()
		{
			this.mStateMachine.Exec ();
		}

		private void StateDone ()
		{
			// The web view is removed before the present box is added.
			ViewEngine.GetInstance ().RemoveView (EdenConstants.COMMON_INFORMATION, false);	// ウェブビュー削除
			if (UserPresentModel.Count > 0) {
				ViewEngine.GetInstance ().AddView ("Menu.Sub.Presentbox.Top");
			}

			this.mDone = true;
			this.mStateMachine.Exit ();
		}

		private void StateStart ()
		{
			var param = new Hashtable ();
			param ["open_url"] = "?action_serialcode_input=true";
			ViewEngine.GetInstance ().AddView (EdenConstants.COMMON_INFORMATION, param);

			this.registHandler ();
			this.mStateMachine.SwitchTo (this.StateWaitInput);
		}

		/// <summary>
		/// Submitting a code does not change state, so the user can enter more codes until close or
		/// escape.
		/// </summary>
		private void StateWaitInput ()
		{
			EventInfo eventInfo;
			while (ViewEngine.GetInstance().TryPopEvent(EdenConstants.COMMON_INFORMATION, out eventInfo)) {
				switch (eventInfo.Name) {
				case "ClosePress":
				case "EscapePress":
					this.mStateMachine.SwitchTo (this.StateDone);
					break;
				}
			}

			if(this.mIsSendSerialcode) {
				this.mIsSendSerialcode = false;

				var res = new CommunicationModule ();
				// The request runs asynchronously; its callback sets mMessage and shows the popup.
				res.SerialcodeCommit (
					this.mSerialcode,
					(Response res1) => {
						if (res1.IsStatusOK) {
							this.mMessage = MasterTextModel.GetMessage("PopupWindow_SerialcodeCommited");

							// 続けてトレジャーを取得する
							var mTop = new CommunicationModule ();
							// Presents are reloaded only after a successful commit, and the popup
							// does not wait for this reload.
							mTop.UserPresentLoad (delegate(Response resPresent) {
								if (resPresent.IsStatusOK) {
									var data = resPresent.Data;
									foreach (var apiKey in data.Keys) {
										var responseData = data [apiKey];
										if (apiKey.Equals ("user_present")) {
											UserPresentModel.Truncate (false);

											var module = new UserCommonModule ();
											for (var i = 0; i < responseData.Count; ++i) {
												var idata = responseData [i];
												module.UpdatePresent (idata);
											}
										}
									}
								}

							});
						} else {
							// On failure the message is looked up from the response's error code.
							this.mMessage = MasterTextModel.GetErrorMessage (res1.ErrorCode);
						}

						// Shown for both outcomes; its close callback clears mMessage.
						ViewEngine.GetInstance ().ShowPopup (LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.NORMAL, LwfPopupWindow.Label.SHOW_OK, this.mMessage, string.Empty, string.Empty, string.Empty, 0, 0, 0, 0, 0, 0, -1, -1, null, null, null, () => { this.mMessage = string.Empty; }, null, null, null, false, false, null, null, null);
					},
			        new List<int>() { 32801, 32802, 32803, 32804 }
					);
			}
		}

		#endregion
	}
}
