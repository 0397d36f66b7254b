/*
 * Runs the animal evolution flow as a state machine that the owner advances by calling Update once
 * per frame; each state either waits on a flag or switches to the next state. It starts a heart
 * effect on the active map element and opens the evolution menu. When the player confirms a
 * pairing, it sends a breeding request, or offers gems to cover missing points, or, when every
 * breeding slot is in use, offers either a discounted capacity purchase or gems to shorten the
 * breeding with the shortest remaining time. Popup callbacks set mDecided and mIsOk, and server
 * callbacks set mFinishedCom; the polling states read these fields. The owner reads IsDone or
 * IsCancelled and can request a stop through ShouldCancel.
 */
using System;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class AnimalEvolution
	{
		/// <summary>
		/// Gem shop popup created when the player lacks gems; it is updated every frame in
		/// StateWaitBuyGem until it reports done.
		/// </summary>
		private PopupShopGem mShopGem;
		private bool mDone;
		private bool mCanceled;
		private bool mShouldCancel;
		/// <summary>
		/// Instance id of the animal taken from the active map element; the evolution menu is
		/// opened for it.
		/// </summary>
		private long mBaseId;
		/// <summary>
		/// Instance id of the partner animal picked in the menu, read when Evolution is pressed.
		/// </summary>
		private long mMaterialId;
		private BuyBreedingCapacity mBuyBreedingCapacity;
		private StateMachine mStateMachine;
		/// <summary>
		/// Set by server response callbacks and polled by the Receive states, so it is cleared
		/// before each request is sent.
		/// </summary>
		private bool mFinishedCom;
		/// <summary>
		/// Gem cost of the missing points, computed in StateCheckCanEvolve and compared with the
		/// user's gems in StateConfirmGemAnimalBreeding.
		/// </summary>
		private int mRequiredGem;
		/// <summary>
		/// State chosen by the gem-reduce response callback; StateReceiveGemReduceBreeding switches
		/// to it once the response has arrived.
		/// </summary>
		private Action mNextState;
		/// <summary>
		/// Breeding instance with the shortest remaining time, filled by GetShortestRestTime and
		/// reused by the reduce effect and the icon action.
		/// </summary>
		private long mReduceInstanceId;
		/// <summary>
		/// Handle of the heart effect started in StateStart, which both exit states use to finish
		/// that effect.
		/// </summary>
		private long mEffectInstanceId;
		private bool mIsFinishedGemReduceEffect;
		/// <summary>
		/// mIsOk and mDecided are set by popup callbacks. Each Confirm state returns until mDecided
		/// is true and then branches on mIsOk, so both fields are reset before every popup is
		/// shown.
		/// </summary>
		private bool mIsOk;
		private bool mDecided;

		public AnimalEvolution ()
		{
			// The machine starts in StateStart, so the first Update call begins the heart effect
			// and opens the menu.
			initState ();
		}

		public bool IsDone {
			get { return mDone; }
		}

		public bool IsCancelled {
			get { return mCanceled; }
		}

		/// <summary>
		/// Only StateWaitEvolutionList reads this flag, so a cancel request waits until the flow is
		/// back at the menu.
		/// </summary>
		public bool ShouldCancel {
			get{ return mShouldCancel;}
			set{ mShouldCancel = value;}
		}

		public void Update ()
		{
			execState ();
		}
		
		private void initState ()
		{
			mStateMachine = new StateMachine ("AnimalEvolution");
			mStateMachine.Spawn (StateStart);
		}
		
		private void execState ()
		{
			mStateMachine.Exec ();
		}

		private void StateCancelled ()
		{
			// The cancelled exit and the done exit clean up in the same way: they finish the heart
			// effect and clear the active map element, and only the flag they set differs.
			new AnimalBreedingModule ().FinishHeartEffect (mEffectInstanceId);
			new ActiveMapElementModule ().Clear ();
			mCanceled = true;
			mStateMachine.Exit ();
		}

		private void StateCheckCanEvolve ()
		{
			AnimalBreedingModule moduleBreeding = new AnimalBreedingModule ();
			// If the number of active breedings has reached the island maximum, the flow moves to
			// offers that free or add a slot, and no breeding request is sent.
			if (moduleBreeding.GetBreedingCount () >= new IslandModule ().GetActiveBreedingMax ()) {
				//孵化場所数以上には交配できない場合
				mStateMachine.SwitchTo (StateCheckSale);
			} else {
				UserStatusModel model = UserStatusModel.Get (true);
				int cost = moduleBreeding.GetEvolutionCost (mBaseId, mMaterialId);
				if (model.Point < cost) {
					//孵化場所数以上には交配できるが、想いが足りない場合、再度確認
					mDecided = false;
					mIsOk = false;
					// The missing points are converted to gems. For example, lack 30 at rate 10
					// gives 3 gems, while lack 2 at rate 10 rounds 0.2 down to 0, which the check
					// below raises to 1, so the cost is never zero.
					int lack = cost - model.Point;
					float rate = UserBalanceModel.Get (true).GetGemRangeByLp (lack);
					mRequiredGem = (int)System.Math.Round (((double)lack) / rate);
					if (mRequiredGem <= 0) {
						mRequiredGem = 1;
					}
					// The OK/Cancel popup shows the missing points and the gem cost. Its callbacks
					// set mDecided and mIsOk, which StateConfirmGemAnimalBreeding polls.
					global::ViewEngine.GetInstance ().ShowPopup (global::LwfPopupWindow.WindowType.M, global::LwfPopupWindow.BackgroundType.MAGICBERRY_USE, global::LwfPopupWindow.Label.SHOW_OK_CANCEL,
					                                             MasterTextModel.GetMessage ("PopupWindow_GemForPut_With_Error").Replace ("#{Point}", lack.ToString ()), string.Empty, string.Empty, string.Empty,
					                                             mRequiredGem, 0, 0, 0, 0, 0, -1, -1, null, null, null, delegate {mDecided = true;}, delegate {mIsOk = true;}, null, null, false, false, null, null, null);
					mStateMachine.SwitchTo (StateConfirmGemAnimalBreeding);
				} else {
					mStateMachine.SwitchTo (StateSendAnimalBreeding);
				}
			}
		}

		private void StateCheckSale ()
		{
			// When a capacity discount is available, the flow hands control to a
			// BuyBreedingCapacity sub-flow. Otherwise it offers to spend gems to finish the
			// breeding with the shortest remaining time.
			if (UserBalanceModel.Get (true).IsDiscountBreedingMax) {
				//値引きできるので値引きの案内を行う
				mBuyBreedingCapacity = new BuyBreedingCapacity (Logger.Trace.Gem.RouteCode.EXPAND_BREEDING_MAX_AT_BREEDING_TAP_AND_SALE);
				mStateMachine.SwitchTo (StateWaitBuyBreedingCapacity);
			} else {
				//値引きできない場合、ジェムで解決できるか確認する
				AnimalBreedingModule moduleBreeding = new AnimalBreedingModule ();
				long leastTime;
				moduleBreeding.GetShortestRestTime (out leastTime);
				// The gem price shown here is computed from the value returned through leastTime.
				// StateSendGemReduceBreeding queries the shortest breeding again and recomputes
				// the price before it pays.
				int gem = moduleBreeding.GetRequiredGemToBorn (leastTime);
				mDecided = false;
				mIsOk = false;
				global::ViewEngine.GetInstance ().ShowPopup (global::LwfPopupWindow.WindowType.M, global::LwfPopupWindow.BackgroundType.MAGICBERRY_USE, global::LwfPopupWindow.Label.SHOW_OK_CANCEL,
				                                             MasterTextModel.GetMessage ("PopupWindow_BreedingOverExpand"), string.Empty, string.Empty, string.Empty,
				                                             gem, 0, 0, 0, 0, 0, -1, -1, null, null, null, delegate {mDecided = true;}, delegate {mIsOk = true;}, null, null, false, false, null, null, null);
				mStateMachine.SwitchTo (StateConfirmGemReduceBreeding);
			}
		}

		private void StateConfirmEvolution ()
		{
			if (!mDecided) {
				return;
			}
			// Accepting the confirmation does not send anything yet. StateCheckCanEvolve first
			// checks slot capacity and points.
			if (mIsOk) {
				mStateMachine.SwitchTo (StateCheckCanEvolve);
			} else {
				mStateMachine.SwitchTo (StateCancelled);
			}
		}

		private void StateConfirmGemAnimalBreeding ()
		{
			if (!mDecided) {
				return;
			}
			if (mIsOk) {
				//ジェムで想い値不足を解決できるか確認する
				if (UserStatusModel.Get (true).Gem >= mRequiredGem) {
					mStateMachine.SwitchTo (StateSendGemAnimalBreeding);
				} else {
					mStateMachine.SwitchTo (StateStartBuyGem);
				}
			} else {
				mStateMachine.SwitchTo (StateWaitEvolutionList);
			}
		}

		private void StateConfirmGemReduceBreeding ()
		{
			if (!mDecided) {
				return;
			}
			if (mIsOk) {
				mStateMachine.SwitchTo (StateSendGemReduceBreeding);
			} else {
				// Declining the slot offer returns the player to the evolution menu and keeps the
				// flow running.
				mStateMachine.SwitchTo (StateWaitEvolutionList);
				return;
			}
		}

		private void StateDone ()
		{
			new AnimalBreedingModule ().FinishHeartEffect (mEffectInstanceId);
			new ActiveMapElementModule ().Clear ();
			mDone = true;
			mStateMachine.Exit ();
		}
		
		private void StateHelp ()
		{
			EventInfo eventInfo;
			// Drains every queued help-popup event this frame. A close or escape removes the popup
			// and returns to the menu.
			while (ViewEngine.GetInstance ().TryPopEvent ("Popup.Help.Animal.Evolution", out eventInfo)) {
				switch (eventInfo.Name) {
				case "ClosePress":
				case "EscapePress":
					ViewEngine.GetInstance ().RemoveView ("Popup.Help.Animal.Evolution");
					mStateMachine.SwitchTo (StateWaitEvolutionList);
					break;
				}
			}
		}

		/// <summary>
		/// Waits for the plain breeding response, then finishes the flow.
		/// </summary>
		private void StateReceiveAnimalBreeding ()
		{
			//完了待ち
			if (mFinishedCom) {
				//交尾終了
				mStateMachine.SwitchTo (StateDone);
			}
		}

		/// <summary>
		/// Waits for the gem-paid breeding response, then plays the magicberry effect before
		/// finishing.
		/// </summary>
		private void StateReceiveGemAnimalBreeding ()
		{
			//完了待ち
			if (mFinishedCom) {
				//交尾終了
				mStateMachine.SwitchTo (StateStartPopupEffectMagicberryByEvolution);
			}
		}

		private void StateReceiveGemReduceBreeding ()
		{
			if (mFinishedCom) {
				// mNextState is set by the response callback before it sets mFinishedCom, so the
				// state to switch to is known by the time this check passes.
				mStateMachine.SwitchTo (mNextState);
			}
		}

		private void StateSendAnimalBreeding ()
		{
			mFinishedCom = false;
			// Sends the plain breeding request. The state switches to the Receive state right
			// away, without waiting for the response. The callback stores the new status and
			// breeding data and then starts the breeding.
			new CommunicationModule ().AnimalBreeding (
				mBaseId,
				mMaterialId,
				(Response res) => {
					if (res.IsStatusOK) {
						new UserCommonModule ().UpdateStatus (res.Data);
						new AnimalBreedingModule ().UpdateBreedingModel (res.Data ["animal_breeding"]);
						mFinishedCom = true;
						Game.Current.StartAnimalBreeding ();
					}
				},
				null
				);
			mStateMachine.SwitchTo (StateReceiveAnimalBreeding);
		}

		private void StateSendGemAnimalBreeding ()
		{
			mFinishedCom = false;
			// Same request as the plain breeding but paid with gems. Breeding is started later,
			// when the magicberry effect reports Done.
			new CommunicationModule ().GemAnimalBreeding (
				mBaseId,
				mMaterialId,
				18,
				(Response res) => {
					if (res.IsStatusOK) {
						new UserCommonModule ().UpdateStatus (res.Data);
						new AnimalBreedingModule ().UpdateBreedingModel (res.Data ["animal_breeding"]);
						mFinishedCom = true;
					}
				},
				null
				);
			mStateMachine.SwitchTo (StateReceiveGemAnimalBreeding);
		}

		private void StateSendGemReduceBreeding ()
		{
			AnimalBreedingModule module = new AnimalBreedingModule ();
			// A false result means no breeding is still pending, so the player is told the animal
			// has already hatched.
			bool ret = module.GetShortestRestTime (out mReduceInstanceId);
			if (!ret) {
				//すでに生まれていれば、アラート
				mStateMachine.SwitchTo (StateStartAlreadyBornPopup);
			} else {
				int gem = module.GetRequiredGemToBorn (mReduceInstanceId);
				if (UserStatusModel.Get (true).Gem >= gem) {
					//経過時間短縮が選択肢、ジェムで交配
					mNextState = null;
					mFinishedCom = false;
					// The callback sets mFinishedCom for any status. An error response sends the
					// flow to the already-born popup, whose message uses the same code 31404 that
					// is passed in the list here.
					new CommunicationModule ().GemReduceBreeding (
						mReduceInstanceId,
						20,
						(Response res) => {
							mFinishedCom = true;
							if (res.IsStatusOK) {
								new UserCommonModule ().UpdateStatus (res.Data);
								module.UpdateUserModel (res.Data ["breeding"]);
								// Interaction stays blocked under the EFFECT_GEM_REDUCE key until
								// StateWaitGemReduceBreedingEffect unlocks it after the effect
								// ends.
								ViewEngine.GetInstance ().BlockInteraction (EdenConstants.EFFECT_GEM_REDUCE);
								mNextState = StateStartGemReduceBreedingEffect;
							} else {
								mNextState = StateStartAlreadyBornPopup;
							}
						},
						new List<int> {
							31404
						}
					);
					mStateMachine.SwitchTo (StateReceiveGemReduceBreeding);
				} else {
					//ジェム購入入り口に遷移
					mStateMachine.SwitchTo (StateStartBuyGem);
				}
			}
		}

		private void StateStart ()
		{
			// Stops the player from moving the map while the flow runs.
			Interaction.Instance.SetMovable (false);
			PresentationActiveMapElementModel active = PresentationActiveMapElementModel.Get (true);
			mEffectInstanceId = new AnimalBreedingModule ().StartHeartEffect (active.InstanceId, active.GridPosition);
			mStateMachine.SwitchTo (StateStartEvolutionList);
		}

		private void StateStartAlreadyBornPopup ()
		{
			mDecided = false;
			// OK-only popup. Its single callback sets mDecided, and StateWaitAlreadyBornPopup
			// waits for that before returning to the menu.
			ViewEngine.GetInstance ().ShowPopup (global::LwfPopupWindow.WindowType.M, global::LwfPopupWindow.BackgroundType.NORMAL, global::LwfPopupWindow.Label.SHOW_OK,
			                                 MasterTextModel.GetErrorMessage (31404), string.Empty, string.Empty, string.Empty,
			                                 0, 0, 0, 0, 0, 0, -1, -1, null, null, null, delegate {mDecided = true;}, null, null, null, false, false, null, null, null);
			mStateMachine.SwitchTo (StateWaitAlreadyBornPopup);
		}

		private void StateStartBuyGem ()
		{
			mShopGem = new PopupShopGem (true);
			mStateMachine.SwitchTo (StateWaitBuyGem);
		}

		private void StateStartEvolutionList ()
		{
			PresentationActiveMapElementModel active = PresentationActiveMapElementModel.Get (false);
			// Only an active element whose Type casts to 2 is accepted; any other type throws.
			if (active != null && (int)active.Type != 2) {
				throw new EdenException ("[AnimalSellModule] wrong object type. active.Type = {0}", active.Type.ToString ());
			}
			mBaseId = active.InstanceId;
			ViewEngine.GetInstance ().ChangeView ("Menu.Main.Animal.Evolution", mBaseId);
			mStateMachine.SwitchTo (StateWaitEvolutionList);
		}

		private void StateStartGemReduceBreedingEffect ()
		{
			mIsFinishedGemReduceEffect = false;
			PresentationBreedingModel model = PresentationBreedingModel.Get (mReduceInstanceId, true);
			PresentationMapEffectModule effect = new PresentationMapEffectModule ();
			// Plays the effect at the breeding's position, offset in Z by half a grid margin. The
			// completion callback sets the flag that StateWaitGemReduceBreedingEffect polls.
			effect.SetData (
				PresentationMapEffectModule.EffectType.effect_plant_fertilizer,
				model.PositionX,
				model.PositionY,
				model.PositionZ - GridPosition.MAP_GRID_Z_MARGIN * 0.5f,
				new AnimalBreedingModule ().GetHeight (typeof(PresentationBreedingModel), mReduceInstanceId),
				null,
				(obj) => {
					mIsFinishedGemReduceEffect = true;
				}
			);
			mStateMachine.SwitchTo (StateWaitGemReduceBreedingEffect);
		}

		private void StateStartPopupEffectMagicberryByEvolution ()
		{
			// The magicberry popup reports a Done event, which
			// StateWaitPopupEffectMagicberryByEvolution waits for.
			ViewEngine.GetInstance ().AddView ("Popup.Effect.Magicberry", null);
			SoundEngine.GetInstance ().PlaySE ("Code.Fertilizer");
			mStateMachine.SwitchTo (StateWaitPopupEffectMagicberryByEvolution);
		}

		private void StateWaitAlreadyBornPopup ()
		{
			if (mDecided) {
				mStateMachine.SwitchTo (StateWaitEvolutionList);
			}
		}

		private void StateWaitBuyBreedingCapacity ()
		{
			// The capacity purchase sub-flow only advances while this state calls its Update. The
			// flow returns to the menu however that purchase ends.
			mBuyBreedingCapacity.Update ();
			if (mBuyBreedingCapacity.IsDone) {
				mStateMachine.SwitchTo (StateWaitEvolutionList);
			}
		}

		private void StateWaitBuyGem ()
		{
			mShopGem.Update ();
			if (mShopGem.IsDone) {
				mStateMachine.SwitchTo (StateCancelled);
			}
		}

		private void StateWaitEvolutionList ()
		{
			// Cancel and the active-object check are tested before menu events, so queued events
			// are left unread in the frame either of them fires.
			if (mShouldCancel) {
				mStateMachine.SwitchTo (StateCancelled);
				return;
			}

			if (Interaction.Instance.ActiveObjectUpdated) {
				mStateMachine.SwitchTo (StateDone);
				return;
			}
			
			EventInfo eventInfo;
			while (ViewEngine.GetInstance ().TryPopEvent ("Menu.Main.Animal.Evolution", out eventInfo)) {
				switch (eventInfo.Name) {
				case "HitEvent":
					// The event data is the index of the tapped list entry, and it is passed on to
					// the menu module as the new selection.
					int index = Convert.ToInt32 (eventInfo.Data);
					new PresentationMenuMainAnimalEvolutionModule ().Select (mBaseId, index);
					break;
					
				case "ClosePress":
				case "EscapePress":
					mStateMachine.SwitchTo (StateCancelled);
					break;

				case "HelpPress":
					ViewEngine.GetInstance ().AddView ("Popup.Help.Animal.Evolution", null);
					mStateMachine.SwitchTo (StateHelp);
					break;

				case "EvolutionPress":
					mIsOk = false;
					mDecided = false;
					mMaterialId = new PresentationMenuMainAnimalEvolutionModule ().GetSelectId ();
					List<string> strList = new List<string> ();
					// The rare and charm checks each add at most one warning. That gives zero, one
					// or two lines, which choose the popup size and background below.
					if (UserAnimalModel.Get (mBaseId, true).IsRare () || UserAnimalModel.Get (mMaterialId, true).IsRare ()) {
						strList.Add (MasterTextModel.GetMessage ("PopupWindow_AnimalSell_Alert_Rare"));
					}
					if (UserAnimalModel.Get (mBaseId, true).CharmMasterId > 0 || UserAnimalModel.Get (mMaterialId, true).CharmMasterId > 0) {
						strList.Add (MasterTextModel.GetMessage ("PopupWindow_AnimalSell_Alert_Charm"));
					}
					LwfPopupWindow.WindowType windowType;
					LwfPopupWindow.BackgroundType backType;
					string str1 = null, str2 = null;
					if (strList.Count == 2) {
						windowType = LwfPopupWindow.WindowType.ML;
						backType = LwfPopupWindow.BackgroundType.ALERT2;
						str1 = strList[0];
						str2 = strList[1];
					} else if (strList.Count == 1) {
						windowType = LwfPopupWindow.WindowType.M;
						backType = LwfPopupWindow.BackgroundType.ALERT;
						str1 = strList[0];
					} else {
						windowType = LwfPopupWindow.WindowType.M;
						backType = LwfPopupWindow.BackgroundType.NORMAL;
					}
					ViewEngine.GetInstance ().ShowPopup (windowType, backType, global::LwfPopupWindow.Label.SHOW_OK_CANCEL,
					                                     MasterTextModel.GetMessage ("PopupWindow_EvolutionConfirm"), str1, str2, string.Empty,
					                                     0, 0, 0, 0, 0, 0, -1, -1, null, null, null, delegate {mDecided = true;}, delegate {mIsOk = true;}, null, null, false, false, null, null, null);
					// StateConfirmEvolution polls the flags of the popup just shown. The loop
					// keeps draining events, so an event that follows in the same frame can still
					// switch the state again.
					mStateMachine.SwitchTo (StateConfirmEvolution);
					break;
				}
			}
		}

		private void StateWaitGemReduceBreedingEffect ()
		{
			if (mIsFinishedGemReduceEffect) {
				// After the effect ends, the breeding's icon action is checked and the input lock
				// is released before returning to the menu.
				new AnimalBreedingModule ().CheckAndAddAnimalIconAction (mReduceInstanceId);
				ViewEngine.GetInstance ().UnlockInteraction (EdenConstants.EFFECT_GEM_REDUCE);
				mStateMachine.SwitchTo (StateWaitEvolutionList);
			}
		}

		private void StateWaitPopupEffectMagicberryByEvolution ()
		{
			EventInfo eventInfo;
			while (ViewEngine.GetInstance ().TryPopEvent ("Popup.Effect.Magicberry", out eventInfo)) {
				switch (eventInfo.Name) {
				case "Done":
					ViewEngine.GetInstance ().RemoveView ("Popup.Effect.Magicberry");
					// On Done, the popup is removed, status listeners are notified, breeding
					// starts and the EFFECT_GEM interaction lock is released before the flow
					// finishes.
					UserStatusModel.Get (true).Notify ();
					Game.Current.StartAnimalBreeding ();
					ViewEngine.GetInstance ().UnlockInteraction (EdenConstants.EFFECT_GEM);
					mStateMachine.SwitchTo (StateDone);
					break;
				}
			}
		}
	}
}
