/*
 * Runs the present box list window. The root view binds a get-all button frame, info text, and
 * stock and stock-max numbers. Each cell binds date, name and description texts, a gotten frame
 * and one binding per thumbnail kind. After load, the module is initialised with the load argument
 * and SHOW plays once the movie exists. Later notifications about the list model refresh the
 * cells, but only while the movie is loaded.
 */
using System;
using Jalsato.Ville;
using LWF;

public class LwfWindowMenuPresentbox : LwfList
{

  /// <summary>
  /// 見た目更新.
  /// 初回と View::Present() 実行時に呼ばれます.
  /// </summary>
  public override void UpdateView()
  {
    base.UpdateView();

    // Stock and StockMax are two separate digit numbers, both read from the model on each
    // presentation.
    new SetTextMovieData<Jalsato.Service.Eden.PresentationWindowMenuPresentboxModel>(
      this,
      Jalsato.Service.Eden.PresentationWindowMenuPresentboxModel.Get)
        .SetFrame("WindowMenuPresentbox_GetAllButton_Frame", "GetAllButton")
        .SetText("WindowMenuPresentbox_InfoText_Text", "InfoText", "WindowMenuPresentbox_InfoText")
        .SetDigitNum("WindowMenuPresentbox_StockMax_DigitNum", "StockMax")
        .SetDigitNum("WindowMenuPresentbox_Stock_DigitNum", "Stock");
  }

  /// <summary>
  /// リストの中身を再配置します.
  /// </summary>
  /// <param name="pMovie">リストの設定対象Movie.</param>
  /// <param name="pIndex">対象アイテムのIndex.</param>
  public override void List(LWF.Movie pMovie, int pIndex)
  {
    base.List(pMovie, pIndex);

    // All five thumbnail bindings run for every cell, each reading its own model value at this
    // index.
    new SetListTextMovieData<Jalsato.Service.Eden.PresentationWindowMenuPresentboxListModel>(
      this,
      pMovie,
      pIndex,
      this.ElementAt)
        .SetText("WindowMenuPresentboxList_DateText_Text", "DateText", "WindowMenuPresentboxList_DateText")
        .SetText("WindowMenuPresentboxList_DescText_Text", "DescText", "WindowMenuPresentboxList_DescText")
        .SetFrame("WindowMenuPresentboxList_Gotten_Frame", "Gotten")
        .SetText("WindowMenuPresentboxList_NameText_Text", "NameText", "WindowMenuPresentboxList_NameText")
        .SetUIAnimal("WindowMenuPresentboxList_ThumbnailAnimal_Animal", "ThumbnailAnimal")
        .SetUIDecoration("WindowMenuPresentboxList_ThumbnailDecoration_Decoration", "ThumbnailDecoration")
        .SetUIEdenImage("WindowMenuPresentboxList_ThumbnailImage_Image", "ThumbnailImage")
        .SetUIEdenItem("WindowMenuPresentboxList_ThumbnailItem_Item", "ThumbnailItem")
        .SetUIPlant("WindowMenuPresentboxList_ThumbnailPlant_Plant", "ThumbnailPlant");
  }

  /// <summary>
  /// リストの中身を再配置します.
  /// </summary>
  public override void OnPostInitList()
  {
    base.OnPostInitList();

    // This chain names the same elements and model values as List, so first-built and redrawn
    // cells match; keep both chains in step when adding a binding.
    new SetListInitTextMovieData<Jalsato.Service.Eden.PresentationWindowMenuPresentboxListModel>(
      this,
      this.ElementAt)
        .SetText("WindowMenuPresentboxList_DateText_Text", "DateText", "WindowMenuPresentboxList_DateText")
        .SetText("WindowMenuPresentboxList_DescText_Text", "DescText", "WindowMenuPresentboxList_DescText")
        .SetFrame("WindowMenuPresentboxList_Gotten_Frame", "Gotten")
        .SetText("WindowMenuPresentboxList_NameText_Text", "NameText", "WindowMenuPresentboxList_NameText")
        .SetUIAnimal("WindowMenuPresentboxList_ThumbnailAnimal_Animal", "ThumbnailAnimal")
        .SetUIDecoration("WindowMenuPresentboxList_ThumbnailDecoration_Decoration", "ThumbnailDecoration")
        .SetUIEdenImage("WindowMenuPresentboxList_ThumbnailImage_Image", "ThumbnailImage")
        .SetUIEdenItem("WindowMenuPresentboxList_ThumbnailItem_Item", "ThumbnailItem")
        .SetUIPlant("WindowMenuPresentboxList_ThumbnailPlant_Plant", "ThumbnailPlant");
  }

  /// <summary>
  /// このLwfクラスで使用するPresentationModelのタイプを配列で返します. 処理されます.
  /// </summary>
  public override Type[] GetUsePresentationModels()
  {
    return new Type[] {
      typeof(Jalsato.Service.Eden.PresentationWindowMenuPresentboxModel),
      typeof(Jalsato.Service.Eden.PresentationWindowMenuPresentboxListModel),
    };
  }

  /// <summary>
  /// リストの総件数を返します.
  /// </summary>
  public override int ItemCount()
  {
    // Read on each call, so the list size follows the model's current count.
    return Jalsato.Service.Eden.PresentationWindowMenuPresentboxListModel.Count;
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
  public Jalsato.Service.Eden.PresentationWindowMenuPresentboxListModel ElementAt(int pIndex)
  {
    return Jalsato.Service.Eden.PresentationWindowMenuPresentboxListModel.ElementAt(pIndex);
  }

  /// <summary>
  /// swfロード完了後に呼ばれます.
  /// </summary>
  public override void OnPostLoad(object obj)
  {
    base.OnPostLoad(obj);

    // The load argument is passed to the module unchanged before any label jump.
    new Jalsato.Service.Eden.PresentationWindowMenuPresentboxModule().Init(obj);

    // The label jump needs the loaded root movie; escape is enabled whether or not this branch
    // runs.
    if(this.lwf != null && this.lwf.rootMovie != null)
    {
      lwf.rootMovie.GotoLabel("SHOW");
    }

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
    // base.Notify runs for every call, including late ones; only the cell refresh below depends on
    // the movie still existing.
    if (this.lwf == null)
    {
      // 過去Notifyが遅れて呼ばれることがあるため、ガードしておく
      return;
    }

    // Every notification that passes the guard must be a ModelNotifier, since the cast has no
    // check.
    var notifier = (Jalsato.Ville.ModelNotifier)pObj;

    // Only changes to the list model refresh cells; changes to the root window model trigger
    // nothing here.
    if(notifier.ModelType == typeof(Jalsato.Service.Eden.PresentationWindowMenuPresentboxListModel))
    {
      this.UpdateCells ();
    }
  }
}
