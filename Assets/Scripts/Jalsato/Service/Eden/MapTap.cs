/*
 * Runs the whole interaction that follows a tap on a map element, as one state machine built in
 * the constructor. The owner calls Update each frame; it latches Interaction's ActiveObjectUpdated
 * flag and then runs the current state. StateCheckTarget reads the active map element and branches
 * by its object type into plant, decoration, animal, breeding or shop-list states. Those states
 * drain view event queues and move on to popups, server requests, purchase helpers or move menus.
 * Asynchronous callbacks only set member flags, which a matching Wait state polls on later frames.
 * Finishing states set the flag the caller reads (IsDone, IsCanceled, IsDoneForAnimalEncounter or
 * IsNeighborViewDone) and exit the machine.
 */
namespace Jalsato.Service.Eden
{
	using System.Collections.Generic;
	using Jalsato.Ville.LitJson;

	public class MapTap
	{
		/// <summary>
		/// Added to the viewport x coordinate, where 0 to 1 spans the screen width, before it is
		/// converted back to world space for the camera push. The focus point therefore shifts
		/// right by 17% of the screen width from the element.
		/// </summary>
		private const float CURSOR_OFFSET_X = 0.17f;

		/**
		 * shop gem properties
		 */
		private PopupShopGem mShopGem;
		/// <summary>
		/// Set only by StateDone and exposed through IsDone.
		/// </summary>
		private bool mDone;
		/// <summary>
		/// Set only by StateDoneForAnimalEncounter. Unlike StateDone, that state does not restart
		/// AnimalEngine, so the hunt flow that follows keeps the engine as it is.
		/// </summary>
		private bool mDoneForAnimalEncounter;
		/// <summary>
		/// Set only by StateCanceled, which every StateUnactivateTheTarget path reaches.
		/// </summary>
		private bool mCanceled;
		/// <summary>
		/// Written by the owner through ShouldCancel and also by the charm flows, so that the next
		/// run of StateAnimal unwinds through StateUnactivateTheTarget.
		/// </summary>
		private bool mShouldCancel;
		/// <summary>
		/// Completion flag shared by the breeding-born, leader-edit, gem-reduce-breeding,
		/// animal-stored and charm requests. Each sender clears it just before its request, so a
		/// value left over from an earlier request cannot end the new wait early.
		/// </summary>
		private bool mFinishedCom = false;
		/// <summary>
		/// Reset to 0 in StateCheckTarget and then taken from the active element. StateRemovePlant
		/// may replace it with the nonzero id that Harvest returns.
		/// </summary>
		private long mTappedInstanceId = 0;

		/**
		 * general properties
		 */
		private BuyPlantCapacity mPlantCapacity;
		/// <summary>
		/// These purchase helpers, together with mPlantCapacity above, are each created fresh by a
		/// StateStartBuy* state. The matching StateWaitBuy* state drives them through Update until
		/// IsDone.
		/// </summary>
		private BuyAnimalCapacity mBuyAnimalCapacity;
		private BuyAnimalStoredCapacity mBuyAnimalStoredCapacity;
		private BuyStoredCapacity mStoredCapacity;
		private BuyBreedingCapacity mBreedingCapacity;

		/**
		 * fertilizer & gem reduce plant growth
		 */
		private int mGemReducePlantgrowthErrorCode;
		/// <summary>
		/// Preset to 200 before the animal-stored request, and overwritten with the response error
		/// code on failure. StateWaitAnimalStored routes only on 200 and 30508.
		/// </summary>
		private int mAnimalStoredErrorCode;
		/// <summary>
		/// Latch set by Update and cleared by whichever state consumes it. The charm wait states
		/// also raise it themselves.
		/// </summary>
		private bool mActiveObjectUpdated;
		/// <summary>
		/// Chosen by errorOverAnimalMax or StateSendAnimalBreedingBorn before
		/// StateStartBuyAnimalCapacity passes it to the BuyAnimalCapacity constructor.
		/// StateStartBuyAnimalStoredCapacity overwrites it with its own route.
		/// </summary>
		private Logger.Trace.Gem.RouteCode mRouteCode;

		private NeighborGarden mNeighborGarden;
		/// <summary>
		/// User id of the friend animal's owner; it is sent with the ignore check before the
		/// neighbor garden opens.
		/// </summary>
		private long mSelectedUserId;
		private bool mIsNotIgnored;
		/// <summary>
		/// Cleared in StateCheckTarget before StateStartFriendAnimal, so StateWaitIgnoreAnimal
		/// waits for the callback of the new ignore check.
		/// </summary>
		private bool mIsIgnoredDone;

		/// <summary>
		/// Raised when the neighbor garden flow starts; nothing in this class sets it back to
		/// false.
		/// </summary>
		private bool mIsNeighborGardenNow = false;
		public bool IsNeighborGardenNow
		{
			get { return mIsNeighborGardenNow; }
		}

		private bool isNeighborView = false;
		/// <summary>
		/// Cleared when a neighbor garden flow starts and set when NeighborGarden reports IsDone,
		/// just before the machine exits.
		/// </summary>
		public bool IsNeighborViewDone
		{
			get { return isNeighborView; }
			protected set { isNeighborView = value; }
		}

		/**
         * make event handling centralized to this module
         */
		Jalsato.Ville.StateMachine mStateMachine;

		/// <summary>
		/// Also picks where a canceled move goes next: true returns to StateCheckTarget, false goes
		/// to StateSwitchMapTapType. The same value is passed to RevertMove.
		/// </summary>
		bool mRevertCursor = false; // if to revert to the original position

		/// <summary>
		/// Written by the sell-animal popup callbacks and reset on each SellPress, so an earlier
		/// popup's answer is not reused.
		/// </summary>
		bool mIsFinishSellAnimalPopup;
		bool mIsOkSellAnimal;

		/// <summary>
		/// Written by the charm popup callbacks and cleared right after the popup is shown.
		/// </summary>
		bool mIsOkAnimalCharmPopup;
		bool mIsCancelAnimalCharmPopup;
		/// <summary>
		/// Written by the AnimalCome callbacks or the tutorial shortcut; StateWaitAnimalCome polls
		/// them.
		/// </summary>
		bool mAnimalComeSuccess;
		bool mAnimalComeFailure;

		/// <summary>
		/// Gem counts computed on each check and compared against UserStatusModel.Gem.
		/// </summary>
		int mRequiredFertilizerNum;
		int mRequiredGemReduceBreedingNum;

		/// <summary>
		/// Decoration counterparts of the sell-animal popup flags.
		/// </summary>
		bool mIsFinishSellDecorationPopup;
		bool mIsOkSellDecoration;

		/// <summary>
		/// Set by either fertilizer callback; mGemReducePlantgrowthErrorCode tells which one ran.
		/// </summary>
		bool mIsFinishFertilizerComm;

		/// <summary>
		/// Holds the successful fertilizer response until the effect finishes, so the model is
		/// updated only after the animation has played.
		/// </summary>
		JsonData resPlantgrowth;

		/// <summary>
		/// Written by the Harvest callback: the first means StateMaturePlant runs again, the second
		/// means harvesting ends.
		/// </summary>
		bool mCanHarvestNext;
		bool mCannotHarvestAnymore;
		/// <summary>
		/// Next state chosen inside the gem-reduce-breeding callback and applied by
		/// StateReceiveGemReduceBreeding.
		/// </summary>
		System.Action mNextState;
		AnimalEvolution mAnimalEvolution;
		AnimalGrowth mAnimalGrowth;
		bool mIsFinishedGemReduceEffect;
		/// <summary>
		/// Null until a DecorationModule.Stored callback picks the follow-up state; while it is
		/// null, StateWaitStockDecoration keeps waiting.
		/// </summary>
		System.Action mNextWaitStockDecoration;
		bool mIsOkStoredAnimalCannotUse;

		/// <summary>
		/// Builds the machine; no state runs until the first Update, which executes StateStart.
		/// </summary>
		public MapTap()
		{
			initState();
		}

		/**
         * property
         */
		public bool IsDone
		{
			get
			{
				return mDone;
			}
		}

		public bool IsDoneForAnimalEncounter
		{
			get
			{
				return mDoneForAnimalEncounter;
			}
		}

		public bool IsCanceled
		{
			get
			{
				return mCanceled;
			}
		}

		public bool ShouldCancel
		{
			get
			{
				return mShouldCancel;
			}
			set
			{
				mShouldCancel = value;
			}
		}

		/**
         * main logics
         */
		public void Update()
		{
			// The latch stays set until a state clears it, even if the Interaction flag drops on a
			// later frame. It is copied before execState so the running state sees it in the same
			// frame.
			if(Interaction.Instance.ActiveObjectUpdated)
			{
				mActiveObjectUpdated = true;
			}

			execState();
		}



		/// <summary>
		/// Matches the id against the single friend-animal model's Id, fetched through a new
		/// FriendAnimalModule on each call.
		/// </summary>
		private bool IsFriendAnimal(long mInstanceId)
		{
			UserFriendAnimalModel fmodel = new FriendAnimalModule().GetFriendAnimalModel();

			return (mInstanceId == fmodel.Id) ? true : false;
		}
		/**
         * logic - state machine starts here
         */
		bool wasPlaceable;

		void initState()
		{
			mStateMachine = new Jalsato.Ville.StateMachine("MapTap");
			// StateStart only forwards to StateCheckTarget, so the first Exec begins by inspecting
			// the tapped element.
			mStateMachine.Spawn(StateStart);
		}

		void execState()
		{
			mStateMachine.Exec();
		}

		/// <summary>
		/// Idle state while the animal menu is open. It checks cancel first, then a changed active
		/// element, then whether the animal was dragged, and only then handles button events.
		/// </summary>
		void StateAnimal()
		{
			if(mShouldCancel)
			{
				mStateMachine.SwitchTo(StateUnactivateTheTarget);
				return;
			}

			if(mActiveObjectUpdated)
			{
				mActiveObjectUpdated = false;
				Interaction.Instance.SetMovable(false);
				mStateMachine.SwitchTo(StateSwitchMapTapType);
				return;
			}

			// When the active animal's grid position differs from AnimalMoveModel.From, the animal
			// has been dragged, so the move confirm view is shown. A friend animal returns early,
			// before any event is popped.
			PresentationActiveMapElementModel model = PresentationActiveMapElementModel.Get(false);
			if(model != null && model.InstanceId != 0 &&
			  model.Type == (int)MasterObjectTypeModel.ObjectType.ANIMAL)
			{
				AnimalMoveModel amm = AnimalMoveModel.Get(model.InstanceId, false);

				if(IsFriendAnimal(model.InstanceId))
				{
					return;
				}

				if(model.GridX != amm.From.x ||
				   model.GridY != amm.From.y)
				{
					// Color 1 is passed to the confirm view's Init as the first argument.
					bool isRare = (model.Color == 1);
					global::ViewEngine.GetInstance().ChangeView("Map.Confirm.Normal", null, false);
					new PresentationMapConfirmNormalModule().Init(isRare, false);
					mStateMachine.SwitchTo(StateMoveAnimalMenu);
					return;
				}
			}
			Jalsato.Ville.EventInfo e;

			// Each recognized event switches state and returns at once, so any later queued events
			// stay for the next state to pop.
			while(global::ViewEngine.GetInstance().TryPopEvent("Menu.Main.Animal", out e))
			{
				switch(e.Name)
				{
					case "SellPress":
						mIsFinishSellAnimalPopup = false;
						mIsOkSellAnimal = false;

						// The template's #{Quantity} placeholder is replaced with
						// AnimalSellModule's price for the tapped animal.
						string message = MasterTextModel.GetMessage("PopupWindow_AnimalSell_Message");
						message = message.Replace("#{Quantity}", new AnimalSellModule().GetSellPrice(mTappedInstanceId).ToString());

						EdenUserModel euModel = EdenUserModel.Get(true);
						// Collects up to three warnings in a fixed order: leader, rare, charm
						// equipped. The count picks the layout; for a rare animal that is also the
						// leader, the count is 2, so the ML window gets the ALERT2 background,
						// with alert1 the leader text and alert2 the rare text.
						List<string> alertList = new List<string>();

						if(euModel.LeaderAnimalId == mTappedInstanceId)
						{
							alertList.Add(MasterTextModel.GetMessage("PopupWindow_AnimalSell_Alert_Leader"));
						}
						if(UserAnimalModel.Get(mTappedInstanceId, true).IsRare())
						{
							alertList.Add(MasterTextModel.GetMessage("PopupWindow_AnimalSell_Alert_Rare"));
						}
						if(UserAnimalModel.Get(mTappedInstanceId, true).CharmMasterId > 0)
						{
							alertList.Add(MasterTextModel.GetMessage("PopupWindow_AnimalSell_Alert_Charm"));
						}

						string alert1 = null;
						string alert2 = null;
						string alert3 = null;
						LwfPopupWindow.WindowType windowType;
						LwfPopupWindow.BackgroundType backType;
						if(alertList.Count == 3)
						{
							windowType = LwfPopupWindow.WindowType.ML;
							backType = LwfPopupWindow.BackgroundType.ALERT;
							alert1 = alertList[0];
							alert2 = alertList[1];
							alert3 = alertList[2];
						}
						else if(alertList.Count == 2)
						{
							windowType = LwfPopupWindow.WindowType.ML;
							backType = LwfPopupWindow.BackgroundType.ALERT2;
							alert1 = alertList[0];
							alert2 = alertList[1];
						}
						else if(alertList.Count == 1)
						{
							windowType = LwfPopupWindow.WindowType.M;
							backType = LwfPopupWindow.BackgroundType.ALERT;
							alert1 = alertList[0];
						}
						else
						{
							windowType = LwfPopupWindow.WindowType.M;
							backType = LwfPopupWindow.BackgroundType.NORMAL;
						}

						// The popup does not block. StateSellAnimalConfirm waits for the first
						// callback to mark the popup finished and then reads whether the second
						// one set mIsOkSellAnimal. The OK path also locks movement before the
						// sale.
						ViewEngine.GetInstance().ShowPopup(windowType, backType, LwfPopupWindow.Label.SHOW_OK_CANCEL, message, alert1, alert2, alert3,
						                                   0, 0, 0, 0, 0, 0, -1, -1, null, null, null,
						                                   () =>
						{
							mIsFinishSellAnimalPopup = true;
						},
						                                   () =>
						{
							Interaction.Instance.SetMovable(false);
							mIsOkSellAnimal = true;
						}
						                                   ,
						                                   null, null, false, false, null, null, null);

						mStateMachine.SwitchTo(StateSellAnimalConfirm);
						return;
					case "GrowthPress":
						mStateMachine.SwitchTo(StateStartAnimalGrowth);
						return;
					case "EvolutionPress":
						mStateMachine.SwitchTo(StateStartAnimalEvolution);
						return;
					case "RestPress":
						mStateMachine.SwitchTo(StateStartAnimalStored);
						return;
				}
			}

			// The left menu, sub info and evolution info views were added in StateCheckTarget, so
			// their queues are drained here too.
			while(global::ViewEngine.GetInstance().TryPopEvent("Menu.Main.Animal.Left", out e))
			{
				switch(e.Name)
				{
					case "CharmPress":
						mStateMachine.SwitchTo(StateStartAnimalCharmPopup);
						return;
				}
			}

			while(global::ViewEngine.GetInstance().TryPopEvent("Menu.Sub.Info.Animal", out e))
			{
				switch(e.Name)
				{
					case "LeaderPress":
						mStateMachine.SwitchTo(StateSendAnimalLeaderedit);
						return;
				}
			}

			while(global::ViewEngine.GetInstance().TryPopEvent("Info.Evolution", out e))
			{
				switch(e.Name)
				{
					case "ExpandPress":
						mStateMachine.SwitchTo(StateStartBuyBreedingCapacity);
						return;
				}
			}
		}

		/// <summary>
		/// Drives the evolution sub-flow each frame. A cancel request is forwarded to it, and the
		/// flow then waits for the helper to wind down rather than dropping it mid-way.
		/// </summary>
		void StateAnimalEvolution()
		{
			if(mShouldCancel)
			{
				mAnimalEvolution.ShouldCancel = true;
				mStateMachine.SwitchTo(StateWaitAnimalEvolutionCancelled);
				return;
			}

			mAnimalEvolution.Update();

			if(mAnimalEvolution.IsDone)
			{
				// A finished evolution goes back through StateSwitchMapTapType, so the element is
				// tapped again with fresh data.
				mStateMachine.SwitchTo(StateSwitchMapTapType);
				return;
			}
			else if(mAnimalEvolution.IsCancelled)
			{
				mStateMachine.SwitchTo(StateDone);
				return;
			}
		}

		/// <summary>
		/// Same pattern as StateAnimalEvolution, for the growth sub-flow.
		/// </summary>
		void StateAnimalGrowth()
		{
			if(mShouldCancel)
			{
				mAnimalGrowth.ShouldCancel = true;
				mStateMachine.SwitchTo(StateWaitAnimalGrowthCanceled);
				return;
			}

			mAnimalGrowth.Update();

			if(mAnimalGrowth.IsDone)
			{
				mStateMachine.SwitchTo(StateSwitchMapTapType);
				return;
			}
			else if(mAnimalGrowth.IsCanceled)
			{
				mStateMachine.SwitchTo(StateDone);
				return;
			}
		}

		/// <summary>
		/// Shared by the pre-request capacity check and the 30501 error path. It restarts the
		/// plant's animal icon, releases the hunt transition lock, and routes to the
		/// animal-capacity purchase with the plant-tap route code.
		/// </summary>
		void errorOverAnimalMax()
		{
			new PlantModule().RestartAnimalIcon(mTappedInstanceId);
			global::ViewEngine.GetInstance().UnlockInteraction(EdenConstants.ANIMAL_HUNT_TRANSITION, true);
			mRouteCode = Logger.Trace.Gem.RouteCode.EXPAND_ANIMAL_MAX_AT_PLANT_TAP;
			mStateMachine.SwitchTo(StateStartBuyAnimalCapacity);
		}

		/// <summary>
		/// During a tutorial, the request is skipped. The tapped plant is stored in the hunt model
		/// and success is flagged directly.
		/// </summary>
		void StateAnimalPlant()
		{
			if(TutorialEngine.GetInstance().IsBusy)
			{
				AnimalHuntModel ahm = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
				ahm.PlantInstanceId = mTappedInstanceId;
				ahm.Save(false);
				mAnimalComeSuccess = true;
				mStateMachine.SwitchTo(StateWaitAnimalCome);
				return;
			}

			mAnimalComeSuccess = false;
			mAnimalComeFailure = false;

			// just in case 
			UserPlantModel plantModel = UserPlantModel.Get(mTappedInstanceId, false);
			// The plant can be gone by this frame; in that case the flow ends quietly.
			if(plantModel == null)
			{
				mStateMachine.SwitchTo(StateDone);
				return;
			}

			// Compares the confirmed animal count with the island maximum; at or over the cap, the
			// purchase flow replaces the request. For example, 20 animals with a maximum of 20
			// goes to errorOverAnimalMax.
			int activeAnimalMax = new IslandModule().GetActiveAnimalMax();
			if(new AnimalConfirmModule().Count >= activeAnimalMax)
			{
				errorOverAnimalMax();
				return;
			}

			JsonData huntData = null;
			JsonData plantData = null;

			// Both callbacks only set flags and models; StateWaitAnimalCome decides what happens
			// next.
			new AnimalComeModule().Come(mTappedInstanceId, plantModel.IslandMasterId,
				(object data) =>
			{
				JsonData animalComeData = (JsonData)data;

				JsonData huntStatus = animalComeData["hunt_status"];


				// An integer hunt_status is stored on AnimalHuntEngine along with the plant data.
				// Status 3 reads the nested hunt_result (unlocks, animal, minigame event,
				// collections, presents), status 4 reads only a top-level animal_master_id, and
				// other values store nothing more.
				if(huntStatus.IsInt)
				{
					mAnimalComeSuccess = true;

					{
						int status = System.Convert.ToInt32(animalComeData["hunt_status"].ToString());
						AnimalHuntEngine.GetInstance().HuntStatus = status;
						AnimalHuntEngine.GetInstance().PlantInstanceId = mTappedInstanceId;

						// UserPlantModel											
						JsonData userPlant = animalComeData["user_plant"];
						AnimalHuntEngine.GetInstance().UserPlantData = userPlant;

						if(status == 3)
						{

							int id = System.Convert.ToInt32(animalComeData["hunt_result"]["user_animal"]["animal_master_id"].ToString());
							AnimalHuntEngine.GetInstance().AnimalMasterId = id;

							// hunt_result
							JsonData huntResult = animalComeData["hunt_result"];

							UserCommonModule commonModule = new UserCommonModule();
							commonModule.UpdateUserUnlockData(huntResult["unlock_list"]);

							// user_animal
							JsonData userAnimal = huntResult["user_animal"];
							if(userAnimal.IsObject)
							{
								AnimalHuntEngine.GetInstance().AnimalData = userAnimal;
							}
							// minigame_event
							JsonData minigameEvent = huntResult["minigame_event"];
							if(minigameEvent.IsObject)
							{
								MinigameEventModule instance = new MinigameEventModule();
								instance.UpdateModel(minigameEvent);
							}

							commonModule.UpdateAnimalCollection(huntResult, false);

							// user_plant_collection
							JsonData userPlantCollection = huntResult["user_plant_collection"];
							if(userPlantCollection.IsObject)
							{
								AnimalHuntEngine.GetInstance().PlantCollectionData = userPlantCollection;
							}

							// present
							JsonData animalHunt = animalComeData["animal_hunt"];
							if(animalHunt.IsObject)
							{
								// The present list is read only when the animal_hunt object is
								// present.
								AnimalHuntEngine.GetInstance().PlantGimmickPropertyMasterId = System.Convert.ToInt32(animalHunt["plant_gimmick_property_master_id"].ToString());

								UserCommonModule modelPresent = new UserCommonModule();
								JsonData userPresent = animalComeData["user_present"];
								if(userPresent != null && userPresent.IsArray)
								{
									for(int i = 0; i < userPresent.Count; i++)
									{
										modelPresent.UpdatePresent(userPresent[i], true);
									}
								}
							}
						}
						else if(status == 4)
						{
							int id = System.Convert.ToInt32(animalComeData["animal_master_id"].ToString());
							AnimalHuntEngine.GetInstance().AnimalMasterId = id;
						}
					}
				}
				else
				{
					// Without an integer hunt_status, any animal_hunt object in the response is
					// copied into the saved AnimalHuntModel, and the plant data is written back to
					// the plant model.
					huntData = animalComeData["animal_hunt"];
					if(huntData.IsObject)
					{
						string huntId = huntData["hunt_id"].ToString();
						int animalMasterId = System.Convert.ToInt32(huntData["animal_master_id"].ToString());
						long plantInstanceId = System.Convert.ToInt64(huntData["plant_instance_id"].ToString());
						int requiredRemains = System.Convert.ToInt32(huntData["required_remains"].ToString());
						int isEscaping = System.Convert.ToInt32(huntData["is_escaping"].ToString());
						int gimmickPropertyMasterId = System.Convert.ToInt32(huntData["plant_gimmick_property_master_id"].ToString());

						AnimalHuntEngine.GetInstance().AnimalMasterId = animalMasterId;

						// Animal hunt data.
						MasterAnimalModel masterAnimal = MasterAnimalModel.Get(animalMasterId);
						AnimalHuntModel model = AnimalHuntModel.Get(true);
						model.HuntId = huntId;
						model.AnimalMasterId = animalMasterId;
						model.PlantInstanceId = plantInstanceId;
						model.RequiredRemains = requiredRemains;
						model.IsEscaping = isEscaping;
						// BonusHearts is the progress already made: with RequiredCount 10 and 3
						// remaining, it is 7.
						model.BonusHearts = masterAnimal.RequiredCount - requiredRemains;
						model.PlantGimmickPropertyMasterId = gimmickPropertyMasterId;
						model.Save(false);
					}

					//plant data
					plantData = animalComeData["user_plant"];
					new PlantModule().UpdateModel(plantData, true);

					mAnimalComeSuccess = true;
				}
			}
			, (int errorCode) =>
			{
				global::ViewEngine.GetInstance().UnlockInteraction(EdenConstants.ANIMAL_HUNT_TRANSITION, true);
				if(errorCode == 30501)
				{
					errorOverAnimalMax();
				}
				else
				{
					ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.NORMAL,
					                                   LwfPopupWindow.Label.SHOW_OK, MasterTextModel.GetErrorMessage(errorCode), string.Empty, string.Empty, string.Empty,
					                                   0, 0, 0, 0, 0, 0, -1, -1, null, null, null, null, null, null, null, false, false, null, null, null);
				}
				mAnimalComeFailure = true;
			});
			// The switch happens right after the request is issued, so the wait state polls
			// whichever callback arrives.
			mStateMachine.SwitchTo(StateWaitAnimalCome);
		}

		/// <summary>
		/// Holds until the cannot-use popup's OK callback fires, then returns to the animal menu.
		/// </summary>
		void StateAnimalStoredCannotUsePopup()
		{
			if(mIsOkStoredAnimalCannotUse)
			{
				mStateMachine.SwitchTo(StateAnimal);
			}
		}

		/// <summary>
		/// A ripe breeding whose animal icon is showing starts the birth request. A ripe one
		/// without an icon gets its icon action added and then, like an unripe one, opens the
		/// evolution info menu.
		/// </summary>
		void StateBreeding()
		{
			UserBreedingModel bm = UserBreedingModel.Get(mTappedInstanceId, true);
			if(bm.Step == 2) // ripe
			{
				Interaction.Instance.SetMovable(false);
				AnimalBreedingModule module = new AnimalBreedingModule();
				if(module.HasAnimalIcon(mTappedInstanceId) == true)
				{
					// Input is blocked under the breeding transition key; the cap check and the
					// birth result release it with the same key.
					global::ViewEngine.GetInstance().BlockInteraction(EdenConstants.ANIMAL_BREEDING_TRANSITION, false);
					global::ViewEngine.GetInstance().RemoveView("Map.Confirm.Normal", false);
					new AnimalBreedingModule().TapAnimalIcon(mTappedInstanceId);
					mStateMachine.SwitchTo(StateSendAnimalBreedingBorn);
					return;
				}
				else
				{
					module.AddAnimalIconAction(mTappedInstanceId);
				}
			}
			global::ViewEngine.GetInstance().ChangeView("Menu.Sub.Info.Evolution", mTappedInstanceId, false);
			global::ViewEngine.GetInstance().AddView("Info.Evolution", null, -1);
			mStateMachine.SwitchTo(StateUnripeBreeding);
		}

		/// <summary>
		/// Terminal state reached through StateUnactivateTheTarget and, directly, when a
		/// stored-capacity purchase fails.
		/// </summary>
		void StateCanceled()
		{
			mCanceled = true;

			AnimalEngine.GetInstance().Restart();

			mStateMachine.Exit();
		}

		/// <summary>
		/// Zero or fewer berries means there is nothing to speed up, so the menu stays open.
		/// Otherwise the user's gems decide: needing 5 with 3 owned opens the gem shop, and needing
		/// 5 with 5 owned fertilizes.
		/// </summary>
		void StateCheckFertilize()
		{
			mRequiredFertilizerNum = new PlantModule().GetMagicberryNumForGrowth(mTappedInstanceId);
			if(mRequiredFertilizerNum <= 0)
			{
				mStateMachine.SwitchTo(StateUnripePlant);
				return;
			}
			UserStatusModel usModel = UserStatusModel.Get(true);
			if(mRequiredFertilizerNum <= usModel.Gem)
			{
				mStateMachine.SwitchTo(StateFertilize);
			}
			else
			{
				mStateMachine.SwitchTo(StateStartBuyGem);
			}
		}

		void StateCheckGemReduceBreeding()
		{
			// Same rule as the fertilizer check, but for breeding: a gem count equal to the
			// requirement is enough.
			mRequiredGemReduceBreedingNum = new AnimalBreedingModule().GetRequiredGemToBorn(mTappedInstanceId);
			if(mRequiredGemReduceBreedingNum <= 0)
			{
				mStateMachine.SwitchTo(StateUnripeBreeding);
				return;
			}
			UserStatusModel usModel = UserStatusModel.Get(true);
			if(usModel.Gem < mRequiredGemReduceBreedingNum)
			{
				mStateMachine.SwitchTo(StateStartBuyGem);
			}
			else
			{
				mStateMachine.SwitchTo(StateSendGemReduceBreeding);
			}
		}


		/// <summary>
		/// Re-entered after many flows to refresh the menu for whatever element is active now. It
		/// clears the tapped id and the update latch so that no earlier selection leaks in.
		/// </summary>
		void StateCheckTarget()
		{
			Interaction.Instance.SetMovable(false);

			mTappedInstanceId = 0;

			/*
			 * check if an active map element has updated or not
			 */
			PresentationActiveMapElementModel model = PresentationActiveMapElementModel.Get(false);

			if(model == null ||
			   model.InstanceId == 0)
			{
				// no longer exists
				mStateMachine.SwitchTo(StateDone);
				return;
			}

			// Restarts all animals before the switch below pauses only the tapped one, so a
			// previously paused animal resumes.
			AnimalEngine.GetInstance().Restart();

			mTappedInstanceId = model.InstanceId;

			mActiveObjectUpdated = false;

			SoundEngine.GetInstance().PlaySE("Basic.Tap");

			switch((MasterObjectTypeModel.ObjectType)model.Type)
			{
				case MasterObjectTypeModel.ObjectType.VACANT:
					mStateMachine.YieldTo(StateStartShopList);
					break;
				case MasterObjectTypeModel.ObjectType.PLANT:
					mStateMachine.SwitchTo(StatePlant);
					break;
				case MasterObjectTypeModel.ObjectType.DECORATION:
					Interaction.Instance.SetMovable(true);
					global::ViewEngine.GetInstance().ChangeView("Menu.Main.Decoration", mTappedInstanceId, false);
					mStateMachine.YieldTo(StateDecoration);
					break;
				case MasterObjectTypeModel.ObjectType.ANIMAL:
					// A friend animal opens no menu. It starts the ignore check instead, with the
					// done flag cleared beforehand.
					if(IsFriendAnimal(mTappedInstanceId))
					{
						mIsIgnoredDone = false;
						mStateMachine.SwitchTo(StateStartFriendAnimal);
						break;
					}
					Interaction.Instance.SetMovable(true);
					// The main menu is changed and three more views are stacked on it; StateAnimal
					// drains the events of all four.
					global::ViewEngine.GetInstance().ChangeView("Menu.Main.Animal", mTappedInstanceId, false);
					global::ViewEngine.GetInstance().AddView("Menu.Main.Animal.Left", mTappedInstanceId, -1);
					global::ViewEngine.GetInstance().AddView("Menu.Sub.Info.Animal", mTappedInstanceId, -1);
					global::ViewEngine.GetInstance().AddView("Info.Evolution", null, -1);
					AnimalEngine.GetInstance().Pause(mTappedInstanceId);
					mStateMachine.YieldTo(StateAnimal);
					break;
				case MasterObjectTypeModel.ObjectType.BREEDING:
					Interaction.Instance.SetMovable(true);
					mStateMachine.YieldTo(StateBreeding);
					break;
				// For other types no state switch is requested here.
				default:
					// ignore unknown type
					break;
			}
		}

		/// <summary>
		/// Mirrors StateAnimal for decorations, using the decoration's stored grid position to
		/// detect a drag.
		/// </summary>
		void StateDecoration()
		{
			if(mShouldCancel)
			{
				mStateMachine.SwitchTo(StateUnactivateTheTarget);
				return;
			}

			if(mActiveObjectUpdated)
			{
				mActiveObjectUpdated = false;
				Interaction.Instance.SetMovable(false);
				mStateMachine.SwitchTo(StateSwitchMapTapType);
				return;
			}

			PresentationActiveMapElementModel model = PresentationActiveMapElementModel.Get(false);
			if(model != null && model.InstanceId != 0 &&
			   model.Type == (int)MasterObjectTypeModel.ObjectType.DECORATION)
			{
				bool isConfirm = false;
				UserDecorationModel dm = UserDecorationModel.Get(model.InstanceId, false);
				// A missing decoration row is logged with its grid position and id, and the
				// selection is dropped.
				if(dm == null)
				{
					Jalsato.Ville.ErrorEngine.LogError("no active decoration at {0}, id={1}", new object[]{model.GridPosition.ToString(), model.InstanceId});
					mStateMachine.SwitchTo(StateUnactivateTheTarget);
					return;
				}
				if(model.GridX != dm.GridPosition.x ||
				   model.GridY != dm.GridPosition.y)
				{
					isConfirm = true;
					global::ViewEngine.GetInstance().ChangeView("Map.Confirm.Normal", isConfirm, false);
					new PresentationMapConfirmNormalModule().Init(model.Color == 1, false);
					mStateMachine.SwitchTo(StateMoveDecorationMenu);
					return;
				}
			}

			Jalsato.Ville.EventInfo e;

			while(global::ViewEngine.GetInstance().TryPopEvent("Menu.Main.Decoration", out e))
			{
				switch(e.Name)
				{
					case "SellPress":
						mIsFinishSellDecorationPopup = false;
						mIsOkSellDecoration = false;

						string message = MasterTextModel.GetMessage("PopupWindow_DecorationSell_Message");
						UserDecorationModel decoModel = UserDecorationModel.Get(mTappedInstanceId, true);
						MasterDecorationModel masterModel = MasterDecorationModel.Get(decoModel.DecorationMasterId);
						message = message.Replace("#{Quantity}", masterModel.SalePrice.ToString());
						ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.NORMAL,
						                                   LwfPopupWindow.Label.SHOW_OK_CANCEL, message, string.Empty, string.Empty, string.Empty,
						                                   0, 0, 0, 0, 0, 0, -1, -1, null, null, null,
						                                   () =>
						{
							mIsFinishSellDecorationPopup = true;
						},
						                                   () =>
						{
							Interaction.Instance.SetMovable(false);
							mIsOkSellDecoration = true;
						}
						                                   ,
						                                   null, null, false, false, null, null, null);

						mStateMachine.SwitchTo(StateSellDecorationConfirm);
						return;
					case "PutawayPress":
						{
							EdenUserModel us = EdenUserModel.Get(true);
							// Stored plants and decorations share one limit. For example, 48
							// plants plus 2 decorations against a StoredMax of 50 opens the
							// capacity purchase instead of storing.
							int totalRemains = PlantItemBoxModel.TotalRemains() + DecorationItemBoxModel.TotalRemains();
							if(totalRemains >= us.StoredMax)
							{
								mStateMachine.SwitchTo(StateStartBuyStoredCapacity);
							}
							else
							{
								Interaction.Instance.SetMovable(false);
								mStateMachine.SwitchTo(StateStartStockDecoration);
							}
							return;
						}
				}
			}
		}

		/// <summary>
		/// Normal completion; restarting AnimalEngine undoes any pause from StateCheckTarget.
		/// </summary>
		void StateDone()
		{
			mDone = true;

			AnimalEngine.GetInstance().Restart();

			mStateMachine.Exit();
		}

		void StateDoneForAnimalEncounter()
		{
			mDoneForAnimalEncounter = true;

			mStateMachine.Exit();
		}

		/// <summary>
		/// Every purchase that ends here drops the selection and finishes as canceled.
		/// </summary>
		void StateDonePurchase()
		{
			mStateMachine.SwitchTo(StateUnactivateTheTarget);
		}

		/**
         * fertiziler
         */
		void StateFertilize()
		{
			// Flags are reset before the request, because the callback may arrive on any later
			// frame.
			mIsFinishFertilizerComm = false;

			resPlantgrowth = null;
			// 200 stays unless the failure callback overwrites it; StateWaitFertilizer treats it
			// as success.
			mGemReducePlantgrowthErrorCode = 200;
			new GemReducePlantgrowthModule().Request(
				mTappedInstanceId // active map id - plant
				, 7
				, (JsonData resData) =>
				{
					resPlantgrowth = resData;
					global::ViewEngine.GetInstance().BlockInteraction(EdenConstants.EFFECT_FERTILIZER, false);
					mIsFinishFertilizerComm = true;
				}
			, (int errCode) =>
				{
					mIsFinishFertilizerComm = true;
					mGemReducePlantgrowthErrorCode = errCode;
				}
			);

			// The selection and the plant info views are removed while the request is still
			// pending.
			new ActiveMapElementModule().Clear();
			global::ViewEngine.GetInstance().RemoveView("Menu.Sub.Info.Plant", false);
			global::ViewEngine.GetInstance().RemoveView("Info.Plant", false);
			mStateMachine.SwitchTo(StateWaitFertilizer);
		}

		/** 
         * "harvest". remove the plant and make items inside :) at the same time
         */
		void StateMaturePlant()
		{
			// Cancel and a changed element both flush pending harvest communication before
			// leaving; StateWaitRemovePlantComm then chooses between unactivating and re-tapping.
			if(mShouldCancel || mActiveObjectUpdated)
			{
				mActiveObjectUpdated = false;
				mStateMachine.SwitchTo(StateWaitRemovePlantComm);
				return;
			}

			Jalsato.Ville.EventInfo e;
			while(global::ViewEngine.GetInstance().TryPopEvent("Menu.Main.Plant", out e))
			{
				switch(e.Name)
				{
					case "HarvestPress":
						mStateMachine.SwitchTo(StateRemovePlant);
						return;
				}
			}
			while(global::ViewEngine.GetInstance().TryPopEvent("Info.Plant", out e))
			{
				switch(e.Name)
				{
					case "ExpandPress":
						mStateMachine.SwitchTo(StateStartBuyPlantCapacity);
						return;
				}
			}
		}

		/// <summary>
		/// Reverts the animal's move. mRevertCursor, set by the menu, decides both how RevertMove
		/// behaves and which state follows.
		/// </summary>
		void StateMoveAnimalCanceled()
		{
			new ActiveMapElementModule().RevertMove(MasterObjectTypeModel.ObjectType.ANIMAL, mTappedInstanceId, mRevertCursor);

			if(mRevertCursor) // back to the list
			{
				// back to selecting the object
				mStateMachine.SwitchTo(StateCheckTarget);
			}
			else // back to idle...
			{
				// switch to tap type
				mStateMachine.SwitchTo(StateSwitchMapTapType);
			}
		}

		/// <summary>
		/// Each frame it refreshes the cursor and re-enables movement while the confirm view is up.
		/// Cancel or a changed element leaves with mRevertCursor false, and the Cancel button
		/// leaves with it true.
		/// </summary>
		void StateMoveAnimalMenu()
		{
			if(mShouldCancel || mActiveObjectUpdated)
			{
				mRevertCursor = false;
				mActiveObjectUpdated = false;
				Interaction.Instance.SetMovable(false);
				mStateMachine.SwitchTo(StateMoveAnimalCanceled);

				return;
			}

			updateCursor();

			Interaction.Instance.SetMovable(true);

			Jalsato.Ville.EventInfo e;
			while(global::ViewEngine.GetInstance().TryPopEvent("Map.Confirm.Normal", out e))
			{
				switch(e.Name)
				{
					case "OkPress":
						mStateMachine.SwitchTo(StateMoveObjectSend);
						return;
					case "CancelPress":
						SoundEngine.GetInstance().PlaySE("Code.Canceled");
						mRevertCursor = true;
						Interaction.Instance.SetMovable(false);
						mStateMachine.SwitchTo(StateMoveAnimalCanceled);
						return;
				}
			}
		}

		/// <summary>
		/// Unlike the other move cancels, the idle branch also re-checks the breeding's animal icon
		/// after the move is reverted.
		/// </summary>
		void StateMoveBreedingCanceled()
		{
			new ActiveMapElementModule().RevertMove(MasterObjectTypeModel.ObjectType.BREEDING, mTappedInstanceId, mRevertCursor);

			if(mRevertCursor) // back to the list
			{
				// back to selecting the object
				mStateMachine.SwitchTo(StateCheckTarget);
			}
			else // back to idle...
			{
				new AnimalBreedingModule().CheckAndAddAnimalIconAction(mTappedInstanceId);
				// switch to tap type
				mStateMachine.SwitchTo(StateSwitchMapTapType);
			}
		}

		/// <summary>
		/// Same as StateMoveAnimalMenu, but for breedings.
		/// </summary>
		void StateMoveBreedingMenu()
		{
			if(mShouldCancel || mActiveObjectUpdated)
			{
				mRevertCursor = false;
				mActiveObjectUpdated = false;
				Interaction.Instance.SetMovable(false);
				mStateMachine.SwitchTo(StateMoveBreedingCanceled);
				return;
			}

			updateCursor();

			Interaction.Instance.SetMovable(true);

			Jalsato.Ville.EventInfo e;
			while(global::ViewEngine.GetInstance().TryPopEvent("Map.Confirm.Normal", out e))
			{
				switch(e.Name)
				{
					case "OkPress":
						mStateMachine.SwitchTo(StateMoveObjectSend);
						return;
					case "CancelPress":
						SoundEngine.GetInstance().PlaySE("Code.Canceled");
						mRevertCursor = true;
						Interaction.Instance.SetMovable(false);
						mStateMachine.SwitchTo(StateMoveBreedingCanceled);
						return;
				}
			}
		}

		void StateMoveDecorationCanceled()
		{
			new ActiveMapElementModule().RevertMove(MasterObjectTypeModel.ObjectType.DECORATION, mTappedInstanceId, mRevertCursor);

			if(mRevertCursor) // back to the list
			{
				// back to selecting the object
				mStateMachine.SwitchTo(StateCheckTarget);
			}
			else // back to idle...
			{
				// switch to tap type
				mStateMachine.SwitchTo(StateSwitchMapTapType);
			}
		}

		/// <summary>
		/// Same as the other move menus, with an extra Rotate action for decorations that leaves
		/// the menu in place.
		/// </summary>
		void StateMoveDecorationMenu()
		{
			if(mShouldCancel || mActiveObjectUpdated)
			{
				mRevertCursor = false;
				mActiveObjectUpdated = false;
				Interaction.Instance.SetMovable(false);
				mStateMachine.SwitchTo(StateMoveDecorationCanceled);

				return;
			}

			updateCursor();
			Interaction.Instance.SetMovable(true);

			Jalsato.Ville.EventInfo e;
			while(global::ViewEngine.GetInstance().TryPopEvent("Map.Confirm.Normal", out e))
			{
				switch(e.Name)
				{
					case "OkPress":
						mStateMachine.SwitchTo(StateMoveObjectSend);
						return;
					case "TurnPress":
						new ActiveMapElementModule().Rotate();
						return;
					case "CancelPress":
						SoundEngine.GetInstance().PlaySE("Code.Canceled");
						mRevertCursor = true;
						Interaction.Instance.SetMovable(false);
						mStateMachine.SwitchTo(StateMoveDecorationCanceled);
						return;
				}
			}
		}

		/// <summary>
		/// Calls UpdateCursor only when placeability changes from the previous frame. wasPlaceable
		/// starts false, so the first placeable frame triggers an update.
		/// </summary>
		private void updateCursor()
		{
			bool ret = new IslandModule().IsActiveElementPlaceable();
			if(ret != wasPlaceable)
			{
				new ActiveMapElementModule().UpdateCursor();
				wasPlaceable = ret;
			}
		}

		private bool mFinishedMoveObject;

		/// <summary>
		/// The callback only raises a flag, and StateMoveObjectWait ends the flow once it is set.
		/// </summary>
		void StateMoveObjectSend()
		{
			mFinishedMoveObject = false;
			new ActiveMapElementModule().SendMove(
				() =>
				{
					mFinishedMoveObject = true;
				}
			);
			mStateMachine.SwitchTo(StateMoveObjectWait);
		}

		void StateMoveObjectWait()
		{
			if(mFinishedMoveObject == true)
			{
				Interaction.Instance.SetMovable(false);

				mStateMachine.SwitchTo(StateDone);
			}
		}

		/// <summary>
		/// Ends the machine without setting mDone; the owner sees the finish through
		/// IsNeighborViewDone.
		/// </summary>
		void StateNeighborGarden()
		{
			mNeighborGarden.Update();

			if(mNeighborGarden.IsDone)
			{
				IsNeighborViewDone = true;

				AnimalMain.Instance.IsNeighborView = true;
				mStateMachine.Exit();
			}
		}

		/// <summary>
		/// A plant with an animal coming takes the hunt path, and the menu views are not opened.
		/// Otherwise it opens the plant menu and picks the mature or unripe state from CanHarvest.
		/// </summary>
		void StatePlant()
		{
			// Animal Hunt
			PlantModule plantModule = new PlantModule();
			if(plantModule.IsAnimalComing(mTappedInstanceId))
			{
				global::ViewEngine.GetInstance().BlockInteraction(EdenConstants.ANIMAL_HUNT_TRANSITION, false);
				global::ViewEngine.GetInstance().RemoveView("Map.Confirm.Normal", false);
				// priority of this condition is higher than harvesting
				new PlantModule().TapAnimalIcon(mTappedInstanceId);
				mStateMachine.YieldTo(StateAnimalPlant);
				return;
			}

			global::ViewEngine.GetInstance().ChangeView("Menu.Main.Plant", mTappedInstanceId, false);
			global::ViewEngine.GetInstance().AddView("Menu.Sub.Info.Plant", mTappedInstanceId, -1);
			global::ViewEngine.GetInstance().AddView("Info.Plant", null, -1);

			if(new PlantConfirmModule().CanHarvest(mTappedInstanceId) == true)
			{
				mStateMachine.YieldTo(StateMaturePlant);
			}
			else
			{
				// A gem trace entry for the plant-tap route is logged each time an unripe plant is
				// opened.
				Logger.Trace.Gem.Add(Logger.Trace.Gem.RouteCode.REDUCE_PLANT_GROWTH_AT_PLANT_TAP, EdenUserModel.Get(true).ActiveIslandId, false);
				mStateMachine.YieldTo(StateUnripePlant);
			}
		}

		/// <summary>
		/// Waits for the birth transition callback, then re-allows interaction, clears the
		/// selection and ends.
		/// </summary>
		void StateReceiveAnimalBreedingBorn()
		{
			if(mFinishedCom == true)
			{
				global::ViewEngine.GetInstance().AllowInteraction();

				new ActiveMapElementModule().Clear();
				mStateMachine.SwitchTo(StateDone);
			}
		}

		/// <summary>
		/// Goes back to the animal menu once the leader update has been applied.
		/// </summary>
		void StateReceiveAnimalLeaderedit()
		{
			if(mFinishedCom == true)
			{
				mStateMachine.SwitchTo(StateAnimal);
			}
		}

		/// <summary>
		/// mNextState is either the effect state or StateCheckTarget, depending on the response.
		/// </summary>
		void StateReceiveGemReduceBreeding()
		{
			if(mFinishedCom == true)
			{
				mStateMachine.SwitchTo(mNextState);
			}
		}

		/// <summary>
		/// TableExists is read before Get(true), so a missing active element table skips the
		/// harvest. The flow still moves to the wait state, whose flags were cleared above.
		/// </summary>
		void StateRemovePlant()
		{
			mCanHarvestNext = false;
			mCannotHarvestAnymore = false;
			// harvest, with next flag
			bool ok = PresentationActiveMapElementModel.TableExists;
			PresentationActiveMapElementModel active = PresentationActiveMapElementModel.Get(true);

			if(ok &&
			   active.Type == (int)MasterObjectTypeModel.ObjectType.PLANT)
			{
				long ret = new PlantHarvestModule().Harvest(active.InstanceId,
					(bool next) =>
					{
						if(next)
						{
							mCanHarvestNext = true;
						}
						else
						{
							mCannotHarvestAnymore = true;
						}
					}
				);
				// A nonzero return replaces the tapped id, so later states act on the plant
				// Harvest reports.
				if(ret != 0)
				{
					mTappedInstanceId = ret;
				}
			}

			mStateMachine.SwitchTo(StateWaitRemovePlant);
		}

		void StateSellAnimal()
		{ // selling animal uses sync communications
			new AnimalSellModule().Sell();

			mStateMachine.SwitchTo(StateDone);
		}

		/// <summary>
		/// If the element changes while the popup is open, the popup is hidden and the flow goes
		/// back to the animal menu without selling.
		/// </summary>
		void StateSellAnimalConfirm()
		{
			if(mActiveObjectUpdated)
			{
				ViewEngine.GetInstance().HidePopup();
				mStateMachine.SwitchTo(StateAnimal);
				return;
			}

			if(!mIsFinishSellAnimalPopup)
			{
				return;
			}

			if(mIsOkSellAnimal)
			{
				mStateMachine.SwitchTo(StateSellAnimal);
			}
			else
			{
				mStateMachine.SwitchTo(StateAnimal);
			}
		}

		/// <summary>
		/// Unlike the animal sale, the decoration id is passed explicitly.
		/// </summary>
		void StateSellDecoration()
		{
			// sells the selected decoration and make it empty
			DecorationSellModule sellModule = new DecorationSellModule();
			sellModule.Sell(mTappedInstanceId);

			mStateMachine.SwitchTo(StateDone);
		}

		/// <summary>
		/// Decoration counterpart of StateSellAnimalConfirm.
		/// </summary>
		void StateSellDecorationConfirm()
		{
			if(mActiveObjectUpdated)
			{
				global::ViewEngine.GetInstance().HidePopup();
				mStateMachine.SwitchTo(StateDecoration);
				return;
			}

			if(!mIsFinishSellDecorationPopup)
			{
				return;
			}

			if(mIsOkSellDecoration)
			{
				mStateMachine.SwitchTo(StateSellDecoration);
			}
			else
			{
				mStateMachine.SwitchTo(StateDecoration);
			}
		}

		/// <summary>
		/// Repeats the cap check before the request. At the cap, it releases the breeding
		/// transition lock and restarts the icon, then goes to the animal-capacity purchase with
		/// the breeding route code.
		/// </summary>
		void StateSendAnimalBreedingBorn()
		{
			int activeAnimalMax = new IslandModule().GetActiveAnimalMax();
			if(new AnimalConfirmModule().Count >= activeAnimalMax)
			{
				global::ViewEngine.GetInstance().UnlockInteraction(EdenConstants.ANIMAL_BREEDING_TRANSITION, true);
				new AnimalBreedingModule().RestartAnimalIcon(mTappedInstanceId);
				mRouteCode = Logger.Trace.Gem.RouteCode.EXPAND_ANIMAL_MAX_AT_BREEDING_TAP;
				mStateMachine.SwitchTo(StateStartBuyAnimalCapacity);
				return;
			}

			mFinishedCom = false;
			// On success it pushes an ANIMAL_BIRTH user event, and the models are updated inside
			// the transition-view callback. The completion flag is set only there, so the receive
			// state waits until the transition has run.
			new CommunicationModule().AnimalBreedingBorn(EdenUserModel.Get(true).ActiveIslandId, mTappedInstanceId, (Response res) =>
			{
				if(res.IsStatusOK == true)
				{
					int animalMasterId = System.Convert.ToInt32(res.Data["user_animal"]["animal_master_id"].ToString());
					System.Collections.Hashtable pushData = new System.Collections.Hashtable();
					pushData.Add("animal_master_id", animalMasterId);
					Game.Current.PushUserEvent(Main.UserEvent.EVENT_TYPE.ANIMAL_BIRTH, pushData, true);

					global::ViewEngine.GetInstance().ShowTransitionView(() =>
					{
						LwfViewMap map = global::ViewEngine.GetInstance().Map;
						map.MapRoot.SetActive(false);

						UserCommonModule commonModule = new UserCommonModule();
						commonModule.UpdateUserUnlockData(res.Data["unlock_list"]);
						new AnimalModule().UpdateModel(res.Data["user_animal"], true);
						commonModule.UpdateAnimalCollection(res.Data, false);
						commonModule.UpdateQuest(res.Data["user_animal"]["quest"]);

						JsonData minigameEvent = res.Data["minigame_event"];
						if(minigameEvent.IsObject)
						{
							MinigameEventModule instance = new MinigameEventModule();
							instance.UpdateModel(minigameEvent);
						}

						UserBreedingModel bm = UserBreedingModel.Get(mTappedInstanceId, true);
						// The breeding row is removed and its icon finished once the new animal's
						// data has been stored.
						bm.Remove(true);
						new AnimalBreedingModule().FinishAnimalIcon(mTappedInstanceId);
						mFinishedCom = true;
					}, false);
				}
			}, null);
			mStateMachine.SwitchTo(StateReceiveAnimalBreedingBorn);
		}

		void StateSendAnimalLeaderedit()
		{
			mFinishedCom = false;
			// Applies the new leader from the response and then flags completion.
			new CommunicationModule().AnimalLeaderedit(mTappedInstanceId, (Response res) =>
			{
				new UserCommonModule().UpdateLeaderAnimal(res.Data);
				mFinishedCom = true;
			}, null);
			mStateMachine.SwitchTo(StateReceiveAnimalLeaderedit);
		}

		void StateSendGemReduceBreeding()
		{
			mFinishedCom = false;
			// 31404 is listed in the final argument. When the status is not OK, the callback shows
			// the 31404 message and sends the flow back to StateCheckTarget.
			new CommunicationModule().GemReduceBreeding(mTappedInstanceId, 21,
				(Response res) =>
			{
				mFinishedCom = true;
				if(res.IsStatusOK == true)
				{
					// update user
					new UserCommonModule().UpdateStatus(res.Data, true);
					new AnimalBreedingModule().UpdateUserModel(res.Data["breeding"], false);

					// On success, input is blocked under the effect key until
					// StateWaitGemReduceBreedingEffect unlocks it.
					global::ViewEngine.GetInstance().BlockInteraction(EdenConstants.EFFECT_GEM_REDUCE, false);
					mNextState = StateStartGemReduceBreedingEffect;
				}
				else
				{
					ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.NORMAL,
					                                   LwfPopupWindow.Label.SHOW_OK, MasterTextModel.GetErrorMessage(31404),
					                                   string.Empty, string.Empty, string.Empty,
					                                   0, 0, 0, 0, 0, 0, -1, -1, null, null, null, null, null, null, null, false, false, null, null, null);
					mNextState = StateCheckTarget;
				}
			},
			//avoid default failure process
			new System.Collections.Generic.List<int>(){31404});

			// The selection and the evolution info view are removed while the request is pending.
			new ActiveMapElementModule().Clear();
			global::ViewEngine.GetInstance().RemoveView("Menu.Sub.Info.Evolution", false);
			mStateMachine.SwitchTo(StateReceiveGemReduceBreeding);
		}
		/**
         * shop list
         */
		PutObjectFromList mPutObjectFromList;

		/// <summary>
		/// Drives the shop list helper. Cancel is forwarded and then waited out, completion re-taps
		/// through StateSwitchMapTapType, and a helper-side cancel ends the flow.
		/// </summary>
		void StateShopList()
		{
			if(mShouldCancel)
			{
				mPutObjectFromList.ShouldCancel = true;
				mStateMachine.SwitchTo(StateWaitShopListCanceled);
				return;
			}

			mPutObjectFromList.Update();

			if(mPutObjectFromList.IsDone)
			{
				mStateMachine.SwitchTo(StateSwitchMapTapType);
				return;
			}
			else if(mPutObjectFromList.IsCanceled)
			{
				mStateMachine.SwitchTo(StateDone);
				return;
			}
		}

		void StateStart()
		{
			mStateMachine.SwitchTo(StateCheckTarget);
		}

		/// <summary>
		/// Picks one of three messages: unequip if a charm is worn, not enough parts if none is
		/// stored, otherwise equip. The not-enough case shows only OK, with #{Num} set to the
		/// missing parts; RequiredPiece 10 with 4 pieces held shows 6.
		/// </summary>
		void StateStartAnimalCharmPopup()
		{
			UserAnimalModel am = UserAnimalModel.Get(mTappedInstanceId, true);
			int charmId = am.EquipableCharmId();
			AnimalCharmStoredModel sm = AnimalCharmStoredModel.Get(charmId, true);
			string message = string.Empty;

			LwfPopupWindow.Label popupLabel = LwfPopupWindow.Label.SHOW_OK_CANCEL;

			if(am.CharmMasterId > 0)
			{
				message = MasterTextModel.GetMessage("PopupWindow_AnimalCharm_Unequip");
			}
			else if(sm.Remains == 0)
			{
				popupLabel = LwfPopupWindow.Label.SHOW_OK;
				MasterAnimalCharmModel cm = MasterAnimalCharmModel.Get(charmId);
				message = MasterTextModel.GetMessage("PopupWindow_AnimalCharm_None");
				message = message.Replace("#{Num}", (cm.RequiredPiece - sm.PiecesNum).ToString());
			}
			else
			{
				message = MasterTextModel.GetMessage("PopupWindow_AnimalCharm_Equip");
			}

			ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.ML, LwfPopupWindow.BackgroundType.CHARM,
			                                   popupLabel, message,
			                                   string.Empty, string.Empty, string.Empty,
			                                   0, 0, 0, 0, 0, 0,
			                                   sm.Remains, sm.PiecesNum, null, null, null, null,
			                                   () =>
			{
				mIsOkAnimalCharmPopup = true;
			},
			                                   () =>
			{
				mIsCancelAnimalCharmPopup = true;
			}
			                                   ,
			                                   null, false, false, null,
			                                   new UIEdenImageData("charm", charmId),
			                                   new UIEdenImageData("charmparts", charmId)
			                                   );

			// The answer flags are cleared before the wait state starts polling them.
			mIsOkAnimalCharmPopup = false;
			mIsCancelAnimalCharmPopup = false;
			mStateMachine.SwitchTo(StateWaitAnimalCharmPopup);
		}

		/// <summary>
		/// Pushes the camera toward the animal, with the offset, before the evolution helper is
		/// created.
		/// </summary>
		void StateStartAnimalEvolution()
		{
			PresentationActiveMapElementModel model = PresentationActiveMapElementModel.Get(false);

			if(model != null && model.InstanceId != 0)
			{
				UnityEngine.Vector3 viewport = UnityEngine.Camera.main.WorldToViewportPoint(model.GridPosition.ToPosition());
				UnityEngine.Vector3 world = UnityEngine.Camera.main.ViewportToWorldPoint(
					new UnityEngine.Vector3(
						viewport.x + CURSOR_OFFSET_X, // because the cursor is offset from the actual position
						viewport.y,
						viewport.z
					)
				);
				new Jalsato.Ville.PresentationCameraModule().Push(world.x, world.y);
			}
			mAnimalEvolution = new AnimalEvolution();
			mStateMachine.SwitchTo(StateAnimalEvolution);
		}

		/// <summary>
		/// Same camera focus as evolution, then the growth helper is created.
		/// </summary>
		void StateStartAnimalGrowth()
		{
			PresentationActiveMapElementModel model = PresentationActiveMapElementModel.Get(false);

			if(model != null && model.InstanceId != 0)
			{
				UnityEngine.Vector3 viewport = UnityEngine.Camera.main.WorldToViewportPoint(model.GridPosition.ToPosition());
				UnityEngine.Vector3 world = UnityEngine.Camera.main.ViewportToWorldPoint(
					new UnityEngine.Vector3(
						viewport.x + CURSOR_OFFSET_X, // because the cursor is offset from the actual position
						viewport.y,
						viewport.z
					)
				);
				new Jalsato.Ville.PresentationCameraModule().Push(world.x, world.y);
			}
			mAnimalGrowth = new AnimalGrowth();
			mStateMachine.SwitchTo(StateAnimalGrowth);
		}

		void StateStartAnimalStored()
		{
			// If stored animals cannot be used, an OK popup shows the 30507 message, and the state
			// waits for its callback before going back to the menu.
			if(!new UserCommonModule().CanUseAnimalStored())
			{
				mIsOkStoredAnimalCannotUse = false;
				ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.NORMAL,
				                                   LwfPopupWindow.Label.SHOW_OK, MasterTextModel.GetErrorMessage(30507),
				                                   string.Empty, string.Empty, string.Empty,
				                                   0, 0, 0, 0, 0, 0, -1, -1, null, null, null, null,
				                                   () =>
				{
					mIsOkStoredAnimalCannotUse = true;
				},
				                                   null,
				                                   null,
				                                   false, false, null, null, null);
				mStateMachine.SwitchTo(StateAnimalStoredCannotUsePopup);
				return;
			}
			mFinishedCom = false;
			mAnimalStoredErrorCode = 200;
			// 30508 is listed in the final argument; on a failed status, the response error code
			// is kept for StateWaitAnimalStored.
			new CommunicationModule().AnimalStored(new long[]{ mTappedInstanceId }, (Response res) =>
			{
				mFinishedCom = true;

				if(res.IsStatusOK == true)
				{
					new AnimalStoredModule().Stored(mTappedInstanceId, res.Data);
				}
				else
				{
					mAnimalStoredErrorCode = res.ErrorCode;
				}
			}, new System.Collections.Generic.List<int>(){ 30508 });
			mStateMachine.SwitchTo(StateWaitAnimalStored);
		}

		/// <summary>
		/// Uses the route code set by the caller that detected the animal cap.
		/// </summary>
		void StateStartBuyAnimalCapacity()
		{
			mBuyAnimalCapacity = new BuyAnimalCapacity(mRouteCode);
			mStateMachine.SwitchTo(StateWaitBuyAnimalCapacity);
		}

		void StateStartBuyAnimalStoredCapacity()
		{
			mRouteCode = Logger.Trace.Gem.RouteCode.EXPAND_ANIMAL_STORED_MAX_AT_STORED_TAP;
			mBuyAnimalStoredCapacity = new BuyAnimalStoredCapacity(mRouteCode);
			mStateMachine.SwitchTo(StateWaitBuyAnimalStoredCapacity);
		}

		void StateStartBuyBreedingCapacity()
		{
			mBreedingCapacity = new BuyBreedingCapacity(Logger.Trace.Gem.RouteCode.EXPAND_BREEDING_MAX_AT_PLUS_TAP);
			mStateMachine.SwitchTo(StateWaitBuyBreedingCapacity);
		}

		void StateStartBuyGem()
		{
			mShopGem = new PopupShopGem(true);
			mStateMachine.SwitchTo(StateWaitBuyGem);
		}

		void StateStartBuyPlantCapacity()
		{
			mPlantCapacity = new BuyPlantCapacity(Logger.Trace.Gem.RouteCode.EXPAND_PLANT_MAX_AT_PLANT_TAP);
			mStateMachine.SwitchTo(StateWaitBuyPlantCapacity);
		}

		void StateStartBuyStoredCapacity()
		{
			mStoredCapacity = new BuyStoredCapacity(Logger.Trace.Gem.RouteCode.EXPAND_STORED_MAX_AT_STORED_TAP);
			mStateMachine.SwitchTo(StateWaitBuyStoredCapacity);
		}

		/// <summary>
		/// A successful equip updates the animal and the stored charm models before flagging
		/// completion; a non-OK response throws EdenException with its error code.
		/// </summary>
		void StateStartEquipAnimalCharm()
		{
			mFinishedCom = false;
			UserAnimalModel am = UserAnimalModel.Get(mTappedInstanceId, true);
			int charmId = am.EquipableCharmId();

			new CommunicationModule().AnimalCharmEquip(mTappedInstanceId, charmId,
				response =>
			{
				if(response.IsStatusOK)
				{
					new AnimalModule().UpdateCharm(response.Data["user_animal"], true);
					new AnimalCharmModule().UpdateModels(response.Data["user_animal_charm_stored"], false);
					mFinishedCom = true;
				}
				else if(response != null)
				{
					throw new EdenException("failed to equip a animal charm. error={0}", new object[]{response.ErrorCode});
				}
			}
			, null);
			mStateMachine.SwitchTo(StateWaitEquipAnimalCharm);
		}

		private bool mIsFinishFertilizerEffect;

		/// <summary>
		/// Plays the fertilizer effect at the plant's presentation position, with z pulled back by
		/// half the map's z margin and the plant's height passed in. Only the effect's finish
		/// callback moves the flow on.
		/// </summary>
		void StateStartFertilizerEffect()
		{
			mIsFinishFertilizerEffect = false;
			PresentationPlantModel model = PresentationPlantModel.Get(mTappedInstanceId, true);
			PresentationMapEffectModule module = new PresentationMapEffectModule();
			module.SetData(PresentationMapEffectModule.EffectType.effect_plant_fertilizer,
			               model.PositionX, model.PositionY,
			               model.PositionZ - GridPosition.MAP_GRID_Z_MARGIN / 2f,
			               new PlantModule().GetHeight(mTappedInstanceId),
			               null, (object obj) =>
			{
				mIsFinishFertilizerEffect = true;
			}
			);
			mStateMachine.SwitchTo(StateWaitFertilizerEffect);
		}

		/// <summary>
		/// Asks the server whether the friend's owner has ignored this user. An ignored result
		/// shows the 31902 message, and both results mark the check done.
		/// </summary>
		void StateStartFriendAnimal()
		{
			mSelectedUserId = new FriendAnimalModule().GetFriendAnimalModel().UserId;
			new CommunicationModule().IgnoreCheck(mSelectedUserId, (Response r) =>
			{
				if(System.Convert.ToBoolean(r.Data["is_ignored"].ToString()))
				{
					mIsNotIgnored = false;
					ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.S, LwfPopupWindow.BackgroundType.NORMAL,
					                                   LwfPopupWindow.Label.SHOW, MasterTextModel.GetErrorMessage(31902),
					                                   string.Empty, string.Empty, string.Empty,
					                                   0, 0, 0, 0, 0, 0, -1, -1, null, null, null,
					                                   null, null, null, null, false, false, null, null, null);
				}
				else
				{
					mIsNotIgnored = true;
				}

				mIsIgnoredDone = true;
            }, null);
            mStateMachine.SwitchTo(StateWaitIgnoreAnimal);
        }

        /// <summary>
        /// Reuses the plant fertilizer effect type, but placed with the breeding's presentation
        /// coordinates and height.
        /// </summary>
        void StateStartGemReduceBreedingEffect()
		{
			mIsFinishedGemReduceEffect = false;
			PresentationBreedingModel model = PresentationBreedingModel.Get(mTappedInstanceId, true);
			PresentationMapEffectModule module = new PresentationMapEffectModule();
			module.SetData(PresentationMapEffectModule.EffectType.effect_plant_fertilizer,
			               model.PositionX, model.PositionY,
			               model.PositionZ - GridPosition.MAP_GRID_Z_MARGIN / 2f,
			               new AnimalBreedingModule().GetHeight(typeof(PresentationBreedingModel), mTappedInstanceId),
			               null,
			               (object obj) =>
			{
				mIsFinishedGemReduceEffect = true;
			}
			);
			mStateMachine.SwitchTo(StateWaitGemReduceBreedingEffect);
		}

		/// <summary>
		/// Marks the neighbor model as opened from an animal tap and saves it, then starts
		/// NeighborGarden for the friend animal's owner.
		/// </summary>
		void StateStartSelectNeighborGarden()
		{
			NeighborUserModel nm = NeighborUserModel.Get(true);
			nm.IsAnimalTap = true;
			nm.Save(true);

			UserFriendAnimalModel fId = UserFriendAnimalModel.Get(EdenConstants.FRIEND_MODEL_INSTANCEID, true);
			mNeighborGarden = new NeighborGarden(fId.UserId, EdenConstants.NEIGHBOR_ROUNDSTATE_FROM_ANIMAL, 0);

			IsNeighborViewDone = false;

			mIsNeighborGardenNow = true;
			mStateMachine.SwitchTo(StateNeighborGarden);
		}

		/// <summary>
		/// Focuses the camera on the vacant grid cell and then opens a shop list of plants.
		/// </summary>
		void StateStartShopList()
		{
			/*
			 * focus
			 */
			PresentationActiveMapElementModel model = PresentationActiveMapElementModel.Get(false);
			if(model != null && model.InstanceId != 0)
			{
				UnityEngine.Vector3 position = new GridPosition(model.GridX, model.GridY).ToPosition();

				UnityEngine.Vector3 viewport = UnityEngine.Camera.main.WorldToViewportPoint(position);
				UnityEngine.Vector3 world = UnityEngine.Camera.main.ViewportToWorldPoint(
					new UnityEngine.Vector3(
						viewport.x + CURSOR_OFFSET_X, // because the cursor is offset from the actual position
						viewport.y,
						viewport.z
					)
				);

				new Jalsato.Ville.PresentationCameraModule().Push(world.x, world.y);
			}

			mPutObjectFromList = new PutObjectFromList(PutObjectFromList.ListType.Shop,
				PutObjectFromList.ObjectType.Plant, 0);
			mStateMachine.SwitchTo(StateShopList);
		}

		/// <summary>
		/// A stored decoration finishes the flow. Error 30401 opens the storage capacity purchase,
		/// and any other error drops the selection.
		/// </summary>
		void StateStartStockDecoration()
		{
			mNextWaitStockDecoration = null;
			DecorationModule dm = new DecorationModule();
			dm.Stored(mTappedInstanceId,
				//done
				() =>
					{
				mNextWaitStockDecoration = StateDone;
				},
				//fail
				(int errCode) =>
					{
				switch(errCode)
				{
					case 30401:
						mNextWaitStockDecoration = StateStartBuyStoredCapacity;
						break;
					default:
						mNextWaitStockDecoration = StateUnactivateTheTarget;
						break;
				}
				}
			);
			mStateMachine.SwitchTo(StateWaitStockDecoration);
		}

		/// <summary>
		/// Mirrors the equip request; the charm id read here is not passed to the unequip call.
		/// </summary>
		void StateStartUnequipAnimalCharm()
		{
			mFinishedCom = false;
			UserAnimalModel am = UserAnimalModel.Get(mTappedInstanceId, true);
			int charmId = am.EquipableCharmId();

			new CommunicationModule().AnimalCharmUnequip(mTappedInstanceId,
				response =>
			{
				if(response.IsStatusOK)
				{
					new AnimalModule().UpdateCharm(response.Data["user_animal"], true);
					new AnimalCharmModule().UpdateModels(response.Data["user_animal_charm_stored"], false);
					mFinishedCom = true;
				}
				else if(response != null)
				{
					throw new EdenException("failed to unequip a animal charm. error={0}", new object[]{response.ErrorCode});
				}
			}
			, null);
			mStateMachine.SwitchTo(StateWaitUnequipAnimalCharm);
		}

		/**
         * exit
         */
		void StateSwitchMapTapType()
		{
			// A missing or cleared element ends the flow; otherwise the element is tapped again
			// through StateCheckTarget.
			PresentationActiveMapElementModel model = PresentationActiveMapElementModel.Get(false);

			if(model == null ||
			   model.InstanceId == 0)
			{
				mStateMachine.SwitchTo(StateUnactivateTheTarget);
				return;
			}

			switch((MasterObjectTypeModel.ObjectType)model.Type)
			{
				case MasterObjectTypeModel.ObjectType.ANIMAL:
				case MasterObjectTypeModel.ObjectType.PLANT:
				case MasterObjectTypeModel.ObjectType.DECORATION:
				case MasterObjectTypeModel.ObjectType.BREEDING:
					mStateMachine.SwitchTo(StateCheckTarget);
					break;
				default:
					mStateMachine.SwitchTo(StateUnactivateTheTarget);
					break;
			}
		}

		void StateUnactivateTheTarget()
		{
			new FloatingObjectModule().Clear();
			new ActiveMapElementModule().Clear();

			Interaction.Instance.SetMovable(false);

			mStateMachine.SwitchTo(StateCanceled);
		}

		/// <summary>
		/// Breeding counterpart of StateDecoration, using the breeding's stored grid position to
		/// detect a drag.
		/// </summary>
		void StateUnripeBreeding()
		{
			if(mShouldCancel)
			{
				mStateMachine.SwitchTo(StateUnactivateTheTarget);
				return;
			}

			if(mActiveObjectUpdated)
			{
				mActiveObjectUpdated = false;
				Interaction.Instance.SetMovable(false);
				mStateMachine.SwitchTo(StateSwitchMapTapType);
				return;
			}

			PresentationActiveMapElementModel model = PresentationActiveMapElementModel.Get(false);
			if(model != null && model.InstanceId != 0 &&
			   model.Type == (int)MasterObjectTypeModel.ObjectType.BREEDING)
			{
				UserBreedingModel bm = UserBreedingModel.Get(model.InstanceId, false);
				if(bm == null)
				{
					Jalsato.Ville.ErrorEngine.LogError("no active breeding at {0}, id={1}", new object[]{model.GridPosition.ToString(), model.InstanceId});
					mStateMachine.SwitchTo(StateUnactivateTheTarget);
					return;
				}

				if(model.GridX != bm.GridPosition.x ||
				   model.GridY != bm.GridPosition.y)
				{
					bool isRare = (model.Color == 1);
					global::ViewEngine.GetInstance().ChangeView("Map.Confirm.Normal", null, false);
					new PresentationMapConfirmNormalModule().Init(isRare, false);
					mStateMachine.SwitchTo(StateMoveBreedingMenu);
					return;
				}
			}

			Jalsato.Ville.EventInfo e;
			while(global::ViewEngine.GetInstance().TryPopEvent("Menu.Sub.Info.Evolution", out e))
			{
				switch(e.Name)
				{
					case "MagicberryPress":
						mStateMachine.SwitchTo(StateCheckGemReduceBreeding);
						return;
				}
			}

			while(global::ViewEngine.GetInstance().TryPopEvent("Info.Evolution", out e))
			{
				switch(e.Name)
				{
					case "ExpandPress":
						mStateMachine.SwitchTo(StateStartBuyBreedingCapacity);
						return;
				}
			}
		}

		/// <summary>
		/// Plant info stays open until a button event, cancel or element change. CanHarvest is
		/// polled each frame, so a plant that ripens while open goes back to StatePlant.
		/// </summary>
		void StateUnripePlant()
		{
			if(mShouldCancel)
			{
				mStateMachine.SwitchTo(StateUnactivateTheTarget);
				return;
			}

			if(mActiveObjectUpdated)
			{
				mActiveObjectUpdated = false;
				mStateMachine.SwitchTo(StateSwitchMapTapType);
				return;
			}

			Jalsato.Ville.EventInfo e;

			/*
			 * FERTILIZER
			 */
			while(global::ViewEngine.GetInstance().TryPopEvent("Menu.Sub.Info.Plant", out e))
			{
				switch(e.Name)
				{
					case "MagicberryPress":
						mStateMachine.SwitchTo(StateCheckFertilize);
						return;
				}
			}

			/*
			 * plus popup
			 */
			while(global::ViewEngine.GetInstance().TryPopEvent("Info.Plant", out e))
			{
				switch(e.Name)
				{
					case "ExpandPress":
						mStateMachine.SwitchTo(StateStartBuyPlantCapacity);
						return;
				}
			}

			if(new PlantConfirmModule().CanHarvest(mTappedInstanceId) == true)
			{
				mStateMachine.YieldTo(StatePlant);
				return;
			}
		}

		/// <summary>
		/// On OK, the current model is read again: a worn charm means unequip, no stored charm
		/// means cancel, and otherwise equip. Cancel and no-stock both set mShouldCancel, so
		/// StateAnimal unactivates on its next run.
		/// </summary>
		void StateWaitAnimalCharmPopup()
		{
			if(mIsOkAnimalCharmPopup)
			{
				UserAnimalModel am = UserAnimalModel.Get(mTappedInstanceId, true);
				int charmId = am.EquipableCharmId();
				AnimalCharmStoredModel sm = AnimalCharmStoredModel.Get(charmId, true);

				UserAnimalModel userAnimal = UserAnimalModel.Get(mTappedInstanceId, true);
				if(userAnimal.CharmMasterId > 0)
				{
					mStateMachine.SwitchTo(StateStartUnequipAnimalCharm);
					return;
				}
				if(sm.Remains == 0)
				{
					mShouldCancel = true;
					mStateMachine.SwitchTo(StateAnimal);
					return;
				}
				mStateMachine.SwitchTo(StateStartEquipAnimalCharm);
				return;
			}
			if(mIsCancelAnimalCharmPopup)
			{
				mShouldCancel = true; // fire at the end of the state
				mStateMachine.SwitchTo(StateAnimal);
				return;
			}
		}

		/// <summary>
		/// On success, the plant's presentation is deactivated and the flow ends as an animal
		/// encounter. On failure, the icon is restarted and the hunt lock released.
		/// </summary>
		void StateWaitAnimalCome()
		{
			if(mAnimalComeSuccess == true)
			{
				PresentationPlantModel ppm = PresentationPlantModel.Get(mTappedInstanceId, true);
				if(ppm != null)
				{
					ppm.Active = false;
					ppm.Save(true);
				}
				mStateMachine.SwitchTo(StateDoneForAnimalEncounter);
			}
			else if(mAnimalComeFailure == true)
			{
				new PlantModule().RestartAnimalIcon(mTappedInstanceId);
				global::ViewEngine.GetInstance().UnlockInteraction(EdenConstants.ANIMAL_HUNT_TRANSITION, true);
				mStateMachine.SwitchTo(StateDone);
			}
		}

		/// <summary>
		/// Keeps updating the helper until it reports done or canceled, then drops the selection.
		/// </summary>
		void StateWaitAnimalEvolutionCancelled()
		{
			mAnimalEvolution.Update();
			if(mAnimalEvolution.IsDone || mAnimalEvolution.IsCancelled)
			{
				mStateMachine.SwitchTo(StateUnactivateTheTarget);
			}
		}

		void StateWaitAnimalGrowthCanceled()
		{
			mAnimalGrowth.Update();
			if(mAnimalGrowth.IsDone || mAnimalGrowth.IsCanceled)
			{
				mStateMachine.SwitchTo(StateUnactivateTheTarget);
			}
		}

		/// <summary>
		/// 200 ends the flow; 30508 opens the stored-animal capacity purchase.
		/// </summary>
		void StateWaitAnimalStored()
		{
			if(mFinishedCom)
			{
				switch(mAnimalStoredErrorCode)
				{
					case 200:
						mStateMachine.SwitchTo(StateDone);
						break;
					case 30508:
						mStateMachine.SwitchTo(StateStartBuyAnimalStoredCapacity);
						break;
				}
			}
		}

		/// <summary>
		/// Any finished animal capacity purchase drops the selection through StateDonePurchase.
		/// </summary>
		void StateWaitBuyAnimalCapacity()
		{
			mBuyAnimalCapacity.Update();

			if(mBuyAnimalCapacity.IsDone)
			{
				mStateMachine.SwitchTo(StateDonePurchase);
			}
		}

		void StateWaitBuyAnimalStoredCapacity()
		{
			mBuyAnimalStoredCapacity.Update();

			if(mBuyAnimalStoredCapacity.IsDone)
			{
				mStateMachine.SwitchTo(StateAnimal);
			}
		}

		/// <summary>
		/// After the purchase, a cleared element or a failed gem purchase unactivates. Otherwise
		/// the flow returns to the breeding or animal menu, depending on which element is active
		/// now.
		/// </summary>
		void StateWaitBuyBreedingCapacity()
		{
			mBreedingCapacity.Update();

			if(!mBreedingCapacity.IsDone)
			{
				return;
			}

			PresentationActiveMapElementModel model = PresentationActiveMapElementModel.Get(false);
			if(model == null ||
			   model.InstanceId == 0)
			{
				mStateMachine.SwitchTo(StateUnactivateTheTarget);
				return;
			}
			if(mBreedingCapacity.IsFailureBuyGem)
			{
				mStateMachine.SwitchTo(StateUnactivateTheTarget);
			}
			else if(model.Type == (int)MasterObjectTypeModel.ObjectType.BREEDING)
			{
				mStateMachine.SwitchTo(StateUnripeBreeding);
			}
			else
			{
				mStateMachine.SwitchTo(StateAnimal);
			}
		}

		void StateWaitBuyGem()
		{
			mShopGem.Update();

			if(mShopGem.IsDone)
			{
				mStateMachine.SwitchTo(StateDonePurchase);
			}
		}

		/// <summary>
		/// After a plant capacity purchase, the plant is re-entered through StatePlant unless the
		/// gem purchase failed.
		/// </summary>
		void StateWaitBuyPlantCapacity()
		{
			mPlantCapacity.Update();

			if(!mPlantCapacity.IsDone)
			{
				return;
			}

			if(mPlantCapacity.IsFailureBuyGem)
			{
				mStateMachine.SwitchTo(StateUnactivateTheTarget);
			}
			else
			{
				mStateMachine.SwitchTo(StatePlant);
			}
		}

		/// <summary>
		/// A failed gem purchase goes straight to StateCanceled; a successful one returns to the
		/// decoration menu.
		/// </summary>
		void StateWaitBuyStoredCapacity()
		{
			mStoredCapacity.Update();

			if(!mStoredCapacity.IsDone)
			{
				return;
			}

			if(mStoredCapacity.IsFailureBuyGem)
			{
				mStateMachine.SwitchTo(StateCanceled);
			}
			else
			{
				mStateMachine.SwitchTo(StateDecoration);
			}
		}

		/// <summary>
		/// Both flags are raised. StateAnimal tests mShouldCancel first, so the flow unactivates
		/// the target and ends as canceled.
		/// </summary>
		void StateWaitEquipAnimalCharm()
		{
			if(mFinishedCom == true)
			{
				mActiveObjectUpdated = true;
				mShouldCancel = true;
				mStateMachine.SwitchTo(StateAnimal);
			}
		}

		/// <summary>
		/// 200 plays the effect. Any other code shows its message, and the flow re-checks the
		/// target.
		/// </summary>
		void StateWaitFertilizer()
		{
			if(mIsFinishFertilizerComm)
			{
				switch(mGemReducePlantgrowthErrorCode)
				{
					case 200:
						mStateMachine.SwitchTo(StateStartFertilizerEffect);
						break;
					default:
						global::ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.NORMAL,
						                                           LwfPopupWindow.Label.SHOW_OK, MasterTextModel.GetErrorMessage(mGemReducePlantgrowthErrorCode),
						                                           string.Empty, string.Empty, string.Empty,
						                                           0, 0, 0, 0, 0, 0, -1, -1, null, null, null, null, null, null, null, false, false, null, null, null);
						mStateMachine.SwitchTo(StateCheckTarget);
						break;
				}
			}
		}

		/// <summary>
		/// The held response is applied only after the effect, then the fertilizer lock is released
		/// and the target re-checked.
		/// </summary>
		void StateWaitFertilizerEffect()
		{
			if(mIsFinishFertilizerEffect)
			{
				new GemReducePlantgrowthModule().UpdateModel(resPlantgrowth);
				global::ViewEngine.GetInstance().UnlockInteraction(EdenConstants.EFFECT_FERTILIZER, true);
				mStateMachine.SwitchTo(StateCheckTarget);
			}
		}

		/// <summary>
		/// After the effect, the breeding's animal icon is re-checked, the effect lock is released
		/// and the target re-checked.
		/// </summary>
		void StateWaitGemReduceBreedingEffect()
		{
			if(mIsFinishedGemReduceEffect)
			{
				new AnimalBreedingModule().CheckAndAddAnimalIconAction(mTappedInstanceId);
				global::ViewEngine.GetInstance().UnlockInteraction(EdenConstants.EFFECT_GEM_REDUCE, true);
				mStateMachine.SwitchTo(StateCheckTarget);
			}
		}

		/// <summary>
		/// Waits for the ignore-check callback: not ignored opens the neighbor garden, and ignored
		/// drops the selection.
		/// </summary>
		void StateWaitIgnoreAnimal()
		{
			if(mIsNotIgnored && mIsIgnoredDone)
			{
				mIsNotIgnored = false;
				mStateMachine.SwitchTo(StateStartSelectNeighborGarden);
			}
			else if(mIsIgnoredDone)
			{
				mStateMachine.SwitchTo(StateUnactivateTheTarget);
			}
		}

		/// <summary>
		/// The Harvest callback decides: next returns to StateMaturePlant for another harvest, and
		/// otherwise pending communication is flushed.
		/// </summary>
		void StateWaitRemovePlant()
		{
			if(mCanHarvestNext)
			{
				mStateMachine.SwitchTo(StateMaturePlant);
			}
			else if(mCannotHarvestAnymore)
			{
				mStateMachine.SwitchTo(StateWaitRemovePlantComm);
			}
		}

		/// <summary>
		/// Flushes queued requests each frame and blocks input under the communication key while
		/// the engine is busy. The IsInteractionBlockedBy check keeps it from blocking twice. Once
		/// idle, it unlocks and then unactivates or re-taps.
		/// </summary>
		void StateWaitRemovePlantComm()
		{
			global::ViewEngine ev = ViewEngine.GetInstance();

			Jalsato.Ville.CommunicationEngine.GetInstance().FlushRequest();

			if(!Jalsato.Ville.CommunicationEngine.GetInstance().IsBusy())
			{
				ev.UnlockInteraction(EdenConstants.COMMUNICATION_MODULE, true);

				if(mShouldCancel)
				{
					mStateMachine.SwitchTo(StateUnactivateTheTarget);
				}
				else
				{
					mStateMachine.SwitchTo(StateSwitchMapTapType);
				}
				return;
			}
			else
			{
				if(!ev.IsInteractionBlockedBy(EdenConstants.COMMUNICATION_MODULE))
				{
					ev.BlockInteraction(EdenConstants.COMMUNICATION_MODULE, true);
				}
			}
		}

		/// <summary>
		/// Keeps updating the canceled shop list until it reports either outcome, then drops the
		/// selection.
		/// </summary>
		void StateWaitShopListCanceled()
		{
			mPutObjectFromList.Update();

			if(mPutObjectFromList.IsDone ||
			   mPutObjectFromList.IsCanceled)
			{
				mStateMachine.SwitchTo(StateUnactivateTheTarget);
				return;
			}
		}

		/// <summary>
		/// A freshly made delegate equals the stored one when both wrap the same method on this
		/// instance. So each comparison tells which state the Stored callback picked, and null
		/// matches none and keeps waiting.
		/// </summary>
		void StateWaitStockDecoration()
		{
			if(mNextWaitStockDecoration == new System.Action(StateDone))
			{
				mStateMachine.SwitchTo(StateDone);
			}
			else if(mNextWaitStockDecoration == new System.Action(StateStartBuyStoredCapacity))
			{
				mStateMachine.SwitchTo(StateStartBuyStoredCapacity);
			}
			else if(mNextWaitStockDecoration == new System.Action(StateUnactivateTheTarget))
			{
				mStateMachine.SwitchTo(StateUnactivateTheTarget);
			}
		}

		/// <summary>
		/// Same exit as StateWaitEquipAnimalCharm: StateAnimal sees mShouldCancel and unactivates.
		/// </summary>
		void StateWaitUnequipAnimalCharm()
		{
			if(mFinishedCom == true)
			{
				mActiveObjectUpdated = true;
				mShouldCancel = true;
				mStateMachine.SwitchTo(StateAnimal);
			}
		}
	}
}
