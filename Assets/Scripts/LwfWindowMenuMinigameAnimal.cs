/// <summary>
/// Shows a vertically scrolled animal list for a minigame menu beside a summary of five numbered
/// slots, each with a thumbnail, star toggle, rarity counter and stamp frame, plus a total power
/// counter, all filled by UpdateView from the window model. Cells bind selection, rarity, power,
/// recommendation, speed, stamp and thumbnail from the list model through ElementAt. OnPostLoad
/// runs the module's Init, stores this window in the module's static lwf field, and starts the root
/// movie at a label chosen from the load argument. Notify passes only window-model changes to the
/// base, and for list-model changes it updates one cell's selection toggle.
/// </summary>
public class LwfWindowMenuMinigameAnimal : LwfList{
    public LwfWindowMenuMinigameAnimal():base(){
    }
    // UIテキストやUIフレームに値をセット
    public override void UpdateView() {
      base.UpdateView ();
      // There are twenty-one bindings from the single model returned by Get: four element kinds
      // each numbered 1 to 5, plus TotalPower.
      new Jalsato.Ville.SetTextMovieData< Jalsato.Service.Eden.PresentationWindowMenuMinigameAnimalModel >(this,Jalsato.Service.Eden.PresentationWindowMenuMinigameAnimalModel.Get)
      .SetUIAnimal( "WindowMenuMinigameAnimal_MemberThumbnail1_Animal" , "MemberThumbnail1" )
      .SetUIAnimal( "WindowMenuMinigameAnimal_MemberThumbnail2_Animal" , "MemberThumbnail2" )
      .SetUIAnimal( "WindowMenuMinigameAnimal_MemberThumbnail3_Animal" , "MemberThumbnail3" )
      .SetUIAnimal( "WindowMenuMinigameAnimal_MemberThumbnail4_Animal" , "MemberThumbnail4" )
      .SetUIAnimal( "WindowMenuMinigameAnimal_MemberThumbnail5_Animal" , "MemberThumbnail5" )
      .SetVisible( "WindowMenuMinigameAnimal_RarityStar1_Toggle" , "RarityStar1" )
      .SetVisible( "WindowMenuMinigameAnimal_RarityStar2_Toggle" , "RarityStar2" )
      .SetVisible( "WindowMenuMinigameAnimal_RarityStar3_Toggle" , "RarityStar3" )
      .SetVisible( "WindowMenuMinigameAnimal_RarityStar4_Toggle" , "RarityStar4" )
      .SetVisible( "WindowMenuMinigameAnimal_RarityStar5_Toggle" , "RarityStar5" )
      .SetDigitNum( "WindowMenuMinigameAnimal_SelectedAnimalRarity1_DigitNum" , "SelectedAnimalRarity1" )
      .SetDigitNum( "WindowMenuMinigameAnimal_SelectedAnimalRarity2_DigitNum" , "SelectedAnimalRarity2" )
      .SetDigitNum( "WindowMenuMinigameAnimal_SelectedAnimalRarity3_DigitNum" , "SelectedAnimalRarity3" )
      .SetDigitNum( "WindowMenuMinigameAnimal_SelectedAnimalRarity4_DigitNum" , "SelectedAnimalRarity4" )
      .SetDigitNum( "WindowMenuMinigameAnimal_SelectedAnimalRarity5_DigitNum" , "SelectedAnimalRarity5" )
      .SetFrame( "WindowMenuMinigameAnimal_StampMember1_Frame" , "StampMember1" )
      .SetFrame( "WindowMenuMinigameAnimal_StampMember2_Frame" , "StampMember2" )
      .SetFrame( "WindowMenuMinigameAnimal_StampMember3_Frame" , "StampMember3" )
      .SetFrame( "WindowMenuMinigameAnimal_StampMember4_Frame" , "StampMember4" )
      .SetFrame( "WindowMenuMinigameAnimal_StampMember5_Frame" , "StampMember5" )
      .SetDigitNum( "WindowMenuMinigameAnimal_TotalPower_DigitNum" , "TotalPower" );
    }

    // リストの要素にデータを格納
    public override void List( LWF.Movie pMovie , int pIndex ) {
      base.List (pMovie , pIndex );
      // These seven cell bindings are repeated in the same form in OnPostInitList.
      new Jalsato.Ville.SetListTextMovieData< Jalsato.Service.Eden.PresentationWindowMenuMinigameAnimalListModel >(this ,pMovie , pIndex , ElementAt )
      .SetVisible( "WindowMenuMinigameAnimalList_FrameSelected_Toggle" , "FrameSelected" )
      .SetDigitNum( "WindowMenuMinigameAnimalList_ListRarity_DigitNum" , "ListRarity" )
      .SetText( "WindowMenuMinigameAnimalList_Power_Text" , "Power" , "WindowMenuMinigameAnimalList_Power" )
      .SetVisible( "WindowMenuMinigameAnimalList_RecommendedIcon_Toggle" , "RecommendedIcon" )
      .SetFrame( "WindowMenuMinigameAnimalList_Speed_Frame" , "Speed" )
      .SetFrame( "WindowMenuMinigameAnimalList_Stamp_Frame" , "Stamp" )
      .SetUIAnimal( "WindowMenuMinigameAnimalList_Thumbnail_Animal" , "Thumbnail" );
    }

    public override void OnPostInitList() {
        base.OnPostInitList ();
        new Jalsato.Ville.SetListInitTextMovieData< Jalsato.Service.Eden.PresentationWindowMenuMinigameAnimalListModel >(this ,ElementAt )
        .SetVisible( "WindowMenuMinigameAnimalList_FrameSelected_Toggle" , "FrameSelected" )
        .SetDigitNum( "WindowMenuMinigameAnimalList_ListRarity_DigitNum" , "ListRarity" )
        .SetText( "WindowMenuMinigameAnimalList_Power_Text" , "Power" , "WindowMenuMinigameAnimalList_Power" )
        .SetVisible( "WindowMenuMinigameAnimalList_RecommendedIcon_Toggle" , "RecommendedIcon" )
        .SetFrame( "WindowMenuMinigameAnimalList_Speed_Frame" , "Speed" )
        .SetFrame( "WindowMenuMinigameAnimalList_Stamp_Frame" , "Stamp" )
        .SetUIAnimal( "WindowMenuMinigameAnimalList_Thumbnail_Animal" , "Thumbnail" );
    }

    // 利用するモデルを通知
    public override System.Type[] GetUsePresentationModels() {
        return new System.Type[]{
                                typeof(Jalsato.Service.Eden.PresentationWindowMenuMinigameAnimalModel),
                                typeof(Jalsato.Service.Eden.PresentationWindowMenuMinigameAnimalListModel)
                                };
    }

    // リスト要素の数を返す
    public override int ItemCount() {
        return Jalsato.Service.Eden.PresentationWindowMenuMinigameAnimalListModel.Count;
    }

    // リストを横スクロールするかどうか
    public override bool ScrollHorizontal() {
        return false;
    }

    public Jalsato.Service.Eden.PresentationWindowMenuMinigameAnimalListModel ElementAt(int pIndex) {
        return Jalsato.Service.Eden.PresentationWindowMenuMinigameAnimalListModel.ElementAt( pIndex );
    }

    //ロード時に呼ばれる
    public override void OnPostLoad(object obj) {
        base.OnPostLoad (obj);

        // 表示の初期化を行う
        new Jalsato.Service.Eden.PresentationWindowMenuMinigameAnimalModule().Init(obj);

        // This sets a static field on the module type, so it holds whichever instance ran
        // OnPostLoad last. The lwf tested on the next line is this window's own inherited member,
        // not that static field.
        Jalsato.Service.Eden.PresentationWindowMenuMinigameAnimalModule.lwf = this;
        if( lwf != null && lwf.rootMovie != null ) {
            // Label choice: obj false gives SHOW, while obj true, null or any non-bool gives
            // SHOW_END. Example: OnPostLoad(false) plays from SHOW, and OnPostLoad(true) goes to
            // SHOW_END.
            string anim = "SHOW_END";
            if( obj != null && obj is bool ) {
                bool pushed = (bool)obj;
                if( !pushed ) { 
                    anim = "SHOW";
                }
            }
            lwf.rootMovie.GotoLabel( anim );
        }

        // Escape is enabled even when there is no root movie and no label was set.
        CanEscape = true;
    }
    //通知
    public override void Notify(object pObj) {
        // The direct cast throws InvalidCastException if pObj is not a ModelNotifier.
        Jalsato.Ville.ModelNotifier notifier = (Jalsato.Ville.ModelNotifier)pObj;
        // base.Notify runs only for the window model. A list-model change skips it and is handled
        // below with a narrower update.
        if( notifier.ModelType == typeof( Jalsato.Service.Eden.PresentationWindowMenuMinigameAnimalModel ) ) {
            base.Notify (pObj);
        }
        // Any type other than the list model stops here, including the window model after its base
        // call.
        if( notifier.ModelType != typeof( Jalsato.Service.Eden.PresentationWindowMenuMinigameAnimalListModel ) ) {
            return;
        }
        if( lwf.rootMovie == null ){
            return;
        }
        LWF.Movie list = lwf.rootMovie["List"];
        if( list == null ){
            return;
        }
        // PrimaryValues[0] must be a boxed int; it picks both the cell path and the model fetched
        // below.
        int index = (int)notifier.PrimaryValues[0];
        string rowStr = "Row" + this.GetRow( index );
        LWF.Movie row = list[ rowStr ];
        if( row == null ){
            return;
        }
        string cloumnStr = "Column" + this.GetColumn( index );
        LWF.Movie column = row[ cloumnStr ];
        if( column == null ){
            return;
        }
        LWF.Movie body = column["Body"];
        if( body == null ){
            return;
        }
        // The model is fetched with Get(index) rather than ElementAt, and the lambda below
        // captures it.
        Jalsato.Service.Eden.PresentationWindowMenuMinigameAnimalListModel model =
            Jalsato.Service.Eden.PresentationWindowMenuMinigameAnimalListModel.Get( index );
        
        // Only the FrameSelected toggle is refreshed, not the full set of List bindings, so the
        // cell's other elements keep what they already show.
        SetMovieDelegate(body, "WindowMenuMinigameAnimalList_FrameSelected_Toggle", (LWF.Movie pMovie) => {
            pMovie.SetVisible(model.FrameSelected);
        });
    }
}
