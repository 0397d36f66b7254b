/// <summary>
/// Shows a horizontally scrolled island book list. Unlike the island menu, it has no page-level
/// UpdateView and declares only its list model. List and OnPostInitList bind twelve cell elements
/// from the list model through ElementAt, and ItemCount uses that model's Count. OnPostLoad runs
/// the book module's Init, hides the list indicator when the returned count fits one screen, and
/// enables escape. Notify re-renders a single cell when the list model reports a change.
/// </summary>
public class LwfWindowMenuIslandBook : LwfList {
    /// <summary>
    /// OnPostLoad compares Init's returned count against this value. Example: 2 islands hide the
    /// indicator, 5 keep it.
    /// </summary>
    public const int NUM_ISLANDS_PER_SCREEN = 3;
    public LwfWindowMenuIslandBook():base(){
    }
    // リストの要素にデータを格納
    public override void List( LWF.Movie pMovie , int pIndex ) {
        base.List (pMovie , pIndex );
        // The same twelve bindings appear in OnPostInitList in the same order; here they are
        // applied to the cell movie at pIndex.
        new Jalsato.Ville.SetListTextMovieData< Jalsato.Service.Eden.PresentationWindowMenuIslandBookListModel >(this ,pMovie , pIndex , ElementAt )
        .SetUIEdenBanner( "WindowMenuIslandBookList_Banner_Banner" , "Banner" )
        .SetVisible( "WindowMenuIslandBookList_ComingSoon_Toggle" , "ComingSoon" )
        .SetFrame( "WindowMenuIslandBookList_CountIcon_Frame" , "CountIcon" )
        .SetDigitNum( "WindowMenuIslandBookList_CountMax_DigitNum" , "CountMax" )
        .SetDigitNum( "WindowMenuIslandBookList_CountNumber_DigitNum" , "CountNumber" )
        .SetFrame( "WindowMenuIslandBookList_DigitNumOrQuestion_Frame" , "DigitNumOrQuestion" )
        .SetText( "WindowMenuIslandBookList_IslandNameText_Text" , "IslandNameText" , "WindowMenuIslandBookList_IslandNameText" )
        .SetVisible( "WindowMenuIslandBookList_Locked_Toggle" , "Locked" )
        .SetVisible( "WindowMenuIslandBookList_NewIcon_Toggle" , "NewIcon" )
        .SetVisible( "WindowMenuIslandBookList_NowIcon_Toggle" , "NowIcon" )
        .SetVisible( "WindowMenuIslandBookList_Unknown_Toggle" , "Unknown" )
        .SetText( "WindowMenuIslandBookList_UnlockCondition_Text" , "UnlockCondition" , "WindowMenuIslandBookList_UnlockCondition" );
    }


    public override void OnPostInitList() {
        base.OnPostInitList ();
        new Jalsato.Ville.SetListInitTextMovieData< Jalsato.Service.Eden.PresentationWindowMenuIslandBookListModel >(this ,ElementAt )
        .SetUIEdenBanner( "WindowMenuIslandBookList_Banner_Banner" , "Banner" )
        .SetVisible( "WindowMenuIslandBookList_ComingSoon_Toggle" , "ComingSoon" )
        .SetFrame( "WindowMenuIslandBookList_CountIcon_Frame" , "CountIcon" )
        .SetDigitNum( "WindowMenuIslandBookList_CountMax_DigitNum" , "CountMax" )
        .SetDigitNum( "WindowMenuIslandBookList_CountNumber_DigitNum" , "CountNumber" )
        .SetFrame( "WindowMenuIslandBookList_DigitNumOrQuestion_Frame" , "DigitNumOrQuestion" )
        .SetText( "WindowMenuIslandBookList_IslandNameText_Text" , "IslandNameText" , "WindowMenuIslandBookList_IslandNameText" )
        .SetVisible( "WindowMenuIslandBookList_Locked_Toggle" , "Locked" )
        .SetVisible( "WindowMenuIslandBookList_NewIcon_Toggle" , "NewIcon" )
        .SetVisible( "WindowMenuIslandBookList_NowIcon_Toggle" , "NowIcon" )
        .SetVisible( "WindowMenuIslandBookList_Unknown_Toggle" , "Unknown" )
        .SetText( "WindowMenuIslandBookList_UnlockCondition_Text" , "UnlockCondition" , "WindowMenuIslandBookList_UnlockCondition" );
    }


    // 利用するモデルを通知
    public override System.Type[] GetUsePresentationModels() {
        // Only the list model is declared, which matches the absence of any UpdateView override in
        // this class.
        return new System.Type[]{
            typeof(Jalsato.Service.Eden.PresentationWindowMenuIslandBookListModel),
        };
    }
    // リスト要素の数を返す
    public override int ItemCount() {
        return Jalsato.Service.Eden.PresentationWindowMenuIslandBookListModel.Count;
    }

    // リストを横スクロールするかどうか
    public override bool ScrollHorizontal() {
        return true;
    }
    public Jalsato.Service.Eden.PresentationWindowMenuIslandBookListModel ElementAt(int pIndex) {
        return Jalsato.Service.Eden.PresentationWindowMenuIslandBookListModel.ElementAt( pIndex );
    }

    //ロード時に呼ばれる
    public override void OnPostLoad(object obj) {
        base.OnPostLoad (obj);

        // 表示の初期化を行う
        int numIslands = new Jalsato.Service.Eden.PresentationWindowMenuIslandBookModule().Init(obj);
        if (numIslands <= NUM_ISLANDS_PER_SCREEN) {
            HideListIndicator ();
        }
        // Escape is enabled only after Init and the indicator check.
        CanEscape = true;
    }
    //通知
    public override void Notify(object pObj) {
        base.Notify (pObj);
        // The direct cast throws InvalidCastException if pObj is not a ModelNotifier.
        Jalsato.Ville.ModelNotifier notifier = (Jalsato.Ville.ModelNotifier)pObj;
        // Any other model type is ignored once base.Notify has run.
        if( notifier.ModelType == typeof( Jalsato.Service.Eden.PresentationWindowMenuIslandBookListModel ) ) {
            // If the root movie or any level of the List, Row, Column, Body path is missing, the
            // method returns and nothing is redrawn.
            if( lwf.rootMovie == null ){
                return;
            }
            LWF.Movie list = lwf.rootMovie["List"];
            if( list == null ){
                return;
            }
            // PrimaryValues[0] must be a boxed int item index. Example: if GetRow gives 0 and
            // GetColumn gives 3, the path is List, Row0, Column3, Body.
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
            // The full twelve-binding List is re-run on just this one cell.
            this.List( body , index );
        }
    }
}
