/*
 * Shows the plant max-experience message window. It binds frame, name text, stamp, window frame
 * and a plant thumbnail from one model, and after load it initialises that model's module from the
 * load argument, which is cast to a user event.
 */
using System;
using Jalsato.Ville;
using LWF;

public class LwfWindowMessagePlantMaxexp : LwfIntegration {

  /// <summary>
  /// 見た目更新.
  /// 初回と View::Present() 実行時に呼ばれます.
  /// </summary>
  public override void UpdateView()
  {
    base.UpdateView();

    new SetTextMovieData<Jalsato.Service.Eden.PresentationWindowMessagePlantMaxexpModel>(
      this,
      Jalsato.Service.Eden.PresentationWindowMessagePlantMaxexpModel.Get)
        .SetFrame("WindowMessagePlantMaxexp_Mc_Frame", "Mc")
        .SetText("WindowMessagePlantMaxexp_Name_Text", "Name", "WindowMessagePlantMaxexp_Name")
        .SetFrame("WindowMessagePlantMaxexp_Stamp_Frame", "Stamp")
        .SetUIPlant("WindowMessagePlantMaxexp_Thumbnail_Plant", "Thumbnail")
        .SetFrame("WindowMessagePlantMaxexp_Window_Frame", "Window");
  }

  /// <summary>
  /// このLwfクラスで使用するPresentationModelのタイプを配列で返します. 処理されます.
  /// </summary>
  public override Type[] GetUsePresentationModels()
  {
    return new Type[] {
        typeof(Jalsato.Service.Eden.PresentationWindowMessagePlantMaxexpModel),
    };
  }

  /// <summary>
  /// swfのロードが完了した際に呼ばれます.
  /// </summary>
  public override void OnPostLoad(object obj)
  {
    base.OnPostLoad(obj);

    // obj must be a UserEvent, because the cast has no check; any other type throws after
    // base.OnPostLoad has already run.
    new Jalsato.Service.Eden.PresentationWindowMessagePlantMaxexpModule().Init((Jalsato.Service.Eden.Main.UserEvent)obj);
  }
}
