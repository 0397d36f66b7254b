/*
 * Binds the animal house menu's presentation models to its LWF movie and keeps the movie current
 * as models change. UpdateView pushes the header fields (box count, max, sale price, messages,
 * frames) from PresentationMenuMainAnimalHouseModel, while List and OnPostInitList bind list cells
 * from PresentationMenuMainAnimalHouseListModel by index through ElementAt. OnPostLoad initialises
 * the module from the load payload, plays SHOW, hides the list indicator for short lists and
 * applies iPad layout tweaks. Notify refreshes Max when the user model changes and redraws a
 * single list cell when a list model entry changes, walking List, RowN, ColumnM and Body to reach
 * it.
 */
using System;
using LWF;
using UnityEngine;
using Jalsato.Ville;
using Jalsato.Service.Eden;

public class LwfMenuMainAnimalHouse : LwfList
{
    /// <summary>
    /// 在庫がこの値未満だったら、リストインジケータを隠す
    /// </summary>
    private const int SHORTAGE_LIMIT_NUM = 13;

    public LwfMenuMainAnimalHouse()
        : base()
    {
    }
    /// <summary>
    /// The base view updates first, then each chained call maps one movie element key to the model
    /// field named in its second argument; the Text variants also pass a third key.
    /// </summary>
    public override void UpdateView()
    {
        base.UpdateView();

        new SetTextMovieData<PresentationMenuMainAnimalHouseModel>(
            this,
            PresentationMenuMainAnimalHouseModel.Get)
            .SetDigitNum("MenuMainAnimalHouse_Box_DigitNum", "Box")
            .SetFrame("MenuMainAnimalHouse_ChangeAnimation_Frame", "ChangeAnimation")
            .SetFrame("MenuMainAnimalHouse_ChangeModeButton_Frame", "ChangeModeButton")
            .SetText("MenuMainAnimalHouse_EmptyMessageText_Text", "EmptyMessageText", "MenuMainAnimalHouse_EmptyMessageText")
            .SetVisible("MenuMainAnimalHouse_EmptyMessage_Toggle", "EmptyMessage")
            .SetDigitNum("MenuMainAnimalHouse_Max_DigitNum", "Max")
            .SetDigitNum("MenuMainAnimalHouse_SalePrice_DigitNum", "SalePrice")
            .SetFrame("MenuMainAnimalHouse_SellingPrice_Frame", "SellingPrice")
            .SetFrame("MenuMainAnimalHouse_TitleMessageBg_Frame", "TitleMessageBg")
            .SetText("MenuMainAnimalHouse_TitleMessageText_Text", "TitleMessageText", "MenuMainAnimalHouse_TitleMessageText")
            .SetVisible("MenuMainAnimalHouse_TitleMessage_Toggle", "TitleMessage")
            .SetFrame("MenuMainAnimalHouse_sellPanel_Frame", "sellPanel");
    }
    /// <summary>
    /// Binds one cell: pMovie is the cell's Body movie and pIndex the item index, which ElementAt
    /// resolves to a list model entry.
    /// </summary>
    public override void List(LWF.Movie pMovie, int pIndex)
    {
        base.List(pMovie, pIndex);

        new SetListTextMovieData<PresentationMenuMainAnimalHouseListModel>(
            this,
            pMovie,
            pIndex,
            ElementAt)
            .SetVisible("MenuMainAnimalHouseList_GrayStamp_Toggle", "GrayStamp")
            .SetFrame("MenuMainAnimalHouseList_ListAnimalStamp_Frame", "ListAnimalStamp")
            .SetVisible("MenuMainAnimalHouseList_ListRarityDisplay_Toggle", "ListRarityDisplay")
            .SetDigitNum("MenuMainAnimalHouseList_ListRarity_DigitNum", "ListRarity")
            .SetVisible("MenuMainAnimalHouseList_SelectAnimel_Toggle", "SelectAnimel")
            .SetUIAnimal("MenuMainAnimalHouseList_Thumbnail_Animal", "Thumbnail");
    }
    /// <summary>
    /// Uses the same six bindings as List, applied when the list is first built; a binding added to
    /// one chain should be added to the other too.
    /// </summary>
    public override void OnPostInitList()
    {
        base.OnPostInitList();

        new SetListInitTextMovieData<PresentationMenuMainAnimalHouseListModel>(
            this,
            ElementAt)
            .SetVisible("MenuMainAnimalHouseList_GrayStamp_Toggle", "GrayStamp")
            .SetFrame("MenuMainAnimalHouseList_ListAnimalStamp_Frame", "ListAnimalStamp")
            .SetVisible("MenuMainAnimalHouseList_ListRarityDisplay_Toggle", "ListRarityDisplay")
            .SetDigitNum("MenuMainAnimalHouseList_ListRarity_DigitNum", "ListRarity")
            .SetVisible("MenuMainAnimalHouseList_SelectAnimel_Toggle", "SelectAnimel")
            .SetUIAnimal("MenuMainAnimalHouseList_Thumbnail_Animal", "Thumbnail");
    }
    public override Type[] GetUsePresentationModels()
    {
        return new Type[]
        {
            typeof(PresentationMenuMainAnimalHouseListModel),
            typeof(PresentationMenuMainAnimalHouseModel),
        };
    }
    /// <summary>
    /// The cell count comes straight from the list model's static Count, so it changes as soon as
    /// that model's entries change.
    /// </summary>
    public override int ItemCount()
    {
        return PresentationMenuMainAnimalHouseListModel.Count;
    }
    public override bool ScrollHorizontal()
    {
        return false;
    }
    /// <summary>
    /// Always passes null and true as the fixed extra arguments, so every binding reads entries the
    /// same way.
    /// </summary>
    public PresentationMenuMainAnimalHouseListModel ElementAt(int pIndex)
    {
        return PresentationMenuMainAnimalHouseListModel.ElementAt(pIndex, null, true);
    }
    public override void OnPostLoad(object obj)
    {
        base.OnPostLoad(obj);

        // Init consumes the load payload; the count it returns is the only input to the indicator
        // decision below.
        int count = new PresentationMenuMainAnimalHouseModule().Init(obj);

        // If the movie is not loaded, neither SHOW nor the indicator hiding happens, but CanEscape
        // and alignment below still run.
        if (lwf != null && lwf.rootMovie != null)
        {
            lwf.rootMovie.GotoLabel("SHOW");
            // With the limit of 13, a count of 12 hides the indicator and a count of 13 keeps it.
            if(count < SHORTAGE_LIMIT_NUM)
            {
                HideListIndicator();
            }
        }
        CanEscape = true;
        ClientCapability.AlignTopRight(lwf);

        // On iPad the ListIndicator movie jumps to its IPAD label and the scroll area's
        // bottom-right edge is extended by the iPad constant.
        if(ClientCapability.IsiPad())
        {
            SetMovieEventHandler("ListIndicator", movie => movie.GotoLabel("IPAD"));
            this.mScrollAreaBottomRightExtend = EdenConstants.LIST_EXTEND_IPAD;
        }
    }
    public override void Notify(object pObj)
    {
        base.Notify(pObj);
        // This returns before any handling, so the Max refresh is also skipped while the movie is
        // missing.
        if (lwf == null || lwf.rootMovie == null)
        {
            return;
        }
        // pObj is cast directly, so every notification passed here is expected to be a
        // ModelNotifier.
        ModelNotifier notifier = (ModelNotifier)pObj;

        if (notifier.ModelType == typeof(EdenUserModel))
        {
            PresentationMenuMainAnimalHouseModel pm
                = PresentationMenuMainAnimalHouseModel.Get(true);



            // Max is rebuilt from the user's AnimalStoredMax and saved, so the Max DigitNum
            // binding in UpdateView shows the new limit.
            pm.Max = new DigitNum(
                        EdenUserModel.Get(true).AnimalStoredMax, 
                        2, 
                        DigitNum.BlankDigitType.Blank, 
                        DigitNum.AlignType.LEFT);

            pm.Save(true);
        }

        // Notifications of any other model type end here after the user-model check.
        if (notifier.ModelType != typeof(PresentationMenuMainAnimalHouseListModel))
        {
            return;
        }
        LWF.Movie listmovie = lwf.rootMovie["List"];
        if (listmovie == null)
        {
            return;
        }

        // The first primary value is the list index; GetRow and GetColumn turn it into names, e.g.
        // row 2 and column 1 give List/Row2/Column1/Body.
        int index = (int)notifier.PrimaryValues[0];
        string rowName = "Row" + GetRow(index).ToString();
        LWF.Movie rowmovie = listmovie[rowName];
        // If any level of the path is absent, the update is dropped silently.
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
        // Only the changed cell is re-bound, through the same List method the base list uses.
        List(bodymovie, index);
    }
}
