/*
 * Runs real-money purchases of gems and sale packs through the Wallet payment SDK and applies the
 * outcome locally. GemRequest and SalepackRequest work out the price, build a localized name,
 * message and hashed image URL, then call request. request blocks interaction under SDK_PAYMENT,
 * sends one payment item keyed "category:masterId:quantity" and logs each outcome. On success the
 * caller credits gems, saves the user status and shows a confirmation popup. On failure, an empty
 * error string gets a generic error popup, while any other string just unlocks interaction. When a
 * callback is supplied, the lock is released from the popup callbacks; otherwise request releases
 * it itself.
 */
namespace Jalsato.Service.Eden
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using System.Security.Cryptography;
	using Jalsato.Ville;
	using Jalsato.Ville.LitJson;

	public class PaymentModule
	{
		#region Constructor
		public PaymentModule ()
		{
		}
		#endregion
		
		#region Methods
		/// <summary>
		/// As in the shop list, DiscountPrice replaces PurchasePrice only when IsDiscount is
		/// exactly 1.
		/// </summary>
		public void GemRequest (int shopMasterId, int index, Action onSuccess = null, Action onFailure = null)
		{
			MasterShopModel shopMaster = MasterShopModel.Get (shopMasterId);
			int price = shopMaster.PurchasePrice;
			if (shopMaster.IsDiscount == 1) {
				price = shopMaster.DiscountPrice;
			}
				
			string purchaseName = MasterTextModel.GetMessage ("Payment_ItemName");
			purchaseName = purchaseName.Replace ("#{Name}", MasterTextModel.GetMessage ("Item_GEM"));
			purchaseName = purchaseName.Replace ("#{Qantity}", shopMaster.Quantity.ToString ());
			string paymentMessage = MasterTextModel.GetMessage ("Payment_PaymentMessage");
			paymentMessage = paymentMessage.Replace ("#{Name}", purchaseName);
			
			// 購入数量は１なので省略
			string description = string.Empty;
			// Gems in the sale category take their image from a separate path.
			string imageUrl = createImageUrlForGem (index, shopMaster.Category == (int)EdenConstants.CateroryType.SALE_GEM);

			request (shopMaster.Category, 
				shopMaster.MasterId, 
				shopMaster.Quantity, 
				price, 
				purchaseName, 
				description, 
				paymentMessage, 
				imageUrl, 
				(string paymentId) => {
				
				UserStatusModel userStatusModel = UserStatusModel.Get (true);
				// Credits the purchased quantity and saves it before the popup appears.
				userStatusModel.Gem += shopMaster.Quantity;
				userStatusModel.Save (true);
				
				// For sale gems, also stores a UserGemSaleModel row for this shop Id.
				if (shopMaster.Category == (int)EdenConstants.CateroryType.SALE_GEM) {
					UserGemSaleModel userGemSaleMode = UserGemSaleModel.Get (shopMaster.Id, true);
					userGemSaleMode.ShopMasterId = shopMaster.Id;
					userGemSaleMode.Save (true);
				}
				
				string message = MasterTextModel.GetMessage ("MenuMainShopItem_PopupMessage");
				message = message.Replace ("#{Name}", purchaseName);
				ViewEngine.GetInstance ().ShowPopup (LwfPopupWindow.WindowType.S,
					LwfPopupWindow.BackgroundType.NORMAL,
					LwfPopupWindow.Label.SHOW_OK,
					message,
					string.Empty,
					string.Empty,
					string.Empty,
					0, 0, 0, 0, 0, 0, -1, -1,
					null, 
					null, 
					() => {					
					ViewEngine.GetInstance ().UnlockInteraction (EdenConstants.SDK_PAYMENT, true);
				}, 
					() => {
					if (onSuccess != null) {
						onSuccess (); 
					}
				});
			},
				(string error) => {
				
				// An empty string arrives when the SDK failure or order-failure callback handed
				// back null or empty. In that case a generic error popup is shown and unlocking is
				// left to that popup. Any non-empty value unlocks right away and calls onFailure
				// with no popup.
				if (error == string.Empty) {
					
					string message = MasterTextModel.GetErrorMessage (EdenErrorCodes.ERROR_GENERIC_ERROR);
					ViewEngine.GetInstance ().ShowPopup (LwfPopupWindow.WindowType.S,
						LwfPopupWindow.BackgroundType.NORMAL,
						LwfPopupWindow.Label.SHOW_OK,
						message,
						string.Empty,
						string.Empty,
						string.Empty,
						0, 0, 0, 0, 0, 0, -1, -1,
						null, 
						null, 
						() => {
						ViewEngine.GetInstance ().UnlockInteraction (EdenConstants.SDK_PAYMENT, true);
					}, 
						() => {
						if (onFailure != null) {
							onFailure ();
						}
					});
				} else {
					ViewEngine.GetInstance ().UnlockInteraction (EdenConstants.SDK_PAYMENT, true);
					if (onFailure != null) {
						onFailure ();
					}
				}
			});
		}
		
		public void SalepackRequest (int shopMasterId, int gem, Action onSuccess = null, Action onFailure = null)
		{
			MasterShopModel shopMaster = MasterShopModel.Get (shopMasterId);
			int masterId = shopMaster.MasterId;
			int price = shopMaster.PurchasePrice;
			if (shopMaster.IsDiscount == 1) {
				price = shopMaster.DiscountPrice;
			}
			
			// Sale pack names come from a text key suffixed with the shop master id.
			string purchaseName = MasterTextModel.GetMessage ("SalePack_" + shopMasterId);
			string paymentMessage = MasterTextModel.GetMessage ("Payment_PaymentMessage");
			paymentMessage = paymentMessage.Replace ("#{Name}", purchaseName);
			int category = shopMaster.Category;
			// 購入数量は１なので省略
			string description = string.Empty;
			string imageUrl = createImageUrlForSalepack (category, shopMasterId);

			request (category, 
				masterId, 
				shopMaster.Quantity, 
				price, 
				purchaseName, 
				description, 
				paymentMessage, 
				imageUrl, 
				(string paymentId) => {
				
				UserStatusModel userStatusModel = UserStatusModel.Get (true);
				// Sale packs credit the gem count passed in by the caller, not the shop Quantity.
				userStatusModel.Gem += gem;
				userStatusModel.Save (true);
	
				var communication = new CommunicationModule ();
				// Present data is reloaded and each "user_present" entry applied before the popup.
				// The popup, and so the unlock and onSuccess, runs only when this load's callback
				// fires.
				communication.UserPresentLoad ((Response res) => {
					JsonData data = res.Data;
					foreach (string key in data.Keys) {
						JsonData jsonDataBranch = data [key];
						if (key.Equals ("user_present")) {
							UserCommonModule userCommonModule = new UserCommonModule ();
							for (int j = 0; j < jsonDataBranch.Count; j++) {
								JsonData jsonDataLeaf = jsonDataBranch [j];
								userCommonModule.UpdatePresent (jsonDataLeaf, true);
							}
						}
					}
    
					string message = MasterTextModel.GetMessage ("MenuMainShopItem_PopupMessage");
					message = message.Replace ("#{Name}", purchaseName);
           
					((WebViewObject)WebView.SharedInstance ()).EvaluateJS ("document.body.style.display='none';");
					ViewEngine.GetInstance ().ShowPopup (LwfPopupWindow.WindowType.S,
						LwfPopupWindow.BackgroundType.NORMAL,
						LwfPopupWindow.Label.SHOW_OK,
						message,
						string.Empty,
						string.Empty,
						string.Empty,
						0, 0, 0, 0, 0, 0, -1, -1,
						null, 
						null, 
						() => {					
						ViewEngine.GetInstance ().UnlockInteraction (EdenConstants.SDK_PAYMENT, true);
					}, 
						() => {
						if (onSuccess != null) {
							onSuccess (); 
						}
					});
				});

			},
				(string error) => {
				
				if (error == string.Empty) {
					
					string message = MasterTextModel.GetErrorMessage (EdenErrorCodes.ERROR_GENERIC_ERROR);
					ViewEngine.GetInstance ().ShowPopup (LwfPopupWindow.WindowType.S,
						LwfPopupWindow.BackgroundType.NORMAL,
						LwfPopupWindow.Label.SHOW_OK,
						message,
						string.Empty,
						string.Empty,
						string.Empty,
						0, 0, 0, 0, 0, 0, -1, -1,
						null, 
						null, 
						() => {
						ViewEngine.GetInstance ().UnlockInteraction (EdenConstants.SDK_PAYMENT, true);
					}, 
						() => {
						if (onFailure != null) {
							onFailure ();
						}
					});
				} else {
					ViewEngine.GetInstance ().UnlockInteraction (EdenConstants.SDK_PAYMENT, true);
					
					if (onFailure != null) {
						onFailure ();
					}
				}
			});
		}		

		/// <summary>
		/// Shared SDK call. Interaction stays blocked from here until one of the callbacks, or the
		/// caller's callbacks, unlocks SDK_PAYMENT.
		/// </summary>
		private void request (int shopCategory, int masterId, int quantity, int price, string name, string description, string paymentMessage, string imageUrl, 
			Action<string> onSuccess, Action<string> onFailure)
		{
			ViewEngine.GetInstance ().BlockInteraction (EdenConstants.SDK_PAYMENT);
			
			// For example, category 2, master 15 and quantity 100 give "2:15:100". The same key is
			// logged with both successful and failed outcomes.
			string paymentKey = shopCategory + ":" + masterId + ":" + quantity; 
			
			List<PaymentItem> paymentList = new List<PaymentItem> ();
			// The SDK item always has count 1, and the bundle quantity travels inside the key
			// instead.
			PaymentItem paymentItem = new PaymentItem (paymentKey, name , price, 1, imageUrl, description);
			paymentList.Add (paymentItem);
			
			Wallet.RequestPayment (paymentList, 
				paymentMessage,
				"http://prod-api.game.example/?action=payment_callback", /* link */
				(string paymentId) => {
				
				Logger.Trace.Payment.Add (paymentId, paymentKey, Logger.Trace.Payment.Status.Succeeded);

				// When a success callback is given, that callback is responsible for unlocking.
				if (onSuccess != null) {
					onSuccess (paymentId);	
				} else {
					ViewEngine.GetInstance ().UnlockInteraction (EdenConstants.SDK_PAYMENT, true);
				}
			}, (string error) => {
				//サーバがERROR_CODE_INVALIDを返した場合、サーバ側をしらべてください。
				//ペイメント未成功の場合、SDK側が空文字を返す場合有り
				if (error == null) {
					// A null error becomes empty so callers can compare against string.Empty.
					error = string.Empty;
				}
				
				Logger.Trace.Payment.Add (error, paymentKey, Logger.Trace.Payment.Status.Failed);
				
				ErrorEngine.LogError ("payment onFailure {0}", error);
				
				if (onFailure != null) {
					onFailure (error);
				} else {
					ViewEngine.GetInstance ().UnlockInteraction (EdenConstants.SDK_PAYMENT, true);
				}
			}, (string paymentId) => {
				//決済処理成功得たが注文処理失敗。
				//同じ処理が2度走らないようにしてください。
				
				if (paymentId == null) {
					// The third callback fires when payment went through but the order step
					// failed. It is routed to onFailure with the payment id, and null becomes
					// empty.
					paymentId = string.Empty;
				}
				
				if (onFailure != null) {
					onFailure (paymentId);
				} else {
					ViewEngine.GetInstance ().UnlockInteraction (EdenConstants.SDK_PAYMENT, true);
				}
			}, () => {
			}, () => {
				// The close callback unlocks interaction and logs Wallet.message as a warning.
				ViewEngine.GetInstance ().UnlockInteraction (EdenConstants.SDK_PAYMENT, true);
				
				ErrorEngine.LogWarning ("Wallet message onClose : {0} ", Wallet.message);
			});	
		}
		
		/// <summary>
		/// Hashes the UTF-8 text "&lt;id&gt;.jpg" with MD5 and returns 32 lowercase hex characters
		/// with the dashes removed; for example, id 3 hashes "3.jpg".
		/// </summary>
		private string createHashedFileName (int id)
		{
			byte[] bytes = new UTF8Encoding ().GetBytes (id + ".jpg");
			MD5 hasher = MD5.Create ();
			byte[] hashBytes = hasher.ComputeHash (bytes);
			return BitConverter.ToString (hashBytes).ToLower ().Replace ("-", string.Empty);
		}
		
		private string createImageUrlForGem (int index, bool isSale)
		{

			string fileName = createHashedFileName (index);
			string replacedImagePathForGem;
			if (isSale) {
				replacedImagePathForGem = EdenConstants.REPLACED_IMAGE_PATH_FOR_GEM_SALE;
			} else {
				replacedImagePathForGem = EdenConstants.REPLACED_IMAGE_PATH_FOR_GEM;
			}
			return "http://prod-api.game.example/" + 
				replacedImagePathForGem +
				fileName;
		}
		
		/// <summary>
		/// Sale pack images sit under a per-category folder, with the hashed shop id as the file
		/// name.
		/// </summary>
		private string createImageUrlForSalepack (int category, int shopMasterId)
		{
			string fileName = createHashedFileName (shopMasterId);
			return "http://prod-api.game.example/" + 
				EdenConstants.REPLACED_IMAGE_PATH_FOR_SALEPACK +
				category + '/' +
				fileName;
		}

		#endregion
	}
}
