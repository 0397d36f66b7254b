/*
 * Init clears the sale button's Mc and SaleButton states and sets the sale banner from the user's
 * sale pack asset id.
 */
using System;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationMenuSubSaleModule : global::Jalsato.Ville.Module
    {
        public void Init(object obj)
        {
            PresentationMenuSubSaleModel tModel = PresentationMenuSubSaleModel.Get(true);

            tModel.Mc = String.Empty;
            tModel.SaleButton = String.Empty;
				
			int bannerAssetId = 1;
			// Without a sale pack record, the banner falls back to asset id 1. Otherwise, the
			// record's AssetId selects both the texture and the text key.
			UserSalePackModel userSaleModel = UserSalePackModel.Get(false);
			if(userSaleModel != null){
				bannerAssetId = userSaleModel.AssetId;
			}
			
			// 第１引数：バナーアセットパス / 第２引数：参照するI18nのキー定義番号
			// ■参照するiOS用テクスチャ
			// バナー＆I18nキー [1] はクリスマスセール
			// バナー＆I18nキー [2] はクリスマスセール以外
			tModel.Banner = new UIEdenBannerData("sale/icon/banner_sale_icon", bannerAssetId);

            tModel.Save(true);
        }
    }
}
