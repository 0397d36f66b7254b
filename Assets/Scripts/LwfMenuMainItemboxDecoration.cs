/*
 * Shows the decoration item box as a vertical list that can switch between placing and selling.
 * UpdateView binds header fields from PresentationMenuMainItemboxDecorationModel, and List and
 * OnPostInitList bind each cell from the list model by index. OnPostLoad reads a Hashtable
 * payload: on a first load it runs the full initialisation, and on a cached load it only switches
 * mode. Notify keeps Max and Box current, removes the view when decoration stock changes and
 * redraws single cells. The four public callbacks at the end, whose comments call them animation
 * callbacks, write stop labels into the model.
 */
using System;
using System.Collections;
using LWF;
using UnityEngine;
using Jalsato.Ville;
using Jalsato.Service.Eden;

public class LwfMenuMainItemboxDecoration : LwfList
{
    public LwfMenuMainItemboxDecoration()
        : base()
    {
    }
    /// <summary>
    /// The Box and Max keys name the fields Notify writes, so after Notify saves, the next view
    /// update shows the new totals.
    /// </summary>
    public override void UpdateView()
    {
        base.UpdateView();

        new SetTextMovieData<PresentationMenuMainItemboxDecorationModel>(
            this,
            PresentationMenuMainItemboxDecorationModel.Get)
            .SetDigitNum("MenuMainItemboxDecoration_Box_DigitNum", "Box")
            .SetFrame("MenuMainItemboxDecoration_ChangeAnimation_Frame", "ChangeAnimation")
            .SetFrame("MenuMainItemboxDecoration_ChangeModeButton_Frame", "ChangeModeButton")
            .SetText("MenuMainItemboxDecoration_EmptyMessageText_Text", "EmptyMessageText", "MenuMainItemboxDecoration_EmptyMessageText")
            .SetVisible("MenuMainItemboxDecoration_EmptyMessage_Toggle", "EmptyMessage")
            .SetDigitNum("MenuMainItemboxDecoration_Max_DigitNum", "Max")
            .SetDigitNum("MenuMainItemboxDecoration_SalePriceDigit_DigitNum", "SalePriceDigit")
            .SetFrame("MenuMainItemboxDecoration_SellPanel_Frame", "SellPanel")
            .SetFrame("MenuMainItemboxDecoration_SellingPrice_Frame", "SellingPrice")
            .SetFrame("MenuMainItemboxDecoration_TitleMessageBg_Frame", "TitleMessageBg")
            .SetText("MenuMainItemboxDecoration_TitleMessageText_Text", "TitleMessageText", "MenuMainItemboxDecoration_TitleMessageText")
            .SetVisible("MenuMainItemboxDecoration_TitleMessage_Toggle", "TitleMessage");
    }
    /// <summary>
    /// Binds the ten per-item fields of one cell; pMovie is the cell's Body movie and pIndex the
    /// index passed to ElementAt.
    /// </summary>
    public override void List(LWF.Movie pMovie, int pIndex)
    {
        base.List(pMovie, pIndex);

        new SetListTextMovieData<PresentationMenuMainItemboxDecorationListModel>(
            this,
            pMovie,
            pIndex,
            ElementAt)
            .SetVisible("MenuMainItemboxDecorationList_HealingIcon_Toggle", "HealingIcon")
            .SetText("MenuMainItemboxDecorationList_Healing_Text", "Healing", "MenuMainItemboxDecorationList_Healing")
            .SetVisible("MenuMainItemboxDecorationList_ItemGrayout_Toggle", "ItemGrayout")
            .SetFrame("MenuMainItemboxDecorationList_ItemListBg_Frame", "ItemListBg")
            .SetVisible("MenuMainItemboxDecorationList_ItemSell_Toggle", "ItemSell")
            .SetText("MenuMainItemboxDecorationList_Name_Text", "Name", "MenuMainItemboxDecorationList_Name")
            .SetText("MenuMainItemboxDecorationList_Reward_Text", "Reward", "MenuMainItemboxDecorationList_Reward")
            .SetDigitNum("MenuMainItemboxDecorationList_Stock_DigitNum", "Stock")
            .SetUIDecoration("MenuMainItemboxDecorationList_Thumbnail_Decoration", "Thumbnail")
            .SetFrame("MenuMainItemboxDecorationList_X_Frame", "X");
    }
    /// <summary>
    /// Mirrors the ten bindings in List for the list's initial build; the two chains need to stay
    /// identical.
    /// </summary>
    public override void OnPostInitList()
    {
        base.OnPostInitList();

        new SetListInitTextMovieData<PresentationMenuMainItemboxDecorationListModel>(
            this,
            ElementAt)
            .SetVisible("MenuMainItemboxDecorationList_HealingIcon_Toggle", "HealingIcon")
            .SetText("MenuMainItemboxDecorationList_Healing_Text", "Healing", "MenuMainItemboxDecorationList_Healing")
            .SetVisible("MenuMainItemboxDecorationList_ItemGrayout_Toggle", "ItemGrayout")
            .SetFrame("MenuMainItemboxDecorationList_ItemListBg_Frame", "ItemListBg")
            .SetVisible("MenuMainItemboxDecorationList_ItemSell_Toggle", "ItemSell")
            .SetText("MenuMainItemboxDecorationList_Name_Text", "Name", "MenuMainItemboxDecorationList_Name")
            .SetText("MenuMainItemboxDecorationList_Reward_Text", "Reward", "MenuMainItemboxDecorationList_Reward")
            .SetDigitNum("MenuMainItemboxDecorationList_Stock_DigitNum", "Stock")
            .SetUIDecoration("MenuMainItemboxDecorationList_Thumbnail_Decoration", "Thumbnail")
            .SetFrame("MenuMainItemboxDecorationList_X_Frame", "X");
    }
    public override Type[] GetUsePresentationModels()
    {
        return new Type[]
        {
            typeof(PresentationMenuMainItemboxDecorationListModel),
            typeof(PresentationMenuMainItemboxDecorationModel),
        };
    }
    public override int ItemCount()
    {
        // The list length is the list model's static Count.
        return PresentationMenuMainItemboxDecorationListModel.Count;
    }
    public override bool ScrollHorizontal()
    {
        return false;
    }
    public PresentationMenuMainItemboxDecorationListModel ElementAt(int pIndex)
    {
        // Always passes null and true as the fixed extra arguments.
        return PresentationMenuMainItemboxDecorationListModel.ElementAt(pIndex, null, true);
    }
    public override void OnPostLoad(object obj)
    {
        // The payload is read as a Hashtable with optional keys isCached, isSellMode and isShown,
        // each used only when present.
        Hashtable obj_ = (obj as Hashtable);
        bool is_cached = false;
        // A missing isCached counts as false, so that payload gets the full first-load path.
        if (obj_["isCached"] != null)
        {
            is_cached = (bool)obj_["isCached"];
        }

        // First load: the base load, module Init and top-right alignment run only here.
        if(!is_cached)
        {
            base.OnPostLoad(obj);

            var module = new PresentationMenuMainItemboxDecorationModule();
            module.Init(obj);

            ClientCapability.AlignTopRight(lwf);
        }
        else
        {
            // Cached load: base.OnPostLoad, Init and alignment are skipped; mode switches only
            // when isSellMode is present, true selecting sale and false selecting put, and a
            // missing key leaves the mode unchanged.
            PresentationMenuMainItemboxDecorationModule module = new PresentationMenuMainItemboxDecorationModule();
            if(obj_["isSellMode"] != null)
            {
                if((bool)obj_["isSellMode"])
                {
                    module.SwitchToDecorationForSale(false);
                }
                else
                {
                    module.SwitchToDecorationPut(false);
                }
            }
        }
        // The label defaults to SHOW_END; only an explicit isShown of false plays SHOW, while true
        // or a missing key gives SHOW_END.
        if (lwf != null && lwf.rootMovie != null)
        {
            string action = "SHOW_END";
            if(obj_["isShown"] != null)
            {
                if(!(bool)obj_["isShown"])
                {
                    action = "SHOW";
                }
            }
            lwf.rootMovie.GotoLabel(action);
        }
        // CanEscape is set on both the first-load and cached paths.
        CanEscape = true;

        // The iPad indicator handler and scroll extension are applied only on a first load; a
        // cached load does not register them again.
        if(!is_cached)
        {
            if(ClientCapability.IsiPad())
            {
                SetMovieEventHandler("ListIndicator", movie => movie.GotoLabel("IPAD"));
                this.mScrollAreaBottomRightExtend = EdenConstants.LIST_EXTEND_IPAD;
            }
        }
    }
    public override void Notify(object pObj)
    {
        base.Notify(pObj);
        // Like the other menus, pObj is cast directly to ModelNotifier.
        ModelNotifier notifier = (ModelNotifier)pObj;

        if (notifier.ModelType == typeof(EdenUserModel))
        {
            PresentationMenuMainItemboxDecorationModel pm
                = PresentationMenuMainItemboxDecorationModel.Get(true);
            // Max is rebuilt from the user's StoredMax, so a change to the user model updates the
            // limit shown.
            pm.Max = new DigitNum(
                        EdenUserModel.Get(true).StoredMax,
                        3, 
                        DigitNum.BlankDigitType.Blank, 
                        DigitNum.AlignType.LEFT);
            pm.Save(true);
        }

        // A change to either item box model recomputes Box as the sum of both remaining totals,
        // e.g. 4 plants and 6 decorations give 10.
        if (
            notifier.ModelType == typeof(PlantItemBoxModel)
            ||  notifier.ModelType == typeof(DecorationItemBoxModel)
        )
        {
            PresentationMenuMainItemboxDecorationModel pm
                = PresentationMenuMainItemboxDecorationModel.Get(true);

            pm.Box = PlantItemBoxModel.TotalRemains() + DecorationItemBoxModel.TotalRemains();

            pm.Save(true);
        }

        // This check runs after the Box update, so for a decoration box change Box is saved first
        // and then the view named Menu.Main.Itembox.Decoration is removed.
        if(notifier.ModelType == typeof(DecorationItemBoxModel))
        {
            ViewEngine.GetInstance().RemoveView("Menu.Main.Itembox.Decoration", true);
        }

        // Only list model notifications reach this cell-redraw path.
        if (notifier.ModelType == typeof(PresentationMenuMainItemboxDecorationListModel))
        {
            LWF.Movie listmovie = lwf.rootMovie["List"];
            if (listmovie == null)
            {
                return;
            }

            // The first primary value is the item index; GetRow and GetColumn give the Row and
            // Column names, e.g. List/Row1/Column0/Body.
            int index = (int)notifier.PrimaryValues[0];
            string rowName = "Row" + GetRow(index).ToString();
            LWF.Movie rowmovie = listmovie[rowName];
            if (rowmovie == null)
            {
                return;
            }
            string columnName = "Column" + GetColumn(index).ToString();
            LWF.Movie columnmovie = rowmovie[columnName];
            if (columnmovie == null)
            {
                return;
            }
            LWF.Movie bodymovie = columnmovie["Body"];
            if (bodymovie == null)
            {
                return;
            }
            // A missing level at any step ends the method without redrawing anything.
            List(bodymovie, index);
        }
    }
    // 飾りアイボックス画面の（通常モード）セットアニメーションコールバック
    public void NormalMode(object pObj)
    {
        // Each of these callbacks fetches the model, sets one stop label and saves with false,
        // whereas Notify saves with true.
        PresentationMenuMainItemboxDecorationModel pm
            = PresentationMenuMainItemboxDecorationModel.Get(true);

        // NORMAL_STOP feeds the ChangeAnimation frame binding in UpdateView.
        pm.ChangeAnimation = "NORMAL_STOP";
        pm.Save(false);
    }

    // 飾りアイボックス画面の（売却モード）セットアニメーションコールバック
    public void SellMode(object pObj)
    {
        PresentationMenuMainItemboxDecorationModel pm
            = PresentationMenuMainItemboxDecorationModel.Get(true);

        // SELL_STOP feeds the same ChangeAnimation binding as NormalMode.
        pm.ChangeAnimation = "SELL_STOP";
        pm.Save(false);
    }

    // 飾りアイボックス画面の売値を表示のコールバック
    public void SellingPriceShowStop(object pObj)
    {
        PresentationMenuMainItemboxDecorationModel pm
            = PresentationMenuMainItemboxDecorationModel.Get(true);

        // Writes SHOW_STOP to SellingPrice, which UpdateView binds to the SellingPrice frame.
        pm.SellingPrice = "SHOW_STOP";
        pm.Save(false);
    }

    // 飾りアイボックス画面の売値を非表示のコールバック
    public void SellingPriceHideStop(object pObj)
    {
        PresentationMenuMainItemboxDecorationModel pm
            = PresentationMenuMainItemboxDecorationModel.Get(true);

        // HIDE_STOP goes to the same SellingPrice field as SellingPriceShowStop.
        pm.SellingPrice = "HIDE_STOP";
        pm.Save(false);
    }
}
