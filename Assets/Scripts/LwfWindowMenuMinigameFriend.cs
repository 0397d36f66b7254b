/*
 * Shows a paged, vertical list of friends for the minigame. Rows bind
 * PresentationWindowMenuMinigameFriendListModel, and the header binds the page numbers and the
 * next and previous buttons from PresentationWindowMenuMinigameFriendModel. OnPostLoad reads
 * "currentPage" and "isFirst" from the Hashtable argument and passes the page to the module's
 * Init, which returns a row count. It then stores this instance on the module's static lwf, hides
 * the list indicator when the count is short, and picks the entry label. A first visit plays from
 * SHOW; later loads go to SHOW_END.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Jalsato.Service.Eden;
using Jalsato.Ville;
using UnityEngine;
using LWF;

/// <summary>
/// ミニゲーム進行状況、　の　LWFクラスです。
/// </summary>
public class LwfWindowMenuMinigameFriend : LwfList
{
    /// <summary>
    /// Shortage Argumenter limit.
    /// </summary>
    private const int SHORTAGE_LIMIT_NUM = 5;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public LwfWindowMenuMinigameFriend()
        : base()
    {
    }

    /// <summary>
    /// 各ムービーに値をセットします。
    /// </summary>
    public override void UpdateView()
    {
        base.UpdateView();

        // The header setter reads the single friend model through Get; each call pairs a movie
        // name with a model property.
        SetTextMovieData<PresentationWindowMenuMinigameFriendModel> dMovieSetter =
            new SetTextMovieData<PresentationWindowMenuMinigameFriendModel>(this, PresentationWindowMenuMinigameFriendModel.Get);

        // Current and total page numbers are drawn as digits next to the next and previous button
        // frames.
        dMovieSetter.SetDigitNum("WindowMenuMinigameFriend_CurrentPage_DigitNum", "CurrentPage");
        dMovieSetter.SetFrame("WindowMenuMinigameFriend_NextButton_Frame", "NextButton");
        dMovieSetter.SetFrame("WindowMenuMinigameFriend_PrevButton_Frame", "PrevButton");
        dMovieSetter.SetDigitNum("WindowMenuMinigameFriend_TotalPage_DigitNum", "TotalPage");

    }

    /// <summary>
    /// 個別ムービーにデータをセットします。
    /// </summary>
    public override void List(LWF.Movie pMovie, int pIndex)
    {
        base.List(pMovie, pIndex);
        // Each row movie is filled from ElementAt(pIndex), so row order follows the list model.
        SetListTextMovieData<PresentationWindowMenuMinigameFriendListModel> dMovieSetter =
            new SetListTextMovieData<PresentationWindowMenuMinigameFriendListModel>(this, pMovie, pIndex, ElementAt);

        // Three separate friend-name text movies are bound, each to its own property.
        dMovieSetter.SetText("WindowMenuMinigameFriendList_FriendIncentivePoint_Text", "FriendIncentivePoint", "WindowMenuMinigameFriendList_FriendIncentivePoint");
        dMovieSetter.SetVisible("WindowMenuMinigameFriendList_FriendIncentive_Toggle", "FriendIncentive");
        dMovieSetter.SetText("WindowMenuMinigameFriendList_FriendName2_Text", "FriendName2", "WindowMenuMinigameFriendList_FriendName2");
        dMovieSetter.SetText("WindowMenuMinigameFriendList_FriendName3_Text", "FriendName3", "WindowMenuMinigameFriendList_FriendName3");
        dMovieSetter.SetText("WindowMenuMinigameFriendList_FriendName_Text", "FriendName", "WindowMenuMinigameFriendList_FriendName");
        dMovieSetter.SetDigitNum("WindowMenuMinigameFriendList_Level_DigitNum", "Level");
        dMovieSetter.SetDigitNum("WindowMenuMinigameFriendList_ListRarity_DigitNum", "ListRarity");
        dMovieSetter.SetText("WindowMenuMinigameFriendList_Power_Text", "Power", "WindowMenuMinigameFriendList_Power");
        dMovieSetter.SetVisible("WindowMenuMinigameFriendList_RecommendedIcon_Toggle", "RecommendedIcon");
        dMovieSetter.SetFrame("WindowMenuMinigameFriendList_Speed_Frame", "Speed");
        dMovieSetter.SetFrame("WindowMenuMinigameFriendList_Stamp_Frame", "Stamp");
        dMovieSetter.SetUIAnimal("WindowMenuMinigameFriendList_ThumbnailAnimal_Animal", "ThumbnailAnimal");
    }

    /// <summary>
    /// 子ムービー生成完了イベントです。<br />
    /// List Itemのデフォルト設定を行います。
    /// </summary>
    public override void OnPostInitList()
    {
        base.OnPostInitList();

        // Binds the same twelve movie and property pairs as List, as defaults for the list items;
        // a binding added to one method needs the same entry in the other.
        SetListInitTextMovieData<PresentationWindowMenuMinigameFriendListModel> dMovieSetter =
            new SetListInitTextMovieData<PresentationWindowMenuMinigameFriendListModel>(this, ElementAt);

        dMovieSetter.SetText("WindowMenuMinigameFriendList_FriendIncentivePoint_Text", "FriendIncentivePoint", "WindowMenuMinigameFriendList_FriendIncentivePoint");
        dMovieSetter.SetVisible("WindowMenuMinigameFriendList_FriendIncentive_Toggle", "FriendIncentive");
        dMovieSetter.SetText("WindowMenuMinigameFriendList_FriendName2_Text", "FriendName2", "WindowMenuMinigameFriendList_FriendName2");
        dMovieSetter.SetText("WindowMenuMinigameFriendList_FriendName3_Text", "FriendName3", "WindowMenuMinigameFriendList_FriendName3");
        dMovieSetter.SetText("WindowMenuMinigameFriendList_FriendName_Text", "FriendName", "WindowMenuMinigameFriendList_FriendName");
        dMovieSetter.SetDigitNum("WindowMenuMinigameFriendList_Level_DigitNum", "Level");
        dMovieSetter.SetDigitNum("WindowMenuMinigameFriendList_ListRarity_DigitNum", "ListRarity");
        dMovieSetter.SetText("WindowMenuMinigameFriendList_Power_Text", "Power", "WindowMenuMinigameFriendList_Power");
        dMovieSetter.SetVisible("WindowMenuMinigameFriendList_RecommendedIcon_Toggle", "RecommendedIcon");
        dMovieSetter.SetFrame("WindowMenuMinigameFriendList_Speed_Frame", "Speed");
        dMovieSetter.SetFrame("WindowMenuMinigameFriendList_Stamp_Frame", "Stamp");
        dMovieSetter.SetUIAnimal("WindowMenuMinigameFriendList_ThumbnailAnimal_Animal", "ThumbnailAnimal");
    }

    /// <summary>
    /// ムービーで使用するプレゼンテーションモデルを取得します。
    /// </summary>
    /// <returns>使用するプレゼンテーションモデルのリスト。</returns>
    public override Type[] GetUsePresentationModels()
    {
        // Both the header model and the row model are declared for this window.
        return new Type[] { 
            typeof(PresentationWindowMenuMinigameFriendModel),
            typeof(PresentationWindowMenuMinigameFriendListModel)
        };
    }

    /// <summary>
    /// アイテム数を取得します。
    /// </summary>
    /// <returns>アイテム数。</returns>
    public override int ItemCount()
    {
        // The row count comes from the list model's static Count.
        return PresentationWindowMenuMinigameFriendListModel.Count;
    }

    /// <summary>
    /// 横スクロールか判定します。
    /// </summary>
    /// <returns>横スクロールならtrue、縦スクロールならfalse。</returns>
    public override bool ScrollHorizontal()
    {
        // Returning false selects vertical scrolling.
        return false;
    }

    /// <summary>
    /// 対象のインデックスのモデルを取得します
    /// </summary>
    /// <param name="pIndex">List Movieのインデックス。</param>
    /// <returns>ミニゲーム進行状況プレゼンテーションリストモデル。</returns>
    public PresentationWindowMenuMinigameFriendListModel ElementAt(int pIndex)
    {
        // Delegates to the list model's static ElementAt with null and true; this method is the
        // row accessor for both list setters.
        return PresentationWindowMenuMinigameFriendListModel.ElementAt(pIndex, null, true);
    }

    /// <summary>
    /// Load完遂後の処理
    /// </summary>
    /// <param name="obj">渡されたHashTable</param>
    public override void OnPostLoad(object obj)
    {
        base.OnPostLoad(obj);

        // 現在ページと初回表示かどうかをもらう
        Hashtable getStateTable = (Hashtable)obj;

        // プレゼンテーションモデル取得
        PresentationWindowMenuMinigameFriendModule dModule = new PresentationWindowMenuMinigameFriendModule();
        // The "currentPage" entry is passed to Init as an object, without a cast. If obj is not a
        // Hashtable, the cast above has already thrown.
        int count = dModule.Init(getStateTable["currentPage"]);


        // LWF(インスタンス)を格納
        PresentationWindowMenuMinigameFriendModule.lwf = this;
        // The static lwf is stored before this check, so it is set even when the root movie is
        // missing.
        if (lwf != null && lwf.rootMovie != null)
        {
            // リストが 数が少な無かったら
            if(count < SHORTAGE_LIMIT_NUM){
                // With SHORTAGE_LIMIT_NUM at 5, a count of 0 to 4 hides the indicator.
                HideListIndicator();
            } 

            // SHOW_END is the default label, used on every load that is not a first visit.
            string label = "SHOW_END";
            // "isFirst" must be present as a boxed bool; a missing key unboxes null and throws.
            if((bool)getStateTable["isFirst"])
            {
                label = "SHOW";
            }

            lwf.rootMovie.GotoLabel( label);
        }
    }
}
