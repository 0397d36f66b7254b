/*
 * Runs the special minigame event list window. The root view binds an empty-message text and
 * toggle. Each list cell binds a banner, a new icon and a remaining time with its unit. After the
 * movie loads, module initialisation returns the number of open events, and optional notifier data
 * chooses the show label and an item to scroll to. While events stay open, a coroutine rewrites
 * each cell's remaining time once per interval. mOpenedEventNum is shared by the load step and
 * that coroutine, which refreshes the whole view whenever the open count changes.
 */
using System;
using System.Collections;
using System.Linq;
using Jalsato.Ville;
using LWF;
using UnityEngine;

public class LwfWindowMenuMinigameSpecial : LwfList {

  // 定数.
  //---.
  private const float TIMER_UPDATE_INTERVAL = 1f;   // タイマー更新間隔.
  /// <summary>
  /// With fewer open events than this after load, for example 3, the list indicator is hidden; 4 or
  /// more keep it.
  /// </summary>
  private const int SHORTAGE_LIMIT_NUM = 4;         // あと何件か表示する最大値.

  // メンバ変数.
  //---.
  private int mOpenedEventNum;							// 有効残り件数.

  /// <summary>
  /// 見た目更新.
  /// 初回と View::Present() 実行時に呼ばれます.
  /// </summary>
  public override void UpdateView()
  {
    // In each chained call the first string names the movie element and the second names the model
    // value; Time and TimeUnit below are the same values that updateDigitNum writes.
    base.UpdateView();

    // Values come from the model's Get on every presentation, so the empty message follows the
    // model's EmptyMessage value each time the view is presented.
    new SetTextMovieData<Jalsato.Service.Eden.PresentationWindowMenuMinigameSpecialModel>(
      this,
      Jalsato.Service.Eden.PresentationWindowMenuMinigameSpecialModel.Get)
        .SetText("WindowMenuMinigameSpecial_EmptyMessageText_Text", "EmptyMessageText", "WindowMenuMinigameSpecial_EmptyMessageText")
        .SetVisible("WindowMenuMinigameSpecial_EmptyMessage_Toggle", "EmptyMessage");
  }

  /// <summary>
  /// リストの中身を再配置します.
  /// </summary>
  /// <param name="pMovie">リストの設定対象Movie.</param>
  /// <param name="pIndex">対象アイテムのIndex.</param>
  public override void List(LWF.Movie pMovie, int pIndex)
  {
    base.List(pMovie, pIndex);

    // Binds one cell by index; updateDigitNum calls this again for a cell after saving its new
    // Time and TimeUnit, so that cell's number and unit frame are redrawn.
    new SetListTextMovieData<Jalsato.Service.Eden.PresentationWindowMenuMinigameSpecialListModel>(
      this,
      pMovie,
      pIndex,
      this.ElementAt)
        .SetUIEdenBanner("WindowMenuMinigameSpecialList_Banner_Banner", "Banner")
        .SetVisible("WindowMenuMinigameSpecialList_NewIcon_Toggle", "NewIcon")
        .SetFrame("WindowMenuMinigameSpecialList_TimeUnit_Frame", "TimeUnit")
        .SetDigitNum("WindowMenuMinigameSpecialList_Time_DigitNum", "Time");
  }

  /// <summary>
  /// リストの中身を再配置します.
  /// </summary>
  public override void OnPostInitList()
  {
    base.OnPostInitList();

    // This chain names the same elements and model values as List, so first-built cells and
    // redrawn cells show the same bindings; editing one chain without the other makes them differ.
    new SetListInitTextMovieData<Jalsato.Service.Eden.PresentationWindowMenuMinigameSpecialListModel>(
      this,
      this.ElementAt)
        .SetUIEdenBanner("WindowMenuMinigameSpecialList_Banner_Banner", "Banner")
        .SetVisible("WindowMenuMinigameSpecialList_NewIcon_Toggle", "NewIcon")
        .SetFrame("WindowMenuMinigameSpecialList_TimeUnit_Frame", "TimeUnit")
        .SetDigitNum("WindowMenuMinigameSpecialList_Time_DigitNum", "Time");
  }

  /// <summary>
  /// このLwfクラスで使用するPresentationModelのタイプを配列で返します. 処理されます.
  /// </summary>
  public override Type[] GetUsePresentationModels()
  {
    return new Type[] {
      typeof(Jalsato.Service.Eden.PresentationWindowMenuMinigameSpecialModel),
      typeof(Jalsato.Service.Eden.PresentationWindowMenuMinigameSpecialListModel),
    };
  }

  /// <summary>
  /// リストの総件数を返します.
  /// </summary>
  public override int ItemCount()
  {
    return Jalsato.Service.Eden.PresentationWindowMenuMinigameSpecialListModel.Count;
  }

  /// <summary>
  /// リストをスクロールして表示する方向.
  /// </summary>
  /// <returns><c>true</c>,横方向, <c>false</c> 縦方向.</returns>
  public override bool ScrollHorizontal()
  {
    return false;
  }

  /// <summary>
  /// 指定された位置にあるアイテムを返します.
  /// </summary>
  public Jalsato.Service.Eden.PresentationWindowMenuMinigameSpecialListModel ElementAt(int pIndex)
  {
    // List and OnPostInitList both fetch a cell's model through this, so the cell shows whatever
    // the model holds for that index when it is drawn.
    return Jalsato.Service.Eden.PresentationWindowMenuMinigameSpecialListModel.ElementAt(pIndex);
  }

  /// <summary>
  /// swfロード完了後に呼ばれます.
  /// </summary>
  public override void OnPostLoad(object obj)
  {
    base.OnPostLoad(obj);

    // The returned count is taken as the number of open events and later compared with the live
    // count in updateTimer.
    mOpenedEventNum = new Jalsato.Service.Eden.PresentationWindowMenuMinigameSpecialModule().Init(obj);

    // swfロード後の処理.
    if(this.lwf != null && this.lwf.rootMovie != null)
    {
      // 残り表示件数が最大分より少なかったら 次へ/戻る ボタンを隠す.
      if (mOpenedEventNum < SHORTAGE_LIMIT_NUM)
        this.HideListIndicator();

      // With no notifier data, isEnd stays false and the normal SHOW label plays.
      bool isEnd = false;
      if (obj != null)
      {
        // A non-null obj must be a Hashtable holding a bool under isEnd, because both casts run
        // without checks.
        var notifierData = (Hashtable)obj;
        isEnd = (bool)(notifierData["isEnd"]);

        if (notifierData["eventMasterId"] != null)
        {
          var param = (Hashtable)obj;
          // Scrolls to the first list model whose EventMasterId matches. The position is the model
          // Id plus one, so Id 0 scrolls to position 1; with no match the scroll position is left
          // unchanged.
          var model = Jalsato.Service.Eden.PresentationWindowMenuMinigameSpecialListModel.Find().Where(
                    m => m.EventMasterId == (int)param["eventMasterId"]).FirstOrDefault();
          if (model != null)
          {
            int scrollPosition = model.Id + 1;
            SetScrollPosition(scrollPosition);
          }
        }
      }

      // True jumps straight to SHOW_END. The timer starts only when at least one event is open, so
      // a zero count never begins polling.
      if (isEnd)
        lwf.rootMovie.GotoLabel("SHOW_END");
      else
        lwf.rootMovie.GotoLabel("SHOW");

      // 再生中のイベントがある場合はタイマー更新開始する
      if (mOpenedEventNum > 0)
        StartCoroutine("updateTimer");
    }

    // LwfWindowMenuMinigameSpecialModuleにSelfを送る
    Jalsato.Service.Eden.PresentationWindowMenuMinigameSpecialModule.lwf = this;
    // Input is enabled only after module init, the label jump and the static handoff above,
    // whether or not the movie was loaded.
    SetInteractive(true);

  }

  /// <summary>
  /// タイマー更新
  /// </summary>
  private IEnumerator updateTimer()
  {
    // Each pass recounts open events, refreshes every cell's time, then waits one interval. The
    // loop ends when no event is open.
    var openedEventNum = 0;
    // Counts MasterMinigameEventModel entries whose IsOpen is true; the assignment inside the
    // condition keeps the fresh count for the comparison below.
    while((openedEventNum = Jalsato.Service.Eden.MasterMinigameEventModel.Find().Where(m => m.IsOpen()).Count()) != 0)
    {
      // 予約日時を過ぎたイベントが含まれていた場合は全件表示状態へ遷移する
      if (mOpenedEventNum != openedEventNum)
      {
        // A change such as 3 open events dropping to 2 fires a full view update, then stores the
        // new count, so each change fires only once.
        FireEvent("UpdateView");

        mOpenedEventNum = openedEventNum;
      }

      // Runs on every pass, not only on a count change, so remaining times tick down once per
      // interval.
      updateDigitNum();
      yield return new WaitForSeconds(TIMER_UPDATE_INTERVAL);
    }

    // 有効イベント件数が0件 → 全件表示状態へ遷移する
    FireEvent("UpdateView");
    // After the last event closes, the view is refreshed once more, the count is reset to 0 and
    // every coroutine on this component is stopped.
    mOpenedEventNum = 0;

    StopAllCoroutines();
  }

  /// <summary>
  /// Listの数値表示更新
  /// </summary>
  private void updateDigitNum()
  {
    // For every list model, computes the remaining time from its master event, saves it, then
    // redraws that model's cell.
    foreach(var model in Jalsato.Service.Eden.PresentationWindowMenuMinigameSpecialListModel.Find())
    {
      var masterMinigameEvent = Jalsato.Service.Eden.MasterMinigameEventModel.Get(model.EventMasterId);

      // 残り時間計算
      var restTime = masterMinigameEvent.RestTime();
      // More than 48 hours shows the days component; for example, 50 hours gives 2 with DAY.
      if (restTime.TotalHours > 48)
      {
        model.Time = restTime.Days;
        model.TimeUnit = "DAY";
      }
      else if (restTime.TotalHours > 1)
      {
        // Above 1 hour up to 48 hours, total hours are floored; for example, 30.5 hours gives 30
        // with HOUR.
        model.Time = (int)Math.Floor(restTime.TotalHours);
        model.TimeUnit = "HOUR";
      }
      else
      {
        // Otherwise the minutes component is shown; for example, 45 minutes gives 45 with MINUTE.
        model.Time = restTime.Minutes;
        model.TimeUnit = "MINUTE";
      }
      int index = model.Id;
      // Saved before the redraw because List reads the cell's data back through ElementAt rather
      // than from this local instance.
      model.Save();

      // The cell is found by walking List, then the Row and Column names from GetRow and GetColumn
      // of the model Id. Any missing node returns from the whole method, so later models are not
      // updated on that pass.
      LWF.Movie Movie = this.lwf.rootMovie["List"];
      if (Movie == null) return;
      string strRow = "Row" + GetRow(index);
      Movie movieRow = Movie[strRow];
      if (movieRow == null) return;
      string strCol = "Column" + GetColumn(index);
      Movie movieCol = movieRow[strCol];
      if (movieCol == null) return;

      List(movieCol, index);
    }
  }
}
