/// <summary>
/// Hosts a minigame menu background. UpdateView sets one frame from the background model,
/// OnPostLoad treats the load argument as an asset name and attaches a background object under Bg,
/// and BgChange detaches everything under Bg before attaching the asset named by the model's
/// BgAssetName.
/// </summary>
public class LwfWindowMenuMinigameBackground : LwfIntegration {
  /// <summary>
  /// Holds the background component created most recently; each setBgObject call replaces it.
  /// </summary>
  private Jalsato.Service.Eden.LwfMiniGameUiObject mBgObject = null;
  public LwfWindowMenuMinigameBackground():base(){
  }
  // UIテキストやUIフレームに値をセット
  public override void UpdateView() {
    base.UpdateView ();
    new Jalsato.Ville.SetTextMovieData< Jalsato.Service.Eden.PresentationWindowMenuMinigameBackgroundModel >(this,Jalsato.Service.Eden.PresentationWindowMenuMinigameBackgroundModel.Get)
    .SetFrame( "WindowMenuMinigameBackground_Mc_Frame" , "Mc" );
  }


  // 利用するモデルを通知
  public override System.Type[] GetUsePresentationModels() {
    return new System.Type[]{
      typeof(Jalsato.Service.Eden.PresentationWindowMenuMinigameBackgroundModel),
    };
  }

  //ロード時に呼ばれる
  public override void OnPostLoad(object obj) {
      base.OnPostLoad (obj);

      // 表示の初期化を行う
      new Jalsato.Service.Eden.PresentationWindowMenuMinigameBackgroundModule().Init(obj);

      // The cast needs obj to be a string or null; any other type throws InvalidCastException.
      setBgObject((string)obj);
  }

  public override void Init(Jalsato.Ville.Database db, string lwfPath, object pData, System.Action pOnEnterFrameCallback){
      // ちかちかするので抑止
      lwfRenderType = LWF_RENDER_TYPE.COMBINED_MESH;
      base.Init(db, lwfPath, pData, pOnEnterFrameCallback);
  }
  
  public void BgChange( System.Object obj ) {
      DetachAllLWFs( "Bg" );
      setBgObject(Jalsato.Service.Eden.PresentationWindowMenuMinigameBackgroundModel.Get(true).BgAssetName);
  }

    private void setBgObject (string bgAssetName, UnityEngine.GameObject pParentObject = null) {
      mBgObject = (new UnityEngine.GameObject("bg")).AddComponent<Jalsato.Service.Eden.LwfMiniGameUiObject>();
      // The asset path is the fixed prefix plus the name. Example: forest gives
      // menu/minigameui_menu_forest.
      mBgObject.Init( "menu/minigameui_menu_" + bgAssetName , this, "Bg" , "Bg" , 0 , true );
  }
}
