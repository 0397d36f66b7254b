/*
 * Fills the LP shop popup. The header model takes the user's LP and gem counts, each capped at
 * 99,999,999, plus the description text, and is saved. Then the list rows are truncated and
 * rebuilt, one per LpShopModel in Find() order.
 */
using System;
using Jalsato.Ville;

/// <summary>
/// [PopupShop/Lp] View
/// </summary>
namespace Jalsato.Service.Eden
{
	/// <summary>
	/// [PopupShop/Lp] Moudle
	/// </summary>
	public class PresentationPopupshopLpModule : Module
	{
		public PresentationPopupshopLpModule () {}

		/// <summary>
		/// Init
		/// </summary>
		public void Init (object obj)
		{
			PresentationPopupshopLpModel model = PresentationPopupshopLpModel.Get();

			UserStatusModel userStatusModel = UserStatusModel.Get();
			model.Lp = Math.Min ( userStatusModel.Point, 99999999 );
			model.Magicberry = Math.Min ( userStatusModel.Gem, 99999999 );

			model.Description = MasterTextModel.GetMessage( "PopupShop_LP_Description" );

			model.Save();

			PresentationPopupshopLpListModel.Truncate (false);

			ListCommonModule listCommonModule = new ListCommonModule ();

			int listId = 0;
			foreach (LpShopModel lpShopModel in LpShopModel.Find())
			{
				string name, buttonIcon, quantity; 
				int price;
				bool saleIcon, isDiscount;
				UIEdenImageData uiThumbnailImage;

				// ListCommonModule resolves the row's display values from its shop master id and
				// row index; only name, price, quantity, sale icon and thumbnail are stored in the
				// row.
				listCommonModule.GetShopLpInfo( lpShopModel.ShopMasterId, listId, out name, out buttonIcon, out quantity, out saleIcon, out price, out isDiscount, out uiThumbnailImage);

				PresentationPopupshopLpListModel listModel = PresentationPopupshopLpListModel.Get( listId );

				//残りの件数へ支障がないように、Save(false)で保存
				listModel.Id = listId;
				listModel.Name = name;
				listModel.Price = price;
				listModel.Quantity = quantity;
				listModel.SaleIcon = saleIcon;
				listModel.ThumbnailImage = uiThumbnailImage;
				listModel.Save(false);

				listId++;
			}
		}
	}
}
