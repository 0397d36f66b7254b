/// <summary>
/// Drives the friend menu's LWF from PresentationWindowMenuFriendModel. UpdateView chains one
/// setter per element, and each setter returns the helper, so the calls run in the order written.
/// The chain covers three tab frames, the invite and neighbour button frames and the follower
/// new-icon toggle. OnPostLoad calls the base first, then starts PresentationWindowMenuFriendModule
/// with the load parameter.
/// </summary>
public class LwfWindowMenuFriend : LwfIntegration{
    // UIテキストやUIフレームに値をセット
    public override void UpdateView() {
      base.UpdateView ();
      new Jalsato.Ville.SetTextMovieData< Jalsato.Service.Eden.PresentationWindowMenuFriendModel >(this,Jalsato.Service.Eden.PresentationWindowMenuFriendModel.Get)
      .SetFrame( "WindowMenuFriend_FollowTab_Frame" , "FollowTab" )
      .SetVisible( "WindowMenuFriend_FollowerNewIcon_Toggle" , "FollowerNewIcon" )
      .SetFrame( "WindowMenuFriend_FollowerTab_Frame" , "FollowerTab" )
      .SetFrame( "WindowMenuFriend_InviteButton_Frame" , "InviteButton" )
      .SetFrame( "WindowMenuFriend_NeighborButton_Frame" , "NeighborButton" )
      .SetFrame( "WindowMenuFriend_RecommendedTab_Frame" , "RecommendedTab" );
    }

    // 利用するモデルを通知
    public override System.Type[] GetUsePresentationModels() {
        return new System.Type[]{
                                typeof(Jalsato.Service.Eden.PresentationWindowMenuFriendModel)
                                };
    }

    //ロード時に呼ばれる
    public override void OnPostLoad(object obj) {
        base.OnPostLoad (obj);

        // 表示の初期化を行う(タブの状態)
        new Jalsato.Service.Eden.PresentationWindowMenuFriendModule().Init(obj);
    }
}
