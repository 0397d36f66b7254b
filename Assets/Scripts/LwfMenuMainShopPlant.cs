/*
 * Drives the plant shop menu. UpdateView pushes the top-level shop model into the movie. List and
 * OnPostInitList bind each row of the list to one PresentationMenuMainShopPlantListModel fetched
 * by index through ElementAt. OnPostLoad reads a Hashtable of options that decides whether the
 * module is set up again, which show label plays and which row the list scrolls to. Notify removes
 * the whole view by name when unlock, plant collection or plant shop data change, rather than
 * updating rows in place.
 */
using System.Linq;
using Jalsato.Service.Eden;
using Jalsato.Ville;
using LWF;
using UnityEngine;

public class LwfMenuMainShopPlant : LwfList
{
    public LwfMenuMainShopPlant()
    {
    }

    public override void UpdateView()
    {
        base.UpdateView();
        // Each chained call pairs an LWF element name with a property name on the model returned
        // by PresentationMenuMainShopPlantModel.Get; the special-sale toggle and four tutorial
        // frames are the only top-level elements bound here.
        new SetTextMovieData<PresentationMenuMainShopPlantModel>(this, new SetTextMovieData<PresentationMenuMainShopPlantModel>.GetFunc(PresentationMenuMainShopPlantModel.Get))
            .SetVisible("MenuMainShopPlant_SpecialSale_Toggle", "SpecialSale")
            .SetFrame("MenuMainShopPlant_TutorialArrow1_Frame", "TutorialArrow1")
            .SetFrame("MenuMainShopPlant_TutorialArrow2_Frame", "TutorialArrow2")
            .SetFrame("MenuMainShopPlant_TutorialFrame1_Frame", "TutorialFrame1")
            .SetFrame("MenuMainShopPlant_TutorialFrame2_Frame", "TutorialFrame2");
    }

    /// <summary>
    /// Receives a row's movie and index; the binder is given pIndex together with ElementAt, so
    /// each row reads the list model at that same index.
    /// </summary>
    public override void List(LWF.Movie pMovie, int pIndex)
    {
        base.List(pMovie, pIndex);
        new SetListTextMovieData<PresentationMenuMainShopPlantListModel>(this, pMovie, pIndex, new SetListTextMovieData<PresentationMenuMainShopPlantListModel>.GetFunc(ElementAt))
            .SetVisible("MenuMainShopPlantList_AnimalIcon_Toggle", "AnimalIcon")
            .SetDigitNum("MenuMainShopPlantList_Discount_DigitNum", "Discount")
            .SetVisible("MenuMainShopPlantList_EventIcon_Toggle", "EventIcon")
            .SetVisible("MenuMainShopPlantList_Locked_Toggle", "Locked")
            .SetText("MenuMainShopPlantList_Master_Text", "Master", "MenuMainShopPlantList_Master")
            .SetText("MenuMainShopPlantList_Name_Text", "Name", "MenuMainShopPlantList_Name")
            .SetVisible("MenuMainShopPlantList_NewIcon_Toggle", "NewIcon")
            .SetFrame("MenuMainShopPlantList_PriceIcon_Frame", "PriceIcon")
            .SetDigitNum("MenuMainShopPlantList_Price_DigitNum", "Price")
            .SetText("MenuMainShopPlantList_Reward_Text", "Reward", "MenuMainShopPlantList_Reward")
            .SetVisible("MenuMainShopPlantList_SaleIcon_Toggle", "SaleIcon")
            .SetDigitNum("MenuMainShopPlantList_SalePrice_DigitNum", "SalePrice")
            .SetFrame("MenuMainShopPlantList_Stamp_Frame", "Stamp")
            .SetUIPlant("MenuMainShopPlantList_Thumbnail_Plant", "Thumbnail")
            .SetText("MenuMainShopPlantList_Time_Text", "Time", "MenuMainShopPlantList_Time")
            .SetText("MenuMainShopPlantList_UnlockLevelText_Text", "UnlockLevelText", "MenuMainShopPlantList_UnlockLevelText");
    }

    /// <summary>
    /// Repeats the bindings of List entry for entry, but through the init-time binder, which
    /// receives no movie or row index.
    /// </summary>
    public override void OnPostInitList()
    {
        base.OnPostInitList();
        new SetListInitTextMovieData<PresentationMenuMainShopPlantListModel>(this, new SetListInitTextMovieData<PresentationMenuMainShopPlantListModel>.GetFunc(ElementAt))
            .SetVisible("MenuMainShopPlantList_AnimalIcon_Toggle", "AnimalIcon")
            .SetDigitNum("MenuMainShopPlantList_Discount_DigitNum", "Discount")
            .SetVisible("MenuMainShopPlantList_EventIcon_Toggle", "EventIcon")
            .SetVisible("MenuMainShopPlantList_Locked_Toggle", "Locked")
            .SetText("MenuMainShopPlantList_Master_Text", "Master", "MenuMainShopPlantList_Master")
            .SetText("MenuMainShopPlantList_Name_Text", "Name", "MenuMainShopPlantList_Name")
            .SetVisible("MenuMainShopPlantList_NewIcon_Toggle", "NewIcon")
            .SetFrame("MenuMainShopPlantList_PriceIcon_Frame", "PriceIcon")
            .SetDigitNum("MenuMainShopPlantList_Price_DigitNum", "Price")
            .SetText("MenuMainShopPlantList_Reward_Text", "Reward", "MenuMainShopPlantList_Reward")
            .SetVisible("MenuMainShopPlantList_SaleIcon_Toggle", "SaleIcon")
            .SetDigitNum("MenuMainShopPlantList_SalePrice_DigitNum", "SalePrice")
            .SetFrame("MenuMainShopPlantList_Stamp_Frame", "Stamp")
            .SetUIPlant("MenuMainShopPlantList_Thumbnail_Plant", "Thumbnail")
            .SetText("MenuMainShopPlantList_Time_Text", "Time", "MenuMainShopPlantList_Time")
            .SetText("MenuMainShopPlantList_UnlockLevelText_Text", "UnlockLevelText", "MenuMainShopPlantList_UnlockLevelText");
    }

    public override System.Type[] GetUsePresentationModels()
    {
        // Lists the row model and the top-level model that the bindings in List, OnPostInitList
        // and UpdateView read.
        return new System.Type[] { typeof(PresentationMenuMainShopPlantListModel), typeof(PresentationMenuMainShopPlantModel) };
    }

    public override int ItemCount()
    {
        return PresentationMenuMainShopPlantListModel.Count;
    }

    public override bool ScrollHorizontal()
    {
        return false;
    }

    /// <summary>
    /// Serves as the GetFunc for both row binders; the null and true arguments are passed unchanged
    /// to the model's static ElementAt.
    /// </summary>
    public PresentationMenuMainShopPlantListModel ElementAt(int pIndex)
    {
        return PresentationMenuMainShopPlantListModel.ElementAt(pIndex, null, true);
    }

    public override void OnPostLoad(object obj)
    {
        // obj must be a Hashtable. The keys isCached, isShown and shopMasterId are each optional
        // and read only when non-null: isCached and isShown hold bools, and shopMasterId holds a
        // boxed int.
        var initParam = (System.Collections.Hashtable)obj;
        bool isCached = false;
        if (initParam["isCached"] != null)
        {
            isCached = (bool)initParam["isCached"];
        }
        // A cached view skips base loading, module Init and the top-right alignment; the show
        // label, scroll position and flags below are applied on every load either way.
        if (!isCached)
        {
            base.OnPostLoad(obj);
            new PresentationMenuMainShopPlantModule().Init(obj);
            ClientCapability.AlignTopRight(lwf);
        }

        if (lwf != null && lwf.rootMovie != null)
        {
            // SHOW_END is the default. Only an explicit isShown of false plays SHOW, so a missing
            // key and true give the same result.
            string label = "SHOW_END";
            if (initParam["isShown"] != null && !(bool)initParam["isShown"])
            {
                label = "SHOW";
            }
            lwf.rootMovie.GotoLabel(label);
        }

        // カテゴリのアクティブボタンのページまでスクロール結果
        if (initParam["shopMasterId"] != null)
        {
            // FirstOrDefault yields null when no shop entry has this ShopMasterId, and a null
            // result skips the scroll entirely.
            var model = PlantShopModel.Find().Where(m => m.ShopMasterId == (int)initParam["shopMasterId"]).FirstOrDefault();
            if (model != null)
            {
                // The scroll position is the entry's Id plus one, e.g. Id 4 scrolls to position 5;
                // only a cached view also calls AdjustScroll(false).
                SetScrollPosition(model.Id + 1);
                if (isCached)
                {
                    AdjustScroll(false);
                }
            }
        }
        // Set for cached and fresh loads alike.
        CanEscape = true;
        // iPadサイズだったら差し替える
        if (ClientCapability.IsiPad())
        {
            // On iPad the list indicator jumps to its IPAD label, and the scroll area's
            // bottom-right extension becomes the iPad constant.
            SetMovieEventHandler("ListIndicator", movie => movie.GotoLabel("IPAD"));
            mScrollAreaBottomRightExtend = EdenConstants.LIST_EXTEND_IPAD;
        }
        // レイアウトチュートリアルではスクロールを無効にする
        if (TutorialEngine.GetInstance().IsBusy)
        {
            SetScroll(false);
        }
    }

    public override void Notify(object pObj)
    {
        base.Notify(pObj);
        // pObj is cast without a check, so every notification reaching this view must be a
        // ModelNotifier.
        var notifier = (ModelNotifier)pObj;
        if (notifier.ModelType == typeof(UserUnlockModel)
            || notifier.ModelType == typeof(UserPlantCollectionModel)
            || notifier.ModelType == typeof(PlantShopModel)
            )
        {
            // Any of these three model changes removes the view by its registered name, passing
            // true; other model types only reach base.Notify.
            ViewEngine.GetInstance().RemoveView("Menu.Main.Shop.Plant", true);
        }
    }
}
