/*
 * Drives the others menu window. Each presentation sets many frame and new-icon toggle elements
 * from a single presentation model. Loading initialises that model's module and lets the window be
 * escaped, and initialisation picks combined-mesh rendering before the base setup runs.
 */
using System;
using Jalsato.Ville;
using LWF;

public class LwfWindowMenuOthers : LwfIntegration {

  /// <summary>
  /// 見た目更新.
  /// 初回と View::Present() 実行時に呼ばれます.
  /// </summary>
  public override void UpdateView()
  {
    base.UpdateView();

    // Only frames and two visibility toggles are bound here; in each call the second string names
    // the model value that picks the frame or visibility.
    new SetTextMovieData<Jalsato.Service.Eden.PresentationWindowMenuOthersModel>(
      this,
      Jalsato.Service.Eden.PresentationWindowMenuOthersModel.Get)
        .SetFrame("WindowMenuOthers_AnimalBook_Frame", "AnimalBook")
        .SetFrame("WindowMenuOthers_Book_Frame", "Book")
        .SetFrame("WindowMenuOthers_Buttons_Frame", "Buttons")
        .SetFrame("WindowMenuOthers_Config_Frame", "Config")
        .SetFrame("WindowMenuOthers_Jalsato_Frame", "Jalsato")
        .SetFrame("WindowMenuOthers_Info_Frame", "Info")
        .SetFrame("WindowMenuOthers_Inquiry_Frame", "Inquiry")
        .SetVisible("WindowMenuOthers_NewIconBookAnimal_Toggle", "NewIconBookAnimal")
        .SetVisible("WindowMenuOthers_NewIconBookPlant_Toggle", "NewIconBookPlant")
        .SetFrame("WindowMenuOthers_Reward2_Frame", "Reward2")
        .SetFrame("WindowMenuOthers_Reward3_Frame", "Reward3")
        .SetFrame("WindowMenuOthers_Reward4_Frame", "Reward4")
        .SetFrame("WindowMenuOthers_Reward_Frame", "Reward")
        .SetFrame("WindowMenuOthers_User_Frame", "User");
  }

  /// <summary>
  /// このLwfクラスで使用するPresentationModelのタイプを配列で返します. 処理されます.
  /// </summary>
  public override Type[] GetUsePresentationModels()
  {
    return new Type[] {
        typeof(Jalsato.Service.Eden.PresentationWindowMenuOthersModel),
    };
  }

  /// <summary>
  /// swfのロードが完了した際に呼ばれます.
  /// </summary>
  public override void OnPostLoad(object obj)
  {
    base.OnPostLoad(obj);

    // The module is initialised without the load argument, and escape is enabled only after that
    // init.
    new Jalsato.Service.Eden.PresentationWindowMenuOthersModule().Init();

    this.CanEscape = true;
  }

  public override void Init(Jalsato.Ville.Database db, string lwfPath, object pData, Action pOnEnterFrameCallback)
  {
    // Assigned before base.Init so that the base setup runs with combined-mesh rendering already
    // chosen.
    this.lwfRenderType = LWF_RENDER_TYPE.COMBINED_MESH;
    base.Init(db, lwfPath, pData, pOnEnterFrameCallback);
  }
}
