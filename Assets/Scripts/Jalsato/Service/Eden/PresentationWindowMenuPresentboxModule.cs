/*
 * Builds and drives the present box screen: Init copies each UserPresentModel into a numbered
 * PresentationWindowMenuPresentboxListModel row, plus one shared header model holding the info
 * text, the Get All button state and the stock counters. GetPresent and GetAllPresents send the
 * chosen present ids through CommunicationModule.UserPresentGet. applyPresent then writes each
 * returned received_status back, marks successes as gotten and credits them to the player's boxes
 * or status. Its combined result code picks a popup through showMessage, which blocks box
 * interaction and runs the caller's callback once the popup finishes. GetPresent finds rows by the
 * index Init stores as their Id, and Done and BackPress reset row and present state afterwards.
 */
using System;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class PresentationWindowMenuPresentboxModule : Module
	{
		private static LwfPopupWindow.PrePopupDelegator PresentBoxPopupCallBack;

		/// <summary>
		/// Passed as the second UIEdenImageData argument for gem and local point thumbnails; medal
		/// rows pass the medal id in that slot instead.
		/// </summary>
		public static readonly int ITEM_TIME_FOR_MIN_QUANTITY = 0;

		public PresentationWindowMenuPresentboxModule()
		{
		}

		/// <summary>
		/// Rebuilds one display row per stored present, keyed by loop index, then refreshes the
		/// header; the argument is not read.
		/// </summary>
		public void Init(object obj)
		{
			// Presents are visited ordered by "Id", so row i always maps to the i-th present in
			// that order and GetPresent can find it by index.
			for (int i = 0; i < UserPresentModel.Count; i++) {
				UserPresentModel userPresentModel = UserPresentModel.ElementAt (i, "Id", false);
				PresentationWindowMenuPresentboxListModel presentationWindowMenuPresentboxListModel = PresentationWindowMenuPresentboxListModel.Get (i, true);
				// Rows start hidden; a present already gotten shows its gotten marker in the
				// stopped state, matching what Done leaves behind.
				presentationWindowMenuPresentboxListModel.Gotten = "HIDE";
				if (userPresentModel.IsGotten) {
					presentationWindowMenuPresentboxListModel.Gotten = "SHOW_STOP";
				}
				// All thumbnail slots are cleared first because rows may be reused, and each type
				// below fills only the one slot it needs.
				presentationWindowMenuPresentboxListModel.ThumbnailPlant = null;
				presentationWindowMenuPresentboxListModel.ThumbnailDecoration = null;
				presentationWindowMenuPresentboxListModel.ThumbnailItem = null;
				presentationWindowMenuPresentboxListModel.ThumbnailImage = null;
				presentationWindowMenuPresentboxListModel.ThumbnailAnimal = null;
				// Id is the display index that GetPresent receives, while PresentId links back to
				// the UserPresentModel.
				presentationWindowMenuPresentboxListModel.Id = i;
				presentationWindowMenuPresentboxListModel.PresentId = userPresentModel.Id;
				presentationWindowMenuPresentboxListModel.DescText = MasterTextModel.GetMessage (userPresentModel.TextMasterName);
				presentationWindowMenuPresentboxListModel.DescText = presentationWindowMenuPresentboxListModel.DescText.Replace ("#{Quantity}", userPresentModel.Quantity.ToString ());

				// The stored date text is parsed and shown in device local time, for example as
				// "2020/01/31 18:05".
				DateTime dateTime = DateTime.Parse (userPresentModel.DateText);
				presentationWindowMenuPresentboxListModel.DateText = dateTime.ToLocalTime ().ToString ("yyyy/MM/dd HH:mm");

				string message = MasterTextModel.GetMessage ("WindowMenuPresentbox_NameText");
				switch ((UserPresentModel.PresentType)userPresentModel.ItemType) {
				case UserPresentModel.PresentType.PLANT:
					message = message.Replace ("#{Name}", MasterPlantModel.Get (userPresentModel.ItemValue).Name);
					presentationWindowMenuPresentboxListModel.NameText = message.Replace ("#{Quantity}", userPresentModel.Quantity.ToString ());
					presentationWindowMenuPresentboxListModel.ThumbnailPlant = new UIPlantData (userPresentModel.ItemValue);
					break;
				case UserPresentModel.PresentType.DECORATION:
					message = message.Replace ("#{Name}", MasterDecorationModel.Get (userPresentModel.ItemValue).Name);
					presentationWindowMenuPresentboxListModel.NameText = message.Replace ("#{Quantity}", userPresentModel.Quantity.ToString ());
					presentationWindowMenuPresentboxListModel.ThumbnailDecoration = new UIDecorationData (userPresentModel.ItemValue, 1f);
					break;
				// Gem rows fill #{Quantity} from ItemValue, not Quantity, unlike the other named
				// types.
				case UserPresentModel.PresentType.GEM:
					message = message.Replace ("#{Name}", MasterTextModel.GetMessage ("Item_GEM"));
					presentationWindowMenuPresentboxListModel.NameText = message.Replace ("#{Quantity}", userPresentModel.ItemValue.ToString ());
					presentationWindowMenuPresentboxListModel.ThumbnailImage = new UIEdenImageData ("gem", ITEM_TIME_FOR_MIN_QUANTITY);
					break;
				// Local point rows use their own template, filling #{ItemValue} and #{Quantity}
				// instead of a #{Name}.
				case UserPresentModel.PresentType.LOCAL_POINT:
					message = MasterTextModel.GetMessage ("WindowMenuPresentbox_PointText");
					presentationWindowMenuPresentboxListModel.NameText = message.Replace ("#{ItemValue}", userPresentModel.ItemValue.ToString ());
					presentationWindowMenuPresentboxListModel.NameText = presentationWindowMenuPresentboxListModel.NameText.Replace ("#{Quantity}", userPresentModel.Quantity.ToString ());
					presentationWindowMenuPresentboxListModel.ThumbnailImage = new UIEdenImageData ("lp", ITEM_TIME_FOR_MIN_QUANTITY);
					break;
				case UserPresentModel.PresentType.ANIMAL:
					message = message.Replace ("#{Name}", MasterAnimalModel.Get (userPresentModel.ItemValue).Name);
					presentationWindowMenuPresentboxListModel.NameText = message.Replace ("#{Quantity}", userPresentModel.Quantity.ToString ());
					presentationWindowMenuPresentboxListModel.ThumbnailAnimal = new UIAnimalData (userPresentModel.ItemValue, 1, false, true, 0);
					break;
				case UserPresentModel.PresentType.MEDAL:
					message = message.Replace ("#{Name}", MasterAnimalMedalModel.Get (userPresentModel.ItemValue).Name);
					presentationWindowMenuPresentboxListModel.NameText = message.Replace ("#{Quantity}", userPresentModel.Quantity.ToString ());
					presentationWindowMenuPresentboxListModel.ThumbnailImage = new UIEdenImageData ("animalmedal", userPresentModel.ItemValue);
					break;
				// Any unlisted type keeps all thumbnails null, and NameText is left as it was on
				// the row.
				default:
					presentationWindowMenuPresentboxListModel.ThumbnailPlant = null;
					presentationWindowMenuPresentboxListModel.ThumbnailDecoration = null;
					presentationWindowMenuPresentboxListModel.ThumbnailItem = null;
					presentationWindowMenuPresentboxListModel.ThumbnailImage = null;
					presentationWindowMenuPresentboxListModel.ThumbnailAnimal = null;
					break;
				}
				presentationWindowMenuPresentboxListModel.Save (false);
			}

			PresentationWindowMenuPresentboxModel presentationWindowMenuPresentboxModel = PresentationWindowMenuPresentboxModel.Get (true);
			presentationWindowMenuPresentboxModel.InfoText = MasterTextModel.GetMessage ("WindowMenuPresentbox_InfoText").Replace ("#{Max}", EdenConstants.PRESENT_BOX_MAX.ToString ());
			presentationWindowMenuPresentboxModel.GetAllButton = "ENABLED";
			// Init shows the full present count, gotten ones included; GetPresent and
			// GetAllPresents later recount only presents not yet gotten.
			presentationWindowMenuPresentboxModel.Stock = new DigitNum (UserPresentModel.Count, 3, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
			presentationWindowMenuPresentboxModel.StockMax = new DigitNum (EdenConstants.PRESENT_BOX_MAX, 3, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
			presentationWindowMenuPresentboxModel.Save (true);
		}

		/// <summary>
		/// Turns any row still playing its gotten animation ("SHOW") into the stopped state so it
		/// will not replay.
		/// </summary>
		public void Done()
		{
			using (IEnumerator<PresentationWindowMenuPresentboxListModel> enumerator = PresentationWindowMenuPresentboxListModel.Find().GetEnumerator()) {
				while (enumerator.MoveNext ()) {
					PresentationWindowMenuPresentboxListModel current = enumerator.Current;
					if (current.Gotten == "SHOW") {
						current.Gotten = "SHOW_STOP";
						current.Save (false);
					}
				}
			}
		}

		/// <summary>
		/// Claims one present by display index and always ends by calling callback, with true only
		/// when applyPresent reports code 6.
		/// </summary>
		public void GetPresent(int id, Action<bool> callback)
		{
			PresentationWindowMenuPresentboxListModel presentationWindowMenuPresentboxListModel = PresentationWindowMenuPresentboxListModel.Get (id, false);
			bool isItemOverLimit = false;
			// No row for this index: log and report false without contacting the server.
			if (presentationWindowMenuPresentboxListModel == null) {
				ErrorEngine.LogError ("no present in the presntation model for index " + id, new object[0]);
				callback.Invoke (isItemOverLimit);
				return;
			}
			UserPresentModel userPresentModel = UserPresentModel.Get (presentationWindowMenuPresentboxListModel.PresentId, false);
			if (userPresentModel.IsGotten) {
				ErrorEngine.Log ("GetPresent:" + userPresentModel.Id + " Already gotten.", new object[0]);
				callback.Invoke (isItemOverLimit);
				return;
			}
			// A stored error status is answered locally with its popup instead of a new request.
			// Status 5 is left out, so such presents are sent again. The status-to-message mapping
			// matches applyPresent's return codes: 3→4, 2→3, 4→5.
			if (userPresentModel.IsErrorStatus() && userPresentModel.ReceivedStatus != 5) {
				Action showCallback = delegate {
					callback.Invoke(isItemOverLimit);
				};
				if (userPresentModel.ReceivedStatus == 3) {
					showMessage (4, showCallback);
				} else if (userPresentModel.ReceivedStatus == 2) {
					showMessage (3, showCallback);
				} else if (userPresentModel.ReceivedStatus == 4) {
					showMessage (5, showCallback);
				} else {
					showCallback();
				}
			} else {
				ErrorEngine.Log ("GetPresent:" + userPresentModel.Id, new object[0]);
				List<string> list = new List<string> ();
				list.Add (userPresentModel.Id.ToString ());
				// Sends a single-id list; the response is handled by applyPresent, which updates
				// the models before the popup and counters are refreshed.
				new CommunicationModule ().UserPresentGet (list, delegate(Response res) {
					int num = applyPresent(res.Data);
					// Code 6 (every failure was status 5) skips the popup and tells the caller
					// about the item limit instead.
					if (num == 6) {
						isItemOverLimit = true;
						callback.Invoke(isItemOverLimit);
					} else {
						showMessage (num, delegate {
							callback.Invoke (isItemOverLimit);
						});
					}
					// Refreshes Get All from what is still receivable and recounts presents not
					// yet gotten for the stock display.
					PresentationWindowMenuPresentboxModel presentationWindowMenuPresentboxModel = PresentationWindowMenuPresentboxModel.Get (true);
					if (UserPresentModel.CanGetAll ()) {
						presentationWindowMenuPresentboxModel.GetAllButton = "ENABLED";
					} else {
						presentationWindowMenuPresentboxModel.GetAllButton = "DISABLED";
					}
					int num2 = 0;
					for (int i = 0; i < UserPresentModel.Count; i++) {
						userPresentModel = UserPresentModel.ElementAt (i, "Id", false);
						if (!userPresentModel.IsGotten) {
							num2++;
						}
					}
					presentationWindowMenuPresentboxModel.Stock = new DigitNum (num2, 3, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
					presentationWindowMenuPresentboxModel.Save (true);
				}, null);
			}
		}

		/// <summary>
		/// Maps an applyPresent result code to a popup text. Recognized codes return early, and the
		/// popup's own delegates later unlock interaction and run callback.
		/// </summary>
		private void showMessage(int receivedStatus, Action callback)
		{
			// Interaction is blocked before any popup so taps cannot reach the box while a message
			// is pending.
			ViewEngine.GetInstance ().BlockInteraction (EdenConstants.PRESENT_BOX, false);
			switch ((UserPresentModel.PresentsGettingStatus)receivedStatus) {
			case UserPresentModel.PresentsGettingStatus.PARTIAL_SUCCESS:
				showMessage(MasterTextModel.GetMessage ("WindowMenuPresentbox_SomePresentsReceived"), callback);
				return;
			case UserPresentModel.PresentsGettingStatus.ANIMAL_OVER_LIMIT:
				showMessage(MasterTextModel.GetMessage ("WindowMenuPresentbox_MessageError_Animal_OverLimit"), callback);
				return;
			case UserPresentModel.PresentsGettingStatus.INVALID:
				showMessage(MasterTextModel.GetMessage ("WindowMenuPresentbox_MessageError_Invalid"), callback);
				return;
			case UserPresentModel.PresentsGettingStatus.ITEM_OVER_LIMIT:
				showMessage(MasterTextModel.GetMessage ("WindowMenuPresentbox_MessageError_Item_OverLimit"), callback);
				return;
			case UserPresentModel.PresentsGettingStatus.NO_SPACE:
				showMessage(MasterTextModel.GetMessage ("WindowMenuPresentbox_MessageError_NoSpace"), callback);
				return;
			// Unrecognized codes show no popup, so the block is lifted here and callback runs
			// straight away.
			default:
				ViewEngine.GetInstance ().UnlockInteraction (EdenConstants.PRESENT_BOX, true);
				break;
			}
			callback.Invoke();
		}

		/// <summary>
		/// Shows an OK popup with the given text. One delegate passed to ShowPopup unlocks box
		/// interaction, and the post-popup delegate runs callback.
		/// </summary>
		private void showMessage(string message, Action callback)
		{
			ViewEngine viewEngine = ViewEngine.GetInstance ();
			// After callback, Get All is re-enabled if any present can still be received, since
			// GetAllPresents disabled it on entry.
			LwfPopupWindow.PostPopupDelegator postCallBack = delegate
			{
				callback.Invoke();
				if (UserPresentModel.CanGetAll())
				{
					PresentationWindowMenuPresentboxModel presentationWindowMenuPresentboxModel = PresentationWindowMenuPresentboxModel.Get(true);
					presentationWindowMenuPresentboxModel.GetAllButton = "ENABLED";
					presentationWindowMenuPresentboxModel.Save(true);
				}
			};
			viewEngine.ShowPopup (LwfPopupWindow.WindowType.S, LwfPopupWindow.BackgroundType.NORMAL, LwfPopupWindow.Label.SHOW_OK, message, string.Empty, string.Empty, string.Empty, 0, 0, 0, 0, 0, 0, -1, -1, null, null, delegate
			{
				ViewEngine.GetInstance().UnlockInteraction(EdenConstants.PRESENT_BOX, true);
			}, postCallBack, null, null, null, false, false, null, null, null);
		}

		/// <summary>
		/// Claims every present that can still be tried in one request, and always ends by calling
		/// callback with the over-limit flag.
		/// </summary>
		public void GetAllPresents(Action<bool> callback)
		{
			PresentationWindowMenuPresentboxModel commonModel = PresentationWindowMenuPresentboxModel.Get (true);
			bool isItemOverLimit = false;
			// A disabled button means a claim is already running or nothing is left, so the call
			// just reports false.
			if (commonModel.GetAllButton == "DISABLED") {
				callback.Invoke(isItemOverLimit);
			} else {
				// Disabling and saving before the request keeps a second tap from starting a
				// parallel claim.
				commonModel.GetAllButton = "DISABLED";
				commonModel.Save (true);
				ViewEngine.GetInstance ().BlockInteraction (EdenConstants.PRESENT_BOX, false);
				// Presents with CanTryToReceive false are left out of the request.
				List<long> allId = UserPresentModel.GetAllId();
				List<string> list = new List<string>();
				for (int i = 0; i < allId.Count; i++) {
					UserPresentModel userPresentModel = UserPresentModel.Get (allId[i], false);
					if (userPresentModel.CanTryToReceive ()) {
						list.Add (allId[i].ToString ());
					}
				}
				// NO_RESTART is passed as the error handling option for this request.
				new CommunicationModule ().UserPresentGet (list, delegate(Response res) {
					if (res.IsStatusOK) {
						int num = applyPresent (res.Data);
						int num2 = 0;
						for (int j = 0; j < UserPresentModel.Count; j++) {
							UserPresentModel userPresentModel = UserPresentModel.ElementAt(j, "Id", false);
							if (!userPresentModel.IsGotten) {
								num2++;
							}
						}
						commonModel.Stock = new DigitNum (num2, 3, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
						commonModel.Save (true);
						// Code 6 shows no popup, so interaction is unlocked here directly.
						if (num == 6) {
							isItemOverLimit = true;
							callback.Invoke (isItemOverLimit);
							ViewEngine.GetInstance ().UnlockInteraction (EdenConstants.PRESENT_BOX, true);
						} else {
							// Code 2 (mixed success and failure) also sets the over-limit flag,
							// yet still shows its popup.
							if (num == 2) {
								isItemOverLimit = true;
							}
							showMessage (num, delegate {
								callback.Invoke (isItemOverLimit);
							});
						}
					} else {
						// On a failed response no present state changed, so the lock is released
						// and Get All re-enabled if anything is still receivable.
						ViewEngine.GetInstance ().UnlockInteraction (EdenConstants.PRESENT_BOX, true);
						if (UserPresentModel.CanGetAll ()) {
							commonModel.GetAllButton = "ENABLED";
							commonModel.Save (true);
						}
						callback.Invoke (isItemOverLimit);
					}
				}, EdenErrorCodes.NO_RESTART);
			}
		}

		/// <summary>
		/// On leaving the screen, drops each present that can no longer be tried and resets the
		/// rest to status 0, then empties all display rows; Init must rebuild them.
		/// </summary>
		public void BackPress()
		{
			List<long> allId = UserPresentModel.GetAllId();
			for (int i = 0; i < allId.Count; i++) {
				UserPresentModel userPresentModel = UserPresentModel.Get (allId[i], true);
				if (!userPresentModel.CanTryToReceive ()) {
					userPresentModel.Remove (false);
				} else {
					userPresentModel.ReceivedStatus = 0;
					userPresentModel.Save (false);
				}
			}
			PresentationWindowMenuPresentboxListModel.Truncate (false);
		}

		public void SetEnableGetAllButton(bool isEnable)
		{
			PresentationWindowMenuPresentboxModel presentationWindowMenuPresentboxModel = PresentationWindowMenuPresentboxModel.Get (true);
			if (isEnable) {
				presentationWindowMenuPresentboxModel.GetAllButton = "ENABLED";
			} else {
				presentationWindowMenuPresentboxModel.GetAllButton = "DISABLED";
			}
			presentationWindowMenuPresentboxModel.Save (true);
		}

		/// <summary>
		/// Applies a UserPresentGet response whose keys are present ids and returns one summary
		/// code. It returns 1 if all succeeded, 2 if some failed, and 4, 6, 5 or 3 if none
		/// succeeded and some present had status 3, 5, 4 or 2, checked in that order. Otherwise it
		/// returns 0, which covers an empty response.
		/// </summary>
		private int applyPresent(Jalsato.Ville.LitJson.JsonData dataResponse)
		{
			bool flag = false;
			bool flag2 = false;
			bool flag3 = false;
			bool flag4 = false;
			bool flag5 = false;
			bool result = false;
			foreach (string text in dataResponse.Keys) {
				Jalsato.Ville.LitJson.JsonData jsonData = dataResponse [text];
				ErrorEngine.Log ("DATA: " + jsonData.ToJson (), new object[0]);
				// Each status is stored on the present before anything else, so GetPresent can
				// later answer from it without a request.
				int receivedStatus = Convert.ToInt32 (jsonData ["received_status"].ToString ());
				UserPresentModel userPresentModel = UserPresentModel.Get (long.Parse (text), false);
				userPresentModel.ReceivedStatus = receivedStatus;
				userPresentModel.Save (false);
				// Error statuses only set flags for the summary; the present is not marked gotten
				// and nothing is credited.
				if (userPresentModel.IsErrorStatus ()) {
					if (userPresentModel.ReceivedStatus == 3) {
						flag = true;
					}
					if (userPresentModel.ReceivedStatus == 2) {
						flag4 = true;
					}
					if (userPresentModel.ReceivedStatus == 5) {
						flag2 = true;
					}
					if (userPresentModel.ReceivedStatus == 4) {
						flag3 = true;
					}
					result = true;
				} else {
					// A success marks the present gotten even when no display row is found below.
					flag5 = true;
					userPresentModel.IsGotten = true;
					userPresentModel.Save (false);
					PresentationWindowMenuPresentboxListModel presentationWindowMenuPresentboxListModel = PresentationWindowMenuPresentboxListModel.GetByPresentId (long.Parse (text));
					// The crediting below sits in the row-found branch, so a present without a row
					// is marked gotten but not credited here.
					if (presentationWindowMenuPresentboxListModel == null) {
						ErrorEngine.LogError ("no presentation model for id " + text, new object[0]);
					} else {
						// Only a single-present response plays the sound and the "SHOW" animation;
						// batch claims show rows already stopped.
						if (dataResponse.Keys.Count > 1) {
							presentationWindowMenuPresentboxListModel.Gotten = "SHOW_STOP";
						} else {
							SoundEngine.GetInstance ().PlaySE ("Code.GotPresent");
							presentationWindowMenuPresentboxListModel.Gotten = "SHOW";
						}
						presentationWindowMenuPresentboxListModel.Save (true);
						UserPresentModel userPresentModel2 = UserPresentModel.Get (long.Parse (text), false);
						switch ((UserPresentModel.PresentType)userPresentModel2.ItemType) {
						case UserPresentModel.PresentType.PLANT:
						{
							// Plant, decoration and medal boxes are created on demand and increase
							// by Quantity.
							PlantItemBoxModel plantItemBoxModel = PlantItemBoxModel.Get (userPresentModel2.ItemValue, true);
							plantItemBoxModel.PlantMasterId = userPresentModel2.ItemValue;
							plantItemBoxModel.Remains += userPresentModel2.Quantity;
							plantItemBoxModel.Save (true);
							break;
						}
						case UserPresentModel.PresentType.DECORATION:
						{
							DecorationItemBoxModel decorationItemBoxModel = DecorationItemBoxModel.Get (userPresentModel2.ItemValue, true);
							decorationItemBoxModel.DecorationMasterId = userPresentModel2.ItemValue;
							decorationItemBoxModel.Remains += userPresentModel2.Quantity;
							decorationItemBoxModel.Save (true);
							break;
						}
						case UserPresentModel.PresentType.GEM:
						{
							UserStatusModel userStatusModel = UserStatusModel.Get (true);
							// Gem and local point credits are ItemValue times Quantity, for
							// example 50 × 2 adds 100.
							userStatusModel.Gem += userPresentModel2.ItemValue * userPresentModel2.Quantity;
							userStatusModel.Save (true);
							break;
						}
						case UserPresentModel.PresentType.LOCAL_POINT:
						{
							UserStatusModel userStatusModel2 = UserStatusModel.Get (true);
							userStatusModel2.Point += userPresentModel2.ItemValue * userPresentModel2.Quantity;
							userStatusModel2.Save (true);
							break;
						}
						case UserPresentModel.PresentType.ANIMAL:
						{
							// Animal presents are credited from the server's received_data, which
							// updates the animal, the collection, quests and the minigame event,
							// not from ItemValue.
							Jalsato.Ville.LitJson.JsonData jsonData2 = jsonData ["received_data"];
							new AnimalModule ().UpdateModel (jsonData2 ["user_animal"], true);
							UserCommonModule userCommonModule = new UserCommonModule ();
							userCommonModule.UpdateAnimalCollection (jsonData2, false);
							userCommonModule.UpdateQuest (jsonData2["user_animal"]["quest"]);
							new MinigameEventModule().UpdateModel(jsonData2["minigame_event"]);
							break;
						}
						case UserPresentModel.PresentType.MEDAL:
						{
							UserAnimalMedalStoredModel userAnimalMedalStoredModel = UserAnimalMedalStoredModel.Get (userPresentModel2.ItemValue, true);
							userAnimalMedalStoredModel.MedalMasterId = userPresentModel2.ItemValue;
							userAnimalMedalStoredModel.Remains += userPresentModel2.Quantity;
							userAnimalMedalStoredModel.Save (false);
							break;
						}
						}
					}
				}
			}
			// Any success outranks all errors; for example statuses {1 ok, 3} give 2, while {3, 5}
			// with no success give 4.
			if (flag5) {
				if (result) {
					return 2;
				}
				return 1;
			} else {
				if (flag) {
					return 4;
				}
				if (flag2) {
					return 6;
				}
				if (flag3) {
					return 5;
				}
				if (flag4) {
					return 3;
				}
				return 0;
			}
		}
	}
}
