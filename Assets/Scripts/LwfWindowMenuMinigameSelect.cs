/*
 * Lists the available minigames as a vertical list of rows, each with a banner, a name and a new
 * icon, from PresentationWindowMenuMinigameSelectListModel. No header model is declared, and
 * UpdateView is not overridden. OnPostLoad passes the load argument to the module's Init, hides
 * the list indicator on every load, and enables escape.
 */
using System;
using System.Linq;
using Jalsato.Service.Eden;
using Jalsato.Ville;
using UnityEngine;
using LWF;

/// <summary>
/// ミニゲーム選択画面LWFクラスです。
/// </summary>
public class LwfWindowMenuMinigameSelect : LwfList
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public LwfWindowMenuMinigameSelect()
        : base()
    {
    }

    /// <summary>
    /// 個別ムービーにデータをセットします。
    /// </summary>
    public override void List(LWF.Movie pMovie, int pIndex)
    {
        base.List(pMovie, pIndex);
        // Each row movie is filled from ElementAt(pIndex), so row order follows the list model.
        SetListTextMovieData<PresentationWindowMenuMinigameSelectListModel> dMovieSetter =
            new SetListTextMovieData<PresentationWindowMenuMinigameSelectListModel>(this, pMovie, pIndex, ElementAt);
        
        // The banner uses SetUIEdenBanner, a binding that does not appear in the other windows
        // here.
        dMovieSetter.SetUIEdenBanner("WindowMenuMinigameSelectList_Banner_Banner", "Banner");
        dMovieSetter.SetText("WindowMenuMinigameSelectList_MinigameName_Text", "MinigameName", "WindowMenuMinigameSelectList_MinigameName");
        dMovieSetter.SetVisible("WindowMenuMinigameSelectList_NewIcon_Toggle", "NewIcon");
        
    }

    /// <summary>
    /// 子ムービー生成完了イベントです。<br />
    /// List Itemのデフォルト設定を行います。
    /// </summary>
    public override void OnPostInitList()
    {
        base.OnPostInitList();

        // Binds the same three pairs as List, as defaults for the list items; both methods must
        // stay in step.
        SetListInitTextMovieData<PresentationWindowMenuMinigameSelectListModel> dMovieSetter =
            new SetListInitTextMovieData<PresentationWindowMenuMinigameSelectListModel>(this, ElementAt);
        
        dMovieSetter.SetUIEdenBanner("WindowMenuMinigameSelectList_Banner_Banner", "Banner");
        dMovieSetter.SetText("WindowMenuMinigameSelectList_MinigameName_Text", "MinigameName", "WindowMenuMinigameSelectList_MinigameName");
        dMovieSetter.SetVisible("WindowMenuMinigameSelectList_NewIcon_Toggle", "NewIcon");
        
    }

    /// <summary>
    /// ムービーで使用するプレゼンテーションモデルを取得します。
    /// </summary>
    /// <returns>使用するプレゼンテーションモデルのリスト。</returns>
    public override Type[] GetUsePresentationModels()
    {
        return new Type[] { 
            typeof(PresentationWindowMenuMinigameSelectListModel)
        };
    }

    /// <summary>
    /// アイテム数を取得します。
    /// </summary>
    /// <returns>アイテム数。</returns>
    public override int ItemCount()
    {
        // The row count comes from the list model's static Count.
        return PresentationWindowMenuMinigameSelectListModel.Count;
    }

    /// <summary>
    /// 横スクロールか判定します。
    /// </summary>
    /// <returns>横スクロールならtrue、縦スクロールならfalse。</returns>
    public override bool ScrollHorizontal()
    {
        return false;
    }

    /// <summary>
    /// 対象のインデックスのモデルを取得します
    /// </summary>
    /// <param name="pIndex">List Movieのインデックス。</param>
    /// <returns>ミニゲーム選択プレゼンテーションリストモデル。</returns>
    public PresentationWindowMenuMinigameSelectListModel ElementAt(int pIndex)
    {
        // Delegates to the list model's static ElementAt with null and true.
        return PresentationWindowMenuMinigameSelectListModel.ElementAt(pIndex, null, true);
    }

    /// <summary>
    /// Load完遂後の処理
    /// </summary>
    /// <param name="obj">渡されたHashTable</param>
    public override void OnPostLoad(object obj)
    {
        base.OnPostLoad(obj);
        
        // プレゼンテーションモデル取得
        PresentationWindowMenuMinigameSelectModule dModule = new PresentationWindowMenuMinigameSelectModule();
        dModule.Init(obj);

        // The indicator is hidden on every load, with no row-count check.
        HideListIndicator();
        
        // ページ遷移できるよ、ってとこですかね？！
        CanEscape = true;
    }
}
