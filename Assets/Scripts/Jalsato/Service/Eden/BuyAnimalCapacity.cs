/*
 * Runs the flow for spending gems to raise the active animal maximum. It shows a purchase popup,
 * which has a discounted variant and an optional web banner, then checks the gem balance and can
 * open the gem shop. After that it sends the expansion request, plays an effect view and shows a
 * final confirmation; declining a discounted offer leads to a prompt to end the sale. Popup,
 * banner and request callbacks only write mStatus, mIsWebViewAction or isOk, and the state methods
 * poll those fields on each Update to switch state. The caller calls Update every frame until
 * IsDone becomes true.
 */
using System;
using UnityEngine;
using Jalsato.Ville;
using System.Collections;

namespace Jalsato.Service.Eden
{
	public class BuyAnimalCapacity
	{
		#region 状態変数
		/// <summary>
		/// Result codes written by callbacks and read by the waiting states; DOING, the first
		/// member, is the initial value of mStatus.
		/// </summary>
		public enum STATUS
		{
			DOING,
			OK,
			CANCEL,
			SUCCESS,
			FAILURE,
			INSUFFICIENT,
			SALE_END_OK,
			SALE_END_CANCEL,
			SALE_END_SUCCESS
		}
		
		private PopupShopGem mShopGem;
		private Invite mInvite;
		private STATUS mStatus;
		private bool mIsDone;
		private bool isOk;
		private Logger.Trace.Gem.RouteCode routeCode;
		
		/// <summary>
		/// Set by the banner's system.ChangeState handler and consumed once by StateWaitInput.
		/// </summary>
		private bool mIsWebViewAction;
		private EdenConstants.BANNER_WEBVIEW_ACTION_TYPE mWebViewActionType;
		
		public STATUS Status {
			get {
				return mStatus;
			}
		}
		public bool IsDone {
			get {
				return mIsDone;
			}
		}
		#endregion	
		#region public 操作
		public BuyAnimalCapacity (Logger.Trace.Gem.RouteCode routeCode)
		{
			this.routeCode = routeCode;
			initState ();
		}
		
		public void Update ()
		{
			execState ();
		}
		#endregion
		#region private バナーWebViewアクション

		private void setWebViewAction ()
		{
			// The handler only records the request, and StateWaitInput acts on it on a later
			// Update. Messages lacking type or id are ignored, and unknown types log a warning and
			// clear the flag.
			WebViewEngine.Instance.AddHandler ("system.ChangeState", (Hashtable h) => {
				if (h ["type"] != null && h ["id"] != null) {
					mIsWebViewAction = true;
					string changeStateType = (string)h ["type"];
					switch (changeStateType) {
					case "shop_gem":
							mWebViewActionType = EdenConstants.BANNER_WEBVIEW_ACTION_TYPE.ShopGem;
							break;
					case "invite":
							mWebViewActionType = EdenConstants.BANNER_WEBVIEW_ACTION_TYPE.Invite;
							break;
					default:
						ErrorEngine.LogWarning ("Change Type is not registerd. changeStateType={0}", changeStateType);
						mIsWebViewAction = false;
						break;
					}
				}
			});
					
			
		}
		#endregion
		
		#region ステートマシン
		
		private StateMachine mStateMachine;
		
		// ステートの初期化
		private void initState ()
		{
			mStateMachine = new StateMachine ("BuyAnimalCapacity");
			mStateMachine.Spawn (this.StateStart);
		}
		
		// ステートの実行
		private void execState ()
		{
			mStateMachine.Exec ();
		}
		
		// ジェム確認
		private void StateCheckGem ()
		{
			//現在のジェム数を取得しチェックする
			int currentGem = UserStatusModel.Get (true).Gem;
			// Both the balance and the price are read fresh, so gems bought in the shop count when
			// the check runs again.
			int consumeGem = GetNeedNum ();
			if (consumeGem > currentGem) {
				//不足
				mStatus = STATUS.INSUFFICIENT;
				// Not enough gems, so the shop opens; StateWaitPopupShopGem returns to the
				// purchase popup only if the shop reports success.
				mShopGem = new PopupShopGem (true);
				mStateMachine.SwitchTo (this.StateWaitPopupShopGem);
				return;
			}
			mStateMachine.SwitchTo (this.StateStartComm);
		}

		//必要なジェム数を取得する
		private int GetNeedNum ()
		{
			UserBalanceModel user = UserBalanceModel.Get (true);
			// During a sale the discounted price applies. With GemToExpandAnimalMax 30 and
			// DiscountGemToExpandAnimalMax 20, a balance of 25 passes the check only in sale mode.
			if (user.IsDiscountAnimalMax) {
				return user.DiscountGemToExpandAnimalMax;
			}
			return user.GemToExpandAnimalMax;
		}
		
		// WebViewバナーからの通信の判定
		private void StateCheckWebViewAction ()
		{
			//通信が来ているかチェックする
			switch (mWebViewActionType) {
			case EdenConstants.BANNER_WEBVIEW_ACTION_TYPE.ShopGem:
					//ジェムのショップポップアップへ遷移
					mShopGem = new PopupShopGem (false);
					mStateMachine.SwitchTo (this.StateWaitPopupShopGem);
					break;
					
			case EdenConstants.BANNER_WEBVIEW_ACTION_TYPE.Invite:
					//Inviteの画面へ遷移
					mInvite = new Invite (InviteOrigin.Banner);
					mStateMachine.SwitchTo (this.StateInvite);
					break;
					
			default:
				// No recognised action, so the state goes back to waiting without touching the
				// popup or the banner.
				mStateMachine.SwitchTo (this.StateWaitInput);
				return;
			}
			//WebViewのアクションがあれば、まず、ポップアップとWeViewを消す
			ViewEngine.GetInstance ().HidePopup ();
			WebViewEngine.Instance.Destroy ();
		
		}
		
		private void StateDone ()
		{
			mIsDone = true;
			mStateMachine.Exit ();
		}
		
		private void StateInvite ()
		{
			mInvite.Update ();
			if (mInvite.IsDone) {
				mStateMachine.SwitchTo (this.StateDone);
			}
		}
		
		// 開始状態〜ポップアップ表示
		private void StateStart ()
		{
			mStateMachine.SwitchTo (this.StateStartPopup);
		}
		private void StateStartComm ()
		{
			// The callbacks only set mStatus; StateWaitComm polls it and moves on when it reads
			// SUCCESS or FAILURE.
			new GemExpandAnimalmaxModule ().Request(
				(int)routeCode,
				UserBalanceModel.Get (true).IsDiscountAnimalMax,
				() => {
				//成功通知
				mStatus = STATUS.SUCCESS;
			}, () => {
				//失敗通知
				mStatus = STATUS.FAILURE;
			});
			
			mStateMachine.SwitchTo (this.StateWaitComm);
		}
		
		private void StateStartConfirmPopup ()
		{
			// isOk is cleared before the popup, so only a tap on this popup ends the flow.
			isOk = false;
			string message = MasterTextModel.GetMessage ("PopupWindow_ExpandAnimal_Confirm");
			// This runs after the effect, so #{CurrentMax} is filled with the animal maximum read
			// at this point.
			message = message.Replace ("#{CurrentMax}", new IslandModule ().GetActiveAnimalMax ().ToString ());
			ViewEngine.GetInstance ().ShowPopup (
				LwfPopupWindow.WindowType.S,
				LwfPopupWindow.BackgroundType.NORMAL,
				LwfPopupWindow.Label.SHOW_OK,
				
				message, string.Empty,
				string.Empty, string.Empty,
				0, 0, 0, 0, 0, 0,
				-1, -1,
				null, null, null,
				() => {
				isOk = true;
			},
				null, null, null,
				false, false,null,null,null
			);
			mStateMachine.SwitchTo (this.StateWaitConfirmPopup);
		}

		private void StateWaitConfirmPopup () {
			if (isOk) {
				mStateMachine.SwitchTo (this.StateDone);
			}
		}

		// 開始状態〜演出表示
		private void StateStartEffect ()
		{

			ViewEngine.GetInstance ().AddView("Popup.Effect.Magicberry");
			// SEを再生する
			SoundEngine.GetInstance().PlaySE("Code.Fertilizer");

			// バックグラウンドのUIをブロックする
			ViewEngine.GetInstance().BlockInteraction(EdenConstants.EFFECT_GEM, false);
			
			mStateMachine.SwitchTo(this.StateWaitEffect);

		}

		private void StateStartPopup ()
		{
			UserBalanceModel user = UserBalanceModel.Get (true);
			int animalMax = new IslandModule ().GetActiveAnimalMax ();
			//次のAnimalMaxが上限値を超えていた場合はエラー
			if (user.LimitForAnimalMax < user.NextAnimalMax) {
				string errorMessage = MasterTextModel.GetMessage ("PopupWindow_Over_Animal_Limit");
				ViewEngine.GetInstance ().ShowPopup (
					LwfPopupWindow.WindowType.S, LwfPopupWindow.BackgroundType.NORMAL,
					LwfPopupWindow.Label.SHOW_OK,
					errorMessage, string.Empty,
					string.Empty, string.Empty,
					0, 0, 0, 0, 0, 0,
					-1, -1,
					null, null,
					() => { ViewEngine.GetInstance ().UnlockInteraction (EdenConstants.ANIMAL_CAPACITY); },
					() => {
					mStatus = STATUS.OK;
				},
					null, null,
					() => { ViewEngine.GetInstance ().UnlockInteraction (EdenConstants.ANIMAL_CAPACITY); },
					false, false,null,null,null
				);
				mStateMachine.SwitchTo (this.StateWaitLimitErrorInput);
				return;
			}


			//ポップアップ生成
			string message;
			// A different text is used when the confirmed animal count already reaches the current
			// maximum.
			if (new AnimalConfirmModule ().Count >= animalMax) {
				message = MasterTextModel.GetMessage ("PopupWindow_ExpandAnimal_With_Error");
			} else {
				message = MasterTextModel.GetMessage ("PopupWindow_ExpandAnimal");
			}
			message = message.Replace ("#{NextMax}", user.NextAnimalMax.ToString());
			// The log entry is added every time the popup opens, including when it reopens after
			// the gem shop or after a declined sale end.
			Logger.Trace.Gem.Add (routeCode, EdenUserModel.Get (true).ActiveIslandId, UserBalanceModel.Get (true).IsDiscountAnimalMax);
			
			if (user.IsDiscountAnimalMax) {

				string saleMessage = MasterTextModel.GetMessage ("PopupWindow_SaleTitle_Text");
				saleMessage = saleMessage.Replace("#{Gem}", user.DiscountGemToExpandAnimalMax.ToString());
				
				// The popup gets the regular price, the capacity gain (NextAnimalMax 35 minus a
				// current maximum of 30 gives 5) and the discounted price.
				ViewEngine.GetInstance().ShowPopup (
					LwfPopupWindow.WindowType.M, 
					LwfPopupWindow.BackgroundType.MAGICBERRY_TO_ANIMAL_MAX_SALE,
					LwfPopupWindow.Label.SHOW_OK_CANCEL,
					message, string.Empty, string.Empty, saleMessage ,
					user.GemToExpandAnimalMax,
					user.NextAnimalMax - animalMax, 0,
					user.DiscountGemToExpandAnimalMax, 0, 0,
					-1, -1,
					null, null,
					() => { ViewEngine.GetInstance ().UnlockInteraction (EdenConstants.ANIMAL_CAPACITY); },
					null,
					() => {
					// OK and Cancel both block input under ANIMAL_CAPACITY, and StateWaitInput
					// unlocks it when it reads the status.
					ViewEngine.GetInstance ().BlockInteraction (EdenConstants.ANIMAL_CAPACITY, false);
					mStatus = STATUS.OK;
				},
					() => {
					ViewEngine.GetInstance ().BlockInteraction (EdenConstants.ANIMAL_CAPACITY, false);
					mStatus = STATUS.CANCEL;
				},
					() => {
					ViewEngine.GetInstance ().UnlockInteraction (EdenConstants.ANIMAL_CAPACITY);
					mStatus = STATUS.CANCEL;
				},
					false,
					false, null, null, null
				);
			} else {
				//solve bannerPopup
				bool findBanner = false;
				NoticeBannerModel bm = NoticeBannerModel.Get (1, false);
				// A notice banner appears only outside sale mode, when a banner record exists and
				// the flow did not start from the plus-tap route; findBanner tells the popup that
				// a banner is present.
				if (bm != null 
					&& routeCode != Logger.Trace.Gem.RouteCode.EXPAND_ANIMAL_MAX_AT_PLUS_TAP) {
					findBanner = true;
					string showBannerParam = "?action_notice_banner=true&route={0}";
					string showBannerPath = string.Format (showBannerParam, bm.NoticeType.ToString ());
					WebViewEngine.Instance.ShowBanner (showBannerPath, 550, 30, 470);
					setWebViewAction ();
				}
				ViewEngine.GetInstance().ShowPopup (
					LwfPopupWindow.WindowType.M, 
					LwfPopupWindow.BackgroundType.MAGICBERRY_TO_ANIMAL_MAX,
					LwfPopupWindow.Label.SHOW_OK_CANCEL,
					message, string.Empty, string.Empty, string.Empty,
					user.GemToExpandAnimalMax,
					user.NextAnimalMax - animalMax, 0,
					0, 0, 0,
					-1, -1,
					null, null,
					() => { ViewEngine.GetInstance ().UnlockInteraction (EdenConstants.ANIMAL_CAPACITY); },
					null,
					() => {
					ViewEngine.GetInstance ().BlockInteraction (EdenConstants.ANIMAL_CAPACITY, false);
					mStatus = STATUS.OK;
				},
					() => {
					ViewEngine.GetInstance ().BlockInteraction (EdenConstants.ANIMAL_CAPACITY, false);
					mStatus = STATUS.CANCEL;
				},
					() => {
					ViewEngine.GetInstance ().UnlockInteraction (EdenConstants.ANIMAL_CAPACITY);
					mStatus = STATUS.CANCEL;
				},
					false,
					findBanner, null, null, null
				);
			}
			// mStatus is not reset here. StateWaitInput reacts only once a callback writes OK or
			// CANCEL, so values left by earlier states (DOING, INSUFFICIENT, SALE_END_CANCEL) keep
			// it waiting.
			mStateMachine.SwitchTo (this.StateWaitInput);
		}
		
		private void StateStartSaleEndComm ()
		{
			new CommunicationModule ().GemSaleend (
				(int)routeCode,
				(Response res) => {
				// mStatus moves to SALE_END_SUCCESS only on an OK response; the discount flag is
				// cleared and saved only when the data also has is_success set to true.
				if (res.IsStatusOK) {
					if (res.Data ["is_success"] != null && Convert.ToBoolean( res.Data ["is_success"].ToString())) {
						UserBalanceModel userBalance = UserBalanceModel.Get (true);
						userBalance.IsDiscountAnimalMax = false;
						userBalance.Save (false);
					}
					mStatus = STATUS.SALE_END_SUCCESS;
				}
			},	              
			
			null
			);
			mStateMachine.SwitchTo (this.StateWaitSaleEndComm);
		}
		private void StateStartSaleEndPopup ()
		{
			ViewEngine.GetInstance ().ShowPopup (
					LwfPopupWindow.WindowType.M,
					LwfPopupWindow.BackgroundType.NORMAL,
					LwfPopupWindow.Label.SHOW_OK_CANCEL,
					MasterTextModel.GetMessage ("PopupWindow_SaleClose_Text"),
					string.Empty, string.Empty, string.Empty,
					0, 0, 0, 0, 0, 0,
					-1, -1,
					null, null,
					null, null,
					() => {
				mStatus = STATUS.SALE_END_OK;
			},	
				() => {
				mStatus = STATUS.SALE_END_CANCEL;
			},
				null,
				false, false,null,null,null
			);
			// StateWaitSaleEndPopup sends OK on to the sale-end request and sends Cancel back to
			// the purchase popup.
			mStateMachine.SwitchTo (this.StateWaitSaleEndPopup);
		}
		
		
		private void StateWaitComm ()
		{
			if (mStatus == STATUS.SUCCESS) {
				mStateMachine.SwitchTo (this.StateStartEffect);
			} else if (mStatus == STATUS.FAILURE) {
				// A failed request ends the flow without the effect or the confirmation.
				mStateMachine.SwitchTo (this.StateDone);
			}
		}
		
		
		private void StateWaitEffect ()
		{
			EventInfo evt;

			// Every queued event from the effect view is drained on this Update; only Done is
			// handled, and other events are discarded.
			while ( ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Magicberry", out evt) ) {
				switch(evt.Name) {
				case "Done" :
					ViewEngine.GetInstance().RemoveView("Popup.Effect.Magicberry", false);

					// UIのブロックを解除する
					ViewEngine.GetInstance().UnlockInteraction(EdenConstants.EFFECT_GEM, true);
					UserStatusModel.Get (true).Notify ();
					EdenUserModel.Get(true).Notify();
					UserIslandModel.Get (EdenUserModel.Get (true).ActiveIslandId, true).Notify ();
					mStateMachine.SwitchTo(this.StateStartConfirmPopup);
					break;
				}
			}
		}
		
		// 入力待ち
		private void StateWaitInput ()
		{
			//WebViewからのアクションが来たかを確認
			if (mIsWebViewAction) {
				mIsWebViewAction = false;
				mStateMachine.SwitchTo (this.StateCheckWebViewAction);
				return;
			}
			// Sale mode is read when the decision is made, so a cancel during a sale leads to the
			// sale-end prompt instead of finishing.
			bool saleMode = UserBalanceModel.Get (true).IsDiscountAnimalMax;
			if (mStatus == STATUS.OK) {
				ViewEngine.GetInstance ().UnlockInteraction(EdenConstants.ANIMAL_CAPACITY);
				// The banner is removed on OK and on a plain cancel, but the sale-mode cancel path
				// leaves it in place.
				WebViewEngine.Instance.Destroy ();
				mStateMachine.SwitchTo (this.StateCheckGem);
			} else if (mStatus == STATUS.CANCEL && !saleMode) {
				//ネイティブバナーへのブロックを解除し、自力でブロックした状態を閉じる
				ViewEngine.GetInstance ().UnlockInteraction (EdenConstants.ANIMAL_CAPACITY);
				WebViewEngine.Instance.Destroy ();
				mStateMachine.SwitchTo (this.StateDone);
			} else if (mStatus == STATUS.CANCEL && saleMode) {
				//ネイティブバナーへのブロックを解除し、セール終了確認へ
				ViewEngine.GetInstance ().UnlockInteraction (EdenConstants.ANIMAL_CAPACITY);
				mStateMachine.SwitchTo (this.StateStartSaleEndPopup);
			}
			
		}
		private void StateWaitLimitErrorInput ()
		{
			if (mStatus == STATUS.OK) {
				mStateMachine.SwitchTo (this.StateDone);
			}
		}
		
		private void StateWaitPopupShopGem ()
		{
			mShopGem.Update ();
			if (mShopGem.IsDone) {
				// After a successful shop purchase the purchase popup is shown again. A failed
				// purchase in sale mode offers to end the sale, and otherwise the flow ends.
				if (mShopGem.IsSuccess) {
					mStateMachine.SwitchTo (this.StateStartPopup);
				} else if (UserBalanceModel.Get (true).IsDiscountAnimalMax) {
					mStateMachine.SwitchTo (this.StateStartSaleEndPopup);
				} else {
					mStateMachine.SwitchTo (this.StateDone);
				}
			}
		}
		
		private void StateWaitSaleEndComm ()
		{
			if (mStatus == STATUS.SALE_END_SUCCESS) {
				mStateMachine.SwitchTo (this.StateDone);
			}
		}

		private void StateWaitSaleEndPopup ()
		{
			// Declining to end the sale reopens the purchase popup with the discount still active.
			if (mStatus == STATUS.SALE_END_CANCEL) {
				mStateMachine.SwitchTo (this.StateStartPopup);
			} else if (mStatus == STATUS.SALE_END_OK) {
				mStateMachine.SwitchTo (this.StateStartSaleEndComm);
			}
		}
		#endregion	
	}
}
