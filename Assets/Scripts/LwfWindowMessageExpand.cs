/*
 * Shows the expand message window. It binds a frame and two message texts from one model, and
 * after load it passes the load argument unchanged to that model's module.
 */
using System;
using Jalsato.Ville;
using LWF;

public class LwfWindowMessageExpand : LwfIntegration {

  /// <summary>
  /// 見た目更新.
  /// 初回と View::Present() 実行時に呼ばれます.
  /// </summary>
  public override void UpdateView()
  {
    base.UpdateView();

    new SetTextMovieData<Jalsato.Service.Eden.PresentationWindowMessageExpandModel>(
      this,
      Jalsato.Service.Eden.PresentationWindowMessageExpandModel.Get)
        .SetFrame("WindowMessageExpand_Mc_Frame", "Mc")
        .SetText("WindowMessageExpand_Message1_Text", "Message1", "WindowMessageExpand_Message1")
        .SetText("WindowMessageExpand_Message2_Text", "Message2", "WindowMessageExpand_Message2");
  }

  /// <summary>
  /// このLwfクラスで使用するPresentationModelのタイプを配列で返します. 処理されます.
  /// </summary>
  public override Type[] GetUsePresentationModels()
  {
    return new Type[] {
        typeof(Jalsato.Service.Eden.PresentationWindowMessageExpandModel),
    };
  }

  /// <summary>
  /// swfのロードが完了した際に呼ばれます.
  /// </summary>
  public override void OnPostLoad(object obj)
  {
    base.OnPostLoad(obj);

    // The argument is passed on without a cast, so any checking of its type is left to the module.
    new Jalsato.Service.Eden.PresentationWindowMessageExpandModule().Init(obj);
  }
}
