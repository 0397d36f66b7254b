/// <summary>
/// Drives a vertically scrolled list window. UpdateView fills page-level elements from the window
/// model, while List and OnPostInitList fill each cell from the list model fetched by index through
/// ElementAt, and ItemCount sizes the list from that model's Count. OnPostLoad runs the module's
/// Init after base loading, and OnLoad registers four button setting names. Notify handles two
/// model types: a recommended-user change calls the module's Update, and a list-model change
/// re-renders only the cell picked by the notifier's first primary value.
/// </summary>
public class LwfWindowMenuFriendRecommended : LwfList{
    public LwfWindowMenuFriendRecommended():base(){
    }
    // UIテキストやUIフレームに値をセット
    public override void UpdateView() {
      base.UpdateView ();
      // Each chained call passes an element name, a key on the model returned by Get and, for
      // SetText, a third name; both digit counters, the empty-message text and both button frames
      // come from this one model.
      new Jalsato.Ville.SetTextMovieData< Jalsato.Service.Eden.PresentationWindowMenuFriendRecommendedModel >(this,Jalsato.Service.Eden.PresentationWindowMenuFriendRecommendedModel.Get)
      .SetDigitNum( "WindowMenuFriendRecommended_CurrentPage_DigitNum" , "CurrentPage" )
      .SetText( "WindowMenuFriendRecommended_EmptyMessageText_Text" , "EmptyMessageText" , "WindowMenuFriendRecommended_EmptyMessageText" )
      .SetFrame( "WindowMenuFriendRecommended_NextButton_Frame" , "NextButton" )
      .SetFrame( "WindowMenuFriendRecommended_PrevButton_Frame" , "PrevButton" )
      .SetDigitNum( "WindowMenuFriendRecommended_TotalPage_DigitNum" , "TotalPage" );
    }

    // リストの要素にデータを格納
    public override void List( LWF.Movie pMovie , int pIndex ) {
      base.List (pMovie , pIndex );
      // ElementAt is passed as a method group, so the cell's data is the list model at pIndex;
      // OnPostInitList repeats these six bindings, so a change made to only one chain leaves
      // initialized and refreshed cells different.
      new Jalsato.Ville.SetListTextMovieData< Jalsato.Service.Eden.PresentationWindowMenuFriendRecommendedListModel >(this ,pMovie , pIndex , ElementAt )
      .SetFrame( "WindowMenuFriendRecommendedList_FollowButton_Frame" , "FollowButton" )
      .SetVisible( "WindowMenuFriendRecommendedList_Leader_Toggle" , "Leader" )
      .SetDigitNum( "WindowMenuFriendRecommendedList_Level_DigitNum" , "Level" )
      .SetText( "WindowMenuFriendRecommendedList_Name_Text" , "Name" , "WindowMenuFriendRecommendedList_Name" )
      .SetDigitNum( "WindowMenuFriendRecommendedList_Rarity_DigitNum" , "Rarity" )
      .SetUIAnimal( "WindowMenuFriendRecommendedList_ThumbnailAnimal_Animal" , "ThumbnailAnimal" );
    }

    public override void OnPostInitList() {
        base.OnPostInitList ();
        new Jalsato.Ville.SetListInitTextMovieData< Jalsato.Service.Eden.PresentationWindowMenuFriendRecommendedListModel >(this ,ElementAt )
        .SetFrame( "WindowMenuFriendRecommendedList_FollowButton_Frame" , "FollowButton" )
        .SetVisible( "WindowMenuFriendRecommendedList_Leader_Toggle" , "Leader" )
        .SetDigitNum( "WindowMenuFriendRecommendedList_Level_DigitNum" , "Level" )
        .SetText( "WindowMenuFriendRecommendedList_Name_Text" , "Name" , "WindowMenuFriendRecommendedList_Name" )
        .SetDigitNum( "WindowMenuFriendRecommendedList_Rarity_DigitNum" , "Rarity" )
        .SetUIAnimal( "WindowMenuFriendRecommendedList_ThumbnailAnimal_Animal" , "ThumbnailAnimal" );
    }

    // 利用するモデルを通知
    public override System.Type[] GetUsePresentationModels() {
        return new System.Type[]{
                                typeof(Jalsato.Service.Eden.PresentationWindowMenuFriendRecommendedListModel),
                                typeof(Jalsato.Service.Eden.PresentationWindowMenuFriendRecommendedModel)
                                };
    }

    // リスト要素の数を返す
    public override int ItemCount() {
        return Jalsato.Service.Eden.PresentationWindowMenuFriendRecommendedListModel.Count;
    }

    // リストを横スクロールするかどうか
    public override bool ScrollHorizontal() {
        return false;
    }

    public Jalsato.Service.Eden.PresentationWindowMenuFriendRecommendedListModel ElementAt(int pIndex) {
        return Jalsato.Service.Eden.PresentationWindowMenuFriendRecommendedListModel.ElementAt( pIndex );
    }

    //ロード時に呼ばれる
    public override void OnPostLoad(object obj) {
        base.OnPostLoad (obj);

        // 表示の初期化を行う
        new Jalsato.Service.Eden.PresentationWindowMenuFriendRecommendedModule().Init();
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
        // The direct cast throws InvalidCastException if pObj is not a ModelNotifier, so every
        // notification reaching this window must be one.
        Jalsato.Ville.ModelNotifier notifier = (Jalsato.Ville.ModelNotifier)pObj;
        if( notifier.ModelType == typeof( Jalsato.Service.Eden.RecommendedUserModel ) ){
            // A recommended-user change is not drawn here; it is handed to the Update of a new
            // module instance.
            new Jalsato.Service.Eden.PresentationWindowMenuFriendRecommendedModule().Update();       
        }else if( notifier.ModelType == typeof( Jalsato.Service.Eden.PresentationWindowMenuFriendRecommendedListModel ) ) {
            // The cell movie is found by walking List, RowN, ColumnM, then Body; if the root movie
            // or any level is missing, the method returns and nothing is redrawn.
            if( lwf.rootMovie == null ){
                return;
            }
            LWF.Movie list = lwf.rootMovie["List"];
            if( list == null ){
                return;
            }
            // PrimaryValues[0] must be a boxed int holding the item index. Example: if
            // GetRow(index) gives 2 and GetColumn(index) gives 0, the path is List, Row2, Column0,
            // Body.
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
            // Only this one cell is re-bound, by reusing List with the cell's Body movie and the
            // same index.
            this.List( body , index );
        }
    }
}
