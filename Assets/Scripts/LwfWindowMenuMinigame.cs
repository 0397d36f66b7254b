/*
 * Drives the minigame start window: a vertical list whose rows come from
 * PresentationWindowMenuMinigameListModel, under a header bound to
 * PresentationWindowMenuMinigameModel. OnPostLoad passes the Hashtable load argument to the
 * module's Init and uses the returned count to decide whether to show the list indicator. It then
 * sets the heart-max and heart-timer notices from UserStatusModel, jumps to a start label, and
 * starts the updateTimerNumber coroutine. That coroutine refreshes the timer digits once per
 * second while the user's remaining heart time is nonzero, then hands off to onEndCommand. Notify
 * redraws the heart stock whenever a UserStatusModel change is reported.
 */
using System;
using System.Collections;
using System.Linq;
using Jalsato.Service.Eden;
using Jalsato.Ville;
using UnityEngine;
using LWF;

/// <summary>
/// ミニゲーム開始画面LWFクラスです。
/// </summary>
public class LwfWindowMenuMinigame : LwfList
{
    /// <summary>
    /// タイマー更新間隔。1秒間です。
    /// </summary>
    private const float TIMER_UPDATE_INTERVAL = 1f;
    /// <summary>
    /// Shortage Argumenter limit.
    /// </summary>
    private const int SHORTAGE_LIMIT_NUM = 4;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public LwfWindowMenuMinigame()
        : base()
    {
    }

    /// <summary>
    /// 各ムービーに値をセットします。
    /// </summary>
    public override void UpdateView()
    {
        // The base refresh runs before any of the bindings below are applied.
        base.UpdateView();

        // The setter reads the single header model through
        // PresentationWindowMenuMinigameModel.Get. Each call pairs a movie name with a model
        // property name, and text calls pass one more name as a third argument.
        SetTextMovieData<PresentationWindowMenuMinigameModel> dMovieSetter =
            new SetTextMovieData<PresentationWindowMenuMinigameModel>(this, PresentationWindowMenuMinigameModel.Get);

        dMovieSetter.SetUIAnimal("WindowMenuMinigame_ClientThumbnail_Animal", "ClientThumbnail");
        dMovieSetter.SetFrame("WindowMenuMinigame_Grade_Frame", "Grade");
        dMovieSetter.SetFrame("WindowMenuMinigame_HeartIcon_Frame", "HeartIcon");
        // These minute and second digits are the same movies that setProgress writes every second,
        // so whichever write happens last is what the screen shows.
        dMovieSetter.SetDigitNum("WindowMenuMinigame_HeartTimerMinute_DigitNum", "HeartTimerMinute");
        dMovieSetter.SetDigitNum("WindowMenuMinigame_HeartTimerSecond_DigitNum", "HeartTimerSecond");
        dMovieSetter.SetText("WindowMenuMinigame_HighScore_Text", "HighScore", "WindowMenuMinigame_HighScore");
        dMovieSetter.SetUIPlant("WindowMenuMinigame_PlantThumbnail2_Plant", "PlantThumbnail2");
        dMovieSetter.SetFrame("WindowMenuMinigame_RegularButton_Frame", "RegularButton");
        dMovieSetter.SetText("WindowMenuMinigame_Reward_Text", "Reward", "WindowMenuMinigame_Reward");
        dMovieSetter.SetFrame("WindowMenuMinigame_SpecialButton_Frame", "SpecialButton");
        dMovieSetter.SetText("WindowMenuMinigame_StageName_Text", "StageName", "WindowMenuMinigame_StageName");
        dMovieSetter.SetFrame("WindowMenuMinigame_StageTypeButton_Frame", "StageTypeButton");
        dMovieSetter.SetFrame("WindowMenuMinigame_UnlockStageIcon_Frame", "UnlockStageIcon");
    }



    /// <summary>
    /// 個別ムービーにデータをセットします。
    /// </summary>
    public override void List(LWF.Movie pMovie, int pIndex)
    {
        base.List(pMovie, pIndex);

        // Each row movie is filled from ElementAt(pIndex), so row order on screen follows the list
        // model's order.
        SetListTextMovieData<PresentationWindowMenuMinigameListModel> dMovieSetter =
            new SetListTextMovieData<PresentationWindowMenuMinigameListModel>(this, pMovie, pIndex, ElementAt);

        dMovieSetter.SetFrame("WindowMenuMinigameList_Grade_Frame", "Grade");
        dMovieSetter.SetVisible("WindowMenuMinigameList_HeartRequiredIcon_Toggle", "HeartRequiredIcon");
        dMovieSetter.SetDigitNum("WindowMenuMinigameList_HeartRequired_DigitNum", "HeartRequired");
        dMovieSetter.SetVisible("WindowMenuMinigameList_Locked_Toggle", "Locked");
        dMovieSetter.SetVisible("WindowMenuMinigameList_NewIcon_Toggle", "NewIcon");
        dMovieSetter.SetUIPlant("WindowMenuMinigameList_PlantThumbnail_Plant", "PlantThumbnail");
        dMovieSetter.SetText("WindowMenuMinigameList_Reward_Text", "Reward", "WindowMenuMinigameList_Reward");
        dMovieSetter.SetText("WindowMenuMinigameList_StageName_Text", "StageName", "WindowMenuMinigameList_StageName");
        dMovieSetter.SetUIAnimal("WindowMenuMinigameList_ThumbnailAnimal_Animal", "ThumbnailAnimal");
        dMovieSetter.SetText("WindowMenuMinigameList_UnlockLevel_Text", "UnlockLevel", "WindowMenuMinigameList_UnlockLevel");
        dMovieSetter.SetFrame("WindowMenuMinigameList_UnlockStageIcon_Frame", "UnlockStageIcon");

    }

    /// <summary>
    /// 子ムービー生成完了イベントです。<br />
    /// List Itemのデフォルト設定を行います。
    /// </summary>
    public override void OnPostInitList()
    {
        base.OnPostInitList();

        // Binds the same eleven movie and property pairs as List, as defaults for the list items;
        // a binding added to one method needs the same entry in the other.
        SetListInitTextMovieData<PresentationWindowMenuMinigameListModel> dMovieSetter =
            new SetListInitTextMovieData<PresentationWindowMenuMinigameListModel>(this, ElementAt);

        dMovieSetter.SetFrame("WindowMenuMinigameList_Grade_Frame", "Grade");
        dMovieSetter.SetVisible("WindowMenuMinigameList_HeartRequiredIcon_Toggle", "HeartRequiredIcon");
        dMovieSetter.SetDigitNum("WindowMenuMinigameList_HeartRequired_DigitNum", "HeartRequired");
        dMovieSetter.SetVisible("WindowMenuMinigameList_Locked_Toggle", "Locked");
        dMovieSetter.SetVisible("WindowMenuMinigameList_NewIcon_Toggle", "NewIcon");
        dMovieSetter.SetUIPlant("WindowMenuMinigameList_PlantThumbnail_Plant", "PlantThumbnail");
        dMovieSetter.SetText("WindowMenuMinigameList_Reward_Text", "Reward", "WindowMenuMinigameList_Reward");
        dMovieSetter.SetText("WindowMenuMinigameList_StageName_Text", "StageName", "WindowMenuMinigameList_StageName");
        dMovieSetter.SetUIAnimal("WindowMenuMinigameList_ThumbnailAnimal_Animal", "ThumbnailAnimal");
        dMovieSetter.SetText("WindowMenuMinigameList_UnlockLevel_Text", "UnlockLevel", "WindowMenuMinigameList_UnlockLevel");
        dMovieSetter.SetFrame("WindowMenuMinigameList_UnlockStageIcon_Frame", "UnlockStageIcon");
    }

    /// <summary>
    /// ムービーで使用するプレゼンテーションモデルを取得します。
    /// </summary>
    /// <returns>使用するプレゼンテーションモデルのリスト。</returns>
    public override Type[] GetUsePresentationModels()
    {
        // Both models this screen reads are declared: the row model and the header model.
        return new Type[] { 
            typeof(PresentationWindowMenuMinigameListModel),
            typeof(PresentationWindowMenuMinigameModel)
        };
    }

    /// <summary>
    /// アイテム数を取得します。
    /// </summary>
    /// <returns>アイテム数。</returns>
    public override int ItemCount()
    {
        // The row count comes straight from the list model's static Count.
        return PresentationWindowMenuMinigameListModel.Count;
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
    /// <returns>ミニゲーム開始画面プレゼンテーションリストモデル。</returns>
    public PresentationWindowMenuMinigameListModel ElementAt(int pIndex)
    {
        // Delegates to the list model's static ElementAt, passing null and true as its other
        // arguments. This method is handed to both list setters as the row accessor.
        return PresentationWindowMenuMinigameListModel.ElementAt(pIndex, null, true);
    }

    /// <summary>
    /// Load完遂後の処理
    /// </summary>
    /// <param name="obj">渡されたHashTable</param>
    public override void OnPostLoad(object obj)
    {

        base.OnPostLoad(obj);

        // プレゼンテーションモデル取得
        PresentationWindowMenuMinigameModule dModule = new PresentationWindowMenuMinigameModule();
        // Init receives the raw load argument, and the count it returns is compared with
        // SHORTAGE_LIMIT_NUM further down.
        int count = dModule.Init(obj);

        //////////////////////////////////////////////////////////////////////
        // ユーザーステータスモデルがハートが余ってるかを見る
        UserStatusModel userModel = UserStatusModel.Get();
        // Hearts count as full when HeartCount reaches or exceeds RecoveryHeartMax; for example,
        // with a max of 5, counts of 5 and 6 both set HeartMaxState to true.
        bool HeartMaxState = userModel.HeartCount >= MinigameBalanceModel.Get().RecoveryHeartMax;
        // Any nonzero remaining time counts as running; this is the same test updateTimerNumber
        // uses to keep looping.
        bool heartTimerState = userModel.HeartRemainstime != 0;

        // ハートMAXのお知らせムービーを呼ぶ
        LwfMovieUtility.SetMovieDelegate(this, "WindowMenuMinigame_HeartMax", pMovie =>
        {
            // HeartMaxState and heartTimerState are never reassigned after this point, so these
            // delegates show the state as it was at load.
            pMovie.SetVisible(HeartMaxState);
        });

        // ハートタイマーのお知らせムービーを呼ぶ
        LwfMovieUtility.SetMovieDelegate(this, "WindowMenuMinigame_HeartTimer", pMovie =>
        {
            pMovie.SetVisible(heartTimerState);
        });
        //////////////////////////////////////////////////////////////////////

        // LWF(インスタンス)を格納
        PresentationWindowMenuMinigameModule.lwf = this;

        // The label jump and the indicator check run only when the root movie exists. The timer
        // start and CanEscape below run either way.
        if (lwf != null && lwf.rootMovie != null)
        {
            // スワップからのPushかどうかをTrue/Falseでもらう
            Hashtable getStateTable = (Hashtable)obj;
            // The load argument must be a Hashtable holding a bool under "isSpecial". A missing
            // key gives null, and unboxing null throws.
            if ((bool)getStateTable["isSpecial"])
            {
                // When isSpecial is true the screen goes to SWAP_END; otherwise it goes to SHOW.
                lwf.rootMovie.GotoLabel("SWAP_END");
            }
            else
            {
                lwf.rootMovie.GotoLabel("SHOW");
            }

            // リストが 数が少な無かったら
            if(count < SHORTAGE_LIMIT_NUM){
                // With SHORTAGE_LIMIT_NUM at 4, a count of 0 to 3 hides the indicator, and a count
                // of 4 or more leaves it visible.
                HideListIndicator();
            }
        }

        // タイマーを初期化の上、作動
        setupDefaultInfo(true);

        // ページ遷移できるよ、ってとこですかね？！
        CanEscape = true;
    }
    

    /// <summary>
    /// Acts only on UserStatusModel notifications; other model types reach the base class only.
    /// pObj must be a ModelNotifier, or the cast throws.
    /// </summary>
    public override void Notify(object pObj) 
    {

        base.Notify(pObj);
        ModelNotifier dModelNotifier = (ModelNotifier)pObj;
        if (dModelNotifier.ModelType == typeof(UserStatusModel))
        {
            // Redraws the heart stock from the current UserStatusModel with Blank padding.
            LwfMovieUtility.SetDigitNumObject(this, "WindowMenuMinigame_HeartStock", UserStatusModel.Get().HeartCount, DigitNum.BlankDigitType.Blank, 10, DigitNum.AlignType.RIGHT);
            return;
        }
    }

    /// <summary>
    /// タイマー初期化
    /// </summary>
    /// <param name="isFirst">True時は初回遷移時</param>
    private void setupDefaultInfo(bool isFirst)
    {
        // The coroutine is started by its string name, so renaming updateTimerNumber would stop
        // this call from finding it.
        StartCoroutine("updateTimerNumber");
    }

    /// <summary>
    /// ハートタイマー終了時の処理
    /// </summary>
    private void onEndCommand()
    {
        // 0:00表記
        this.setProgress(0, 0);

        // タイマーストップ
        StopAllCoroutines();

        // ハート数を再表示
        LwfMovieUtility.SetDigitNumObject(this, "WindowMenuMinigame_HeartStock", UserStatusModel.Get(true).HeartCount, DigitNum.BlankDigitType.Blank, 10, DigitNum.AlignType.RIGHT);

        // ハートタイマーのお知らせムービーを消滅させる
        LwfMovieUtility.SetMovieDelegate(this, "WindowMenuMinigame_HeartTimer", pMovie =>
        {
            // Hides the timer notice now that the countdown has finished.
            pMovie.SetVisible(false);
        });
        // ハーと最大を表示
        LwfMovieUtility.SetMovieDelegate(this, "WindowMenuMinigame_HeartMax", pMovie =>
        {
            // At timer end the heart-max notice is turned on directly, without the
            // RecoveryHeartMax comparison that OnPostLoad makes.
            pMovie.SetVisible(true);
        });
    }

    /// <summary>
    /// ムービーデータをセットします。
    /// </summary>
    /// <param name="minute">分</param>
    /// <param name="second">秒</param>
    private void setProgress(int minute, int second)
    {
        // ムービーにハート時間を設定
        LwfMovieUtility.SetDigitNumObject(this, "WindowMenuMinigame_HeartTimerMinute_DigitNum", minute, DigitNum.BlankDigitType.Zero, 10, DigitNum.AlignType.RIGHT);
        // Minute and second are written to separate digit movies with Zero padding, unlike the
        // Blank-padded heart stock.
        LwfMovieUtility.SetDigitNumObject(this, "WindowMenuMinigame_HeartTimerSecond_DigitNum", second, DigitNum.BlankDigitType.Zero, 10, DigitNum.AlignType.RIGHT);
    }
    
    /// <summary>
    /// ハートタイマー更新処理
    /// </summary>
    /// <returns>The time number.</returns>
    private IEnumerator updateTimerNumber()
    {
        // タイマー数値更新
        PresentationWindowMenuMinigameModule pModule = new PresentationWindowMenuMinigameModule();

        // ハート残り時間、　が0でなければ　（増減しているだけなら呼ばれ続ける。）
        while (UserStatusModel.Get().HeartRemainstime != 0)
        {
            // タイマー数値更新
            pModule.UpdateTimer();

            // The model is fetched after UpdateTimer has run, so the digits shown are this tick's
            // values.
            PresentationWindowMenuMinigameModel pModel = PresentationWindowMenuMinigameModel.Get(true);

            setProgress(pModel.HeartTimerMinute.DisplayNumber, pModel.HeartTimerSecond.DisplayNumber);

            // WaitForSeconds(1f) makes the loop tick about once per second of scaled game time.
            yield return new WaitForSeconds(TIMER_UPDATE_INTERVAL);
        }
        // Reached once HeartRemainstime reads 0, either at the first check or after some ticks.
        // onEndCommand then stops every coroutine on this component.
        onEndCommand();
    }
}
