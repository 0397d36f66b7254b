/*
 * Rebuilds the decoration shop list. First it sets the summary's SpecialSale flag from whether any
 * decoration sale exists. Then it writes one row per shop record, numbered from 0, with the name,
 * lock state, effect info, prices and badges gathered through the shared list helper. A row shows
 * either a sale price with a discount percent or a normal price, and its badges are ranked so that
 * at most one of sale, event or new shows.
 */
using System;

using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationMenuMainShopDecorationModule : Module
    {
        /// <summary>
        /// obj is not read. Truncate runs first, so the rows are rebuilt from index 0.
        /// </summary>
        public void Init(System.Object obj)
        {
            PresentationMenuMainShopDecorationListModel.Truncate (false);

            var common = new ListCommonModule ();

            var shopDec = PresentationMenuMainShopDecorationModel.Get (true);
            // This flag ignores the tutorial state, unlike the plant shop's.
            if( DecorationShopModel.AnySale() ) {
                shopDec.SpecialSale = true;
            } else {
                shopDec.SpecialSale = false;
            }
            shopDec.Save(false);

            // index becomes each row's Id and its key in the list model.
            int index = 0;
            foreach (DecorationShopModel decorationShop in DecorationShopModel.Find())
            {
                var masterShop = MasterShopModel.Get(decorationShop.ShopMasterId);
                var masterDecoration = MasterDecorationModel.Get (masterShop.MasterId);
                bool eventIcon = Convert.ToBoolean(masterShop.IsPickup);

                string priceIcon;
                bool isSale;
                bool isNew;
                int price;
                bool isSeason;
                // price from GetShopInfo is the amount written out, and isSale decides which price
                // field receives it.
                common.GetShopInfo (masterShop, out priceIcon, out isSale, out price, out isSeason);

                bool isLocked;
                string unlockLevelText;
                common.GetShopUnlockInfo (masterShop, out isNew, out isLocked, out unlockLevelText);

                UIDecorationData thumbnail;
                string reward;
                string healing;
                bool healingIcon;
                common.GetDecorationInfo (masterDecoration, out thumbnail, out reward, out healing, out healingIcon);

                var eachDecoration = PresentationMenuMainShopDecorationListModel.Get (index, true);
                eachDecoration.Id = index++;
                eachDecoration.Name = masterDecoration.Name;
                eachDecoration.PriceIcon = priceIcon;
                eachDecoration.Locked = isLocked;
                eachDecoration.UnlockLevelText = unlockLevelText;
                eachDecoration.Thumbnail = thumbnail;
                eachDecoration.Reward = reward;
                eachDecoration.Healing = healing;
                eachDecoration.HealingIcon = healingIcon;

                if (isSale)
                {
                    eachDecoration.SaleIcon = true;
                    int normalPrice = masterShop.PurchasePrice;
                    eachDecoration.SalePrice = new DigitNum(price, 10,
                                                            DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
                    eachDecoration.Price = new DigitNum(0, 10,
                                                        DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
                    // Discount is the floored percent off PurchasePrice. For example, 300 normal
                    // and 200 paid gives 33.3, shown as 33.
                    int discount = (int)Math.Floor((float)(normalPrice - price) / (float)normalPrice * 100f);
                    eachDecoration.Discount = new DigitNum(discount, 10,
                                                           DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
                }
                else
                {
                    eachDecoration.SaleIcon = false;
                    // Off sale, SalePrice and Discount are zeroed and left-aligned, while Price is
                    // right-aligned.
                    eachDecoration.Price = new DigitNum(price, 10,
                                                        DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
                    eachDecoration.SalePrice = new DigitNum(0, 10,
                                                            DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
                    eachDecoration.Discount = new DigitNum(0, 10,
                                                           DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
                }

                // A sale hides the event badge, and a sale or event hides the new badge, which
                // otherwise shows for season or newly unlocked items.
                eachDecoration.EventIcon = (eachDecoration.SaleIcon) ? false : eventIcon;

                eachDecoration.NewIcon = (eachDecoration.SaleIcon || eachDecoration.EventIcon) ? false : (isSeason || isNew);

                eachDecoration.Save (false);
            }
        }
    }
}
