/// <summary>
/// Shows a horizontally scrolled island list window. UpdateView fills a level counter, three
/// user-name texts and a name toggle from the window model, and List and OnPostInitList bind each
/// island cell from the list model through ElementAt, with ItemCount taken from that model's Count.
/// OnPostLoad runs the module's Init with the load argument, uses the count it returns to decide
/// whether the list indicator stays visible, and then enables escape.
/// </summary>
public class LwfWindowMenuIsland : LwfList {
    /// <summary>
    /// OnPostLoad compares the count returned by Init against this value to decide whether to hide
    /// the list indicator.
    /// </summary>
    public const int NUM_ISLANDS_PER_SCREEN = 3;
    public LwfWindowMenuIsland():base(){
    }
    // UIテキストやUIフレームに値をセット
    public override void UpdateView() {
      base.UpdateView ();
      new Jalsato.Ville.SetTextMovieData< Jalsato.Service.Eden.PresentationWindowMenuIslandModel >(this,Jalsato.Service.Eden.PresentationWindowMenuIslandModel.Get)
      .SetDigitNum( "WindowMenuIsland_Level_DigitNum" , "Level" )
      .SetText( "WindowMenuIsland_UserName1Text_Text" , "UserName1Text" , "WindowMenuIsland_UserName1Text" )
      .SetText( "WindowMenuIsland_UserName2Text_Text" , "UserName2Text" , "WindowMenuIsland_UserName2Text" )
      .SetText( "WindowMenuIsland_UserName3Text_Text" , "UserName3Text" , "WindowMenuIsland_UserName3Text" )
      .SetVisible( "WindowMenuIsland_UserName_Toggle" , "UserName" );
    }

    // リストの要素にデータを格納
    public override void List( LWF.Movie pMovie , int pIndex ) {
      base.List (pMovie , pIndex );
      // These eleven bindings match OnPostInitList in content and order; here they are applied to
      // the one cell movie at pIndex.
      new Jalsato.Ville.SetListTextMovieData< Jalsato.Service.Eden.PresentationWindowMenuIslandListModel >(this ,pMovie , pIndex , ElementAt )
      .SetUIEdenBanner( "WindowMenuIslandList_Banner_Banner" , "Banner" )
      .SetVisible( "WindowMenuIslandList_ComingSoon_Toggle" , "ComingSoon" )
      .SetFrame( "WindowMenuIslandList_CountIcon_Frame" , "CountIcon" )
      .SetDigitNum( "WindowMenuIslandList_CountMax_DigitNum" , "CountMax" )
      .SetDigitNum( "WindowMenuIslandList_CountNumber_DigitNum" , "CountNumber" )
      .SetText( "WindowMenuIslandList_IslandNameText_Text" , "IslandNameText" , "WindowMenuIslandList_IslandNameText" )
      .SetVisible( "WindowMenuIslandList_Locked_Toggle" , "Locked" )
      .SetVisible( "WindowMenuIslandList_NewIcon_Toggle" , "NewIcon" )
      .SetVisible( "WindowMenuIslandList_NowIcon_Toggle" , "NowIcon" )
      .SetVisible( "WindowMenuIslandList_Unknown_Toggle" , "Unknown" )
      .SetText( "WindowMenuIslandList_UnlockCondition_Text" , "UnlockCondition" , "WindowMenuIslandList_UnlockCondition" );
    }

    public override void OnPostInitList() {
        base.OnPostInitList ();
        new Jalsato.Ville.SetListInitTextMovieData< Jalsato.Service.Eden.PresentationWindowMenuIslandListModel >(this ,ElementAt )
        .SetUIEdenBanner( "WindowMenuIslandList_Banner_Banner" , "Banner" )
        .SetVisible( "WindowMenuIslandList_ComingSoon_Toggle" , "ComingSoon" )
        .SetFrame( "WindowMenuIslandList_CountIcon_Frame" , "CountIcon" )
        .SetDigitNum( "WindowMenuIslandList_CountMax_DigitNum" , "CountMax" )
        .SetDigitNum( "WindowMenuIslandList_CountNumber_DigitNum" , "CountNumber" )
        .SetText( "WindowMenuIslandList_IslandNameText_Text" , "IslandNameText" , "WindowMenuIslandList_IslandNameText" )
        .SetVisible( "WindowMenuIslandList_Locked_Toggle" , "Locked" )
        .SetVisible( "WindowMenuIslandList_NewIcon_Toggle" , "NewIcon" )
        .SetVisible( "WindowMenuIslandList_NowIcon_Toggle" , "NowIcon" )
        .SetVisible( "WindowMenuIslandList_Unknown_Toggle" , "Unknown" )
        .SetText( "WindowMenuIslandList_UnlockCondition_Text" , "UnlockCondition" , "WindowMenuIslandList_UnlockCondition" );
    }

    // 利用するモデルを通知
    public override System.Type[] GetUsePresentationModels() {
        return new System.Type[]{
                                typeof(Jalsato.Service.Eden.PresentationWindowMenuIslandModel),
                                typeof(Jalsato.Service.Eden.PresentationWindowMenuIslandListModel)
                                };
    }

    // リスト要素の数を返す
    public override int ItemCount() {
        return Jalsato.Service.Eden.PresentationWindowMenuIslandListModel.Count;
    }

    // リストを横スクロールするかどうか
    public override bool ScrollHorizontal() {
        // Returning true lays the island cells out for sideways scrolling.
        return true;
    }

    public Jalsato.Service.Eden.PresentationWindowMenuIslandListModel ElementAt(int pIndex) {
        return Jalsato.Service.Eden.PresentationWindowMenuIslandListModel.ElementAt( pIndex );
    }

    //ロード時に呼ばれる
    public override void OnPostLoad(object obj) {
        base.OnPostLoad (obj);

        // 表示の初期化を行う
        int numIslands = new Jalsato.Service.Eden.PresentationWindowMenuIslandModule().Init(obj);
        // Example: Init returns 3, and 3 <= 3, so the indicator is hidden; a return of 4 keeps it
        // visible, and 0 also hides it.
        if (numIslands <= NUM_ISLANDS_PER_SCREEN) {
            HideListIndicator ();
        }
        // Escape is enabled only after Init and the indicator check have both run.
        CanEscape = true;
    }
}
