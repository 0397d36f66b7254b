/// <summary>
/// Shows the paged list of users who follow the player. It differs from the follow list in two
/// ways: each row also carries a NewIcon toggle, and the header has a follower count but no limit.
/// UpdateView fills the header from PresentationWindowMenuFriendFollowerModel. ItemCount,
/// OnPostInitList and List read rows through ElementAt from
/// PresentationWindowMenuFriendFollowerListModel. OnPostLoad starts the module with the page to
/// show, and OnLoad registers the four row buttons. Notify asks the module to update on a
/// FollowerUserModel change, or redraws the one cell whose list row changed.
/// </summary>
public class LwfWindowMenuFriendFollower : LwfList{
    public LwfWindowMenuFriendFollower():base(){
    }
    // UIテキストやUIフレームに値をセット
    public override void UpdateView() {
      base.UpdateView ();
      new Jalsato.Ville.SetTextMovieData< Jalsato.Service.Eden.PresentationWindowMenuFriendFollowerModel >(this,Jalsato.Service.Eden.PresentationWindowMenuFriendFollowerModel.Get)
      .SetDigitNum( "WindowMenuFriendFollower_CurrentPage_DigitNum" , "CurrentPage" )
      .SetText( "WindowMenuFriendFollower_EmptyMessageText_Text" , "EmptyMessageText" , "WindowMenuFriendFollower_EmptyMessageText" )
      .SetDigitNum( "WindowMenuFriendFollower_Follower_DigitNum" , "Follower" )
      .SetFrame( "WindowMenuFriendFollower_NextButton_Frame" , "NextButton" )
      .SetFrame( "WindowMenuFriendFollower_PrevButton_Frame" , "PrevButton" )
      .SetDigitNum( "WindowMenuFriendFollower_TotalPage_DigitNum" , "TotalPage" );
    }

    // リストの要素にデータを格納
    public override void List( LWF.Movie pMovie , int pIndex ) {
      base.List (pMovie , pIndex );
      // Fills the cell movie pMovie from the row that ElementAt returns for pIndex, including the
      // NewIcon toggle that the follow list lacks.
      new Jalsato.Ville.SetListTextMovieData< Jalsato.Service.Eden.PresentationWindowMenuFriendFollowerListModel >(this ,pMovie , pIndex , ElementAt )
      .SetFrame( "WindowMenuFriendFollowerList_FollowButton_Frame" , "FollowButton" )
      .SetVisible( "WindowMenuFriendFollowerList_Leader_Toggle" , "Leader" )
      .SetDigitNum( "WindowMenuFriendFollowerList_Level_DigitNum" , "Level" )
      .SetVisible( "WindowMenuFriendFollowerList_MutualIcon_Toggle" , "MutualIcon" )
      .SetVisible( "WindowMenuFriendFollowerList_NewIcon_Toggle" , "NewIcon" )
      .SetText( "WindowMenuFriendFollowerList_Name_Text" , "Name" , "WindowMenuFriendFollowerList_Name" )
      .SetDigitNum( "WindowMenuFriendFollowerList_Rarity_DigitNum" , "Rarity" )
      .SetUIAnimal( "WindowMenuFriendFollowerList_ThumbnailAnimal_Animal" , "ThumbnailAnimal" );
    }

    public override void OnPostInitList() {
        base.OnPostInitList ();
        // Repeats List's eight elements without a movie or index, so any element added to List
        // belongs here too.
        new Jalsato.Ville.SetListInitTextMovieData< Jalsato.Service.Eden.PresentationWindowMenuFriendFollowerListModel >(this ,ElementAt )
        .SetFrame( "WindowMenuFriendFollowerList_FollowButton_Frame" , "FollowButton" )
        .SetVisible( "WindowMenuFriendFollowerList_Leader_Toggle" , "Leader" )
        .SetDigitNum( "WindowMenuFriendFollowerList_Level_DigitNum" , "Level" )
        .SetVisible( "WindowMenuFriendFollowerList_MutualIcon_Toggle" , "MutualIcon" )
        .SetVisible( "WindowMenuFriendFollowerList_NewIcon_Toggle" , "NewIcon" )
        .SetText( "WindowMenuFriendFollowerList_Name_Text" , "Name" , "WindowMenuFriendFollowerList_Name" )
        .SetDigitNum( "WindowMenuFriendFollowerList_Rarity_DigitNum" , "Rarity" )
        .SetUIAnimal( "WindowMenuFriendFollowerList_ThumbnailAnimal_Animal" , "ThumbnailAnimal" );
    }

    // 利用するモデルを通知
    public override System.Type[] GetUsePresentationModels() {
        return new System.Type[]{
                                typeof(Jalsato.Service.Eden.PresentationWindowMenuFriendFollowerListModel),
                                typeof(Jalsato.Service.Eden.PresentationWindowMenuFriendFollowerModel)
                                };
    }

    // リスト要素の数を返す
    public override int ItemCount() {
        // Comes from the list model's static Count, so it must cover exactly the indexes ElementAt
        // is asked for.
        return Jalsato.Service.Eden.PresentationWindowMenuFriendFollowerListModel.Count;
    }

    // リストを横スクロールするかどうか
    public override bool ScrollHorizontal() {
        return false;
    }

    public Jalsato.Service.Eden.PresentationWindowMenuFriendFollowerListModel ElementAt(int pIndex) {
        return Jalsato.Service.Eden.PresentationWindowMenuFriendFollowerListModel.ElementAt( pIndex );
    }

    //ロード時に呼ばれる
    public override void OnPostLoad(object obj) {
        base.OnPostLoad (obj);

        // 表示の初期化を行う(objは表示するページ)
        new Jalsato.Service.Eden.PresentationWindowMenuFriendFollowerModule().Init(obj);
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
        // Only two model types are handled. A FollowerUserModel change re-runs the module's
        // Update, and a list row change redraws that row's cell. The cast throws for anything that
        // is not a ModelNotifier.
        if( notifier.ModelType == typeof( Jalsato.Service.Eden.FollowerUserModel ) ){
            new Jalsato.Service.Eden.PresentationWindowMenuFriendFollowerModule().Update();       
        }else if( notifier.ModelType == typeof( Jalsato.Service.Eden.PresentationWindowMenuFriendFollowerListModel ) ) {
            // Walks List, then RowN, then ColumnM, then Body, and gives up quietly at the first
            // missing level.
            if( lwf.rootMovie == null ){
                return;
            }
            LWF.Movie list = lwf.rootMovie["List"];
            if( list == null ){
                return;
            }
            // The row index arrives as the notifier's first primary value, and unboxing needs a
            // boxed int.
            int index = (int)notifier.PrimaryValues[0];
            // For example, if GetRow(7) returns 3 and GetColumn(7) returns 1, the lookup ends at
            // List/Row3/Column1/Body.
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
            // Refills just that cell with the same List used for a full fill.
            this.List( body , index );
        }
    }
}
