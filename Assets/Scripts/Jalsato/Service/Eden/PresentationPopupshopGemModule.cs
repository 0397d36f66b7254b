/*
 * Builds the gem shop popup: a header model with capped gem and coin balances, reward button
 * states and the HC sale flag, then one list row per gem pack. Packs come from master shop
 * category 4. Each pack is swapped for an open category 7 home-sale pack of the same quantity when
 * no user gem-sale record exists for that sale pack, and the packs are then sorted by quantity.
 * Each row gets its price or sale price, a discount percentage and a bonus-gem count measured
 * against the per-gem price of the first, smallest pack.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Jalsato.Ville;

/// <summary>
/// [PopupShop/Gem] View
/// </summary>
namespace Jalsato.Service.Eden
{
	/// <summary>
	/// [PopupShop/Gem] Moudle
	/// </summary>
	public class PresentationPopupshopGemModule : Module
	{
		public PresentationPopupshopGemModule () {}

		/// <summary>
		/// Init
		/// </summary>
		public void Init ()
		{
			PresentationPopupshopGemModel model = PresentationPopupshopGemModel.Get();

			// Capped at 99,999,999, the largest eight-digit value, as Coin is on the next line.
			model.Magicberry = Math.Min ( UserStatusModel.Get().Gem, 99999999 );

			model.Coin = Math.Min( UserStatusModel.Get().Coin, 99999999 );

			model.Description = MasterTextModel.GetMessage( "PopupShop_GEM_Description" );

			model.Reward1Button = AnimalMain.Instance.IsEnableReward1 ? "ENABLED" : "HIDDEN";
			model.Reward2Button = AnimalMain.Instance.IsEnableReward2 ? "ENABLED" : "HIDDEN";
			model.Reward3Button = AnimalMain.Instance.IsEnableReward3 ? "ENABLED" : "HIDDEN";
			model.Reward4Button = AnimalMain.Instance.IsEnableReward4 ? "ENABLED" : "HIDDEN";

			// HCセール
			var hcSaleModel = HcSaleModel.Get();
			if( hcSaleModel.IsActive ) {
				model.HCSaleButton = true;
			} else {
				model.HCSaleButton = false;
			}

			model.Save(false);

			// The list rows are truncated before being rebuilt with ids counting from 0.
			PresentationPopupshopGemListModel.Truncate (false);

			int listId = 0;
			float pricePerGem = 0;
			string profitText = MasterTextModel.GetMessage( "PopupShop_GEM_Profitable" );
			string quantityText = MasterTextModel.GetMessage( "PopupShop_GEM_Quantity" );

			// ホーム課金セール対応
			ArrayList listMasterShop = 
				new ArrayList ();
			foreach (var masterShop in MasterShopModel
				.Find().Where(m => m.Category == 4)) {
				var masterShopHomeSale = MasterShopModel
					.Find().Where(m => m.Category == 7 && m.IsOpen() && m.Quantity == masterShop.Quantity).FirstOrDefault();
				if (masterShopHomeSale != null) {
					// When no UserGemSaleModel exists for the sale pack's id, the sale pack
					// replaces the regular one; otherwise the regular pack is kept.
					var userGemSale = UserGemSaleModel.Get (masterShopHomeSale.Id, false);
					if (userGemSale == null) {
						listMasterShop.Add (masterShopHomeSale);
						continue;
					}
				}
				listMasterShop.Add (masterShop);
			}
			// Sorts by ascending Quantity; row order, the text key suffix and the thumbnail index
			// all follow this order.
			listMasterShop.Sort(new SortGemShop());

			foreach( MasterShopModel masterShop in listMasterShop )
			{
				bool isSale = ( masterShop.IsDiscount == 1 );
				PresentationPopupshopGemListModel listModel = PresentationPopupshopGemListModel.Get( listId );

				//残りの件数へ支障がないように、Save(false)で保存
				listModel.Id = listId;
				listModel.ShopMasterId = masterShop.Id;
				listModel.Name = MasterTextModel.GetMessage( "PopupShop_GEM_Name_" + listId );
				listModel.Quantity = quantityText.Replace("#{Quantity}", masterShop.Quantity.ToString() );
				listModel.SaleIcon = isSale;
				listModel.ThumbnailImage = new UIEdenImageData( "gem", listId );

				if (isSale)
				{
					// Only one of Price and SalePrice carries the amount; the other is set to 0.
					listModel.SalePrice = new DigitNum( masterShop.DiscountPrice, 10, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT );
					listModel.Price = new DigitNum ( 0, 10, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT );
				}
				else
				{
					listModel.Price = new DigitNum ( masterShop.PurchasePrice, 10, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT );
					listModel.SalePrice = new DigitNum ( 0, 10, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT );
				}

				// Discount percent, floored: a PurchasePrice of 1000 and a DiscountPrice of 800
				// give 20.
				int percent = (int)Math.Floor( (float)(masterShop.PurchasePrice - masterShop.DiscountPrice) / (float)masterShop.PurchasePrice * 100 );
				listModel.Discount = new DigitNum( percent, 10, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT );

				int countGem = masterShop.Quantity;

				//　最初の宝石価格 = 「ミニのBOX課金」価格/「ミニのBOX課金」宝石上限数
				if (0 == listId) {

					// The base rate comes from the first row: a price of 120 for 10 gems gives 12
					// per gem.
					pricePerGem = (float)masterShop.PurchasePrice / (float)countGem;

					listModel.Profitable = string.Empty;
				}
				else				
				{
					// Counts the gems this row's price would buy at the base rate, and the
					// shortfall from its real quantity is the bonus shown. For example, a price of
					// 480 for 50 gems at 12 per gem buys 40, so the bonus is 10.
					float fBreeders = masterShop.PurchasePrice / pricePerGem;
					int iBreeders = (int)Math.Floor(countGem - fBreeders);

					listModel.Profitable = profitText.Replace("#{Count}", iBreeders.ToString());
				}

				listModel.Save(false);

				listId++;
			}
		}

		private class SortGemShop : IComparer
		{
			public int Compare( object x, object y )
			{
				MasterShopModel l = (MasterShopModel) x;
				MasterShopModel r = (MasterShopModel) y;
				return l.Quantity > r.Quantity ? 1 : -1;
			}
		}
	}
}
