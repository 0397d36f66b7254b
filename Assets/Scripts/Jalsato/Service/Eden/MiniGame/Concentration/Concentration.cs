/*
 * Runs a box-opening mini-game inside the "Popup.Effect.Concentration" view as a state machine
 * that its owner advances by calling Update until IsDone turns true. Each StateStart method sets
 * up one step, such as a server call, an animation label or a popup, and then switches to a
 * matching StateWait method. That wait method polls view events, button flags or mFinishedCom
 * before choosing the next step. Server callbacks write into shared models such as
 * ConcentrationModel and set mFinishedCom, so wait states advance only after a successful
 * response. A session either resumes a stored game or starts from a chosen medal, then loops
 * through box selection, judgment, life loss and optional gem continue before ending in StateDone.
 */
using System;
using System.Linq;

using UnityEngine;

using Jalsato.Ville;

namespace Jalsato.Service.Eden.MiniGame.Concentration
{
	public class Concentration
	{
		/// <summary>
		/// Set only by StateDone, after the views are removed and the model is truncated.
		/// </summary>
		private bool mIsDone;
		public bool IsDone {
			get { return  mIsDone; }
		}

		/// <summary>
		/// Stays true until the first item-name balloon is shown; it picks FADE over FLIP for that
		/// balloon and stops StateStartBoxOpenAnimation from halting a balloon that was never
		/// shown.
		/// </summary>
		private bool mIsFirstBalloonMessage = true;
		/// <summary>
		/// mIsOk and mIsCancel are set by popup button delegates and reset to false before each
		/// dialog, so a stale press cannot carry over into the next dialog.
		/// </summary>
		private bool mIsOk;
		private bool mIsCancel;
		/// <summary>
		/// Cleared before every API call and set only inside a successful callback, so a response
		/// that is not OK leaves the matching wait state polling.
		/// </summary>
		private bool mFinishedCom;
		/// <summary>
		/// One-based box number, 1 to 12 from GetBoxId; the server and ConcentrationModel take the
		/// zero-based index, mSelectedBoxId-1.
		/// </summary>
		private int mSelectedBoxId;
		/// <summary>
		/// The box picked before the current one; the judgment labels mark both of the last two
		/// picks.
		/// </summary>
		private int mPreviousSelectedBoxId;
		private int mSelectedMedalId;
		/// <summary>
		/// Life as last seen from the model; the box-open callback compares it with the new model
		/// value to detect a loss.
		/// </summary>
		private int mCurrentLife;
		/// <summary>
		/// True when the latest box-open response lowered life, which selects the failed branch
		/// over the success branch in StateWaitBoxOpenAnimation.
		/// </summary>
		private bool mIsDecreaseLife;

		/// <summary>
		/// Created only when the player lacks gems for a continue, and stepped by StateWaitGemShop.
		/// </summary>
		private PopupShopGem mShopGem;

		private StateMachine mStateMachine;

		/// <summary>
		/// The state machine starts at StateStart; nothing else is prepared here.
		/// </summary>
		public Concentration() {
			initState();
		}

		/// <summary>
		/// Each call runs the current state once through StateMachine.Exec.
		/// </summary>
		public void Update() {
			execState ();
		}

		/// <summary>
		/// Maps an event name "BoxNPress" to N, e.g. "Box7Press" gives 7; any other name gives 0.
		/// StateWaitSelectingBox only calls it with the twelve listed names.
		/// </summary>
		public int GetBoxId(string eventName) {
			int id = 0;
			switch (eventName) {
			case "Box1Press":
				id = 1;
				break;
			case "Box2Press":
				id = 2;
				break;
			case "Box3Press":
				id = 3;
				break;
			case "Box4Press":
				id = 4;
				break;
			case "Box5Press":
				id = 5;
				break;
			case "Box6Press":
				id = 6;
				break;
			case "Box7Press":
				id = 7;
				break;
			case "Box8Press":
				id = 8;
				break;
			case "Box9Press":
				id = 9;
				break;
			case "Box10Press":
				id = 10;
				break;
			case "Box11Press":
				id = 11;
				break;
			case "Box12Press":
				id = 12;
				break;
			}
			return id;
		}

		private void initState() {
			mStateMachine = new StateMachine("Concentration");
			mStateMachine.Spawn(StateStart);
		}

		private void execState() {
			mStateMachine.Exec();
		}

		#region StateDone.
		/// <summary>
		/// Reached from the no-medal message, back or escape during medal selection, the failed
		/// finish message and the success result popup.
		/// </summary>
		private void StateDone() {
			ViewEngine.GetInstance().DismissBlackView();
			ViewEngine.GetInstance().RemoveView("Popup.Effect.Concentration");
			ConcentrationModel.Truncate(false);
			mIsDone = true;
			mStateMachine.Exit();
		}
		#endregion

		#region Start
		/// <summary>
		/// After the view opens, StateWaitFirstEvent waits for its "JudgeFirstTime" event to decide
		/// between resuming and starting fresh.
		/// </summary>
		private void StateStart() {
			ViewEngine.GetInstance().ShowBlackView();
			ViewEngine.GetInstance().ChangeView("Popup.Effect.Concentration");
			mStateMachine.SwitchTo(StateWaitFirstEvent);
		}
		#endregion

		#region OpenBox
		/// <summary>
		/// Once a balloon has been shown, the balloon is stopped while the box opens;
		/// StateWaitBoxOpenAnimation sets the next balloon label after "JudgeResult".
		/// </summary>
		private void StateStartBoxOpenAnimation() {
			var presentationModule = new PresentationPopupEffectConcentrationModule();
			presentationModule.SetBoxLabel(mSelectedBoxId, "OPEN");

			if (!mIsFirstBalloonMessage) {
				presentationModule.SetBalloonLabel("STOP");
			}

			mStateMachine.SwitchTo(StateWaitBoxOpenAnimation);
		}

		/// <summary>
		/// Sends the zero-based index, e.g. box 3 is sent as 2. mFinishedCom is set before the data
		/// check, so an empty response still lets the wait state advance but leaves mIsDecreaseLife
		/// and mCurrentLife unchanged.
		/// </summary>
		private void StateStartBoxSelectApi() {
			mFinishedCom = false;

			var communicationModule = new CommunicationModule();
			communicationModule.ConcentrationOpen(mSelectedBoxId-1,
				(res => {
					if (res.IsStatusOK) {
						mFinishedCom = true;
						var data = res.Data;
						if (data == null || data.Count == 0) {
							return;
						}

						foreach (var resKey in data.Keys) {

							var node = data[resKey];

							if (resKey.Equals("concentration")) {
								var userCommonModule = new UserCommonModule();
								userCommonModule.UpdateConcentrationData(node);
							}

							if (resKey.Equals("user_animal_charm_stored")) {
								var animalCharmModule = new AnimalCharmModule();
								animalCharmModule.UpdateModels(node, true);
							}

							if (resKey.Equals("quest")) {
								var userCommonModule = new UserCommonModule();
								userCommonModule.UpdateQuest(node);
							}

							if (resKey.Equals("user_present")) {
								var userCommonModule = new UserCommonModule();
								for (int i=0; i<node.Count; i++) {
									var jsonData = node[i];
									userCommonModule.UpdatePresent(jsonData, true);
								}
							}
						}

						// Example: with mCurrentLife 3 and a model Life of 2 after the update,
						// mIsDecreaseLife becomes true and mCurrentLife becomes 2; an unchanged
						// life of 3 gives false.
						if (mCurrentLife > ConcentrationModel.Get().Life) {
							mIsDecreaseLife = true;
						} else {
							mIsDecreaseLife = false;
						}

						mCurrentLife = ConcentrationModel.Get().Life;
					}
				}), null);

			mStateMachine.SwitchTo(StateWaitBoxSelectApi);
		}

		/// <summary>
		/// Boxes are only closed when some are temporarily open; otherwise selection resumes at
		/// once without waiting for "BoxCloseEnd".
		/// </summary>
		private void StateStartCloseBox() {
			var presentationModule = new PresentationPopupEffectConcentrationModule();
			if (presentationModule.TemporaryOpenBoxCount() > 0) {
				presentationModule.CloseBoxes();
				mStateMachine.SwitchTo(StateWaitCloseBox);
			} else {
				mStateMachine.SwitchTo(StateStartSelectingBox);
			}
		}

		#endregion

		#region ConcentrationEnd
		/// <summary>
		/// After success, StateWaitConcentrationEndApi checks HasOpenedId to choose the result
		/// popup or the game-over animation.
		/// </summary>
		private void StateStartConcentrationEndApi() {
			mFinishedCom = false;
			var communicationModule = new CommunicationModule();
			communicationModule.ConcentrationEnd(ConcentrationModel.Get().ConcentrationInstanceId,
				(res => {
					if (res.IsStatusOK) {
						mFinishedCom = true;
						var data = res.Data;
						if (data == null || data.Count == 0) {
							return;
						}

						foreach (var resKey in data.Keys) {

							var node = data[resKey];
							if (resKey.Equals("user_animal_charm_stored")) {
								var animalCharmModule = new AnimalCharmModule();
								animalCharmModule.UpdateModels(node, true);
							}

							if (resKey.Equals("quest")) {
								var userCommonModule = new UserCommonModule();
								userCommonModule.UpdateQuest(node);
							}

							if (resKey.Equals("user_present")) {
								var userCommonModule = new UserCommonModule();
								for (int i=0; i<node.Count; i++) {
									var jsonData = node[i];
									userCommonModule.UpdatePresent(jsonData, true);
								}
							}
						}
					}
				}), null);
			mStateMachine.SwitchTo(StateWaitConcentrationEndApi);
		}

		#endregion

		#region Continue
		/// <summary>
		/// The callback reads res.Data["concentration"] directly, and it resets mCurrentLife to the
		/// restored life that StateStartHeartCountUp later shows.
		/// </summary>
		private void StateStartContinueApi() {
			mFinishedCom = false;

			var communicationModule = new CommunicationModule();

			communicationModule.ConcentrationGemContinue(ConcentrationModel.Get().ConcentrationInstanceId,
				(res => {
					if (res.IsStatusOK) {
						var userCommonModule = new UserCommonModule();
						userCommonModule.UpdateStatus(res.Data, true);
						userCommonModule.UpdateConcentrationData(res.Data["concentration"]);

						mCurrentLife = ConcentrationModel.Get().Life;
						mFinishedCom = true;
					}
				}), null);

			mStateMachine.SwitchTo(StateWaitContinueApi);
		}
		#endregion

		#region Fealed
		/// <summary>
		/// StateWaitFailedAnimation hides the signal after "GameOverEnd" and moves on to the final
		/// failure message.
		/// </summary>
		private void StateStartFailedAnimation() {
			var presentationModule = new PresentationPopupEffectConcentrationModule();
			presentationModule.SetSignalLabel("GAMEOVER");

			mStateMachine.SwitchTo(StateWaitFailedAnimation);
		}

		/// <summary>
		/// StartConcentrationEnd makes the view send "ConcentrationEnd", which
		/// StateWaitFailedFinishMessage turns into StateDone.
		/// </summary>
		private void StateStartFailedFinishMessage() {
			var presentationModule = new PresentationPopupEffectConcentrationModule();
			presentationModule.SetBalloonMessage(MasterTextModel.GetMessage("PopupEffectConcentraion_FailedFinish_Message"));
			presentationModule.SetBalloonLabel("FLIP");
			presentationModule.StartConcentrationEnd();

			mStateMachine.SwitchTo(StateWaitFailedFinishMessage);
		}

		/// <summary>
		/// Both boxes of the pair are marked NG, and the heart stock shows mCurrentLife, already
		/// lowered by the box-open callback.
		/// </summary>
		private void StateStartFailedMessage() {
			var presentationModule = new PresentationPopupEffectConcentrationModule();
			presentationModule.SetBalloonMessage(MasterTextModel.GetMessage("PopupEffectConcentraion_OpenFailed_Message"));
			presentationModule.SetBalloonLabel("FLIP");
			presentationModule.SetJudgmentLabel(mSelectedBoxId, "NG");
			presentationModule.SetJudgmentLabel(mPreviousSelectedBoxId, "NG");
			presentationModule.SetHeartIconLabel("SPEND");
			presentationModule.SetHeartStock(mCurrentLife);
			mStateMachine.SwitchTo(StateWaitFailedMessage);
		}
		#endregion

		#region FirstMessage
		/// <summary>
		/// The first-time message was started by StateWaitFirstEvent, so this state only waits for
		/// "MessageFirst3".
		/// </summary>
		private void StateStartFirstTimeMessage() {
			mStateMachine.SwitchTo(StateWaitFirstTimeMessage);
		}
		#endregion

		#region GameStartAnimation
		/// <summary>
		/// Runs after the medal API succeeds; the "GameStart" event then opens box selection.
		/// </summary>
		private void StateStartGameStartAnimation() {
			SoundEngine.GetInstance().StopBGM();

			var presentationModule = new PresentationPopupEffectConcentrationModule();
			presentationModule.StartSelectingBox();
			mStateMachine.SwitchTo(StateWaitGameStartAnimation);
		}
		#endregion

		#region ShopGem
		/// <summary>
		/// When the shop finishes, the flow goes back to the retry dialog, which reads the balance
		/// and gem count again.
		/// </summary>
		private void StateStartGemShop() {
			mShopGem = new PopupShopGem (true);
			mStateMachine.SwitchTo(StateWaitGemShop);
		}
		#endregion

		#region HeartCountUp
		/// <summary>
		/// Shows the life restored by the continue API; "GetHeartEnd" then leads to closing open
		/// boxes.
		/// </summary>
		private void StateStartHeartCountUp() {

			var presentationModule = new PresentationPopupEffectConcentrationModule();
			presentationModule.SetHeartIconLabel("GET");
			presentationModule.SetHeartStock(mCurrentLife);

			mStateMachine.SwitchTo(StateWaitHeartCountUp);
		}
		#endregion

		#region MedalConfirmDialog
		/// <summary>
		/// The message template has "#{MedalName}" replaced with the name of the medal chosen in
		/// StateWaitSelectingMedal.
		/// </summary>
		private void StateStartMedalConfirmDialog() {
			mIsOk = false;
			mIsCancel = false;

			string message = MasterTextModel.GetMessage("PopupEffectConcentraion_MedalConfirm_Message");
			message = message.Replace("#{MedalName}", MasterAnimalMedalModel.Get(mSelectedMedalId).Name);

			var viewEngine = ViewEngine.GetInstance();
			var cancelDelegate = new LwfPopupWindow.ButtonDelegator(()  => {
				mIsCancel = true;
			});

			viewEngine.ShowPopup(LwfPopupWindow.WindowType.M,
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
				null,null,null,null,
				new LwfPopupWindow.ButtonDelegator(()  => {
					mIsOk = true;}),
				cancelDelegate,
				null,
				false,
				false,
				null,
				null,
				null);
				
			mStateMachine.SwitchTo(StateWaitMedalConfirmDialog);
		}
		#endregion

		#region MedalSelectApi
		/// <summary>
		/// Starts a game with the chosen medal; the callback stores the medal's remaining count,
		/// loads the new game data and refreshes hearts, boxes and incentives before setting
		/// mFinishedCom.
		/// </summary>
		private void StateStartMedalSelectApi() {
			mFinishedCom = false;

			var communicationModule = new CommunicationModule();

			communicationModule.ConcentrationStart(mSelectedMedalId,
				(res => {
					if (res.IsStatusOK) {

						var concentrationData = res.Data["concentration"];

						// The medal id is taken from the response, not from mSelectedMedalId, so
						// the stored count that is updated belongs to the medal the server reports
						// as used.
						var usedMedalMasterId = System.Convert.ToInt32(concentrationData["medal_master_id"].ToString());
						
						var executionData = res.Data["execution"];
						var afterRemains = System.Convert.ToInt32(executionData["after_remains"].ToString());
						var userAnimalMedalStored = UserAnimalMedalStoredModel.Get(usedMedalMasterId);
						userAnimalMedalStored.Remains = afterRemains;
						userAnimalMedalStored.Save();

						var userCommonModule = new UserCommonModule();
						userCommonModule.UpdateConcentrationData(concentrationData);

						mCurrentLife = ConcentrationModel.Get().Life;

						var presentationModule = new PresentationPopupEffectConcentrationModule();
						presentationModule.SetHeartStock(mCurrentLife);

						presentationModule.UpdateBoxes(true);

						presentationModule.UpdateIncentives();
						mFinishedCom = true;
					}
				}), null);

			mStateMachine.SwitchTo(StateWaitMedalSelectApi);
		}
		#endregion

		#region NoMedalMessage
		private void StateStartNoMedalMessage() {
			mStateMachine.SwitchTo(StateWaitNoMedalMessage);
		}
		#endregion

		#region RetryConfirmDialog
		/// <summary>
		/// The dialog shows the continue cost and the player's current gems;
		/// StateWaitRetryConfirmDialog compares the same two values after OK.
		/// </summary>
		private void StateStartRetryConfirmDialog() {
			mIsOk = false;
			mIsCancel = false;

			var balance = ConcentrationBalanceModel.Get();
			var user = UserStatusModel.Get();

			Logger.Trace.Gem.Add(Logger.Trace.Gem.RouteCode.CONTINUE_CONCENTRATION,
					EdenUserModel.Get().ActiveIslandId);

			var viewEngine = ViewEngine.GetInstance();
			
			var okDelegate = new LwfPopupWindow.ButtonDelegator(()  => {
				mIsOk = true;
			});

			var cancelDelegate = new LwfPopupWindow.ButtonDelegator(()  => {
				mIsCancel = true;
			});

			viewEngine.ShowPopup(LwfPopupWindow.WindowType.M,
				LwfPopupWindow.BackgroundType.MAGICBERRY_USE3,
				LwfPopupWindow.Label.SHOW_OK_CANCEL,
				MasterTextModel.GetMessage("PopupEffectConcentraion_RetryConfirm_Message"),
				string.Empty,
				string.Empty,
				string.Empty,
				System.Convert.ToInt32(balance.ContinueGem),
				0,
				System.Convert.ToInt32(user.Gem),
				0,
				0,
				0,
				-1,
				-1,
				null,null,null,null,
				okDelegate,
				cancelDelegate,
				null,
				false,
				false,
				null,
				null,
				null);
				mStateMachine.SwitchTo(StateWaitRetryConfirmDialog);
		}
		#endregion

		#region SelectingBox
		/// <summary>
		/// Only forwards to StateWaitSelectingBox; the view was already prepared by whichever state
		/// came before.
		/// </summary>
		private void StateStartSelectingBox() {
			mStateMachine.SwitchTo(StateWaitSelectingBox);
		}
		#endregion

		#region SelectingMedal
		private void StateStartSelectingMedal() {
			mStateMachine.SwitchTo(StateWaitSelectingMedal);
		}
		#endregion

		#region SuccessFinishPopup
		/// <summary>
		/// The result view is added on top, so its events are read from
		/// "Popup.Effect.Concentration.Result" rather than from the main view.
		/// </summary>
		private void StateStartSuccessFinishPopup() {
			ViewEngine.GetInstance().AddView("Popup.Effect.Concentration.Result");
			mStateMachine.SwitchTo(StateWaitSuccessFinishPopup);
		}
		#endregion

		#region SuccessMessage
		/// <summary>
		/// Both boxes of the pair get the OK label; StateWaitSuccessMessage hides them again after
		/// "JudgementOKEnd".
		/// </summary>
		private void StateStartSuccessMessage() {
			var presentationModule = new PresentationPopupEffectConcentrationModule();
			presentationModule.SetBalloonMessage(MasterTextModel.GetMessage("PopupEffectConcentraion_OpenSuccess_Message"));
			presentationModule.SetBalloonLabel("FLIP");
			presentationModule.SetJudgmentLabel(mSelectedBoxId, "OK");
			presentationModule.SetJudgmentLabel(mPreviousSelectedBoxId, "OK");
			mStateMachine.SwitchTo(StateWaitSuccessMessage);
		}
		#endregion

		#region UseGemEffect
		/// <summary>
		/// Played after a successful continue; "MagicBerryEnd" leads to the heart count-up.
		/// </summary>
		private void StateStartUseGemEffect() {
			var presentationModule = new PresentationPopupEffectConcentrationModule();
			presentationModule.SetMagicberryLabel("MAGICBERRY");
			mStateMachine.SwitchTo(StateWaitUseGemEffect);
		}
		#endregion

		#region WaitEvents.
		/// <summary>
		/// Every wait loop drains all queued events for the view in one frame; events whose names
		/// match no case are popped and dropped, and the loop keeps reading after a switch.
		/// </summary>
		private void StateWaitBoxOpenAnimation() {
			EventInfo eventInfo;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Concentration", out eventInfo)) {
				switch (eventInfo.Name) {
				case "JudgeResult":
					var presentationModule = new PresentationPopupEffectConcentrationModule();
					presentationModule.SetBoxLabel(mSelectedBoxId, "OPEN_END");

					// While the model still reports a temporarily opened box, the player keeps
					// selecting; otherwise the open finished a pair, which is judged by
					// mIsDecreaseLife.
					if (ConcentrationModel.Get().HasTemporaryOpenedId()) {
						// ItemName takes the zero-based index, so box 5 reads item 4.
						var itemName = ConcentrationModel.Get().ItemName(mSelectedBoxId-1);
						string message = MasterTextModel.GetMessage("PopupEffectConcentraion_ItemName_Message")
								.Replace("#{ItemName}", itemName);

						presentationModule.SetBalloonMessage(message);

						if (mIsFirstBalloonMessage) {
							mIsFirstBalloonMessage = false;

							// First waiting start, so fade update balloon.

							presentationModule.SetBalloonLabel("FADE");
						} else {
							presentationModule.SetBalloonLabel("FLIP");
						}

						mStateMachine.SwitchTo(StateStartSelectingBox);
					} else {

						presentationModule.SetBalloonLabel("STOP");

						if (mIsDecreaseLife) {
							mStateMachine.SwitchTo(StateStartFailedMessage);
						} else {
							mStateMachine.SwitchTo(StateStartSuccessMessage);
						}
					}
					break;
				}
			}
		}

		/// <summary>
		/// Advances only after a successful box-open response; a response that is not OK leaves
		/// this state polling.
		/// </summary>
		private void StateWaitBoxSelectApi() {
			if (mFinishedCom) {
				mStateMachine.SwitchTo(StateStartBoxOpenAnimation);
			}
		}

		/// <summary>
		/// Redraws the boxes from the model once the close animation ends, then returns to
		/// selection.
		/// </summary>
		private void StateWaitCloseBox() {
			EventInfo eventInfo;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Concentration", out eventInfo)) {
				switch (eventInfo.Name) {
				case "BoxCloseEnd":
					var presentationModule = new PresentationPopupEffectConcentrationModule();
					presentationModule.UpdateBoxes(true);

					mStateMachine.SwitchTo(StateStartSelectingBox);
					break;
				}
			}
		}

		/// <summary>
		/// HasOpenedId decides the ending: at least one opened box gives the result popup, none
		/// gives game over.
		/// </summary>
		private void StateWaitConcentrationEndApi() {
			if (mFinishedCom) {
				if (ConcentrationModel.Get().HasOpenedId()) {
					mStateMachine.SwitchTo(StateStartSuccessFinishPopup);
				} else {
					mStateMachine.SwitchTo(StateStartFailedAnimation);
				}
			}
		}

		/// <summary>
		/// Waits for the continue response before playing the gem effect.
		/// </summary>
		private void StateWaitContinueApi() {
			if (mFinishedCom) {
				mStateMachine.SwitchTo(StateStartUseGemEffect);
			}
		}

		private void StateWaitFailedAnimation() {
			EventInfo eventInfo;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Concentration", out eventInfo)) {
				switch (eventInfo.Name) {
				case "GameOverEnd":
					var presentationModule = new PresentationPopupEffectConcentrationModule();
					presentationModule.SetSignalLabel("HIDDEN");

					mStateMachine.SwitchTo(StateStartFailedFinishMessage);
					break;
				}
			}
		}

		private void StateWaitFailedFinishMessage() {
			EventInfo eventInfo;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Concentration", out eventInfo)) {
				switch (eventInfo.Name) {
				case "ConcentrationEnd":
					mStateMachine.SwitchTo(StateDone);
					break;
				}
			}
		}

		/// <summary>
		/// After an NG judgment, life at zero or below offers a paid retry; otherwise open boxes
		/// are closed and play goes on.
		/// </summary>
		private void StateWaitFailedMessage() {
			EventInfo eventInfo;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Concentration", out eventInfo)) {
				switch (eventInfo.Name) {
				case "JudgementNGEnd":
					var presentationModule = new PresentationPopupEffectConcentrationModule();
					presentationModule.SetBalloonLabel("STOP");
					presentationModule.SetHeartIconLabel("STOP");
					presentationModule.SetJudgmentLabel(mSelectedBoxId, "HIDDEN");
					presentationModule.SetJudgmentLabel(mPreviousSelectedBoxId, "HIDDEN");

					if (mCurrentLife <= 0) {
						mStateMachine.SwitchTo(StateStartRetryConfirmDialog);
					} else {
						mStateMachine.SwitchTo(StateStartCloseBox);
					}
					break;
				}
			}
		}

		private void StateWaitFirstEvent() {
			EventInfo eventInfo;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Concentration", out eventInfo)) {
				switch (eventInfo.Name) {
				case "JudgeFirstTime":
					var presentationModule = new PresentationPopupEffectConcentrationModule();

					// Whether there is a model of already started concentration.
					if (ConcentrationModel.Get(false) != null) {

						SoundEngine.GetInstance().PlayBGM("BGM.Concentration", true);

						var model = ConcentrationModel.Get();

						if (model.HasTemporaryOpenedId()) {
							// Restores the open box as the current selection, so the next pick
							// records it as mPreviousSelectedBoxId for the judgment labels.
							mSelectedBoxId = model.TemporaryOpenedBoxId()+1;
						}

						mCurrentLife = model.Life;

						presentationModule.SetHeartStock(mCurrentLife);
						presentationModule.StartSelectingBoxImmidately();
						presentationModule.UpdateBoxes(true);
						presentationModule.UpdateIncentives();

						// A resumed game with no life left goes straight to the retry dialog.
						if (mCurrentLife <= 0) {
							mStateMachine.SwitchTo(StateStartRetryConfirmDialog);
						} else {
							mStateMachine.SwitchTo(StateStartSelectingBox);
						}


					} else {

						// No start concentration.

						var medalList = UserAnimalMedalStoredModel.Find();
						// Only medals with Remains above zero count; with none, the no-medal
						// message ends the session.
						var medalCount = medalList.Where(m => m.Remains > 0).Count();

						if (medalCount == 0) {
							presentationModule.StartNoMedalMessage();
							mStateMachine.SwitchTo(StateStartNoMedalMessage);
							break;
						}

						// Whether it is already passing the first-time.
						if (!EdenUserModule.ConfirmTutorialBit((ushort)EdenUserModel.TutorialBit.CONCENTRATION)) {
							presentationModule.StartFirstTimeMessage();
							mStateMachine.SwitchTo(StateStartFirstTimeMessage);
						} else {
							presentationModule.StartSelectingMedal();
							mStateMachine.SwitchTo(StateStartSelectingMedal);
						}


					}
					break;
				}
			}
		}

		private void StateWaitFirstTimeMessage() {
			EventInfo eventInfo;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Concentration", out eventInfo)) {
				switch (eventInfo.Name) {
				case "MessageFirst3":
					var communicationModule = new CommunicationModule();
					// The tutorial update is not awaited: the state moves to medal selection at
					// once, and the callback saves the returned tutorial value only if "user" is
					// present.
					communicationModule.TutorialUpdate((ushort)EdenUserModel.TutorialBit.CONCENTRATION, (res => {
						var data = res.Data;
						if (data["user"] != null) {

							var userData = data["user"];
							var tutorial = System.Convert.ToInt32(userData["tutorial"].ToString());

							var userModel = EdenUserModel.Get ();
							userModel.Tutorial = tutorial;
							userModel.Save ();
						}
					}), null);
				
					mStateMachine.SwitchTo(StateStartSelectingMedal);
					break;
				}
			}
		}

		private void StateWaitGameStartAnimation() {
			EventInfo eventInfo;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Concentration", out eventInfo)) {
				switch (eventInfo.Name) {
				case "GameStart":
					mStateMachine.SwitchTo(StateStartSelectingBox);
					break;
				}
			}
		}

		/// <summary>
		/// The shop popup is stepped here every frame, because this state owns it while it is open.
		/// </summary>
		private void StateWaitGemShop() {
			mShopGem.Update();

			if (mShopGem.IsDone) {
				mStateMachine.SwitchTo(StateStartRetryConfirmDialog);
			}
		}

		private void StateWaitHeartCountUp() {
			EventInfo eventInfo;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Concentration", out eventInfo)) {
				switch (eventInfo.Name) {
				case "GetHeartEnd":
					var presentationModule = new PresentationPopupEffectConcentrationModule();
					presentationModule.SetHeartIconLabel("STOP");
					mStateMachine.SwitchTo(StateStartCloseBox);
					break;
				}
			}
		}

		/// <summary>
		/// If both flags are set, OK wins because it is checked first.
		/// </summary>
		private void StateWaitMedalConfirmDialog() {
			if (mIsOk) {
				mStateMachine.SwitchTo(StateStartMedalSelectApi);
			} else if (mIsCancel) {
				mStateMachine.SwitchTo(StateStartSelectingMedal);
			}
		}

		private void StateWaitMedalSelectApi() {
			if (mFinishedCom) {
				mStateMachine.SwitchTo(StateStartGameStartAnimation);
			}
		}

		/// <summary>
		/// "NoMedalEnd" closes the mini-game without any server call.
		/// </summary>
		private void StateWaitNoMedalMessage() {
			EventInfo eventInfo;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Concentration", out eventInfo)) {
				switch (eventInfo.Name) {
				case "NoMedalEnd":
					mStateMachine.SwitchTo(StateDone);
					break;
				}
			}
		}

		/// <summary>
		/// Example: a continue cost of 5 with 3 gems opens the shop; with 5 gems or more the
		/// continue API is called. Cancel ends the game on the server.
		/// </summary>
		private void StateWaitRetryConfirmDialog() {
			if (mIsOk) {
				var balance = ConcentrationBalanceModel.Get();
				var user = UserStatusModel.Get();
				if (balance.ContinueGem > user.Gem) {
					mStateMachine.SwitchTo(StateStartGemShop);
				} else {
					mStateMachine.SwitchTo(StateStartContinueApi);
				}
			} else if (mIsCancel) {
				mStateMachine.SwitchTo(StateStartConcentrationEndApi);
			}
		}

		private void StateWaitSelectingBox() {
			EventInfo eventInfo;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Concentration", out eventInfo)) {
				switch (eventInfo.Name) {
				case "Box1Press":
				case "Box2Press":
				case "Box3Press":
				case "Box4Press":
				case "Box5Press":
				case "Box6Press":
				case "Box7Press":
				case "Box8Press":
				case "Box9Press":
				case "Box10Press":
				case "Box11Press":
				case "Box12Press":
					// The previous pick is saved before being overwritten, so the two ids always
					// hold the last two selections.
					mPreviousSelectedBoxId = mSelectedBoxId;
					mSelectedBoxId = GetBoxId(eventInfo.Name);
					mStateMachine.SwitchTo(StateStartBoxSelectApi);
					break;
				}
			}
		}

		private void StateWaitSelectingMedal() {
			EventInfo eventInfo;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Concentration", out eventInfo)) {
				switch (eventInfo.Name) {
				case "BackPress":
				case "EscapePress":
					mStateMachine.SwitchTo(StateDone);
					break;
				case "HitEvent":
					// Despite its name, the event data is an index into the medals with Remains
					// above zero, sorted by MedalMasterId; e.g. remaining ids 4, 9, 12 and data
					// "1" select 9. An index at or past the count makes ElementAt throw.
					int medalMasterId = System.Convert.ToInt32(eventInfo.Data);

					var medalList = UserAnimalMedalStoredModel.Find();
					mSelectedMedalId = medalList
										.Where( m => m.Remains > 0)
										.OrderBy( m => m.MedalMasterId)
										.ElementAt(medalMasterId)
										.MedalMasterId;
					mStateMachine.SwitchTo(StateStartMedalConfirmDialog);
					break;
				}
			}
		}

		/// <summary>
		/// Closing the result view with OK ends the session through StateDone.
		/// </summary>
		private void StateWaitSuccessFinishPopup() {
			EventInfo eventInfo;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Concentration.Result", out eventInfo)) {
				switch (eventInfo.Name) {
				case "OkPress":
					ViewEngine.GetInstance().RemoveView("Popup.Effect.Concentration.Result");
					mStateMachine.SwitchTo(StateDone);
					break;
				}
			}
		}

		private void StateWaitSuccessMessage() {
			EventInfo eventInfo;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Concentration", out eventInfo)) {
				switch (eventInfo.Name) {
				case "JudgementOKEnd":
					var presentationModule = new PresentationPopupEffectConcentrationModule();
					presentationModule.SetJudgmentLabel(mSelectedBoxId, "HIDDEN");
					presentationModule.SetJudgmentLabel(mPreviousSelectedBoxId, "HIDDEN");
					presentationModule.SetBalloonLabel("STOP");
					presentationModule.SetHeartIconLabel("STOP");

					// If closed boxes remain, play continues; when none remain, the game is
					// finished and the result popup is shown.
					if (ConcentrationModel.Get().HasClosedId()) {
						mStateMachine.SwitchTo(StateStartSelectingBox);
					} else {
						mStateMachine.SwitchTo(StateStartSuccessFinishPopup);
					}
					break;
				}
			}
		}

		/// <summary>
		/// Stops the magicberry label before the heart count-up shows the restored life.
		/// </summary>
		private void StateWaitUseGemEffect() {
			EventInfo eventInfo;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Concentration", out eventInfo)) {
				switch (eventInfo.Name) {
				case "MagicBerryEnd":
					var presentationModule = new PresentationPopupEffectConcentrationModule();
					presentationModule.SetMagicberryLabel("STOP");
					mStateMachine.SwitchTo(StateStartHeartCountUp);
					break;
				}
			}
		}

		#endregion

	}
}
