/*
 * Shows the heart exchange window. UpdateView binds the exchange amounts, a popup frame and the
 * magicberry stock from PresentationWindowMenuMinigameHeartModel. OnPostLoad passes the load
 * argument to the module's Init and enables escape. Notify rewrites the stock digits from
 * UserStatusModel.Gem whenever that model changes.
 */
using System;
using Jalsato.Service.Eden;
using Jalsato.Ville;
using UnityEngine;
using LWF;

/// <summary>
/// ミニゲームハート交換画面LWFクラスです。
/// </summary>
public class LwfWindowMenuMinigameHeart : LwfIntegration
{

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public LwfWindowMenuMinigameHeart()
        : base()
    {
    }

    /// <summary>
    /// 各ムービーに値をセットします。
    /// </summary>
    public override void UpdateView()
    {
        base.UpdateView();

        SetTextMovieData<PresentationWindowMenuMinigameHeartModel> dMovieSetter =
            new SetTextMovieData<PresentationWindowMenuMinigameHeartModel>(this, PresentationWindowMenuMinigameHeartModel.Get);
        dMovieSetter.SetDigitNum("WindowMenuMinigameHeart_ExchangeHeart_DigitNum", "ExchangeHeart");
        dMovieSetter.SetDigitNum("WindowMenuMinigameHeart_ExchangeMagicberry_DigitNum", "ExchangeMagicberry");
        dMovieSetter.SetFrame("WindowMenuMinigameHeart_HeartPopup_Frame", "HeartPopup");
        dMovieSetter.SetDigitNum("WindowMenuMinigameHeart_MagicberryStock_DigitNum", "MagicberryStock");

    }

    /// <summary>
    /// ムービーで使用するプレゼンテーションモデルを取得します。
    /// </summary>
    /// <returns>使用するプレゼンテーションモデルのリスト。</returns>
    public override Type[] GetUsePresentationModels()
    {
        // Only the heart model is declared.
        return new Type[] { 
            typeof(PresentationWindowMenuMinigameHeartModel)
        };
    }

    /// <summary>
    /// Load完遂後の処理
    /// </summary>
    /// <param name="obj">渡された変数はなし</param>
    public override void OnPostLoad(object obj)
    {
        base.OnPostLoad(obj);
        
        // プレゼンテーションモデルを元にしているインスタンスを取得
        PresentationWindowMenuMinigameHeartModule mModule = new PresentationWindowMenuMinigameHeartModule();

        //初期化処理
        mModule.Init(obj);

        // ページ遷移できるよ、ってとこですかね？！
        CanEscape = true;
    }

    /// <summary>
    /// 切り替え時に　modelが変ったらここで処理が受け取られます。
    /// </summary>
    /// <param name="pObj">ModelNotifier</param>
    public override void Notify(object pObj)
    {
        base.Notify(pObj);
        ModelNotifier dModelNotifier = (ModelNotifier)pObj;
        if (dModelNotifier.ModelType == typeof(UserStatusModel))
        {
            // Writes the same movie UpdateView binds to MagicberryStock, but reads Gem straight
            // from UserStatusModel rather than from the presentation model.
            LwfMovieUtility.SetDigitNumObject(this, "WindowMenuMinigameHeart_MagicberryStock_DigitNum", UserStatusModel.Get().Gem, DigitNum.BlankDigitType.Blank, 10, DigitNum.AlignType.RIGHT);
            return;
        }
    }
}
