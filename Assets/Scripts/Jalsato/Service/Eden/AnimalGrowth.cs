/*
 * Runs the growth of one animal, the base, by consuming a second animal, the material, as a state
 * machine that Update advances once per call. The base is the animal at the active map element,
 * and the material is the one picked in the growth menu. The growth is paid with points, or with
 * gems if points fall short and the player agrees. Server, popup and effect callbacks only set
 * flags (mFinishedCom, mDecided, mIsOk, isFinishedEffect), which later states poll. The machine
 * exits only through StateDone or StateCanceled, which set IsDone or IsCanceled and give map
 * movement back.
 */
using Jalsato.Ville;
using static LwfPopupWindow;
using System.Collections.Generic;
namespace Jalsato.Service.Eden
{
	/// <summary>
	/// Owners keep calling Update until IsDone or IsCanceled turns true.
	/// </summary>
	public class AnimalGrowth
	{
		public AnimalGrowth ()
		{
			initState ();
		}
		public bool IsDone {
			get { return mDone; }
		}
		public bool IsCanceled {
			get { return mCanceled; }
		}
		
		/// <summary>
		/// Only StateWaitGrowthList reads this flag, so a cancel set while a popup, request or
		/// effect is running is not acted on.
		/// </summary>
		public bool ShouldCancel {
			get { return mShouldCancel; }
			set { mShouldCancel = value; }
		}
		public void Update ()
		{
			execState ();
		}
		private void initState ()
		{
			// The first Exec runs StateStart. Polling states such as StateConfirmGrowth return
			// early and depend on being run again on later Exec calls until they switch.
			mStateMachine = new StateMachine ("AnimalGrowth");
			
			mStateMachine.Spawn (StateStart);
		}
		private void execState ()
		{
			mStateMachine.Exec ();
		}
		private void StateCanceled ()
		{
			// StateWaitGrowthList may already have stopped this effect when the menu was closed.
			// Unlike StateDone, this path also clears the active map element.
			new AnimalBreedingModule ().FinishTwinkleEffect (mEffectInstanceId);
			new ActiveMapElementModule ().Clear();
			mCanceled = true;
			Interaction.Instance.SetMovable (true);
			mStateMachine.Exit ();
		}
		private void StateConfirmGrowth ()
		{
			// mDecided is set by the confirmation popup's first callback. Until then this state
			// returns and is polled again.
			if (!mDecided){
				return;
			}
			// mIsOk comes from the popup's second callback. An answered popup without it cancels
			// the whole flow instead of returning to the list.
			if (mIsOk){
				mStateMachine.SwitchTo(StateSendGrowth);
			}else{
				mStateMachine.SwitchTo(StateCanceled);
			}
		}
		private void StateConfirmUseGem()
		{
			if (!mDecided){
				return;
			}
			// Declining the gem offer cancels the growth outright rather than going back to the
			// menu.
			if (mIsOk){
				mStateMachine.SwitchTo(StateSendUseGemGrowth);

			}else{
				mStateMachine.SwitchTo(StateCanceled);
			}
		}
		private void StateDone ()
		{
			// Stops the twinkle started in StateStart. The active map element is left as it is.
			new AnimalBreedingModule ().FinishTwinkleEffect (mEffectInstanceId);
			mDone = true;
			Interaction.Instance.SetMovable (true);
			mStateMachine.Exit ();
		}
		
		private void StateHelp ()
		{
			EventInfo ei;

			// Drains every queued help event. Closing returns to the list state, whose menu view
			// stays open under the help popup.
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Help.Animal.Growth", out ei))
			{
				switch (ei.Name)
				{
					case "ClosePress":
					case "EscapePress":
						ViewEngine.GetInstance().RemoveView("Popup.Help.Animal.Growth", false);
						mStateMachine.SwitchTo(StateWaitGrowthList);
						break;
				}
			}
		}
		private void StatePopupMagicberry()
		{	
			EventInfo ei;
			while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Magicberry", out ei)){
				switch(ei.Name){
					// On the gem path mFinishedCom is already true here, so the camera-transition
					// wait only waits for the camera.
					case "Done":
						ViewEngine.GetInstance().RemoveView("Popup.Effect.Magicberry",false);
						mStateMachine.SwitchTo(StateStartCameraTransition);
					break;
				}
			}
		}

		private void StateSendGrowth ()
		{
			// The player's points are compared with the growth cost of the base animal. A
			// shortfall offers gems instead of sending.
			UserStatusModel status = UserStatusModel.Get (true);
			int totalPrice = new AnimalBreedingModule ().GetGrowthCost (mBaseId);
			if (status.Point < totalPrice) {
				// Both popup flags are cleared because they still hold the answers from the growth
				// confirmation.
				mDecided = false;
				mIsOk = false;
				int notEnoughPoint = totalPrice - (int)status.Point;
				float lpRange = UserBalanceModel.Get (true).GetGemRangeByLp (notEnoughPoint);
				// The shortfall is converted with Math.Round, which rounds halves to even, and is
				// clamped to at least 1. Example: a cost of 1000 with 400 points leaves 600 short;
				// a range of 250 gives 2.4, so 2 gems; 240 gives 2.5, so 2; and 1000 gives 0.6, so
				// 1.
				mRequiredGem = (int)System.Math.Round ((double)notEnoughPoint / (double)lpRange);
				if (mRequiredGem <= 0) {
					mRequiredGem = 1;
				}
				ViewEngine.GetInstance().ShowPopup (WindowType.M, BackgroundType.MAGICBERRY_USE, Label.SHOW_OK_CANCEL, 
				                                    MasterTextModel.GetMessage ("PopupWindow_GemForPut_With_Error").Replace ("#{Point}", notEnoughPoint.ToString()), 
				                                    string.Empty, string.Empty, string.Empty, mRequiredGem, 0, 0, 0, 0, 0, -1, -1, null, null, null, 
				                                    () =>  { mDecided = true;} , 
				                                    () =>  { mIsOk = true;}, 
				                                    null, null, false, false, null, null, null);
				mStateMachine.SwitchTo (StateConfirmUseGem);
			} else {
				mFinishedCom = false;
				new CommunicationModule ().AnimalGrowth (mBaseId, mMaterialId,
					(Response res) => {
						// Models change only on an OK response. mFinishedCom is set last, after
						// every model update, because StateWaitComAndCameraTransition waits on it.
						if (res.IsStatusOK) {
							//判断Leader是否进化合成中的一个动物
							EdenUserModel edenUser = EdenUserModel.Get(true);
							// If either animal was the leader, leadership moves to the base, which
							// remains after the growth. The material is also dropped from the
							// deck.
							if(edenUser.LeaderAnimalId == mBaseId || edenUser.LeaderAnimalId == mMaterialId){
								edenUser.LeaderAnimalId = mBaseId;
								edenUser.Save(false);
							}

							// Remove from deck info
							UserDeckModel userDeck = UserDeckModel.Get(true);
							userDeck.RemoveSlotId(mMaterialId);

							Jalsato.Ville.LitJson.JsonData animalData = res.Data ["user_animal"];
							//解锁					
							UserCommonModule ucmNotice = new UserCommonModule ();
							ucmNotice.UpdateUserUnlockData (res.Data ["unlock_list"]);
							//装备更新
							UserCommonModule ucm = new UserCommonModule ();
							ucm.UpdateAnimalCollection (res.Data, true);
							ucm.UpdateQuest (animalData ["quest"]);
							ucm.UpdateDeck (res.Data ["user_deck"], false);
							ucm.UpdateStatus (res.Data, true);
							new AnimalCharmModule().UpdateModels(res.Data["user_animal_charm_stored"], false);
							UserAnimalModel animalModel = UserAnimalModel.Get(mBaseId, false);
							// The base's charm is unequipped after the stored-charm models are
							// refreshed from the response.
							animalModel.UnequipAnimalCharm();

							if (animalData ["is_first_animal"] != null && (bool)animalData ["is_first_animal"]) {
								new AnimalModule ().SetShareMessage (animalData);

							}

							mFinishedCom = true;
						}
					}, null);
				// Interaction is blocked and the camera move starts without waiting for the reply.
				// The next wait state holds until both the reply and the camera are finished.
				ViewEngine.GetInstance().BlockInteraction(EdenConstants.ANIMAL_BREEDING, false);
				mStateMachine.SwitchTo (StateStartCameraTransition);
			}
		}
		private void StateSendUseGemGrowth()
		{
			UserStatusModel status = UserStatusModel.Get (true);
			// Too few gems opens the gem shop. When the shop finishes, the flow cancels instead of
			// retrying the growth.
			if (status.Gem - mRequiredGem < 0) {
				mStateMachine.SwitchTo (StateStartBuyGem);
			} else {
				mFinishedCom = false;
				new CommunicationModule ().GemAnimalGrowth (mBaseId, mMaterialId, 17,
					(Response res) => {
					// Response handling matches the point-paid path, except that no unlock list is
					// applied.
					if (res.IsStatusOK) {
						//判断Leader是否进化合成中的一个动物
						EdenUserModel edenUser = EdenUserModel.Get(true);
						if(edenUser.LeaderAnimalId == mBaseId || edenUser.LeaderAnimalId == mMaterialId){
							edenUser.LeaderAnimalId = mBaseId;
							edenUser.Save(false);
						}

						// Remove from deck info
						UserDeckModel userDeck = UserDeckModel.Get(true);
						userDeck.RemoveSlotId(mMaterialId);

						Jalsato.Ville.LitJson.JsonData animalData = res.Data ["user_animal"];
						//装备更新
						UserCommonModule ucm = new UserCommonModule ();
						ucm.UpdateAnimalCollection (res.Data, true);
						ucm.UpdateQuest (animalData ["quest"]);
						ucm.UpdateDeck (res.Data ["user_deck"], false);
						ucm.UpdateStatus (res.Data, true);
						new AnimalCharmModule().UpdateModels(res.Data["user_animal_charm_stored"], false);
						UserAnimalModel animalModel = UserAnimalModel.Get(mBaseId, false);
						animalModel.UnequipAnimalCharm();
						
						
						if (animalData ["is_first_animal"] != null && (bool)animalData ["is_first_animal"]) {
							new AnimalModule ().SetShareMessage (animalData);
							
						}
						
						mFinishedCom = true;
					}
				}, null);
				ViewEngine.GetInstance().BlockInteraction(EdenConstants.ANIMAL_BREEDING, false);
				// Unlike the point path, the flow waits for the reply before moving the camera, so
				// the magicberry popup appears only after an OK response.
				mStateMachine.SwitchTo(StateWaitUseGemGrowth);
			}
		}
		private void StateStart ()
		{
			// Map movement stays disabled for the whole flow until StateDone or StateCanceled.
			Interaction.Instance.SetMovable (false);
			PresentationActiveMapElementModel ame = PresentationActiveMapElementModel.Get (true);
			mAnimalPosition = ame.GridPosition;
			// The effect id is kept so that every exit path stops the same twinkle.
			mEffectInstanceId = new AnimalBreedingModule ().StartTwinkleEffect (mAnimalPosition);
			mStateMachine.SwitchTo (StateStartGrowthList);
		}

		private void StateStartBuyGem ()
		{
			mShopGem = new PopupShopGem (true);
			mStateMachine.SwitchTo (StateWaitBuyGem);
		}
		
		private void StateStartCameraTransition ()
		{
			ViewEngine.GetInstance().RemoveView("Menu.Main.Animal.Growth", false);
			new PresentationCameraModule ().PushToActiveMapElement ();
			PresentationActiveMapElementModel ame = PresentationActiveMapElementModel.Get (true);
			// The grid position is read again after the camera push. The growth effect is played
			// at this position.
			mAnimalPosition = ame.GridPosition;
			mStateMachine.SwitchTo (StateWaitComAndCameraTransition);
		}
		
		private void StateStartGrowthEffect ()
		{
			isFinishedEffect = false;
			// The callback only sets isFinishedEffect, and StateWaitGrowthEffect polls it.
			new AnimalBreedingModule ().GrowthEffect (mBaseId, mMaterialId, mAnimalPosition, (object obj) => {
				isFinishedEffect = true;
			});
			mStateMachine.SwitchTo (StateWaitGrowthEffect);	
			
		}

		private void StateStartGrowthList ()
		{
			var activeMapElementModel = PresentationActiveMapElementModel.Get (false);
			// Only active elements of type 2 are accepted; any other type throws.
			if (activeMapElementModel != null && activeMapElementModel.Type != 2) {
				throw new EdenException ("[AnimalSellModule] wrong object type. active.Type = {0}",
					activeMapElementModel.Type.ToString());
			}
			mBaseId = activeMapElementModel.InstanceId;
			ViewEngine.GetInstance().ChangeView("Menu.Main.Animal.Growth", mBaseId, false, null);
			mStateMachine.SwitchTo(StateWaitGrowthList);
		}

		private void StateWaitBuyGem ()
		{
			mShopGem.Update ();
			if (mShopGem.IsDone) {
				mStateMachine.SwitchTo (StateCanceled);
			}			
		}

		private void StateWaitComAndCameraTransition ()
		{
			PresentationCameraModel cameraModel = PresentationCameraModel.Get (true);
			if (!mFinishedCom || cameraModel.InTransition) {
				return;
			}
			mStateMachine.SwitchTo (StateStartGrowthEffect);
		}
		
		private void StateWaitGrowthEffect ()
		{
			if (!isFinishedEffect) {
				return;
			}
			// Releases the interaction block taken when the request was sent.
			ViewEngine.GetInstance().UnlockInteraction(EdenConstants.ANIMAL_BREEDING, false);
			mStateMachine.SwitchTo (StateDone);	
		}
		
		private void StateWaitGrowthList ()
		{
			// Cancel is checked first, then a map tap, then menu events. An outside cancel
			// therefore wins even when menu events are queued.
			if (mShouldCancel) {
				mStateMachine.SwitchTo(StateCanceled);
				return;
			}
			if (Interaction.Instance.ActiveObjectUpdated) {
				mStateMachine.SwitchTo (StateDone);
				return;
			}
			
			EventInfo ei;
			while (ViewEngine.GetInstance().TryPopEvent("Menu.Main.Animal.Growth", out ei))
			{
				switch (ei.Name)
				{
					case "HitEvent":
							int index = System.Convert.ToInt32 (ei.Data);
							new PresentationMenuMainAnimalGrowthModule ().Select (index);
						break;
					case "ClosePress":
					case "EscapePress":
						mStateMachine.SwitchTo(StateCanceled);
						// StateCanceled stops the same effect again when it runs.
						new AnimalBreedingModule ().FinishTwinkleEffect (mEffectInstanceId);
						break;
					case "HelpPress":
						ViewEngine.GetInstance().AddView("Popup.Help.Animal.Growth", null, -1, null);
						mStateMachine.SwitchTo(StateHelp);
						break;
					case "GrowthPress":
						mMaterialId = new PresentationMenuMainAnimalGrowthModule ().GetSelectId ();
						List<string> list = new List<string>();
						// Each warning is added at most once, even if both animals qualify, so the
						// list holds zero to two lines. The count picks the window size and the
						// background.
						if(UserAnimalModel.Get(mBaseId, true).IsRare() || UserAnimalModel.Get(mMaterialId, true).IsRare()){
							list.Add (MasterTextModel.GetMessage ("PopupWindow_AnimalSell_Alert_Rare"));
						}
						if(UserAnimalModel.Get(mBaseId, true).CharmMasterId > 0 || UserAnimalModel.Get(mMaterialId, true).CharmMasterId > 0){
							list.Add (MasterTextModel.GetMessage ("PopupWindow_AnimalSell_Alert_Charm"));
						}
						WindowType windowType;
						BackgroundType backgroundType;
						string label1Text=null, label2Text=null;
						if(2 == list.Count) {
							windowType = WindowType.ML;
							backgroundType = BackgroundType.ALERT2;
							label1Text = list[0];
							label2Text = list[1];
						} else if(1 == list.Count) {
							windowType = WindowType.M;
							backgroundType = BackgroundType.ALERT;
							label1Text = list[0];
						} else {
							windowType = WindowType.M;
							backgroundType = BackgroundType.NORMAL;
						}
						ViewEngine.GetInstance().ShowPopup (windowType, backgroundType, Label.SHOW_OK_CANCEL, 
						                                    MasterTextModel.GetMessage ("MenuMainAnimalGrowth_GrowthConfirm"), 
						                                    label1Text, label2Text, string.Empty, 0, 0, 0, 0, 0, 0, 
						                                    -1, -1, null, null, null, 
						                                    () =>  {
							// Besides marking the popup as answered, this callback stops the
							// twinkle, so a declined growth has already lost the effect before
							// StateCanceled runs.
							new AnimalBreedingModule ().FinishTwinkleEffect (mEffectInstanceId);
							mDecided = true;
						}, () =>  { mIsOk = true;}, 
																		null, null, false, false, null, null, null);
						mStateMachine.SwitchTo (StateConfirmGrowth);
						break;
					
				}
			}
		}
		private void StateWaitUseGemGrowth()
		{
			if (mFinishedCom){	
				ViewEngine.GetInstance().AddView("Popup.Effect.Magicberry",null,-1,null);
				SoundEngine.GetInstance().PlaySE("Code.Fertilizer");
				mStateMachine.SwitchTo(StatePopupMagicberry);
			}
		}

		private PopupShopGem mShopGem;
		private bool mDone = false;
		private bool mCanceled = false;
		private bool mShouldCancel = false;
		private long mBaseId;
		private long mMaterialId;
		private Jalsato.Ville.StateMachine mStateMachine;
		private bool mFinishedCom = false;
		private int mRequiredGem;
		private long mEffectInstanceId;
		private GridPosition mAnimalPosition;
		private bool isFinishedEffect = false;
		private bool mIsOk = false;
		private bool mDecided = false;
	}
}
