/// <summary>
/// Shows the paged list of users the player follows. UpdateView fills the page numbers, the follow
/// count and its limit, the empty-list message and the page buttons from
/// PresentationWindowMenuFriendFollowModel. ItemCount, OnPostInitList and List are the LwfList
/// overrides that size and fill the cells, and each reads its row through ElementAt from
/// PresentationWindowMenuFriendFollowListModel. OnPostLoad starts the module with the page to show,
/// and OnLoad registers the row buttons. Notify asks the module to update when FollowUserModel
/// changes, or redraws a single cell when a row of the list model changes.
/// </summary>
public class LwfWindowMenuFriendFollow : LwfList{
    public LwfWindowMenuFriendFollow():base(){
    }
    // UIテキストやUIフレームに値をセット
    public override void UpdateView() {
      base.UpdateView ();
      new Jalsato.Ville.SetTextMovieData< Jalsato.Service.Eden.PresentationWindowMenuFriendFollowModel >(this,Jalsato.Service.Eden.PresentationWindowMenuFriendFollowModel.Get)
      .SetDigitNum( "WindowMenuFriendFollow_CurrentPage_DigitNum" , "CurrentPage" )
      .SetText( "WindowMenuFriendFollow_EmptyMessageText_Text" , "EmptyMessageText" , "WindowMenuFriendFollow_EmptyMessageText" )
      .SetDigitNum( "WindowMenuFriendFollow_Follow_DigitNum" , "Follow" )
      .SetDigitNum( "WindowMenuFriendFollow_FollowMax_DigitNum" , "FollowMax" )
      .SetFrame( "WindowMenuFriendFollow_NextButton_Frame" , "NextButton" )
      .SetFrame( "WindowMenuFriendFollow_PrevButton_Frame" , "PrevButton" )
      .SetDigitNum( "WindowMenuFriendFollow_TotalPage_DigitNum" , "TotalPage" );
    }

    // リストの要素にデータを格納
    public override void List( LWF.Movie pMovie , int pIndex ) {
      base.List (pMovie , pIndex );
      // Fills one cell. pMovie is that cell's movie, and pIndex is the row position that ElementAt
      // turns into the row's list model.
      new Jalsato.Ville.SetListTextMovieData< Jalsato.Service.Eden.PresentationWindowMenuFriendFollowListModel >(this ,pMovie , pIndex , ElementAt )
      .SetFrame( "WindowMenuFriendFollowList_FollowButton_Frame" , "FollowButton" )
      .SetVisible( "WindowMenuFriendFollowList_Leader_Toggle" , "Leader" )
      .SetDigitNum( "WindowMenuFriendFollowList_Level_DigitNum" , "Level" )
      .SetVisible( "WindowMenuFriendFollowList_MutualIcon_Toggle" , "MutualIcon" )
      .SetText( "WindowMenuFriendFollowList_Name_Text" , "Name" , "WindowMenuFriendFollowList_Name" )
      .SetDigitNum( "WindowMenuFriendFollowList_Rarity_DigitNum" , "Rarity" )
      .SetUIAnimal( "WindowMenuFriendFollowList_ThumbnailAnimal_Animal" , "ThumbnailAnimal" );
    }

    public override void OnPostInitList() {
        base.OnPostInitList ();
        // Sets the same seven elements as List, but without a cell movie or an index. Keep the two
        // chains in step whenever an element is added or removed.
        new Jalsato.Ville.SetListInitTextMovieData< Jalsato.Service.Eden.PresentationWindowMenuFriendFollowListModel >(this ,ElementAt )
        .SetFrame( "WindowMenuFriendFollowList_FollowButton_Frame" , "FollowButton" )
        .SetVisible( "WindowMenuFriendFollowList_Leader_Toggle" , "Leader" )
        .SetDigitNum( "WindowMenuFriendFollowList_Level_DigitNum" , "Level" )
        .SetVisible( "WindowMenuFriendFollowList_MutualIcon_Toggle" , "MutualIcon" )
        .SetText( "WindowMenuFriendFollowList_Name_Text" , "Name" , "WindowMenuFriendFollowList_Name" )
        .SetDigitNum( "WindowMenuFriendFollowList_Rarity_DigitNum" , "Rarity" )
        .SetUIAnimal( "WindowMenuFriendFollowList_ThumbnailAnimal_Animal" , "ThumbnailAnimal" );
    }

    // 利用するモデルを通知
    public override System.Type[] GetUsePresentationModels() {
        return new System.Type[]{
                                typeof(Jalsato.Service.Eden.PresentationWindowMenuFriendFollowListModel),
                                typeof(Jalsato.Service.Eden.PresentationWindowMenuFriendFollowModel)
                                };
    }

    // リスト要素の数を返す
    public override int ItemCount() {
        // Read straight from the list model's static Count, so it must agree with the indexes that
        // ElementAt accepts.
        return Jalsato.Service.Eden.PresentationWindowMenuFriendFollowListModel.Count;
    }

    // リストを横スクロールするかどうか
    public override bool ScrollHorizontal() {
        return false;
    }

    public Jalsato.Service.Eden.PresentationWindowMenuFriendFollowListModel ElementAt(int pIndex) {
        return Jalsato.Service.Eden.PresentationWindowMenuFriendFollowListModel.ElementAt( pIndex );
    }

    //ロード時に呼ばれる
    public override void OnPostLoad(object obj) {
        base.OnPostLoad (obj);

        // 表示の初期化を行う(objは表示するページ)
        new Jalsato.Service.Eden.PresentationWindowMenuFriendFollowModule().Init(obj);
    }

    public override void OnLoad() {
        base.OnLoad();

        // casecadeEventButtonの対象ボタンはここで設定しないと反応しない
        // 設定名を文字列で指定する
        string[] buttonNames = new string[]{
            "Follow",
            "Following",
            "Canceled",
            "Visit"
        };
        
        registerSelectEventButton(buttonNames);
    }

    //通知
    public override void Notify(object pObj) {
        base.Notify (pObj);
        Jalsato.Ville.ModelNotifier notifier = (Jalsato.Ville.ModelNotifier)pObj;
        // The model type picks the branch, and any other type does nothing beyond the base call.
        // The cast throws if pObj is not a ModelNotifier.
        if( notifier.ModelType == typeof( Jalsato.Service.Eden.FollowUserModel ) ){
            new Jalsato.Service.Eden.PresentationWindowMenuFriendFollowModule().Update();       
        }else if( notifier.ModelType == typeof( Jalsato.Service.Eden.PresentationWindowMenuFriendFollowListModel ) ) {
            // The path is List, then RowN, then ColumnM, then Body. Each level is checked, and the
            // method returns without redrawing as soon as one is missing.
            if( lwf.rootMovie == null ){
                return;
            }
            LWF.Movie list = lwf.rootMovie["List"];
            if( list == null ){
                return;
            }
            // The first primary value is the row's list index. It must be a boxed int, because
            // unboxing a boxed long with this cast throws.
            int index = (int)notifier.PrimaryValues[0];
            // GetRow and GetColumn map the index to its grid cell. If they gave 2 and 0 for index
            // 5, the cell would be List/Row2/Column0/Body.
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
            // Only this one cell is refilled, through the same List that fills every cell.
            this.List( body , index );
        }
    }
}
