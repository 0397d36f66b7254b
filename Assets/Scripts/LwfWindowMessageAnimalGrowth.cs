/*
 * Shows the animal growth message window. It binds a frame, message text, a rarity frame and an
 * animal thumbnail from one model, and after load it initialises the model's module from the load
 * argument, which is cast to a user event.
 */
using System;
using Jalsato.Ville;
using LWF;

public class LwfWindowMessageAnimalGrowth : LwfIntegration {


  /// <summary>
  /// 見た目更新.
  /// 初回と View::Present() 実行時に呼ばれます.
  /// </summary>
  public override void UpdateView()
  {
    base.UpdateView();

    new SetTextMovieData<Jalsato.Service.Eden.PresentationWindowMessageAnimalGrowthModel>(
      this,
      Jalsato.Service.Eden.PresentationWindowMessageAnimalGrowthModel.Get)
        .SetFrame("WindowMessageAnimalGrowth_Mc_Frame", "Mc")
        .SetText("WindowMessageAnimalGrowth_MessageText_Text", "MessageText", "WindowMessageAnimalGrowth_MessageText")
        .SetFrame("WindowMessageAnimalGrowth_Rarity_Frame", "Rarity")
        .SetUIAnimal("WindowMessageAnimalGrowth_Thumbnail_Animal", "Thumbnail");
  }

  /// <summary>
  /// このLwfクラスで使用するPresentationModelのタイプを配列で返します. 処理されます.
  /// </summary>
  public override Type[] GetUsePresentationModels()
  {
    return new Type[] {
        typeof(Jalsato.Service.Eden.PresentationWindowMessageAnimalGrowthModel),
    };
  }

  /// <summary>
  /// swfのロードが完了した際に呼ばれます.
  /// </summary>
  public override void OnPostLoad(object obj)
  {
    base.OnPostLoad(obj);

    // obj must be a UserEvent, because the cast has no check; any other type throws here, after
    // base.OnPostLoad has already run.
    new Jalsato.Service.Eden.PresentationWindowMessageAnimalGrowthModule().Init((Jalsato.Service.Eden.Main.UserEvent)obj);
  }
}
