/*
 * Builds and maintains the decoration item box rows and one summary model that drives the list's
 * title, empty message, sell panel and total sale price. Init must run first: it rebuilds the rows
 * from the decoration box records, numbered from 0, and fills the summary. The two switch methods
 * then move every row and the summary between sell and put modes. Select toggles one row's sell
 * mark, and UpdatePrice recomputes the total from all marked rows. Both switches clear every mark
 * and zero the shown price, so a selection never carries across modes.
 */
using System;
using System.Collections;
using System.Linq;

using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationMenuMainItemboxDecorationModule : Module
    {
        /// <summary>
        /// obj must be a Hashtable, and a null obj throws on the first lookup. A missing
        /// "isSellMode" key reads as null and keeps normal mode, while a value that is not a bool
        /// makes the cast throw.
        /// </summary>
        public void Init(System.Object obj)
        {
            // Truncating first means the rows written below restart at index 0, and that index is
            // the id that Select and the switch methods address later.
            PresentationMenuMainItemboxDecorationListModel.Truncate (false);

            var common = new ListCommonModule ();
            var param = (Hashtable) obj;

            // Option: Flag for sell mode
            bool isSellMode = false;
            if (param ["isSellMode"] != null)
                isSellMode = (bool) param ["isSellMode"];

            // Add Decoration
            int decorationIndex = 0;
            int count = 0;
            // count adds up Remains across records, while decorationIndex counts rows written. For
            // example, records with Remains 3 and 0 give count 3 and decorationIndex 2;
            // EmptyMessage is set from count and TitleMessage from decorationIndex.
            foreach (DecorationItemBoxModel masterItemBox in DecorationItemBoxModel.FindRemains())
            {
                count += masterItemBox.Remains;

                int stock;
                string posX;
                common.GetItemBoxInfo (masterItemBox.Remains, out stock, out posX);

                var masterDecoration = MasterDecorationModel.Get (masterItemBox.DecorationMasterId);

                UIDecorationData thumbnail;
                string reward;
                string healing;
                bool healingIcon;
                common.GetDecorationInfo (masterDecoration, out thumbnail, out reward, out healing, out healingIcon);

                var itemBoxDecoration = PresentationMenuMainItemboxDecorationListModel.Get (decorationIndex, true);
                itemBoxDecoration.Id = decorationIndex++;
                itemBoxDecoration.Name = masterDecoration.Name;
                itemBoxDecoration.Stock = stock;
                itemBoxDecoration.X = posX;
                itemBoxDecoration.Thumbnail = thumbnail;
                itemBoxDecoration.Reward = reward;
                itemBoxDecoration.Healing = healing;
                itemBoxDecoration.HealingIcon = healingIcon;
                if (isSellMode)
                    itemBoxDecoration.ItemListBg = "SELL";
                else
                    itemBoxDecoration.ItemListBg = "NORMAL";
                itemBoxDecoration.ItemGrayout = false;
                itemBoxDecoration.ItemSell = false;

                itemBoxDecoration.Save(false);
            }

            // Update Decoration Info
            var itemBoxDecorationInfo = PresentationMenuMainItemboxDecorationModel.Get(true);
            // Box adds plant and decoration remains together, so the plant list shows the same
            // figure. Max is the user's stored limit, shown in 3 left-aligned digits.
            itemBoxDecorationInfo.Box = PlantItemBoxModel.TotalRemains() + DecorationItemBoxModel.TotalRemains();
            itemBoxDecorationInfo.Max = new DigitNum(EdenUserModel.Get(true).StoredMax, 3,
                                                     DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
            itemBoxDecorationInfo.EmptyMessage = (count > 0) ? false : true;
            itemBoxDecorationInfo.EmptyMessageText = MasterTextModel.GetMessage("ItemBoxList_NoDecoration");
            itemBoxDecorationInfo.TitleMessage = (decorationIndex > 0) ? true : false;
            itemBoxDecorationInfo.SalePriceDigit = new DigitNum(0, 10,
                                                                DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
            // The 4-inch check runs first. iPad gets the IPAD sell panel but the normal mode
            // button, and every other device uses NORMAL for both.
            if (ClientCapability.Is4inchRetina())
            {
                itemBoxDecorationInfo.SellPanel = "IPHONE5";
                itemBoxDecorationInfo.ChangeModeButton = "IPHONE5";
            }
            else if (ClientCapability.IsiPad())
            {
                itemBoxDecorationInfo.SellPanel = "IPAD";
                itemBoxDecorationInfo.ChangeModeButton = "NORMAL";
            }
            else
            {
                itemBoxDecorationInfo.SellPanel = "NORMAL";
                itemBoxDecorationInfo.ChangeModeButton = "NORMAL";
            }

            // Init uses the _STOP states for both the animation and the price, so the opening mode
            // appears without a transition. The switch methods use the moving states when animated
            // is true.
            if (isSellMode)
            {
                itemBoxDecorationInfo.TitleMessageText = MasterTextModel.GetMessage("ItemBoxList_SellDecoration_Message");
                itemBoxDecorationInfo.ChangeAnimation = "SELL_STOP";
                itemBoxDecorationInfo.SellingPrice = "SHOW_STOP";
                itemBoxDecorationInfo.TitleMessageBg = "SELL";
            }
            else
            {
                itemBoxDecorationInfo.TitleMessageText = MasterTextModel.GetMessage("ItemBoxList_Decoration_Message");
                itemBoxDecorationInfo.ChangeAnimation = "NORMAL_STOP";
                itemBoxDecorationInfo.SellingPrice = "HIDE_STOP";
                itemBoxDecorationInfo.TitleMessageBg = "NORMAL";
            }

            itemBoxDecorationInfo.Save(false);
        }

        /// <summary>
        /// Walks whatever ids the list model holds, so it acts on the rows Init last built. Each
        /// row is unmarked, and the total is reset to 0 to match.
        /// </summary>
        public void SwitchToDecorationForSale(bool animated)
        {
            var allDecorations = PresentationMenuMainItemboxDecorationListModel.GetAllId();
            foreach (int decId in allDecorations)
            {
                var itemBoxDecoration = PresentationMenuMainItemboxDecorationListModel.Get(decId, true);
                itemBoxDecoration.ItemListBg = "SELL";
                itemBoxDecoration.ItemSell = false;
                itemBoxDecoration.Save(true);
            }

            var itemBoxDecorationInfo = PresentationMenuMainItemboxDecorationModel.Get(true);
            itemBoxDecorationInfo.TitleMessageText = MasterTextModel.GetMessage("ItemBoxList_SellDecoration_Message");
            itemBoxDecorationInfo.ChangeAnimation = animated ? "SELL" : "SELL_STOP";
            itemBoxDecorationInfo.SellingPrice = animated ? "SHOW" : "SHOW_STOP";
            itemBoxDecorationInfo.TitleMessageBg = "SELL";
            itemBoxDecorationInfo.SalePriceDigit = new DigitNum(0, 10,
                                                                DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
            itemBoxDecorationInfo.Save(true);
        }

        /// <summary>
        /// Works like SwitchToDecorationForSale but for put mode: rows return to NORMAL, marks
        /// clear, and the price is hidden and reset to 0.
        /// </summary>
        public void SwitchToDecorationPut(bool animated)
        {
            var allDecorations = PresentationMenuMainItemboxDecorationListModel.GetAllId();
            foreach (int decId in allDecorations)
            {
                var itemBoxDecoration = PresentationMenuMainItemboxDecorationListModel.Get(decId, true);
                itemBoxDecoration.ItemListBg = "NORMAL";
                itemBoxDecoration.ItemSell = false;
                itemBoxDecoration.Save(true);
            }

            var itemBoxDecorationInfo = PresentationMenuMainItemboxDecorationModel.Get(true);
            itemBoxDecorationInfo.TitleMessageText = MasterTextModel.GetMessage("ItemBoxList_Decoration_Message");
            itemBoxDecorationInfo.ChangeAnimation = animated ? "NORMAL" : "NORMAL_STOP";
            itemBoxDecorationInfo.SellingPrice = animated ? "HIDE" : "HIDE_STOP";
            itemBoxDecorationInfo.TitleMessageBg = "NORMAL";
            itemBoxDecorationInfo.SalePriceDigit = new DigitNum(0, 10,
                                                                DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
            itemBoxDecorationInfo.Save(true);
        }

        /// <summary>
        /// index is a row Id from Init. A second call on the same row unmarks it again, and the
        /// total is rebuilt from scratch each time.
        /// </summary>
        public void Select(int index)
        {
            var itemBoxDecoration = PresentationMenuMainItemboxDecorationListModel.Get(index, true);
            itemBoxDecoration.ItemSell = !itemBoxDecoration.ItemSell;
            itemBoxDecoration.Save(true);

            UpdatePrice();
        }

        public void UpdatePrice()
        {
            int totalPrice = 0;

            var itemBoxDecorationCheck = PresentationMenuMainItemboxDecorationListModel.Find().Where(pm =>
                pm.ItemSell == true).ToList();
            foreach (var itemBoxDecoration in itemBoxDecorationCheck)
            {
                // Reward holds the string filled by GetDecorationInfo, and Convert.ToInt32 throws
                // if it is not an integer. For example, Stock 3 and Reward "50" add 150.
                int each = itemBoxDecoration.Stock * System.Convert.ToInt32(itemBoxDecoration.Reward);
                totalPrice += each;
            }

            var itemBoxDecorationInfo = PresentationMenuMainItemboxDecorationModel.Get(true);
            // The running total shows in 8 right-aligned digits, while the reset value uses 10.
            itemBoxDecorationInfo.SalePriceDigit = new DigitNum(totalPrice, 8,
                                                                DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
            itemBoxDecorationInfo.Save(true);
        }
    }
}
