/*
 * Runs the animal house menu as a state machine that Update advances. The menu has two lists that
 * the player toggles between. In the put list, tapping a stored animal places it on the map, and
 * confirming sends its position to the server. In the sell list, animals are marked and then sold
 * together after a warning popup. Either list can start a stored-capacity purchase and return to
 * itself through mNextState. Callbacks only set mFinishedCom, mIsFinishPopup and mIsOk for the
 * waiting states to poll, and only StateDone and StateDoneForMapTap exit the machine.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Jalsato.Ville;
using static LwfPopupWindow;

namespace Jalsato.Service.Eden
{
	public class AnimalHouse
	{
		public AnimalHouse ()
		{
			initState ();
		}
		/// <summary>
		/// Read by StateWaitPutList, StateWaitSellList and StatePuttingMenu. It is checked before
		/// any queued menu event.
		/// </summary>
		public bool ShouldCancel{ get; set; }

		public bool IsDone {
			get{ return mDone; }
		}
		
		public void Update ()
		{
			execState ();
		}
		private void initState ()
		{
			mStateMachine = new Jalsato.Ville.StateMachine ("AnimalHouse");
			
			mStateMachine.Spawn (StateStart);
		}
		private void execState ()
		{
			mStateMachine.Exec ();
		}

		private void StateChangePutList ()
		{
			// While the list switch animates, every other menu event is popped and dropped until
			// the end event arrives. The true passed here matches the ChangeList(true) that
			// started the change to the put list.
			EventInfo ei;
			while (ViewEngine.GetInstance ().TryPopEvent ("Menu.Main.Animal.House", out ei)) {
				switch (ei.Name) {
				case "SellingPriceHideStop":
					bool flg = true;
					new PresentationMenuMainAnimalHouseModule ().SetChangeEnd (flg);
					mStateMachine.SwitchTo (StateWaitPutList);
					break;
				}
			}
		}

		private void StateChangeSellList ()
		{
			EventInfo ei;
			while (ViewEngine.GetInstance().TryPopEvent("Menu.Main.Animal.House", out ei))
			{
				switch (ei.Name)
				{
					case "SellingPriceShowStop":
						bool flg = false;
						new PresentationMenuMainAnimalHouseModule ().SetChangeEnd(flg);
						mStateMachine.SwitchTo (StateWaitSellList);
						break;
				} 
			}
		}	
		private void StateCheckSelected ()
		{
			// Selection lives in the list presentation models and is set by HitEvent in the sell
			// list.
			List<PresentationMenuMainAnimalHouseListModel> insIdList = PresentationMenuMainAnimalHouseListModel.Find()
																			.Where (pm => pm.SelectAnimel ).ToList();
			WindowType windowType = WindowType.M;
			BackgroundType backgroundType = BackgroundType.NORMAL;
			string messageText = null;
			string label1Text=null, label2Text=null, label3Text=null;
			Label label = Label.SHOW_OK_CANCEL;
			if(insIdList.Any()) {
				messageText = MasterTextModel.GetMessage ("PopupWindow_AnimalSell_Message");
				messageText = messageText.Replace ("#{Quantity}", 
					PresentationMenuMainAnimalHouseModel.Get (true).SalePrice.DisplayNumber.ToString ());
				
				EdenUserModel edenUserModel = EdenUserModel.Get (true);
				List<string> messageList = new List<string>();
				// Each loop stops at the first matching animal, so the leader, rare and charm
				// warnings appear at most once each. This gives zero to three lines.
				foreach(var animal in insIdList){
					if(edenUserModel.LeaderAnimalId == animal.InstanceId){
						messageList.Add (MasterTextModel.GetMessage ("PopupWindow_AnimalSell_Alert_Leader"));
						break;
					}
				}
				foreach(var animal in insIdList){
					if(UserAnimalModel.Get(animal.InstanceId, true).IsRare()){
						messageList.Add (MasterTextModel.GetMessage ("PopupWindow_AnimalSell_Alert_Rare"));
						break;
					}
				}
				foreach(var animal in insIdList){
					if(UserAnimalModel.Get(animal.InstanceId, true).CharmMasterId > 0){
						messageList.Add (MasterTextModel.GetMessage ("PopupWindow_AnimalSell_Alert_Charm"));
						break;
					}
				}
				// Three lines use the large window with the ALERT background, two use ALERT2, one
				// uses the medium window with ALERT, and none uses NORMAL.
				if(3 == messageList.Count) {
					windowType = WindowType.ML;
					backgroundType = BackgroundType.ALERT;
					label1Text = messageList[0];
					label2Text = messageList[1];
					label3Text = messageList[2];
				} else if(2 == messageList.Count) {
					windowType = WindowType.ML;
					backgroundType = BackgroundType.ALERT2;
					label1Text = messageList[0];
					label2Text = messageList[1];
				} else if(1 == messageList.Count) {
					windowType = WindowType.M;
					backgroundType = BackgroundType.ALERT;
					label1Text = messageList[0];
				} else {
					windowType = WindowType.M;
					backgroundType = BackgroundType.NORMAL;
				}
				
				mStateMachine.SwitchTo (StateConfirmSell);
			} else {
				// With nothing selected, an OK-only notice is shown and the sell list resumes at
				// once without waiting for the popup.
				messageText = MasterTextModel.GetMessage ("PopupWindow_NoSelectedAnimalForSale_Message");
				backgroundType = BackgroundType.NORMAL;
				label = Label.SHOW_OK;
				mStateMachine.SwitchTo (StateWaitSellList);
			}
			// SwitchTo above does not end this method, so the popup is still shown. The flags are
			// cleared just before it so that StateConfirmSell waits for this popup's answer.
			mIsFinishPopup = false;
			mIsOk = false;
			ViewEngine.GetInstance().ShowPopup (windowType, backgroundType, label, messageText, label1Text, label2Text, label3Text,
												0, 0, 0, 0, 0, 0, -1, -1, null, null, null, 
				() =>  { mIsFinishPopup = true;}, () =>  { mIsOk= true;}, 
														null, null, false, false, null, null, null);
		}

		private void StateConfirmSell ()
		{
			if (!mIsFinishPopup) {
				return;
			}
			if (mIsOk) {
				mStateMachine.SwitchTo (StateSendAnimalSell);
				return;
			}
			// Declining returns to the sell list with the selection models unchanged.
			mStateMachine.SwitchTo (StateWaitSellList);
		}

		private void StateDone ()
		{
			new ActiveMapElementModule ().Clear();
			Interaction.Instance.SetMovable (false);
			ViewEngine.GetInstance().RemoveView("Map.Confirm.Normal", false);
			mDone = true;
			mStateMachine.Exit ();
		}
		
		private void StateDoneForMapTap ()
		{
			// Removes the presentation animal for mSelectedInstanceId, the last animal tapped in
			// the put list, before exiting.
			var PutAnimal = PresentationAnimalModel.Get (mSelectedInstanceId, true);
			PutAnimal.Remove (true);
			Interaction.Instance.SetMovable (false);
			ViewEngine.GetInstance().RemoveView("Map.Confirm.Normal", false);
			mDone = true;
			mStateMachine.Exit ();
		}
		
		private void StatePuttingMenu ()
		{
			// Cancelling while placing removes the placed presentation animal before finishing, as
			// CancelPress does.
			if (ShouldCancel) {
				var PutAnimal = PresentationAnimalModel.Get (mSelectedInstanceId, true);
				PutAnimal.Remove (true);
				mStateMachine.SwitchTo(StateDone);
				return;
			}
			if (Interaction.Instance.ActiveObjectUpdated) {
				mStateMachine.SwitchTo (StateDoneForMapTap);
				return;
			}
			
			EventInfo ei;
			while (ViewEngine.GetInstance().TryPopEvent("Map.Confirm.Normal", out ei))
			{
				switch (ei.Name)
				{
				case "CancelPress":
					var PutAnimal = PresentationAnimalModel.Get (mSelectedInstanceId, true);
					PutAnimal.Remove (true);
					mStateMachine.SwitchTo (StateDone);
					return;
				
				case "OkPress":
					mStateMachine.SwitchTo (StateSendPut);
					return;
				}
			}
		}

		private void StateSendAnimalSell ()
		{
			mFinishedCom = false;
			// The ids are collected again from the same selection flags that the confirmation
			// counted.
			List<long> instanceIds = PresentationMenuMainAnimalHouseListModel.Find()
				.Where (pm => pm.SelectAnimel )
				.Select (pm => pm.InstanceId).ToList();
			
			new CommunicationModule().AnimalSell (EdenConstants.STORED_ANIMAL_ISLAND_MASTER_ID, instanceIds.ToArray(), (Response res) => {
				mFinishedCom = true;
				Jalsato.Ville.LitJson.JsonData localPoint = res.Data ["local_point"];
				// Points are overwritten with the server's after_point rather than changed
				// locally. Each sold animal is then removed from the models and from its deck
				// slot.
				int point = Convert.ToInt32 (localPoint["after_point"].ToString ());
				UserStatusModel status = UserStatusModel.Get (true);
				status.Point = point;
				status.Save (true);
				
				foreach (long id in instanceIds){
					UserAnimalModel.Get(id, true).Remove (false);

					// Remove from deck info
					UserDeckModel userDeck = UserDeckModel.Get(true);
					userDeck.RemoveSlotId(id);
				}
				//装备更新
				new UserCommonModule ().UpdateDeck (res.Data ["user_deck"], false);
				new AnimalCharmModule().UpdateModels(res.Data["user_animal_charm_stored"], false);
			}, null);
			mStateMachine.SwitchTo (StateWaitAnimalSell);
		}

		private void StateSendPut ()
		{
			mFinishedCom = false;
			int maxActive = new IslandModule().GetActiveAnimalMax();
			// If the confirmed animal count already reaches the active maximum, a capacity
			// purchase starts instead of the request. Afterwards the flow returns to
			// StatePuttingMenu, so the player has to press OK again.
			if(new AnimalConfirmModule().Count >= maxActive){
				// 更改马厩容量
				mStateMachine.SwitchTo (StateStartBuyAnimalCapacity);
				return;
			}
			FloatingObjectModel model = FloatingObjectModel.Get (true);
			// Position and direction are taken from the current FloatingObjectModel.
			new CommunicationModule ().AnimalPut (model.InstanceId, model.IslandMasterId, 
				model.GridPosition.x, model.GridPosition.y, model.Direction, 
				(Response res) => {
				// mFinishedCom is set on any reply, so StateWaitPut always moves on to StateDone.
				// Models update only on OK.
				mFinishedCom = true;
				if (res.IsStatusOK) {
					new AnimalModule ().UpdateModel (res.Data, true);
				}
			}, null);
			mStateMachine.SwitchTo (StateWaitPut);
		}
		
		private void StateStart ()
		{
			ViewEngine.GetInstance().ChangeView("Menu.Main.Animal.House", null, false, null);
			mStateMachine.SwitchTo (StateWaitPutList);
		}

		private void StateStartBuyAnimalCapacity ()
		{
			mBuyAnimalCapacity = new BuyAnimalCapacity (Logger.Trace.Gem.RouteCode.EXPAND_ANIMAL_MAX_AT_ANIMAL_STORED);
			mStateMachine.SwitchTo (StateWaitBuyAnimalCapacity);
		}
		
		private void StateStartBuyStoredCapacity ()
		{
			mBuyAnimalStoredCapacity = new BuyAnimalStoredCapacity (Logger.Trace.Gem.RouteCode.EXPAND_ANIMAL_STORED_MAX_AT_PLUS_TAP);
			mStateMachine.SwitchTo (StateWaitBuyStoredCapacity);
		}

		private void StateStartPutting ()
		{
			UserAnimalModel animalModel = UserAnimalModel.Get (mSelectedInstanceId, true);
			// Map movement is enabled while Map.Confirm.Normal asks for OK or Cancel.
			new UserCommonModule ().PutObjectFromAnimalHouse (animalModel.Id, animalModel.AnimalMasterId, animalModel.Step);
			ViewEngine.GetInstance().ChangeView("Map.Confirm.Normal", null, false, null);
			Interaction.Instance.SetMovable (true);
			mStateMachine.SwitchTo (StatePuttingMenu);
		}

		private void StateWaitAnimalSell ()
		{
			if(mFinishedCom){
				// The house menu is removed before the sold popup. StateWaitSellPopup then
				// finishes once that popup reports it closed.
				ViewEngine.GetInstance().RemoveView("Menu.Main.Animal.House", false);
				mIsFinishPopup = false;
				ViewEngine.GetInstance().ShowPopup(WindowType.M, BackgroundType.NORMAL, Label.SHOW_OK, 
				                                   MasterTextModel.GetMessage ("PopupWindow_Sold_Message"), 
				                                   string.Empty, string.Empty, string.Empty, 
				                                   0, 0, 0, 0, 0, 0, -1, -1, null, null, null, 
				                                   () =>  { mIsFinishPopup = true;}, 
				                                   null, null, null, false, false, null, null, null);
				mStateMachine.SwitchTo (StateWaitSellPopup);
			}
		}

		private void StateWaitBuyAnimalCapacity()
		{
			mBuyAnimalCapacity.Update ();
			if(mBuyAnimalCapacity.IsDone){
				mStateMachine.SwitchTo(StatePuttingMenu);
			}
		}
		private void StateWaitBuyStoredCapacity()
		{
			mBuyAnimalStoredCapacity.Update ();
			if(mBuyAnimalStoredCapacity.IsDone){
				// Returns to whichever list started the purchase, as recorded in mNextState.
				mStateMachine.SwitchTo(mNextState);
			}
		}
		private void StateWaitPut ()
		{
			if (mFinishedCom) {
				mStateMachine.SwitchTo (StateDone);
			}
		}

		private void StateWaitPutList ()
		{
			if (ShouldCancel) {
				mStateMachine.SwitchTo (StateDone);
				return;
			}
			if (Interaction.Instance.ActiveObjectUpdated) {
				mStateMachine.SwitchTo (StateDoneForMapTap);
				return;
			}
			
			EventInfo ei;
			// A handled event here only breaks out of the switch. The loop keeps popping events in
			// the same frame, even after a state switch.
			while (ViewEngine.GetInstance().TryPopEvent("Menu.Main.Animal.House", out ei))
			{
				switch (ei.Name)
				{
					case "HitEvent":
						int index = System.Convert.ToInt32 (ei.Data);
						mSelectedInstanceId = PresentationMenuMainAnimalHouseListModel.Get (index, true).InstanceId;
						mStateMachine.SwitchTo (StateStartPutting);
						break;
					
					case "ChangeAnimationPress":
						bool flg = false;
						new PresentationMenuMainAnimalHouseModule ().ChangeList(flg);
						mStateMachine.SwitchTo(StateChangeSellList);
						break;
					case "ClosePress":
					case "EscapePress":
						mStateMachine.SwitchTo(StateDone);
						break;
					case "ExpandPress":
						mNextState = StateWaitPutList;
						mStateMachine.SwitchTo(StateStartBuyStoredCapacity);
						break;
					
				}
			}
		}
		
		private void StateWaitSellList ()
		{
			if (ShouldCancel) {
				mStateMachine.SwitchTo (StateDone);
				return;
			}
			if (Interaction.Instance.ActiveObjectUpdated) {
				mStateMachine.SwitchTo (StateDoneForMapTap);
				return;
			}
			
			EventInfo ei;
			// Each handled event returns, leaving later events queued for whichever state runs
			// next.
			while (ViewEngine.GetInstance().TryPopEvent("Menu.Main.Animal.House", out ei))
			{
				switch (ei.Name)
				{
				case "HitEvent":
					int index = System.Convert.ToInt32 (ei.Data);
					SoundEngine.GetInstance().PlaySE("Basic.Tap");
					// Marks the tapped entry through the presentation module. StateCheckSelected
					// later reads this selection.
					new PresentationMenuMainAnimalHouseModule ().Select (index);
					return;
				case "ChangeAnimationPress":
					bool flg = true;
					new PresentationMenuMainAnimalHouseModule ().ChangeList (flg);
					mStateMachine.SwitchTo(StateChangePutList);
					return;
				case "ClosePress":
				case "EscapePress":
					mStateMachine.SwitchTo(StateDone);
					return;
				case "ExpandPress":
					mNextState = StateWaitSellList;
					mStateMachine.SwitchTo(StateStartBuyStoredCapacity);
					return;
				case "OkPress":
						mStateMachine.SwitchTo (StateCheckSelected);
						return;
				}
			}
		}
		
		private void StateWaitSellPopup()
		{
			if (mIsFinishPopup){
				mStateMachine.SwitchTo (StateDone);
			}
		}

		private bool mDone = false;
		/// <summary>
		/// The instance id of the animal tapped in the put list. It is 0 until a tap happens.
		/// </summary>
		private long mSelectedInstanceId = 0;
		private bool mFinishedCom = false;
		private bool mIsFinishPopup = false;
		private bool mIsOk = false;
		/// <summary>
		/// The list state that StateWaitBuyStoredCapacity switches back to. It is set just before
		/// the purchase starts.
		/// </summary>
		private System.Action mNextState;
		private BuyAnimalCapacity mBuyAnimalCapacity;
		private BuyAnimalStoredCapacity mBuyAnimalStoredCapacity;
		private Jalsato.Ville.StateMachine mStateMachine;

	}
}
