/*
 * Rebuilds the plant shop list and manages its tutorial arrows and frames. Init writes one row per
 * shop record, numbered from 0, with prices, badges and plant info from the shared list helper,
 * and then calls ResetTutorialArrow. GetModel fills any blank arrow or frame with HIDDEN and
 * recomputes SpecialSale without saving; each setter uses it, changes one field and saves. While
 * the tutorial engine is busy, sales are neither shown on rows nor flagged, and the existing
 * tutorial marks are kept.
 */
using System;

using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationMenuMainShopPlantModule : Module
    {
        /// <summary>
        /// These are the display states written to the arrow and frame fields: arrows use BOUND
        /// when on, and frames use SHOW.
        /// </summary>
        const string SHOW = "SHOW";
        const string HIDDEN = "HIDDEN";
        const string BOUND = "BOUND";

        public PresentationMenuMainShopPlantModule ()
        {
        }

        /// <summary>
        /// obj is not read. Truncate runs first, so the rows restart at index 0.
        /// </summary>
        public void Init(System.Object obj)
        {
            PresentationMenuMainShopPlantListModel.Truncate (false);

            var common = new ListCommonModule ();

            int index = 0;
            foreach (PlantShopModel plantShop in PlantShopModel.Find())
            {
                var masterShop = MasterShopModel.Get(plantShop.ShopMasterId);
                var masterPlant = MasterPlantModel.Get(masterShop.MasterId);
                bool eventIcon = Convert.ToBoolean(masterShop.IsPickup);

                string priceIcon;
                bool isSale;
                bool isNew;
                int price;
                bool isSeason;
                common.GetShopInfo (masterShop, out priceIcon, out isSale, out price, out isSeason);

                bool isLocked;
                string unlockLevelText;
                common.GetShopUnlockInfo (masterShop, out isNew, out isLocked, out unlockLevelText);

                UIPlantData thumbnail;
                string reward;
                bool animalIcon;
                string master;
                string stamp;
                string time;
                common.GetPlantInfo (masterPlant, out thumbnail, out reward, out animalIcon, out master, out stamp, out time);

                var shopItem = PresentationMenuMainShopPlantListModel.Get (index, true);
                shopItem.Id = index++;
                shopItem.Name = masterPlant.Name;

                // A sale is shown only outside the tutorial. During it, the row puts price in the
                // normal Price field with no sale badge or discount.
                if ( ! TutorialEngine.GetInstance().IsBusy && isSale) {
                    // SALE Icon
                    shopItem.SaleIcon = true;
                    int normalPrice = masterShop.PurchasePrice;
                    shopItem.SalePrice = new DigitNum(price, 10,
                                                      DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
                    shopItem.Price = new DigitNum(0, 10,
                                                  DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
                    // Discount is the floored percent off PurchasePrice; for example, 500 normal
                    // and 400 paid gives 20.
                    int discount = (int)Math.Floor((float)(normalPrice - price) / (float)normalPrice * 100f);
                    shopItem.Discount = new DigitNum(discount, 10,
                                                     DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
                } else {
                    shopItem.SaleIcon = false;
                    shopItem.Price = new DigitNum(price, 10,
                                                  DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
                    shopItem.SalePrice = new DigitNum(0, 10,
                                                      DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
                    shopItem.Discount = new DigitNum(0, 10,
                                                     DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
                }

                shopItem.PriceIcon = priceIcon;
                shopItem.Locked = isLocked;
                shopItem.UnlockLevelText = unlockLevelText;
                shopItem.Thumbnail = thumbnail;
                shopItem.Reward = reward;
                shopItem.AnimalIcon = animalIcon;
                shopItem.Master = master;
                shopItem.Stamp = stamp;
                shopItem.Time = time;
                // A sale hides the event badge, and a sale or event hides the new badge, which
                // otherwise shows for season or new items.
                shopItem.EventIcon = (shopItem.SaleIcon) ? false : eventIcon;
                shopItem.NewIcon = (shopItem.SaleIcon || shopItem.EventIcon) ? false : (isSeason || isNew);

                shopItem.Save (false);
            }

            // Runs after the rows are written, so the summary's SpecialSale and tutorial fields
            // are refreshed on every Init.
            ResetTutorialArrow();
        }

        /// <summary>
        /// Callers must save the returned model. Blank fields get HIDDEN, so no arrow or frame
        /// field is saved blank.
        /// </summary>
        private PresentationMenuMainShopPlantModel GetModel()
        {
            var shop = PresentationMenuMainShopPlantModel.Get(true);
            if (String.IsNullOrEmpty(shop.TutorialArrow1)) {
                shop.TutorialArrow1 = HIDDEN;
            }
            if (String.IsNullOrEmpty(shop.TutorialArrow2)) {
                shop.TutorialArrow2 = HIDDEN;
            }
            if (String.IsNullOrEmpty(shop.TutorialFrame1)) {
                shop.TutorialFrame1 = HIDDEN;
            }
            if (String.IsNullOrEmpty(shop.TutorialFrame2)) {
                shop.TutorialFrame2 = HIDDEN;
            }
            // Uses the same tutorial gate as the row sale badges, so the banner and the badges
            // agree.
            if( ! TutorialEngine.GetInstance().IsBusy && PlantShopModel.AnySale() ) {
                shop.SpecialSale = true;
            } else {
                shop.SpecialSale = false;
            }
            return shop;
        }

        /// <summary>
        /// index is 0-based here: 0 drives TutorialArrow1 and 1 drives TutorialArrow2. Any other
        /// value is logged, and the model is still saved with only GetModel's defaults applied.
        /// </summary>
        public void SetIndexArrow(int index, bool enable)
        {
            var shop = GetModel();
            switch (index) {
            case 0:
                shop.TutorialArrow1 = (enable == true) ? BOUND : HIDDEN;
                break;
            case 1:
                shop.TutorialArrow2 = (enable == true) ? BOUND : HIDDEN;
                break;
            default:
                ErrorEngine.LogError("unsupported index " + index);
                break;
            }
            shop.Save(true);
        }

        /// <summary>
        /// Follows the same index rule as SetIndexArrow but sets the frames, which use SHOW when
        /// on.
        /// </summary>
        public void SetIndexEffect(int index, bool enable)
        {
            var shop = GetModel();
            switch (index) {
            case 0:
                shop.TutorialFrame1 = (enable == true) ? SHOW : HIDDEN;
                break;
            case 1:
                shop.TutorialFrame2 = (enable == true) ? SHOW : HIDDEN;
                break;
            default:
                ErrorEngine.LogError("unsupported index " + index);
                break;
            }
            shop.Save(true);
        }

        /// <summary>
        /// Writes the same field as SetIndexArrow(0, enable).
        /// </summary>
        public void SetAnimalIconArrow(bool enable)
        {
            var shop = GetModel();
            shop.TutorialArrow1 = (enable == true) ? BOUND : HIDDEN;
            shop.Save(true);
        }

        /// <summary>
        /// Outside the tutorial, every arrow and frame is hidden. While the tutorial is busy they
        /// keep their values, so rebuilding the list does not clear a tutorial step in progress.
        /// </summary>
        private void ResetTutorialArrow()
        {
            var shop = GetModel();
            if( ! TutorialEngine.GetInstance().IsBusy ) {
                shop.TutorialArrow1 = HIDDEN;
                shop.TutorialArrow2 = HIDDEN;
                shop.TutorialFrame1 = HIDDEN;
                shop.TutorialFrame2 = HIDDEN;
            }
            shop.Save(true);
        }

        /// <summary>
        /// PurchaseType 1 means COIN and any other value means LP. IsDiscount 1 selects
        /// DiscountPrice, and any other value selects PurchasePrice. For example, type 2 with
        /// IsDiscount 0 gives "LP" and PurchasePrice.
        /// </summary>
        public void GetShopPriceInfo(MasterShopModel masterShop, out String priceIcon, out int price)
        {
            priceIcon = (masterShop.PurchaseType == 1) ? "COIN" : "LP";
            if (masterShop.IsDiscount == 1) {
                price = masterShop.DiscountPrice;
            } else {
                price = masterShop.PurchasePrice;
            }
        }
    }
}
