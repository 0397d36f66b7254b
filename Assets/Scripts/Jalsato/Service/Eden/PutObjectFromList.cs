/*
 * Runs a per-frame state machine in which the player picks a plant or decoration from the shop or
 * item box list and places it on the map, or marks item box entries and sells them. Callers build
 * an instance, call Update every frame, and poll IsDone and IsCanceled; setting ShouldCancel asks
 * the list and placing states to abort. Each State method does one step and calls SwitchTo to
 * choose the next one. Server requests and popups report back through flag fields set in their
 * callbacks, which the waiting states poll. Failed placement checks are routed by error code into
 * gem purchase, plant capacity purchase, growth acceleration or cancellation, and exits that must
 * wait for pending requests pass through StateWaitComm.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;
using GemLogger = Jalsato.Service.Eden.Logger.Trace.Gem;
using Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// Each instance is single-use: mDone and mCanceled are only ever set to true, and both
	/// terminal states call Exit on the state machine.
	/// </summary>
	public class PutObjectFromList
	{
		/// <summary>
		/// Selects where items come from. Shop placements are checked against the point balance and
		/// the price, and Itembox placements against the remaining stock.
		/// </summary>
		public enum ListType
		{
			Shop = 0,
			Itembox,
		}

		/// <summary>
		/// Also rewritten by StateStartPlantList and StateStartDecorationList, so switching list
		/// tabs changes which kind of object is handled afterwards.
		/// </summary>
		public enum ObjectType
		{
			Plant = 0,
			Decoration,
		}

		/// <summary>
		/// Put places the selected item on the map, and Sell shows the item box list with
		/// multi-selection. The list states toggle it on ChangeAnimationPress.
		/// </summary>
		public enum ModeType
		{
			Put = 0,
			Sell,
		}
		/// <summary>
		/// For a Shop list this holds a shop master id (looked up through MasterShopModel); for an
		/// Itembox list it holds a plant or decoration master id.
		/// </summary>
		private int mSelectedMasterId;
		private ListType mListType;
		private ObjectType mObjectType;
		private ModeType mModeType;
		private bool mDone;
		private bool mCanceled;
		private bool mShouldCancel;
		/// <summary>
		/// Null when a list opens. StateNextPut passes it to MoveToNextCandidate and replaces it
		/// with the destination of each successful move.
		/// </summary>
		private GridPosition? mPrevPosition;
		private BuyPlantCapacity mPlantCapacity;
		private BuyStoredCapacity mStoredCapacity;
		private PopupShopGem mShopGem;
		private Invite mInvite;
		/// <summary>
		/// 200 means success throughout. It is written by checkToPut and by the put callbacks, then
		/// read by StateSwitchSupportedErrors and the put wait states.
		/// </summary>
		private int mErrorCode;
		/// <summary>
		/// The OK and cancel popup flags are cleared before a popup is shown and set by its button
		/// callbacks; the matching wait state polls them.
		/// </summary>
		private bool mIsOkPopup;
		private bool mIsCancelPopup;
		/// <summary>
		/// Set by the completion callback of the fertilizer effect started in
		/// StateStartUseMagicberryForGrowthFertilizerEffect.
		/// </summary>
		private bool isDoneEffect;
		/// <summary>
		/// False until the first list has been shown. It is passed to the list view as "isShown",
		/// so later list openings (tab switches, returns after buying capacity) are flagged as
		/// repeats.
		/// </summary>
		private bool isShown;
		/// <summary>
		/// Used only by the first list opened: it is passed as "shopMasterId" and then reset to 0.
		/// </summary>
		private int mShopMasterIdForScroll;
		/// <summary>
		/// mDecided and mIsOk are set by the sell confirmation popup callbacks; the confirm states
		/// wait for mDecided and then branch on mIsOk.
		/// </summary>
		private bool mIsOk;
		private bool mDecided;
		private bool mFinishedSellPlantsCom;
		private bool mFinishedSellDecorationCom;
		/// <summary>
		/// Route code handed to BuyPlantCapacity; it is set just before StateStartBuyPlantCapacity
		/// is queued.
		/// </summary>
		private GemLogger.RouteCode mRouteCode;

		/// <summary>
		/// Set by the web view handler registered in setWebViewAction, and consumed and cleared by
		/// StateWaitOverPlantMaxPopup.
		/// </summary>
		private bool mIsWebViewAction;
		private EdenConstants.BANNER_WEBVIEW_ACTION_TYPE mWebViewActionType;

		/// <summary>
		/// Reset before each put request and set by either put callback, so the wait states know
		/// the request has returned.
		/// </summary>
		private bool mSendPutFinish;
		
		/// <summary>
		/// Always starts in Put mode. initState only spawns StateStart, so no view changes until
		/// the first Update.
		/// </summary>
		public PutObjectFromList(ListType listType, ObjectType objectType = ObjectType.Plant, int shopMasterIdForScroll = 0)
		{
			mListType = listType;
			mObjectType = objectType;
			mModeType = ModeType.Put;
			mShopMasterIdForScroll = shopMasterIdForScroll;
			
			initState();
		}

		public bool IsDone
		{
			get { return mDone; }
		}

		public bool IsCanceled
		{
			get { return mCanceled; }
		}

		/// <summary>
		/// Polled only by the list, sell selection and placing menu states; the other states ignore
		/// it until the flow returns to one of those.
		/// </summary>
		public bool ShouldCancel
		{
			get { return mShouldCancel; }
			set { mShouldCancel = value; }
		}

		/// <summary>
		/// Advances the state machine by one step; every state is written to be re-entered on each
		/// frame until it switches.
		/// </summary>
		public void Update()
		{
			execState();
		}

		/// <summary>
		/// Checks the plant limit first, so error 30304 wins over any price or stock error; the
		/// limit is not enforced while a tutorial is busy. After that, a Shop list compares points
		/// with the price and an Itembox list checks stock.
		/// </summary>
		private int checkToPut(int masterId)
		{
			int err = 200;
			
			// 残り数チェック
			// 植木鉢
			if(mObjectType == ObjectType.Plant) {
				int mapMax = new IslandModule().GetActivePlantMax();
				int numGrowing = new PlantModule().GetNumGrowing();
				if(numGrowing >= mapMax && !TutorialEngine.GetInstance().IsBusy) {
					return 30304;
				}
			}
			
			// Example: 250 points against a price of 300 gives 30201; 300 points or more gives
			// 200.
			if (mListType == ListType.Shop) {
				int point = UserStatusModel.Get().Point;
				int price = getPurchasePrice(masterId);
				
				if (point < price) {
					err = 30201;
				} else {
					err = 200;
				}
			} else if (mListType == ListType.Itembox) {
				err = checkItemBoxRemains(masterId);
			}
			
			return err;
		}

		/// <summary>
		/// Requires at least one unit of the selected item. For a Shop list it always returns 200,
		/// which is why StateNextPut keeps placing shop items until no candidate remains.
		/// </summary>
		private int checkItemBoxRemains(int masterId)
		{
			int err = 200;

			if (mListType == ListType.Itembox) {
				switch (mObjectType) {
				case ObjectType.Plant:
					err = checkPlantRemains(masterId, 1);
					break;
				case ObjectType.Decoration:
					err = checkDecorationRemains(masterId, 1);
					break;
				default:
					err = 200;
					break;
				}
			}
			return err;
		}

		/// <summary>
		/// Maps a list row index to a master id: the shop entry's ShopMasterId for a Shop list, or
		/// the PlantMasterId of the index-th remaining item box entry for an Itembox list.
		/// </summary>
		private int getPlantMasterIdAt(int index)
		{
			int masterId = 0;

			if (mListType == ListType.Shop) {
				masterId = PlantShopModel.Get(index).ShopMasterId;
			} else if (mListType == ListType.Itembox) {

				try {
					masterId = PlantItemBoxModel.FindRemains().ElementAt(index).PlantMasterId;
				}catch(ArgumentOutOfRangeException) {
					int count = PlantItemBoxModel.FindRemains().Count();
					throw new EdenException("ArgumentOutOfRangeException. index={0}, count={1}",index, count);
				}
			}

			return masterId;
		}

		/// <summary>
		/// Same mapping as getPlantMasterIdAt but for decorations; here an out-of-range item box
		/// index is not rewrapped.
		/// </summary>
		private int getDecorationMasterIdAt(int index)
		{
			int masterId = 0;

			if (mListType == ListType.Shop) {
				masterId = DecorationShopModel.Get(index).ShopMasterId;
			} else if (mListType == ListType.Itembox) {
				masterId = DecorationItemBoxModel.FindRemains().ElementAt(index).DecorationMasterId;
			}

			return masterId;
		}
		
		private string getPlantViewName()
		{
			string name = string.Empty;
			
			if (mListType == ListType.Shop) {
				name = "Menu.Main.Shop.Plant";
			} else if (mListType == ListType.Itembox) {
				name = "Menu.Main.Itembox.Plant";
			}
			
			return name;
		}

		private string getDecorationViewName()
		{
			string name = string.Empty;
			
			if (mListType == ListType.Shop) {
				name = "Menu.Main.Shop.Decoration";
			} else if (mListType == ListType.Itembox) {
				name = "Menu.Main.Itembox.Decoration";
			}

			return name;
		}
		
		/// <summary>
		/// Example: PurchasePrice 500 and DiscountPrice 300 give 300 when IsDiscount is 1, and 500
		/// for any other IsDiscount value.
		/// </summary>
		private int getPurchasePrice(int masterId)
		{
			// ・商品のセール価格が設定されていれば、セール価格
			int price = 0;
			MasterShopModel masterShop = MasterShopModel.Get(masterId);
			if (masterShop.IsDiscount == 1) {
				price = masterShop.DiscountPrice;
			} else {
				price = masterShop.PurchasePrice;
			}
			return price;
		}

		/// <summary>
		/// Reads the shop plant list row at that index; it is consulted only for Shop lists.
		/// </summary>
		private bool isPlantLocked(int index)
		{
			return PresentationMenuMainShopPlantListModel.Get(index, true).Locked;
		}

		private bool isDecorationLocked(int index)
		{
			return PresentationMenuMainShopDecorationListModel.Get(index, true).Locked;
		}

		/// <summary>
		/// A missing item box entry counts as having no stock and gives 30302, just like a Remains
		/// value below required.
		/// </summary>
		private int checkPlantRemains(int masterId, int required)
		{
			PlantItemBoxModel itembox = PlantItemBoxModel.Get(masterId);
			if (itembox != null && itembox.Remains >= required)
				return 200;
			return 30302;
		}

		/// <summary>
		/// Decoration counterpart of checkPlantRemains; a missing entry or too few remaining gives
		/// 30402.
		/// </summary>
		private int checkDecorationRemains(int masterId, int required)
		{
			DecorationItemBoxModel itembox = DecorationItemBoxModel.Get(masterId);
			if (itembox != null && itembox.Remains >= required)
				return 200;
			return 30402;
		}

		/* ポップアップを出す */
		private void ShowPopup(string message)
		{
			ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.NORMAL, LwfPopupWindow.Label.SHOW_OK, message, string.Empty, string.Empty, string.Empty);
		}
		
		/* バナーで指定したウェブビューアクションをセットする */
		private void setWebViewAction()
		{
			WebViewEngine.Instance.AddHandler("system.ChangeState", h => {

				// 値チェック
				if(h["type"] != null && h["id"] != null) {
					mIsWebViewAction = true;
					string type = (string)h["type"];
					switch (type) {
						case "shop_gem":
							mWebViewActionType = EdenConstants.BANNER_WEBVIEW_ACTION_TYPE.ShopGem;
							break;

						case "invite":
							mWebViewActionType = EdenConstants.BANNER_WEBVIEW_ACTION_TYPE.Invite;
							break;

						default:
							ErrorEngine.LogWarning("Change Type is not registerd. changeStateType={0}", type);
							mIsWebViewAction = false;
							break;
					}
				}
			});
		}

		// State Machine here

		private StateMachine mStateMachine;
		
		/// <summary>
		/// The machine starts in StateStart; execState runs one step of it on each Update.
		/// </summary>
		private void initState()
		{
			mStateMachine = new StateMachine("PutObjectFromList");
			mStateMachine.Spawn(StateStart);
		}

		private void execState()
		{
			mStateMachine.Exec();
		}

		/// <summary>
		/// Clears both the floating object and the active map element, turns off map dragging and
		/// removes every placement view before setting mCanceled.
		/// </summary>
		private void StateCanceled()
		{
			new FloatingObjectModule().Clear();
			new ActiveMapElementModule().Clear();
			
			Interaction.Instance.SetMovable(false);
			ViewEngine.GetInstance().RemoveView("Map.Confirm.Normal", false);
			ViewEngine.GetInstance().RemoveView("Info.Plant", false);
			ViewEngine.GetInstance().RemoveView("Menu.Sub.Info.Gimmick.Plant", false);
			
			mCanceled = true;

			mStateMachine.Exit();
		}

		/// <summary>
		/// Re-reads the plant limit after OK on the over-limit popup. If the map is still full it
		/// spends gems to speed up growth; otherwise a plant has already finished, so the 30306
		/// message is shown.
		/// </summary>
		private void StateCheckGrowthPlantNum()
		{
			int mapMax = new IslandModule().GetActivePlantMax();
			int numGrowing = new PlantModule().GetNumGrowing();
			
			if (numGrowing >= mapMax) {
				// 加速可能な植木鉢がある場合
				mStateMachine.SwitchTo(StateStartUseMagicberryForGrowth);
			} else {
				// Show Instruction Of the Pot Has been Already Grown
				mStateMachine.SwitchTo(StateStartAlreadyGlowthPlantPopup);
			}
		}
		
		/// <summary>
		/// For shop_gem and invite, the popup is hidden and the web view destroyed before the
		/// sub-flow runs. Any other type returns to waiting on the popup and leaves both open.
		/// </summary>
		private void StateCheckWebViewAction()
		{
			switch(mWebViewActionType) {
				case EdenConstants.BANNER_WEBVIEW_ACTION_TYPE.ShopGem :
					mShopGem = new PopupShopGem(false);
					mStateMachine.SwitchTo(StateWaitPopupShopGem);
					break;

				case EdenConstants.BANNER_WEBVIEW_ACTION_TYPE.Invite :
					mInvite = new Invite(InviteOrigin.Banner);
					mStateMachine.SwitchTo(StateInvite);
					break;

				default:
					mStateMachine.SwitchTo(StateWaitOverPlantMaxPopup);
					return;

			}
			ViewEngine.GetInstance().HidePopup();
			WebViewEngine.Instance.Destroy();
		}
		
		/// <summary>
		/// Discards events queued on the confirm view while a popup or sub-flow was in front, so
		/// StatePuttingMenu does not act on stale presses.
		/// </summary>
		private void StateClearButtonInput()
		{
			ViewEngine.GetInstance().ClearEvent("Map.Confirm.Normal");
			mStateMachine.SwitchTo(StatePuttingMenu);
		}
		
		/// <summary>
		/// Waits on every frame until the popup sets mDecided, then either sells or returns to the
		/// selection list with the marks kept.
		/// </summary>
		private void StateConfirmSellDecoration()
		{
			if (!mDecided) return;
			
			if (mIsOk) {
				mStateMachine.SwitchTo(StateSellDecoration);
			} else {
				mStateMachine.SwitchTo(StateWaitDecorationSelectionForSale);
			}
		}

		private void StateConfirmSellPlants()
		{
			if (!mDecided) return;
			
			if (mIsOk) {
				mStateMachine.SwitchTo(StateSellPlants);
			} else {
				mStateMachine.SwitchTo(StateWaitPlantSelectionForSale);
			}
		}

		/// <summary>
		/// Unlike StateCanceled, this leaves ActiveMapElementModule as it is and only clears the
		/// floating object.
		/// </summary>
		private void StateDone()
		{
			new FloatingObjectModule().Clear();
			
			Interaction.Instance.SetMovable(false);
			ViewEngine.GetInstance().RemoveView("Map.Confirm.Normal", false);
			ViewEngine.GetInstance().RemoveView("Info.Plant", false);
			ViewEngine.GetInstance().RemoveView("Menu.Sub.Info.Gimmick.Plant", false);
			
			mDone = true;

			mStateMachine.Exit();
		}

		/// <summary>
		/// The invite flow always ends the whole placement session as canceled once it reports
		/// done.
		/// </summary>
		private void StateInvite()
		{
			// Execute Invite
			mInvite.Update();
			if(mInvite.IsDone == true) {
				mStateMachine.SwitchTo(StateCanceled);
			}
		}
		
		/// <summary>
		/// Runs after each successful put. Item box stock is rechecked first, and then the next
		/// candidate position is taken so the player can place another copy of the same item.
		/// </summary>
		private void StateNextPut()
		{
			FloatingObjectModule fmodule = new FloatingObjectModule();

			// 今持ってる奴が足りなくなったか?
			if (checkItemBoxRemains(mSelectedMasterId) != 200) {
				fmodule.Clear();
				// 足りなくなったので、ウインドウ閉じる
				mNextWaitComm = StateCanceled;
				mStateMachine.SwitchTo(StateWaitComm);
			} else {
				// 今持ってる奴が継続できるなら継続
				GridPosition srcPosition;
				GridPosition dstPosition;
				// The source position becomes the new active map element and the camera follows
				// it; when no candidate is left the session ends as canceled.
				if (fmodule.MoveToNextCandidate(mPrevPosition, out srcPosition, out dstPosition)) {
					mPrevPosition = dstPosition;
					new ActiveMapElementModule().MoveToGridPosition(srcPosition);
					new PresentationCameraModule().PushToActiveMapElement();
					new PresentationMapConfirmNormalModule().SetEnable(true);

					mStateMachine.SwitchTo(StateClearButtonInput);
				} else {
					// 終了
					mNextWaitComm = StateCanceled;
					mStateMachine.SwitchTo(StateWaitComm);
				}
			}
		}

		/// <summary>
		/// Each frame it checks, in this order: cancel request, change of the active object,
		/// confirm view events, then Info.Plant events. Every exit that may have requests in flight
		/// goes through StateWaitComm.
		/// </summary>
		private void StatePuttingMenu()
		{
			// キャンセル
			if (mShouldCancel) {
				mNextWaitComm = StateCanceled;
				mStateMachine.SwitchTo(StateWaitComm);
				return;
			}

			// ポインタ無効化
			if (Interaction.Instance.ActiveObjectUpdated) {
				PresentationActiveMapElementModel model = PresentationActiveMapElementModel.Get();
				// A missing model or an InstanceId other than -1 means another map object became
				// active, so placement ends as Done.
				if (model == null || model.InstanceId != -1) {
					mNextWaitComm = StateDone;
					mStateMachine.SwitchTo(StateWaitComm);
					return;
				}
			}

			// タッチ判定
			EventInfo evt;
			// Events with unknown names are drained; the first recognised event returns, which
			// leaves any later events queued for the next frame.
			while (ViewEngine.GetInstance().TryPopEvent("Map.Confirm.Normal", out evt)) {
				switch (evt.Name) {
				case "CancelPress":		// 配置中断
					mNextWaitComm = StateCanceled;
					mStateMachine.SwitchTo(StateWaitComm);
					return;
				case "TurnPress":		// 配置方向変更
					new ActiveMapElementModule().Rotate();
					return;
				case "OkPress":		// 配置
					mStateMachine.SwitchTo(StateSendPut);
					return;
				}
			}

			EventInfo evtPlant;
			while (ViewEngine.GetInstance().TryPopEvent("Info.Plant", out evtPlant)) {
				switch (evtPlant.Name) {
				case "ExpandPress":
					// Expanding plant capacity from the placing menu is logged with
					// EXPAND_PLANT_MAX; the sale-ticket path in StateSwitchSupportedErrors uses
					// another route.
					mNextWaitComm = StateStartBuyPlantCapacity;
					mRouteCode = GemLogger.RouteCode.EXPAND_PLANT_MAX;
					mStateMachine.SwitchTo(StateWaitComm);
					return;
				}
			}
		}

		/// <summary>
		/// Collects the Id of each row marked for sale, uses it as a list index to get master ids,
		/// and sends one sell request. On success the callback replaces the local point balance
		/// with local_point.after_point and removes every sold item box entry.
		/// </summary>
		private void StateSellDecoration()
		{
			List<int> selectedDecorationIds = PresentationMenuMainItemboxDecorationListModel.Find()
				.Where(m => m.ItemSell == true)
				.Select(m => m.Id)
				.ToList();

			List<int> selectedMasterIds = new List<int>();

			foreach (int id in selectedDecorationIds) {
				selectedMasterIds.Add(getDecorationMasterIdAt(id));
			}

			mFinishedSellDecorationCom = false;
			new CommunicationModule().DecorationStoredSell(selectedMasterIds.ToArray(), res => {
				
				// ローカルポイント更新	
				JsonData resData = res.Data;
				JsonData localPoint = resData["local_point"];
				// Convert.ToInt32 on the string form throws if the server sends a non-numeric
				// after_point.
				int after = Convert.ToInt32(localPoint["after_point"].ToString());
				UserStatusModel user = UserStatusModel.Get();
				user.Point = after;
				user.Save();

				// Remove Itembox
				foreach (int id in selectedMasterIds) {
					DecorationItemBoxModel.Get(id, true).Remove(true);
				}
				mFinishedSellDecorationCom = true;
			}, null);

			mStateMachine.SwitchTo(StateWaitSellDecoration);
		}

		/// <summary>
		/// Plant counterpart of StateSellDecoration, with the same point update and item box
		/// removal in the callback.
		/// </summary>
		private void StateSellPlants()
		{
			List<int> selectedPlantIds = PresentationMenuMainItemboxPlantListModel.Find()
				.Where(m => m.ItemSell == true)
				.Select(m => m.Id)
				.ToList();

			List<int> selectedMasterIds = new List<int>();

			foreach (int id in selectedPlantIds) {
				selectedMasterIds.Add(getPlantMasterIdAt(id));
			}

			mFinishedSellPlantsCom = false;
			new CommunicationModule().PlantStoredSell(selectedMasterIds.ToArray(), res => {
				
				// ローカルポイント更新	
				JsonData resData = res.Data;
				JsonData localPoint = resData["local_point"];
				int after = Convert.ToInt32(localPoint["after_point"].ToString());
				UserStatusModel user = UserStatusModel.Get();
				user.Point = after;
				user.Save();

				// Remove Itembox
				foreach (int id in selectedMasterIds) {
					PlantItemBoxModel.Get(id, true).Remove(true);
				}
				mFinishedSellPlantsCom = true;
				
			}, null);

			mStateMachine.SwitchTo(StateWaitSellPlants);
		}
		
		/// <summary>
		/// Both callbacks set mSendPutFinish, so it and mErrorCode must be reset before the request
		/// is sent. A failed local check never sends a request and goes straight to the error
		/// router.
		/// </summary>
		private void StateSendPut()
		{
			mSendPutFinish = false;
			mErrorCode = 200;

			System.Action nullToSendPutCallback = () => {
				mSendPutFinish = true;
			};
			
			System.Action<int> errToSendPutCallback = (int errCode) => {
				mErrorCode = errCode;
				mSendPutFinish = true;
			};

			// put処理実行
			mErrorCode = checkToPut(mSelectedMasterId);
			if(mErrorCode != 200) {
				// put処理が成功していない場合
				mStateMachine.SwitchTo(StateSwitchSupportedErrors);
				return;
			}

			// The shop call receives the shop master id, while the item box call takes no master
			// id.
			if (mListType == ListType.Shop) {
				new FloatingObjectModule().SendPutFromShop(nullToSendPutCallback, errToSendPutCallback, mSelectedMasterId);
			} else if (mListType == ListType.Itembox) {
				new FloatingObjectModule().SendPutFromItemBox(nullToSendPutCallback, errToSendPutCallback);
			}

			mStateMachine.SwitchTo(StateWaitPut);
		}

		/// <summary>
		/// Chooses the first list view from the object type given to the constructor.
		/// </summary>
		private void StateStart()
		{
			if (mObjectType == ObjectType.Decoration) {
				mStateMachine.SwitchTo(StateStartDecorationList);
			} else if (mObjectType == ObjectType.Plant) {
				mStateMachine.SwitchTo(StateStartPlantList);
			}
		}
		
		/// <summary>
		/// Shows the error text for 30306 with a single OK button; StateWaitAlreadyGlowthPlantPopup
		/// returns to placing once it is pressed.
		/// </summary>
		private void StateStartAlreadyGlowthPlantPopup()
		{
			mIsOkPopup = false;
			ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.NORMAL, LwfPopupWindow.Label.SHOW_OK, MasterTextModel.GetErrorMessage(30306), string.Empty, string.Empty, string.Empty, 0, 0, 0, 0, 0, 0, -1, -1, null, null, null, () => {
				// ok
				mIsOkPopup = true;
			}, null, null, null, false, false, null, null, null);
			mStateMachine.SwitchTo(StateWaitAlreadyGlowthPlantPopup);
		}

		/// <summary>
		/// Opens the gem shop; StateWaitBuyMagicberry ends the session as canceled whatever its
		/// outcome.
		/// </summary>
		private void StateStartBuyMagicberry()
		{
			mShopGem = new PopupShopGem(true);
			mStateMachine.SwitchTo(StateWaitBuyMagicberry);
		}

		private void StateStartBuyPlantCapacity()
		{
			mPlantCapacity = new BuyPlantCapacity(mRouteCode);
			mStateMachine.SwitchTo(StateWaitBuyPlantCapacity);
		}

		private void StateStartBuyStoredCapacity()
		{
			mStoredCapacity = new BuyStoredCapacity(GemLogger.RouteCode.EXPAND_STORED_MAX_AT_PLUS_TAP);
			mStateMachine.SwitchTo(StateWaitBuyStoredCapacity);
		}

		/// <summary>
		/// Also entered on a tab switch or after buying storage, so it resets the placement
		/// position and the object type. The same view arguments drive both Put and Sell layouts.
		/// </summary>
		private void StateStartDecorationList()
		{
			mPrevPosition = null;
			mObjectType = ObjectType.Decoration;

			// 一覧表示
			Hashtable args = new Hashtable();
			args["isShown"] = isShown;
			
			if (mShopMasterIdForScroll != 0) {
				args["shopMasterId"] = mShopMasterIdForScroll;
				mShopMasterIdForScroll = 0;
			}

			if (mModeType == ModeType.Sell) {
				args["isSellMode"] = true;
			} else {
				args["isSellMode"] = false;
			}
			ViewEngine.GetInstance().ChangeView(getDecorationViewName(), args);
			isShown = true;

			// 選択待受
			if (mModeType == ModeType.Sell) {
				mStateMachine.SwitchTo(StateWaitDecorationSelectionForSale);
			} else {
				mStateMachine.SwitchTo(StateWaitDecorationList);
			}
		}

		/// <summary>
		/// Starts the put for the chosen source and then shows the confirm view with map dragging
		/// enabled.
		/// </summary>
		private void StateStartDecorationPutting()
		{
			// 配置通信開始
			if (mListType == ListType.Shop) {
				new UserCommonModule().PutObjectFromShop(mSelectedMasterId);
			} else if (mListType == ListType.Itembox) {
				new UserCommonModule().PutObjectFromItemBox(MasterObjectTypeModel.ObjectType.DECORATION, mSelectedMasterId);
			}

			// 配置用ポップアップ表示
			bool visible = true;
			ViewEngine.GetInstance().ChangeView("Map.Confirm.Normal", visible);
			Interaction.Instance.SetMovable(true);
			
			mStateMachine.SwitchTo(StatePuttingMenu);
		}
		
		/// <summary>
		/// Works out the point shortfall and the number of gems shown on the popup. Example: price
		/// 300 and balance 250 give a shortfall of 50.
		/// </summary>
		private void StateStartLPInsufficientBalancePopup()
		{
			mIsOkPopup = false;
			mIsCancelPopup = false;
			int point = UserStatusModel.Get().Point;
			int price = getPurchasePrice(mSelectedMasterId);
			int lpDifference = price - point;

			// LPからマジックベリーの算出
			float _limitLp = UserBalanceModel.Get().GetGemRangeByLp(lpDifference);
			// Math.Round rounds halves to even by default: with a range of 20, 50/20 = 2.5 gives
			// 2. With a range of 100, 0.5 gives 0, which the guard below raises to 1.
			int _totalUseNum = (int)Math.Round( (double)lpDifference / (double)_limitLp );

			// 即通ししていなくて、ゼロ円になった場合のガード
			if( 0 >= _totalUseNum ){
				_totalUseNum = 1;
			}

			string _useNumText = 
				MasterTextModel.GetMessage( "PopupWindow_GemForPut_With_Error" ).Replace( "#{Point}" , lpDifference.ToString() );

			// ジェム購入トレード
			int island = EdenUserModel.Get().ActiveIslandId;
			switch(mObjectType) {
				case ObjectType.Plant:
					GemLogger.Add(GemLogger.RouteCode.PURCHASE_PLANT, island);
					break;
				case ObjectType.Decoration:
					GemLogger.Add(GemLogger.RouteCode.PURCHASE_DECORATION, island);
					break;
			}
			
			ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.MAGICBERRY_USE, LwfPopupWindow.Label.SHOW_OK_CANCEL, _useNumText, string.Empty, string.Empty, string.Empty,
				_totalUseNum, 0, 0, 0, 0, 0, -1, -1, null, null, null, null, () => {
				// ok
				mIsOkPopup = true;
			}, () => {
				// cancel
				mIsCancelPopup = true;
			}, null, false, false, null, null, null);
			
			mStateMachine.SwitchTo(StateWaitLPInsufficientBalancePopup);
		}
		
		/// <summary>
		/// Finds the plant closest to finishing and offers to speed it up with gems; if none is
		/// found it goes back to the placing menu. A notice banner for plant expansion, if present,
		/// is shown in a web view next to the popup and can redirect the flow through
		/// setWebViewAction.
		/// </summary>
		private void StateStartOverPlantMaxPopup()
		{
			mIsOkPopup = false;
			mIsCancelPopup = false;
			long shortestPlantId = 0;
			PlantModule plantModule = new PlantModule();
			bool result = plantModule.GetShortestProgressTimePlant(out shortestPlantId);
			
			// 切り返し
			if (!result) {
				mStateMachine.SwitchTo(StatePuttingMenu);
				return;
			}
			
			int useNum = plantModule.GetMagicberryNumForGrowth(shortestPlantId);
			string message = MasterTextModel.GetMessage("PopupWindow_GemForGrowth_With_Error");
			message = message.Replace("#{UseNum}", useNum.ToString());

			// ジェム購入トレード（植木鉢加速の回収）
			GemLogger.Add(GemLogger.RouteCode.REDUCE_PLANT_GROWTH_AT_PLANT_MAX, EdenUserModel.Get().ActiveIslandId);

			NoticeBannerModel _noticeBannerModel = NoticeBannerModel.Get((int)NoticeBannerModel.TypeCategory.ExpandPlant);
			if(_noticeBannerModel != null){
				// noticeBannerType = plant_maxだったらWebViewを開く
				string _masterId = _noticeBannerModel.NoticeType.ToString();
				string _url = "?action_notice_banner=true&route={0}";
				string _params = string.Format(_url, _masterId); 

				// 指定URLをWebviewで開く
				WebViewEngine.Instance.ShowBanner(_params, 550, 
					30, 470);

				// ウェブビューアクションのセット
				setWebViewAction();
			}

			// ポップアップとwebviewを同時に表示する
			ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.MAGICBERRY_USE, LwfPopupWindow.Label.SHOW_OK_CANCEL, message, string.Empty, string.Empty, string.Empty,
				useNum, 0, 0, 0, 0, 0, -1, -1, null, null, null, null, () => {
				// ok
				mIsOkPopup = true;
			}, () => {
				// cancel
				mIsCancelPopup = true;
			}, null, false, (_noticeBannerModel != null) ? true : false, null, null, null);
			mStateMachine.SwitchTo(StateWaitOverPlantMaxPopup);
		}
		
		/// <summary>
		/// Plant counterpart of StateStartDecorationList, with the same reset of position and
		/// object type.
		/// </summary>
		private void StateStartPlantList()
		{
			mPrevPosition = null;
			mObjectType = ObjectType.Plant;

			// 一覧表示
			Hashtable args = new Hashtable();
			args["isShown"] = isShown;
			if (mShopMasterIdForScroll != 0) {
				args["shopMasterId"] = mShopMasterIdForScroll;
				mShopMasterIdForScroll = 0;
			}
			if (mModeType == ModeType.Sell) {
				args["isSellMode"] = true;
			} else {
				args["isSellMode"] = false;
			}
			ViewEngine.GetInstance().ChangeView(getPlantViewName(), args);
			isShown = true;

			// 選択待受
			if (mModeType == ModeType.Sell) {
				mStateMachine.SwitchTo(StateWaitPlantSelectionForSale);
			} else {
				mStateMachine.SwitchTo(StateWaitPlantList);
			}
		}

		/// <summary>
		/// Resolves the plant master id (through the shop entry for Shop lists) so the gimmick info
		/// view is added only for plants that have gimmick data, and never during a tutorial.
		/// </summary>
		private void StateStartPlantPutting()
		{
			// 配置通信開始
			int plantMasterId = 0;
			if (mListType == ListType.Shop) {
				new UserCommonModule().PutObjectFromShop(mSelectedMasterId);
				plantMasterId = MasterShopModel.Get(mSelectedMasterId).MasterId;
			} else if (mListType == ListType.Itembox) {
				new UserCommonModule().PutObjectFromItemBox(MasterObjectTypeModel.ObjectType.PLANT, mSelectedMasterId);
				plantMasterId = mSelectedMasterId;
			}

			// 配置用ポップアップ表示
			ViewEngine.GetInstance().ChangeView("Map.Confirm.Normal", null);

			ViewEngine.GetInstance().AddView("Info.Plant", null);
			if (MasterPlantGimmickModel.Find().Where(lm => lm.PlantMasterId == plantMasterId).Count() > 0 &&
					!TutorialEngine.GetInstance().IsBusy) {
				ViewEngine.GetInstance().AddView("Menu.Sub.Info.Gimmick.Plant", plantMasterId);
			}
			
			Interaction.Instance.SetMovable(true);
			mStateMachine.SwitchTo(StatePuttingMenu);
		}
		
		/// <summary>
		/// Clears the callback results first so StateWaitUseMagicberryForGrowth waits for this
		/// request. It stops early for missing plants or too few gems. On success interaction is
		/// blocked and the response stored for after the effect; errors 30202 and 30306 and any
		/// other code each select a next state.
		/// </summary>
		private void StateStartUseMagicberryForGrowth()
		{
			mNextUseMagicberryForGrowth = null;
			resPlantgrowth = null;
			fertilizeInstanceId = 0;
			
			PlantModule plantModule = new PlantModule();
			bool result = plantModule.GetShortestProgressTimePlant(out fertilizeInstanceId);
			String _effect = EdenConstants.EFFECT_FERTILIZER;
			
			// 切り返し
			if (!result) {
				mStateMachine.SwitchTo(StatePuttingMenu);
				return;
			}
			
			int useNum = plantModule.GetMagicberryNumForGrowth(fertilizeInstanceId);
			UserStatusModel user = UserStatusModel.Get();
			if (useNum > user.Gem) {
				// 加速に必要なジェムが足りないら購入へジャンプ
				mStateMachine.SwitchTo(StateStartBuyMagicberry);
				return;
			}
			
			new GemReducePlantgrowthModule().Request(fertilizeInstanceId, (int)GemLogger.RouteCode.REDUCE_PLANT_GROWTH_AT_PLANT_MAX, resData => {
				
				/* 肥料エフェクト発動前に通信を行いエフェクト発動中の操作を禁止する */
				resPlantgrowth = resData;
				ViewEngine.GetInstance().BlockInteraction(_effect);
				mNextUseMagicberryForGrowth = StateStartUseMagicberryForGrowthFertilizerEffect;
			}, (int errCode) => {
				switch (errCode) {
				case 30202:
					mNextUseMagicberryForGrowth = StateStartBuyMagicberry;
					break;
				case 30306:
					mNextUseMagicberryForGrowth = StateStartAlreadyGlowthPlantPopup;
					break;
				default:
					mNextUseMagicberryForGrowth = StateCanceled;
					break;
				}
			});
			mStateMachine.SwitchTo(StateWaitUseMagicberryForGrowth);
		}

		/// <summary>
		/// Plays the fertilizer effect on the accelerated plant, placed half a grid margin in front
		/// of it on the z axis and at the plant's height.
		/// </summary>
		private void StateStartUseMagicberryForGrowthFertilizerEffect()
		{
			isDoneEffect = false;
			PresentationPlantModel plant = PresentationPlantModel.Get(fertilizeInstanceId);
			PresentationMapEffectModule effect = new PresentationMapEffectModule();

			float height = new PlantModule().GetHeight(fertilizeInstanceId);
			float z = plant.PositionZ - GridPosition.MAP_GRID_Z_MARGIN / 2.0f;
			effect.SetData(PresentationMapEffectModule.EffectType.effect_plant_fertilizer, plant.PositionX, plant.PositionY, z, height, null, obj => {
				isDoneEffect = true;
			});

			mStateMachine.SwitchTo(StateWaitUseMagicberryForGrowthFertilizerEffect);
		}
		
		/// <summary>
		/// Interaction is blocked before sending so it covers both the request and the effect. It
		/// is unlocked on failure in StateWaitUseMagicberryForPut or on the effect's Done event.
		/// </summary>
		private void StateStartUseMagicberryForPut()
		{
			/* エフェクト発動前に通信を行いエフェクト発動中の操作を禁止する */
			ViewEngine.GetInstance().BlockInteraction(EdenConstants.EFFECT_GEM);
			mErrorCode = 200;
			mSendPutFinish = false;
			
			System.Action nullToSendPutCallback = () => {
				mSendPutFinish = true;
			};
			
			System.Action<int> errToSendPutCallback = (int errCode) => {
				mErrorCode = errCode;
				mSendPutFinish = true;
			};

			//MagicberryAction
			int action = 0;
			switch (mObjectType) {
			case ObjectType.Plant:
				action = 5;
				break;
			case ObjectType.Decoration:
				action = 6;
				break;
			default:
				throw new EdenException("unsupported object type " + mObjectType);
			}
			new FloatingObjectModule().SendPutWithGem(nullToSendPutCallback, errToSendPutCallback, mSelectedMasterId, action);

			mStateMachine.SwitchTo(StateWaitUseMagicberryForPut);
		}

		/* ジェム使用時配置エフェクトの再生 */
		private void StateStartUseMagicberryForPutEffect()
		{
			// エフェクト表示
			ViewEngine.GetInstance().AddView("Popup.Effect.Magicberry", null);

			// エフェクトのSE
			SoundEngine.GetInstance().PlaySE("Code.Fertilizer");

			mStateMachine.SwitchTo(StateWaitUseMagicberryForPutEffect);
		}
		
		/// <summary>
		/// Routes local check failures: 30201 offers gems for the shortfall, 30304 opens plant
		/// capacity purchase or the over-limit popup, and the stock errors 30302 and 30402 cancel
		/// quietly. Any other code shows its error message and cancels.
		/// </summary>
		private void StateSwitchSupportedErrors()
		{
			switch (mErrorCode) {
			// 植物を指定ポイント以下で購入
			//  or
			// 装飾品を指定ポイント以下で購入
			case 30201:
				mNextWaitComm = StateStartLPInsufficientBalancePopup;
				mStateMachine.SwitchTo(StateWaitComm);
				break;
			case 30304:	// 植木鉢上限
				// Has discount ticket
				if (UserBalanceModel.Get().IsDiscountPlantMax) {
					// show plant expanding menu
					mNextWaitComm = StateStartBuyPlantCapacity;
					mRouteCode = GemLogger.RouteCode.EXPAND_PLANT_MAX_AT_PLANT_TAP_AND_SALE;
				} else {
					// show popup
					mNextWaitComm = StateStartOverPlantMaxPopup;
				}
				mStateMachine.SwitchTo(StateWaitComm);
				break;
			case 30302:	// 配置数オーバー (plant)
			case 30402:	// 残っていない (decoration)
				mNextWaitComm = StateCanceled;
				mStateMachine.SwitchTo(StateWaitComm);
				break;
			default:
				ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.NORMAL, LwfPopupWindow.Label.SHOW, MasterTextModel.GetErrorMessage(mErrorCode), string.Empty, string.Empty, string.Empty);
				mNextWaitComm = StateCanceled;
				mStateMachine.SwitchTo(StateWaitComm);
				break;
			}
		}

		/// <summary>
		/// Target state for StateWaitComm; it must be set before switching there.
		/// </summary>
		private System.Action mNextWaitComm = null;

		private void StateWaitAlreadyGlowthPlantPopup()
		{
			if (mIsOkPopup) {
				mStateMachine.SwitchTo(StateClearButtonInput);
			}
		}

		/// <summary>
		/// Used for gem shortage during growth acceleration or a gem put; it ends the session
		/// regardless of purchase success.
		/// </summary>
		private void StateWaitBuyMagicberry()
		{
			mShopGem.Update();

			if (mShopGem.IsDone) {
				mStateMachine.SwitchTo(StateCanceled);
			}
		}

		/// <summary>
		/// A failed gem purchase cancels; otherwise placement resumes with stale confirm view
		/// events cleared.
		/// </summary>
		private void StateWaitBuyPlantCapacity()
		{
			mPlantCapacity.Update();

			if (!mPlantCapacity.IsDone) return;

			if (mPlantCapacity.IsFailureBuyGem) {
				mStateMachine.SwitchTo(StateCanceled);
			} else {
				mStateMachine.SwitchTo(StateClearButtonInput);
			}
		}
		
		/// <summary>
		/// After a successful storage purchase the current list is reopened in place of the one
		/// already shown.
		/// </summary>
		private void StateWaitBuyStoredCapacity()
		{
			mStoredCapacity.Update();

			if (!mStoredCapacity.IsDone) return;

			if (mStoredCapacity.IsFailureBuyGem) {
				mStateMachine.SwitchTo(StateCanceled);
				return;
			}

			// Next Action
			if (mObjectType == ObjectType.Decoration) {
				mStateMachine.SwitchTo(StateStartDecorationList);
			} else if (mObjectType == ObjectType.Plant) {
				mStateMachine.SwitchTo(StateStartPlantList);
			}
		}
		
		/// <summary>
		/// Flushes queued requests on every frame and switches only when the communication engine
		/// is idle. While it is busy interaction is blocked once, and a pending Done also removes
		/// the confirm view at once. An unlisted target is logged and the session is canceled.
		/// </summary>
		private void StateWaitComm()
		{
			// 通信中かつ通信が終わった時点で遷移する行動のみ許可
			if (mNextWaitComm == StateDone || mNextWaitComm == StateCanceled ||
			    mNextWaitComm == StateStartBuyPlantCapacity || mNextWaitComm == StateStartLPInsufficientBalancePopup ||
				mNextWaitComm == StateStartOverPlantMaxPopup || mNextWaitComm == StateStartBuyPlantCapacity
			) {
				ViewEngine viewEngine = ViewEngine.GetInstance();
				CommunicationEngine.GetInstance().FlushRequest();
				if (!CommunicationEngine.GetInstance().IsBusy()) {
					viewEngine.UnlockInteraction(EdenConstants.COMMUNICATION_MODULE);
					mStateMachine.SwitchTo(mNextWaitComm);
				} else {
					if (!viewEngine.IsInteractionBlockedBy(EdenConstants.COMMUNICATION_MODULE)) {
						viewEngine.BlockInteraction(EdenConstants.COMMUNICATION_MODULE);
						if (mNextWaitComm == StateDone) {
							ViewEngine.GetInstance().RemoveView("Map.Confirm.Normal", false);
						}
					}
				}
			} else {
				ErrorEngine.LogError("unknown action");
				mStateMachine.SwitchTo(StateCanceled);
			}
		}
		
		/// <summary>
		/// Each frame it checks, in this order: cancel request, change of the active object,
		/// whether a decoration list view is still open, then list events. A closed list view ends
		/// the session as canceled.
		/// </summary>
		private void StateWaitDecorationList()
		{
			// キャンセル
			if (mShouldCancel) {
				mStateMachine.SwitchTo(StateCanceled);
				return;
			}

			// ポインタ無効化
			if (Interaction.Instance.ActiveObjectUpdated) {
				mStateMachine.SwitchTo(StateDone);
				return;
			}

			// 正常性チェック
			if (!ViewEngine.GetInstance().HasView("Menu.Main.Shop.Decoration")
				&& !ViewEngine.GetInstance().HasView("Menu.Main.Itembox.Decoration") ) {
				mStateMachine.SwitchTo(StateCanceled);
				return;
			}

			// タッチ判定
			EventInfo evt;
			while (ViewEngine.GetInstance().TryPopEvent(getDecorationViewName(), out evt)) {
				switch (evt.Name) {
				case "HitEvent":	// アイテムタップ
					// The event data is the row index; a locked shop row is ignored and any
					// further queued events wait for the next frame.
					int index = Convert.ToInt32(evt.Data);
					// ロックされているかどうか
					if (mListType == ListType.Shop && isDecorationLocked(index)) {
						return;
					}

					mSelectedMasterId = getDecorationMasterIdAt(index);
					mStateMachine.SwitchTo(StateStartDecorationPutting);
					break;
				case "ClosePress":		// 閉じるボタン
				case "EscapePress":		// ハードウェアボタンで閉じる
					mStateMachine.SwitchTo(StateCanceled);
					break;
				case "PlantTabPress":	// タブ押した
					mStateMachine.SwitchTo(StateStartPlantList);
					break;
				case "ChangeAnimationPress": //モード変更アニメーション
					new PresentationMenuMainItemboxDecorationModule().SwitchToDecorationForSale(true);
					mModeType = ModeType.Sell;
					mStateMachine.SwitchTo(StateWaitDecorationSelectionForSale);
					break;
				case "ExpandPress": // Add Itembox Capacity
					if (mListType == ListType.Itembox) {
						mStateMachine.SwitchTo(StateStartBuyStoredCapacity);
					}

					break;
				}
			}
		}

		/// <summary>
		/// Sell-mode counterpart of StateWaitDecorationList: taps toggle a row's sale mark through
		/// Select, and OkPress asks for confirmation.
		/// </summary>
		private void StateWaitDecorationSelectionForSale()
		{
			// キャンセル
			if (mShouldCancel) {
				mStateMachine.SwitchTo(StateCanceled);
				return;
			}

			// ポインタ無効化
			if (Interaction.Instance.ActiveObjectUpdated) {
				mStateMachine.SwitchTo(StateDone);
				return;
			}

			// 正常性チェック
			if (!ViewEngine.GetInstance().HasView("Menu.Main.Shop.Decoration")
				&& !ViewEngine.GetInstance().HasView("Menu.Main.Itembox.Decoration") ) {
				mStateMachine.SwitchTo(StateCanceled);
				return;
			}

			// タッチ判定
			EventInfo evt;
			while (ViewEngine.GetInstance().TryPopEvent(getDecorationViewName(), out evt)) {
				switch (evt.Name) {
				case "HitEvent":	// アイテムタップ
					int index = Convert.ToInt32(evt.Data);

					SoundEngine.GetInstance().PlaySE("Basic.Tap");
					new PresentationMenuMainItemboxDecorationModule().Select(index);

					break;
				case "ClosePress":		// 閉じるボタン
				case "EscapePress":		// ハードウェアボタンで閉じる
					mStateMachine.SwitchTo(StateCanceled);
					break;
				case "PlantTabPress":	// タブ押した
					mStateMachine.SwitchTo(StateStartPlantList);
					break;
				case "ChangeAnimationPress": //モード変更アニメーション
					new PresentationMenuMainItemboxDecorationModule().SwitchToDecorationPut(true);
					mModeType = ModeType.Put;
					mStateMachine.SwitchTo(StateWaitDecorationList);
					break;
				case "OkPress":		// 決定ボタンを押した
					// 選択アイテムが1個以上あるか？
					if (PresentationMenuMainItemboxDecorationListModel.Find().Where(m => m.ItemSell == true).Any()) {
						mDecided = false;
						mIsOk = false;

						string message = MasterTextModel.GetMessage("PopupWindow_DecorationSell_Message");
						// The popup message shows the displayed sale total in place of
						// #{Quantity}.
						message = message.Replace("#{Quantity}", PresentationMenuMainItemboxDecorationModel.Get().SalePriceDigit.DisplayNumber.ToString());
						ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.NORMAL, LwfPopupWindow.Label.SHOW_OK_CANCEL, message, string.Empty, string.Empty, string.Empty, 0, 0, 0, 0, 0, 0, -1, -1, null, null, null, () => {
							mDecided = true;
						}, () => {
							mIsOk = true;
						}, null, null, false, false, null, null, null);
						mStateMachine.SwitchTo(StateConfirmSellDecoration);
						return;
					} else {
						ShowPopup(MasterTextModel.GetMessage("PopupWindow_NoSelectedDecorationForSale_Message"));
					}
					break;
				case "ExpandPress": // Add Itembox Capacity
					if (mListType == ListType.Itembox) {
						mStateMachine.SwitchTo(StateStartBuyStoredCapacity);
					}

					break;
				}
			}
		}

		/// <summary>
		/// Cancel is checked before OK, so if both flags are set the player returns to placing.
		/// </summary>
		private void StateWaitLPInsufficientBalancePopup()
		{
			if (mIsCancelPopup) {
				mStateMachine.SwitchTo(StateClearButtonInput);
			} else if (mIsOkPopup) {
				mStateMachine.SwitchTo(StateStartUseMagicberryForPut);
			}
		}
		
		/// <summary>
		/// A change of the active object closes the popup and the web view and cancels. A banner
		/// action moves to StateCheckWebViewAction, and the popup buttons destroy the web view
		/// before moving on.
		/// </summary>
		private void StateWaitOverPlantMaxPopup()
		{
			// ポインタ無効化
			if (Interaction.Instance.ActiveObjectUpdated) {
				// 配置メニューが無効になったらポップアップは閉じて終了
				ViewEngine.GetInstance().HidePopup();
				WebViewEngine.Instance.Destroy();
				mStateMachine.SwitchTo(StateCanceled);
				return;
			}
			
			if (mIsWebViewAction) {
				mIsWebViewAction = false;
				mStateMachine.SwitchTo(StateCheckWebViewAction);
			}
			
			if (mIsCancelPopup) {
				WebViewEngine.Instance.Destroy();
				mStateMachine.SwitchTo(StateClearButtonInput);
			} else if (mIsOkPopup) {
				WebViewEngine.Instance.Destroy();
				mStateMachine.SwitchTo(StateCheckGrowthPlantNum);
			}
		}
		
		/// <summary>
		/// Plant counterpart of StateWaitDecorationList, with a tutorial check that can ignore taps
		/// on particular rows.
		/// </summary>
		private void StateWaitPlantList()
		{
			// キャンセル
			if (mShouldCancel) {
				mStateMachine.SwitchTo(StateCanceled);
				return;
			}
			
			// ポインタ無効化
			if (Interaction.Instance.ActiveObjectUpdated) {
				mStateMachine.SwitchTo(StateDone);
				return;
			}

			// 正常性チェック
			if (!ViewEngine.GetInstance().HasView("Menu.Main.Shop.Plant")
				&& !ViewEngine.GetInstance().HasView("Menu.Main.Itembox.Plant") ) {
				mStateMachine.SwitchTo(StateCanceled);
				return;
			}

			// タッチ判定
			EventInfo evt;
			while (ViewEngine.GetInstance().TryPopEvent(getPlantViewName(), out evt)) {
				switch (evt.Name) {
				case "HitEvent":	// アイテムタップ
					int index = Convert.ToInt32(evt.Data);
					if (mListType == ListType.Shop && isPlantLocked(index)) {
						return;
					}
					if(TutorialEngine.GetInstance().IsBusy && TutorialEngine.GetInstance().ShouldSkip(TutorialEvent.MenuMainShopPlant_HitEvent, index) ) {
						return;
					}
					mSelectedMasterId = getPlantMasterIdAt(index);
					mStateMachine.SwitchTo(StateStartPlantPutting);
					break;
				case "ClosePress":		// 閉じるボタン
				case "EscapePress":		// ハードウェアボタンで閉じる
					mStateMachine.SwitchTo(StateCanceled);
					break;
				case "DecorationTabPress":	// タブ押した
					mStateMachine.SwitchTo(StateStartDecorationList);
					break;
				case "ChangeAnimationPress": //モード変更アニメーション
					new PresentationMenuMainItemboxPlantModule().SwitchToPlantForSale(true);
					mModeType = ModeType.Sell;
					mStateMachine.SwitchTo(StateWaitPlantSelectionForSale);
					break;
				case "ExpandPress": // Add Itembox Capacity
					if (mListType == ListType.Itembox) {
						mStateMachine.SwitchTo(StateStartBuyStoredCapacity);
					}

					break;
				}
			}
		}

		/// <summary>
		/// Sell-mode counterpart of StateWaitPlantList; tutorial skips apply to taps here as well.
		/// </summary>
		private void StateWaitPlantSelectionForSale()
		{
			// キャンセル
			if (mShouldCancel) {
				mStateMachine.SwitchTo(StateCanceled);
				return;
			}
			
			// ポインタ無効化
			if (Interaction.Instance.ActiveObjectUpdated) {
				mStateMachine.SwitchTo(StateDone);
				return;
			}

			// 正常性チェック
			if (!ViewEngine.GetInstance().HasView("Menu.Main.Shop.Plant")
				&& !ViewEngine.GetInstance().HasView("Menu.Main.Itembox.Plant") ) {
				mStateMachine.SwitchTo(StateCanceled);
				return;
			}

			// タッチ判定
			EventInfo evt;
			while (ViewEngine.GetInstance().TryPopEvent(getPlantViewName(), out evt)) {
				switch (evt.Name) {
				case "HitEvent":	// アイテムタップ
					int index = Convert.ToInt32(evt.Data);
					if(TutorialEngine.GetInstance().IsBusy && TutorialEngine.GetInstance().ShouldSkip(TutorialEvent.MenuMainShopPlant_HitEvent, index) ) {
						return;
					}

					SoundEngine.GetInstance().PlaySE("Basic.Tap");
					new PresentationMenuMainItemboxPlantModule().Select(index);

					break;
				case "ClosePress":		// 閉じるボタン
				case "EscapePress":		// ハードウェアボタンで閉じる
					mStateMachine.SwitchTo(StateCanceled);
					break;
				case "DecorationTabPress":	// タブ押した
					mStateMachine.SwitchTo(StateStartDecorationList);
					break;
				case "ChangeAnimationPress": //モード変更アニメーション
					new PresentationMenuMainItemboxPlantModule().SwitchToPlantPut(true);
					mModeType = ModeType.Put;
					mStateMachine.SwitchTo(StateWaitPlantList);
					break;
				case "OkPress":		// 決定ボタンを押した
					// 選択アイテムが1個以上あるか？
					if (PresentationMenuMainItemboxPlantListModel.Find().Where(m => m.ItemSell == true).Any()) {
						mDecided = false;
						mIsOk = false;

						string message = MasterTextModel.GetMessage("PopupWindow_PlantSell_Message");
						message = message.Replace("#{Quantity}", PresentationMenuMainItemboxPlantModel.Get().SalePriceDigit.DisplayNumber.ToString());
						ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.NORMAL, LwfPopupWindow.Label.SHOW_OK_CANCEL, message, string.Empty, string.Empty, string.Empty, 0, 0, 0, 0, 0, 0, -1, -1, null, null, null, () => {
							mDecided = true;
						}, () => {
							mIsOk = true;
						}, null, null, false, false, null, null, null);
						mStateMachine.SwitchTo(StateConfirmSellPlants);
						return;
					} else {
						ShowPopup(MasterTextModel.GetMessage("PopupWindow_NoSelectedPlantsForSale_Message"));
					}
					break;
				case "ExpandPress": // Add Itembox Capacity
					if (mListType == ListType.Itembox) {
						mStateMachine.SwitchTo(StateStartBuyStoredCapacity);
					}

					break;
				}
			}
		}

		/// <summary>
		/// Reached from the banner on the over-limit popup; a successful gem purchase shows that
		/// popup again, and any other outcome cancels.
		/// </summary>
		private void StateWaitPopupShopGem()
		{
			mShopGem.Update();
			
			// Just closed shop popup
			if (mShopGem.IsDone == false) return;
			
			// Check purchase is success?
			if (mShopGem.IsSuccess == true) {
				// Yes, show the plant max popup again
				mStateMachine.SwitchTo(StateStartOverPlantMaxPopup);
			} else {
				// No, Finish
				mStateMachine.SwitchTo(StateCanceled);
			}
		}
		
		/// <summary>
		/// Server errors from the put are not routed through StateSwitchSupportedErrors; any
		/// non-200 result cancels once communication settles.
		/// </summary>
		private void StateWaitPut()
		{
			if (mSendPutFinish) {
				switch (mErrorCode) {
				case 200:
					mStateMachine.SwitchTo(StateNextPut);
					break;
				default:
					mNextWaitComm = StateCanceled;
					mStateMachine.SwitchTo(StateWaitComm);
					break;
				}
			}
		}

		/// <summary>
		/// Shows the sold popup and ends the session as Done once the sell callback has run.
		/// </summary>
		private void StateWaitSellDecoration()
		{
			if (mFinishedSellDecorationCom) {
				mDecided = false;
				
				ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.NORMAL, LwfPopupWindow.Label.SHOW_OK, MasterTextModel.GetMessage("PopupWindow_Sold_Message"), string.Empty, string.Empty, string.Empty);

				mStateMachine.SwitchTo(StateDone);
			}
		}

		private void StateWaitSellPlants()
		{
			if (mFinishedSellPlantsCom) {
				mDecided = false;
				
				ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.NORMAL, LwfPopupWindow.Label.SHOW_OK, MasterTextModel.GetMessage("PopupWindow_Sold_Message"), string.Empty, string.Empty, string.Empty);

				mStateMachine.SwitchTo(StateDone);
			}
		}
		
		/// <summary>
		/// These three fields carry the growth acceleration request's results from its callbacks to
		/// the wait and effect states.
		/// </summary>
		private System.Action mNextUseMagicberryForGrowth = null;
		private long fertilizeInstanceId;
		private JsonData resPlantgrowth = null;
		/// <summary>
		/// Stays put while the callback has not chosen a next state, since
		/// mNextUseMagicberryForGrowth was cleared before the request.
		/// </summary>
		private void StateWaitUseMagicberryForGrowth()
		{
			bool hasError = mNextUseMagicberryForGrowth == StateCanceled;
			if (hasError == true) {
				mStateMachine.SwitchTo(StateCanceled);
				return;
			} else if (mNextUseMagicberryForGrowth == StateStartUseMagicberryForGrowthFertilizerEffect) {
				mStateMachine.SwitchTo(StateStartUseMagicberryForGrowthFertilizerEffect);
				return;
			} else if (mNextUseMagicberryForGrowth == StateStartAlreadyGlowthPlantPopup) {
				mStateMachine.SwitchTo(StateStartAlreadyGlowthPlantPopup);
				return;
			} else if (mNextUseMagicberryForGrowth == StateStartBuyMagicberry) {
				mStateMachine.SwitchTo(StateStartBuyMagicberry);
				return;
			}
		}

		/// <summary>
		/// The stored response is applied to the models only after the effect finishes. If the
		/// active object changes mid-effect, the lock is released and the session cancels without
		/// applying it.
		/// </summary>
		private void StateWaitUseMagicberryForGrowthFertilizerEffect()
		{
			// 道具の使用中のエフェクト中にポインタ無効化した場合
			if (Interaction.Instance.ActiveObjectUpdated) {
				// 操作禁止解除
				ViewEngine.GetInstance().UnlockInteraction(EdenConstants.EFFECT_FERTILIZER);
				mStateMachine.SwitchTo(StateCanceled);
				return;
			}

			// エフェクトが終了した
			if (isDoneEffect) {
				//ここで植木鉢を加速してそのマジックベリーを消費しながら、UserStatusModelを更新する
				new GemReducePlantgrowthModule().UpdateModel(resPlantgrowth);

				ViewEngine.GetInstance().UnlockInteraction(EdenConstants.EFFECT_FERTILIZER);
				mStateMachine.SwitchTo(StateClearButtonInput);
			}
		}

		/* マジックベリーで置く場合のWait */
		private void StateWaitUseMagicberryForPut()
		{
			if (mSendPutFinish) {
				switch(mErrorCode)
				{
				case 200:
					mStateMachine.SwitchTo(StateStartUseMagicberryForPutEffect);
					break;
				case 30202:
					/* エフェクト表示前なので禁止を解除する */
					ViewEngine.GetInstance().UnlockInteraction(EdenConstants.EFFECT_GEM);
					mStateMachine.SwitchTo(StateStartBuyMagicberry);
					break;
				default:
					/* エフェクト表示前なので禁止を解除する */
					ViewEngine.GetInstance().UnlockInteraction(EdenConstants.EFFECT_GEM);
					mStateMachine.SwitchTo(StateCanceled);
					break;

				}
			}
		}

		/* マジックベリーを使用したときの配置エフェクト */
		private void StateWaitUseMagicberryForPutEffect()
		{
			EventInfo evt;
			while(ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Magicberry", out evt)) {
				switch(evt.Name)
				{
				case "Done":
					// 途中で消すことはないのでここで消す
					ViewEngine.GetInstance().RemoveView("Popup.Effect.Magicberry", false);
					// ジェム更新
					UserStatusModel.Get().Notify();
					// 操作禁止解除
					ViewEngine.GetInstance().UnlockInteraction(EdenConstants.EFFECT_GEM);
					mStateMachine.SwitchTo(StateNextPut);
					break;
				}
			}
		}
	}
}
