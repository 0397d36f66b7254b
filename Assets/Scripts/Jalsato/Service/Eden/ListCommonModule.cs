/*
 * Turns master shop, plant and decoration records into the display values a list row needs: price
 * icon, sale and new flags, lock state, stock frame, reward, mastery text and growth time. Each
 * method only fills out parameters and keeps no state between calls. The gem and LP variants look
 * up the shop record by id and then reuse GetShopInfo for the price fields. GetPlantInfo borrows
 * PlantConfirmModule for the harvest reward.
 */
namespace Jalsato.Service.Eden
{
	using System;
	using System.Linq;
	using System.Text;
	using Jalsato.Ville;
	
	public class ListCommonModule : Module
	{
		///--> header
		public ListCommonModule ()
		{
		}
		
		
		///--> methods --- others
		private const int STOCK_LIMIT_NUM = 999999;
		
		
		/// <summary>
		/// PurchaseType 1, 2 and 3 select the COIN, LP and MAGICBERRY icon names, and any other
		/// value falls back to LP.
		/// </summary>
		public void GetShopInfo (MasterShopModel masterShop, out string priceIcon, out bool saleIcon, out int price, out bool newIcon)
		{
			switch (masterShop.PurchaseType) {
			case 1:
				priceIcon = "COIN";
				break;
				
			case 2:
				priceIcon = "LP";
				break;
				
			case 3:
				priceIcon = "MAGICBERRY";
				break;
				
			default:
				priceIcon = "LP";
				break;
			}

			
			// The discounted price is shown only when IsDiscount is exactly 1; any other value
			// shows PurchasePrice.
			saleIcon = masterShop.IsDiscount == 1;
			if (saleIcon) {
				price = masterShop.DiscountPrice;
			} else {
				price = masterShop.PurchasePrice;
			}
			
			
			newIcon = (masterShop.IsNew == 1);
		}
		
		/// <summary>
		/// An item counts as locked only when its category maps to an unlock type, a master unlock
		/// row exists for it, and no user unlock row matches both that type and the shop's
		/// MasterId. If either lookup fails, the item is treated as unlocked with no level text.
		/// </summary>
		public void GetShopUnlockInfo (MasterShopModel masterShop, out bool newIcon, out bool locked, out string unlockLevelText)
		{
			MasterUnlockModel.UnlockType unlockType;
			int unlockLevelValue;
			bool isLevelUnlock;


			var userModel = new UserCommonModule ();
			if (!userModel.TryGetUnlockType ((MasterShopModel.CategoryType)masterShop.Category, out unlockType)) {
				locked = false;
				isLevelUnlock = false;
				unlockLevelValue = 0;
			} else {
				MasterUnlockModel masterUnlock = MasterUnlockModel.Get ((int)unlockType, masterShop.MasterId);

				if (masterUnlock == null) {
					locked = false;
					isLevelUnlock = false;
					unlockLevelValue = 0;
				} else {
					// Zero matching user unlock rows means this target has not been unlocked by
					// the user.
					locked = (from m in UserUnlockModel.Find ()
						where m.TargetType == (int)unlockType && m.Targetvalue == masterShop.MasterId
						select m).Count () <= 0;
					
					// ConditionType 1 is handled as a level condition; any other type leaves the
					// level at 0 and produces empty unlock text.
					isLevelUnlock = (masterUnlock.ConditionType == 1);
					if (isLevelUnlock) {
						unlockLevelValue = masterUnlock.ConditionValue;
					} else {
						unlockLevelValue = 0;
					}
				}
			}
			
			// The new badge shows only for a level-gated item that is already unlocked and whose
			// unlock level equals the user's current level, e.g. unlock level 5 at user level 5.
			newIcon = !locked && isLevelUnlock && unlockLevelValue == EdenUserModel.Get (true).Level;
			
			if (isLevelUnlock) {
				unlockLevelText = MasterTextModel.GetMessage ("MenuMainShopPlant_Unlock").Replace ("#{Level}", unlockLevelValue.ToString ());
			} else {
				unlockLevelText = string.Empty;
			}
		}
		
		
		public void GetItemBoxInfo (int remains, out int stock, out string frameX)
		{
			// Caps the shown stock at 999999, and frameX names a frame by digit count. For
			// example, 42 remaining gives 42 and "D2", and 1500000 gives 999999 and "D6". A
			// negative value keeps its minus sign in the count, so -3 gives "D2".
			stock = Math.Min (remains, STOCK_LIMIT_NUM);
			frameX = "D" + stock.ToString ().Length;
		}
		
		
		public void GetPlantInfo (MasterPlantModel plantMaster, out UIPlantData thumbnail, out string reward, out bool animalIcon, out string master, out string stamp, out string time)
		{
			thumbnail = new UIPlantData (plantMaster.Id);
			
			
			// Only the "Lp" entry of the harvest table is used, and it already includes any
			// mastery bonus from the growth master.
			reward = Convert.ToInt32 (new PlantConfirmModule ().GetHarvestPointFromMasterId (plantMaster.Id) ["Lp"]).ToString ();
			
			
			// The animal icon is on when any plant gimmick row references this plant.
			animalIcon = (from lm in MasterPlantGimmickModel.Find ()
				where lm.PlantMasterId == plantMaster.Id
				select lm).Count () > 0;
			
			
			var growthMaster = MasterPlantGrowthModel.Get (plantMaster.GrowthMasterId);
			var collection = UserPlantCollectionModel.Get (plantMaster.Id, true); 
			// Mastery reads as harvested count over the growth border, e.g. "7/10". The stamp
			// switches to MASTER once the count reaches the border.
			master = collection.TotalCount + "/" + growthMaster.BorderCount;
			stamp = (growthMaster.BorderCount <= collection.TotalCount) ? "MASTER" : "NORMAL";  
			
			
			var sb = new StringBuilder ();
			// GrowthTime is in seconds, and multiplying by 10^7 turns it into ticks; subtracting a
			// zero span leaves it unchanged.
			var span = new TimeSpan (plantMaster.GrowthTime * Convert.ToInt64 (Math.Pow (10, 7))) - new TimeSpan (0);
			// Each unit is appended only when nonzero. For example, 90061 seconds yields day,
			// hour, minute and second messages of 1 each, while 3600 yields only the hour message.
			// A growth time of 0 yields an empty string.
			if (span.Days >= 1) {
				sb.Append (MasterTextModel.GetMessage ("Common_TimeUnit_Day").Replace ("#{Time}", span.Days.ToString ()));
			}
			if (span.Hours >= 1) {
				sb.Append (MasterTextModel.GetMessage ("Common_TimeUnit_Hour").Replace ("#{Time}", span.Hours.ToString ()));
			}
			if (span.Minutes >= 1) {
				sb.Append (MasterTextModel.GetMessage ("Common_TimeUnit_Minute").Replace ("#{Time}", span.Minutes.ToString ()));
			}
			if (span.Seconds >= 1) {
				sb.Append (MasterTextModel.GetMessage ("Common_TimeUnit_Second").Replace ("#{Time}", span.Seconds.ToString ()));
			}
			time = sb.ToString ();
		}
		
		
		/// <summary>
		/// Decorations report their SalePrice as the reward, the healing text is always empty and
		/// the healing icon is always off.
		/// </summary>
		public void GetDecorationInfo (MasterDecorationModel decorationMaster, out UIDecorationData thumbnail, out string reward, out string healing, out bool healingIcon)
		{
			thumbnail = new UIDecorationData (decorationMaster.Id, 1f);
			

			reward = decorationMaster.SalePrice.ToString ();
			
			
			healing = string.Empty;
			healingIcon = false;
		}
		
		
		public void GetShopGemInfo (int shopMasterId, int index, out string name, out string priceIcon, out string quantity, out bool saleIcon, out int price, out bool newIcon, out UIEdenImageData thumbnail)
		{
			var shopMaster = MasterShopModel.Get (shopMasterId);
			
			// The display name is picked by appending the row index to the text key, so each row
			// needs its own key.
			name = MasterTextModel.GetMessage ("PopupShop_GEM_Name_" + index);
			
			var qttMessage = MasterTextModel.GetMessage ("PopupShop_GEM_Quantity");
			quantity = qttMessage.Replace ("#{Quantity}", shopMaster.Quantity.ToString ());
			
			thumbnail = new UIEdenImageData ("gem", index);
			
			GetShopInfo (shopMaster, out priceIcon, out saleIcon, out price, out newIcon);
		}
		
		
		/// <summary>
		/// Mirrors GetShopGemInfo but reads the LP text keys and the "lp" image set.
		/// </summary>
		public void GetShopLpInfo (int shopMasterId, int index, out string name, out string priceIcon, out string quantity, out bool saleIcon, out int price, out bool newIcon, out UIEdenImageData thumbnail)
		{
			var shopMaster = MasterShopModel.Get (shopMasterId);
			
			name = MasterTextModel.GetMessage ("PopupShop_LP_Name_" + index);
			
			var qttMessage = MasterTextModel.GetMessage ("PopupShop_LP_Quantity");
			quantity = qttMessage.Replace ("#{Quantity}", shopMaster.Quantity.ToString ());
			
			thumbnail = new UIEdenImageData ("lp", index);
			
			GetShopInfo (shopMaster, out priceIcon, out saleIcon, out price, out newIcon);
		}
	}
}
