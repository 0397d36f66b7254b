/*
 * Shows the animal charm message window. It binds message text, a stamp frame and two thumbnail
 * images from one model, and after load it initialises that model's module with the load argument
 * unchanged. StampShow lets a caller jump the stamp element to its SHOW label directly.
 */
using System;
using Jalsato.Ville;
using LWF;

public class LwfWindowMessageAnimalCharm : LwfIntegration {

  /// <summary>
  /// 見た目更新.
  /// 初回と View::Present() 実行時に呼ばれます.
  /// </summary>
  public override void UpdateView()
  {
    base.UpdateView();

    // In each chained call the second string names the model value; both thumbnails use image
    // bindings fed by separate model values.
    new SetTextMovieData<Jalsato.Service.Eden.PresentationWindowMessageAnimalCharmModel>(
      this,
      Jalsato.Service.Eden.PresentationWindowMessageAnimalCharmModel.Get)
        .SetText("WindowMessageAnimalCharm_MessageText_Text", "MessageText", "WindowMessageAnimalCharm_MessageText")
        .SetFrame("WindowMessageAnimalCharm_Stamp_Frame", "Stamp")
        .SetUIEdenImage("WindowMessageAnimalCharm_ThumbnailImage2_Image", "ThumbnailImage2")
        .SetUIEdenImage("WindowMessageAnimalCharm_ThumbnailImage_Image", "ThumbnailImage");
  }

  /// <summary>
  /// このLwfクラスで使用するPresentationModelのタイプを配列で返します. 処理されます.
  /// </summary>
  public override Type[] GetUsePresentationModels()
  {
    return new Type[] {
        typeof(Jalsato.Service.Eden.PresentationWindowMessageAnimalCharmModel),
    };
  }

  /// <summary>
  /// swfのロードが完了した際に呼ばれます.
  /// </summary>
  public override void OnPostLoad(object obj)
  {
    base.OnPostLoad(obj);

    new Jalsato.Service.Eden.PresentationWindowMessageAnimalCharmModule().Init(obj);
  }

  /// <summary>
  /// 自分でスタンプの演出を作る場合.
  /// </summary>
  public void StampShow(object obj)
  {
    // Acts on the element bound as the stamp frame and jumps it to the SHOW label, so it has a
    // visible effect only once the movie is loaded.
    this.SetMovieDelegate("WindowMessageAnimalCharm_Stamp_Frame", (pMovie) =>
    {
      pMovie.GotoLabel("SHOW");
    });
  }

}
