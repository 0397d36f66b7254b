/*
 * Builds the plant item box rows and their summary model, moves them between put and sell modes
 * and totals the selected sale value. Init rebuilds the rows from the plant box records, numbered
 * from 0 in FindRemains order. That order matters later, because SwitchToPlantPut looks up each
 * row's master plant again by position. SwitchToPlantForSale overwrites every row's Reward with
 * the user's single stored sale price, and SwitchToPlantPut restores it from the plant master's
 * AquireLp. Select toggles one row's mark, and UpdatePrice sums Stock times the stored sale price
 * over the marked rows.
 */
using System;
using System.Collections;
using System.Linq;

using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationMenuMainItemboxPlantModule : Module
    {
        /// <summary>
        /// obj must be a Hashtable. A missing "isSellMode" key keeps normal mode, and a value that
        /// is not a bool makes the cast throw.
        /// </summary>
        public void Init(System.Object obj)
        {
            // Truncating first restarts row ids at 0, so each id matches a position in
            // FindRemains, which SwitchToPlantPut relies on.
            PresentationMenuMainItemboxPlantListModel.Truncate (false);

            var common = new ListCommonModule ();
            var param = (Hashtable) obj;

            // Option: Flag for sell mode
            bool isSellMode = false;
            if (param ["isSellMode"] != null)
                isSellMode = (bool) param ["isSellMode"];

            // Add Plant
            int plantIndex = 0;
            foreach (PlantItemBoxModel masterItemBox in PlantItemBoxModel.FindRemains())
            {
                int stock;
                string posX;
                // stock is the value UpdatePrice multiplies, and posX is stored on the row as X
                // unchanged.
                common.GetItemBoxInfo (masterItemBox.Remains, out stock, out posX);

                var masterPlant = MasterPlantModel.Get (masterItemBox.PlantMasterId);

                UIPlantData thumbnail;
                string reward;
                bool animalIcon;
                string master;
                string stamp;
                string time;
                common.GetPlantInfo (masterPlant, out thumbnail, out reward, out animalIcon, out master, out stamp, out time);

                var itemBoxPlant = PresentationMenuMainItemboxPlantListModel.Get (plantIndex, true);
                itemBoxPlant.Id = plantIndex++;
                itemBoxPlant.Name = masterPlant.Name;
                itemBoxPlant.Stock = stock;
                itemBoxPlant.X = posX;
                itemBoxPlant.Thumbnail = thumbnail;
                itemBoxPlant.Reward = reward;
                itemBoxPlant.AnimalIcon = animalIcon;
                itemBoxPlant.Master = master;
                itemBoxPlant.Stamp = stamp;
                itemBoxPlant.Time = time;
                if (isSellMode)
                    itemBoxPlant.ItemListBg = "SELL";
                else
                    itemBoxPlant.ItemListBg = "NORMAL";
                itemBoxPlant.ItemGrayout = false;
                itemBoxPlant.ItemSell = false;

                itemBoxPlant.Save (false);
            }

            // Update Plant Info
            var itemBoxPlantInfo = PresentationMenuMainItemboxPlantModel.Get (true);
            // Box adds plant and decoration remains together. Max is the stored limit, shown in 3
            // left-aligned digits.
            itemBoxPlantInfo.Box = PlantItemBoxModel.TotalRemains() + DecorationItemBoxModel.TotalRemains();
            itemBoxPlantInfo.Max = new DigitNum(EdenUserModel.Get(true).StoredMax, 3,
                                                DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
            // Unlike the decoration list, the empty message here depends on the row count: zero
            // rows show it and hide the title message.
            itemBoxPlantInfo.EmptyMessage = ( plantIndex > 0 ) ? false : true;
            itemBoxPlantInfo.EmptyMessageText = MasterTextModel.GetMessage("ItemBoxList_NoPlant");
            itemBoxPlantInfo.TitleMessage = (plantIndex > 0) ? true : false;
            itemBoxPlantInfo.SalePriceDigit = new DigitNum(0, 10,
                                                           DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
            // The 4-inch check runs first. iPad gets the IPAD sell panel with the normal mode
            // button, and all other devices use NORMAL for both.
            if (ClientCapability.Is4inchRetina())
            {
                itemBoxPlantInfo.SellPanel = "IPHONE5";
                itemBoxPlantInfo.ChangeModeButton = "IPHONE5";
            }
            else if (ClientCapability.IsiPad())
            {
                itemBoxPlantInfo.SellPanel = "IPAD";
                itemBoxPlantInfo.ChangeModeButton = "NORMAL";
            }
            else
            {
                itemBoxPlantInfo.SellPanel = "NORMAL";
                itemBoxPlantInfo.ChangeModeButton = "NORMAL";
            }

            // The opening mode uses the _STOP states, so it appears without a transition.
            if (isSellMode)
            {
                itemBoxPlantInfo.TitleMessageText = MasterTextModel.GetMessage("ItemBoxList_SellPlant_Message");
                itemBoxPlantInfo.ChangeAnimation = "SELL_STOP";
                itemBoxPlantInfo.SellingPrice = "SHOW_STOP";
                itemBoxPlantInfo.TitleMessageBg = "SELL";
            }
            else
            {
                itemBoxPlantInfo.TitleMessageText = MasterTextModel.GetMessage("ItemBoxList_Plant_Message");
                itemBoxPlantInfo.ChangeAnimation = "NORMAL_STOP";
                itemBoxPlantInfo.SellingPrice = "HIDE_STOP";
                itemBoxPlantInfo.TitleMessageBg = "NORMAL";
            }

            itemBoxPlantInfo.Save (false);
        }

        public void SwitchToPlantForSale (bool animated)
        {
            var allPlants = PresentationMenuMainItemboxPlantListModel.GetAllId();
            // Every plant sells for the same stored price, so one string is read once and written
            // into each row's Reward.
            var purchaseValue = UserBalanceModel.Get(true).PlantStoredSalePrice.ToString();
            foreach (int plantId in allPlants)
            {
                var itemBoxPlant = PresentationMenuMainItemboxPlantListModel.Get(plantId, true);
                itemBoxPlant.ItemListBg = "SELL";
                itemBoxPlant.ItemSell = false;
                itemBoxPlant.Reward = purchaseValue;
                itemBoxPlant.Save(true);
            }

            var itemBoxPlantInfo = PresentationMenuMainItemboxPlantModel.Get(true);
            itemBoxPlantInfo.TitleMessageText = MasterTextModel.GetMessage("ItemBoxList_SellPlant_Message");
            // With animated true the moving states "SELL" and "SHOW" are used; otherwise the view
            // jumps to the _STOP end states.
            itemBoxPlantInfo.ChangeAnimation = animated ? "SELL" : "SELL_STOP";
            itemBoxPlantInfo.SellingPrice = animated ? "SHOW" : "SHOW_STOP";
            itemBoxPlantInfo.TitleMessageBg = "SELL";
            itemBoxPlantInfo.SalePriceDigit = new DigitNum(0, 10,
                                                           DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
            itemBoxPlantInfo.Save(true);
        }

        /// <summary>
        /// Returns every row to put mode and restores each row's Reward to its plant master's
        /// AquireLp.
        /// </summary>
        public void SwitchToPlantPut(bool animated)
        {
            var allPlants = PresentationMenuMainItemboxPlantListModel.GetAllId();
            foreach (int plantId in allPlants)
            {
                var itemBoxPlant = PresentationMenuMainItemboxPlantListModel.Get(plantId, true);
                itemBoxPlant.ItemListBg = "NORMAL";
                itemBoxPlant.ItemSell = false;

                // The row Id is used as a position in the current FindRemains sequence, so the
                // records must have the same order and length as when Init ran. If fewer records
                // remain, ElementAt throws ArgumentOutOfRangeException.
                var items = PlantItemBoxModel.FindRemains();
                int masterId = items.ElementAt(itemBoxPlant.Id).PlantMasterId;
                var master = MasterPlantModel.Get(masterId);
                itemBoxPlant.Reward = master.AquireLp.ToString();

                itemBoxPlant.Save(true);
            }

            var itemBoxPlantInfo = PresentationMenuMainItemboxPlantModel.Get(true);
            itemBoxPlantInfo.TitleMessageText = MasterTextModel.GetMessage("ItemBoxList_Plant_Message");
            itemBoxPlantInfo.ChangeAnimation = animated ? "NORMAL" : "NORMAL_STOP";
            itemBoxPlantInfo.SellingPrice = animated ? "HIDE" : "HIDE_STOP";
            itemBoxPlantInfo.TitleMessageBg = "NORMAL";
            itemBoxPlantInfo.SalePriceDigit = new DigitNum(0, 10,
                                                           DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
            itemBoxPlantInfo.Save(true);
        }

        /// <summary>
        /// index is a row Id. A second call on the same row unmarks it, and the total is rebuilt
        /// from all marks.
        /// </summary>
        public void Select(int index)
        {
            var itemBoxPlant = PresentationMenuMainItemboxPlantListModel.Get(index, true);
            itemBoxPlant.ItemSell = !itemBoxPlant.ItemSell;
            itemBoxPlant.Save(true);

            UpdatePrice();
        }

        public void UpdatePrice()
        {
            int totalPrice = 0;

            var itemBoxPlantCheck = PresentationMenuMainItemboxPlantListModel.Find().Where(pm =>
                pm.ItemSell == true).ToList();
            foreach (var itemBoxPlant in itemBoxPlantCheck)
            {
                // Uses the stored sale price instead of Reward, so the total does not depend on
                // what Reward currently shows. For example, Stock 4 at price 25 adds 100, shown in
                // 8 right-aligned digits.
                int each = itemBoxPlant.Stock * UserBalanceModel.Get(true).PlantStoredSalePrice;
                totalPrice += each;
            }

            var itemBoxPlantInfo = PresentationMenuMainItemboxPlantModel.Get(true);
            itemBoxPlantInfo.SalePriceDigit = new DigitNum(totalPrice, 8,
                                                           DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
            itemBoxPlantInfo.Save(true);
        }
    }
}
