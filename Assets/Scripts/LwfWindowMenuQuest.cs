/*
 * Runs the quest list window. The root view binds four category tabs with their counts, a balloon,
 * and message and subject texts. Each cell binds quest texts, goal progress, two rewards, a help
 * button and thumbnails. Loading reads an optional quest to focus and a slide-in flag from a
 * hashtable, initialises the module, and plays a show label only while some quest is not cleared.
 * Notifications about a list model later replay only that cell's help button frame, found by
 * walking the movie tree.
 */
using System;
using System.Linq;
using System.Collections;
using Jalsato.Ville;
using LWF;

public class LwfWindowMenuQuest : LwfList {

  /// <summary>
  /// 見た目更新.
  /// 初回と View::Present() 実行時に呼ばれます.
  /// </summary>
  public override void UpdateView()
  {
    base.UpdateView();

    // Each category has a frame plus a digit count, for example CountAnimal with
    // CountAnimalNumber, and both are read from the model on each presentation.
    new SetTextMovieData<Jalsato.Service.Eden.PresentationWindowMenuQuestModel>(
      this,
      Jalsato.Service.Eden.PresentationWindowMenuQuestModel.Get)
        .SetFrame("WindowMenuQuest_AnimalTab_Frame", "AnimalTab")
        .SetFrame("WindowMenuQuest_Balloon_Frame", "Balloon")
        .SetDigitNum("WindowMenuQuest_CountAnimalNumber_DigitNum", "CountAnimalNumber")
        .SetFrame("WindowMenuQuest_CountAnimal_Frame", "CountAnimal")
        .SetDigitNum("WindowMenuQuest_CountDecorationNumber_DigitNum", "CountDecorationNumber")
        .SetFrame("WindowMenuQuest_CountDecoration_Frame", "CountDecoration")
        .SetDigitNum("WindowMenuQuest_CountOthersNumber_DigitNum", "CountOthersNumber")
        .SetFrame("WindowMenuQuest_CountOthers_Frame", "CountOthers")
        .SetDigitNum("WindowMenuQuest_CountPlantNumber_DigitNum", "CountPlantNumber")
        .SetFrame("WindowMenuQuest_CountPlant_Frame", "CountPlant")
        .SetFrame("WindowMenuQuest_DecorationTab_Frame", "DecorationTab")
        .SetText("WindowMenuQuest_MessageText_Text", "MessageText", "WindowMenuQuest_MessageText")
        .SetFrame("WindowMenuQuest_OthersTab_Frame", "OthersTab")
        .SetFrame("WindowMenuQuest_PlantTab_Frame", "PlantTab")
        .SetText("WindowMenuQuest_SubjectText_Text", "SubjectText", "WindowMenuQuest_SubjectText");
  }

  /// <summary>
  /// リストの中身を再配置します.
  /// </summary>
  /// <param name="pMovie">リストの設定対象Movie.</param>
  /// <param name="pIndex">対象アイテムのIndex.</param>
  public override void List(LWF.Movie pMovie, int pIndex)
  {
    base.List(pMovie, pIndex);

    // Rewards come in pairs, text and icon 1 and 2, and both pairs are bound for every cell
    // whether or not the model fills them.
    new SetListTextMovieData<Jalsato.Service.Eden.PresentationWindowMenuQuestListModel>(
      this,
      pMovie,
      pIndex,
      this.ElementAt)
        .SetText("WindowMenuQuestList_DateText_Text", "DateText", "WindowMenuQuestList_DateText")
        .SetText("WindowMenuQuestList_DescText_Text", "DescText", "WindowMenuQuestList_DescText")
        .SetVisible("WindowMenuQuestList_EventBg_Toggle", "EventBg")
        .SetText("WindowMenuQuestList_EventDescText_Text", "EventDescText", "WindowMenuQuestList_EventDescText")
        .SetDigitNum("WindowMenuQuestList_GoalProgress_DigitNum", "GoalProgress")
        .SetDigitNum("WindowMenuQuestList_Goal_DigitNum", "Goal")
        .SetFrame("WindowMenuQuestList_HelpButton_Frame", "HelpButton")
        .SetVisible("WindowMenuQuestList_NewIcon_Toggle", "NewIcon")
        .SetText("WindowMenuQuestList_Reward1_Text", "Reward1", "WindowMenuQuestList_Reward1")
        .SetText("WindowMenuQuestList_Reward2_Text", "Reward2", "WindowMenuQuestList_Reward2")
        .SetFrame("WindowMenuQuestList_RewardIcon1_Frame", "RewardIcon1")
        .SetFrame("WindowMenuQuestList_RewardIcon2_Frame", "RewardIcon2")
        .SetUIAnimal("WindowMenuQuestList_ThumbnailAnimal_Animal", "ThumbnailAnimal")
        .SetUIDecoration("WindowMenuQuestList_ThumbnailDecoration_Decoration", "ThumbnailDecoration")
        .SetUIEdenImage("WindowMenuQuestList_ThumbnailImage_Image", "ThumbnailImage")
        .SetUIPlant("WindowMenuQuestList_ThumbnailPlant_Plant", "ThumbnailPlant");
  }

  /// <summary>
  /// リストの中身を再配置します.
  /// </summary>
  public override void OnPostInitList()
  {
    base.OnPostInitList();

    // This chain names the same elements and model values as List, so first-built and redrawn
    // cells match; a binding added to one should be added to the other.
    new SetListInitTextMovieData<Jalsato.Service.Eden.PresentationWindowMenuQuestListModel>(
      this,
      this.ElementAt)
        .SetText("WindowMenuQuestList_DateText_Text", "DateText", "WindowMenuQuestList_DateText")
        .SetText("WindowMenuQuestList_DescText_Text", "DescText", "WindowMenuQuestList_DescText")
        .SetVisible("WindowMenuQuestList_EventBg_Toggle", "EventBg")
        .SetText("WindowMenuQuestList_EventDescText_Text", "EventDescText", "WindowMenuQuestList_EventDescText")
        .SetDigitNum("WindowMenuQuestList_GoalProgress_DigitNum", "GoalProgress")
        .SetDigitNum("WindowMenuQuestList_Goal_DigitNum", "Goal")
        .SetFrame("WindowMenuQuestList_HelpButton_Frame", "HelpButton")
        .SetVisible("WindowMenuQuestList_NewIcon_Toggle", "NewIcon")
        .SetText("WindowMenuQuestList_Reward1_Text", "Reward1", "WindowMenuQuestList_Reward1")
        .SetText("WindowMenuQuestList_Reward2_Text", "Reward2", "WindowMenuQuestList_Reward2")
        .SetFrame("WindowMenuQuestList_RewardIcon1_Frame", "RewardIcon1")
        .SetFrame("WindowMenuQuestList_RewardIcon2_Frame", "RewardIcon2")
        .SetUIAnimal("WindowMenuQuestList_ThumbnailAnimal_Animal", "ThumbnailAnimal")
        .SetUIDecoration("WindowMenuQuestList_ThumbnailDecoration_Decoration", "ThumbnailDecoration")
        .SetUIEdenImage("WindowMenuQuestList_ThumbnailImage_Image", "ThumbnailImage")
        .SetUIPlant("WindowMenuQuestList_ThumbnailPlant_Plant", "ThumbnailPlant");
  }

  /// <summary>
  /// このLwfクラスで使用するPresentationModelのタイプを配列で返します. 処理されます.
  /// </summary>
  public override Type[] GetUsePresentationModels()
  {
    return new Type[] {
      typeof(Jalsato.Service.Eden.PresentationWindowMenuQuestListModel),
      typeof(Jalsato.Service.Eden.PresentationWindowMenuQuestModel),
    };
  }

  /// <summary>
  /// リストの総件数を返します.
  /// </summary>
  public override int ItemCount()
  {
    // Read on each call, so the list size follows the model's current count.
    return Jalsato.Service.Eden.PresentationWindowMenuQuestListModel.Count;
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
  public Jalsato.Service.Eden.PresentationWindowMenuQuestListModel ElementAt(int pIndex)
  {
    return Jalsato.Service.Eden.PresentationWindowMenuQuestListModel.ElementAt(pIndex);
  }

  /// <summary>
  /// swfのロードが完了した際に呼ばれます.
  /// </summary>
  public override void OnPostLoad(object obj)
  {
    base.OnPostLoad(obj);

    // obj is cast to a Hashtable without a null check, so callers must pass one. A missing
    // focusQuestMasterId becomes 0 before it reaches the module.
    var param = (Hashtable)obj;
    var focusQuestMasterId = param ["focusQuestMasterId"] == null ? 0 : (int)param ["focusQuestMasterId"];
    new Jalsato.Service.Eden.PresentationWindowMenuQuestModule().Init(focusQuestMasterId);

    if(this.lwf != null && this.lwf.rootMovie != null)
    {
      // A label plays only when at least one UserQuestModel has IsClear other than 1; when every
      // quest is cleared, neither label plays.
      if(Jalsato.Service.Eden.UserQuestModel.Find().Where(m => m.IsClear != 1).Count () > 0){
        // slideInAnimation must be present as a bool: true plays SHOW, false jumps to SHOW_END.
        if((bool)param["slideInAnimation"]){
          lwf.rootMovie.GotoLabel("SHOW");
        } else {
          lwf.rootMovie.GotoLabel("SHOW_END");
        }
      }
    }

    // Escape is enabled whether or not a label was played.
    this.CanEscape = true;
  }

  /// <summary>
  /// Notifierからの通知で呼ばれます.modelに変更があったら呼ばれる.
  /// Viewはmodelを表示する関係上、Notifierを受け取って動作するが、update()ではないのが注意点.
  /// </summary>
  /// <param name="pObj">notifierから送信されてくるデータ</param>
  public override void Notify(object pObj)
  {
    base.Notify(pObj);

    // The cast runs before any check, so every notification must be a ModelNotifier. The movie is
    // searched only after load, when lwf and its root movie exist.
    var notifier = (Jalsato.Ville.ModelNotifier)pObj;
    // View更新のために、Movieを検索するので、onLoad終了まではしない.
    if (
      notifier.ModelType == typeof(Jalsato.Service.Eden.PresentationWindowMenuQuestListModel)
        && this.lwf != null && this.lwf.rootMovie != null)
    {
      var Movie = this.lwf.rootMovie["List"];
      if (Movie != null)
      {
        // The cell index is the notifier's first primary value. If List, the Row or Column movie,
        // or Body is missing, the update stops without drawing.
        var index = (int)notifier.PrimaryValues [0];
        string strRow = "Row" + GetRow (index);
        var movieRow = Movie [strRow];
        if (movieRow != null)
        {
          string strCol = "Column" + GetColumn (index);
          var movieCol = movieRow [strCol];
          if (movieCol != null)
          {
            var body = movieCol["Body"];
            if (body != null)
            {
              // Re-reads the model for that index and replays only the help button frame at the
              // model's HelpButton value; the cell's other bindings are left as drawn.
              var model = Jalsato.Service.Eden.PresentationWindowMenuQuestListModel.Get(index, true);
              SetMovieDelegate(body, "WindowMenuQuestList_HelpButton_Frame", (pMovie) =>
              {
                pMovie.GotoAndPlay(model.HelpButton);
              });
            }
          }
        }
      }
    }
  }
}
