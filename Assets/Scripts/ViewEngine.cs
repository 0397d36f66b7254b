/*
 * A lazily created singleton that manages LWF-based views by dotted name. Views are first reserved
 * and loaded, then moved into the active set, and a screen is shown only once no reservation is
 * outstanding and no view change is in progress; pending removals run at that moment. Depth is
 * either fixed per name or assigned from add order downward from a bottom value. A few shop and
 * item-box views are cached on first load and hidden rather than destroyed on removal. The class
 * also tracks one popup at a time and a set of tags that block input, and ties transitions,
 * tutorial checks and sound events to view changes.
 */
using UnityEngine;
using Jalsato.Ville;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Service.Eden;

public class ViewEngine
{
    /// <summary>
    /// Starting depth for views with no fixed depth: each such view, in add order, is placed
    /// VIEW_DEPTH_SPACE lower, so the first gets 39000 and the second 38000.
    /// </summary>
    private const int BOTTOM_DEPTH = 40000;
    private const int VIEW_DEPTH_SPACE = 1000;
    /// <summary>
    /// Sentinel meaning no fixed depth; AddView records a depth only when it differs from this.
    /// </summary>
    private const int DEPTH_UNDEFINED = -1;

    public enum Depth
    {
        POPUP,
        BLACK,
        LOADING,
        TRANSITION,
        TRANSITION_NEIGHBOR,
        TUTORIAL_CHARACTER,
        TUTORIAL_MESSAGE,
    }
    /// <summary>
    /// Fixed depths per layer that callers pass to AddView; updateDepth uses a recorded value in
    /// place of the order-based depth.
    /// </summary>
    public static Dictionary<Depth, int> DepthParams = new Dictionary<Depth, int>()
    {
        { Depth.POPUP,              0 },
	    { Depth.TRANSITION,         200 },
	    { Depth.BLACK,              500 },
	    { Depth.LOADING,            1000 },
        { Depth.TRANSITION_NEIGHBOR, 1500 },
        { Depth.TUTORIAL_CHARACTER, 2000 },
        { Depth.TUTORIAL_MESSAGE,   2500 },
    };

    // キャッシング対象のビュー
    private static List<string> cacheViewNameList = new List<string>()
    {
        "Menu.Main.Shop.Plant",
        "Menu.Main.Shop.Decoration",
        "Menu.Main.Itembox.Plant",
        "Menu.Main.Itembox.Decoration",
    };

    private static ViewEngine mInstance = null;

    /// <summary>
    /// Tags of callers currently blocking input; each tag appears at most once, and input counts as
    /// blocked while any tag remains.
    /// </summary>
    private List<string> mBlockTagList = new List<string>();

    // サーバー通信情報
    private Jalsato.Ville.Database mPresentationDB = null;

    private ViewEngine()
    {

        mRemovingViews = new List<string>();
        mViews = new Dictionary<string, LwfIntegration>();
        mCachingViews = new Dictionary<string, LwfIntegration>();
        mReservedViews = new List<string>();
        mDepthMap = new Dictionary<string, int>();
        mAddedOrderViews = new List<string>();
    }

    /// <summary>
    /// Creates the instance on first call; after DestroyInstance the next call builds a new one
    /// with empty view tables.
    /// </summary>
    public static ViewEngine GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new ViewEngine();
        }
        return mInstance;
    }

    public LwfViewMap Map
    {
        get { return mMap; }
    }

    public string CurrentMainView
    {
        get { return mCurrentMainView; }
        set { mCurrentMainView = value; }
    }

    /// <summary>
    /// Removes every view, Black included, and destroys the map root before dropping the instance.
    /// </summary>
    public static void DestroyInstance()
    {
        if (mInstance != null)
        {
            mInstance.Clear();
            mInstance = null;
        }
    }

    public void SetPresentationDB(Database pDB)
    {
        mPresentationDB = pDB; // サーバー通信情報
    }
	
	/// <summary>
	/// Must run after SetPresentationDB, because the map and each view's Init receive that
	/// database. show() here only touches views already active; views still loading are shown later
	/// by showViewIfLoaded.
	/// </summary>
	public void Initialize()
	{
        // マップの生成
        mMap = new LwfViewMap(mPresentationDB);

        // ブラック背景のビューを生成
        int depthBlack = DepthParams[Depth.BLACK];
        AddView("Black", null, depthBlack);

        // アニメーション用のビューを生成
        AddView("Common.Fade");

        // マップ更新
        show();
	}

    // ブラック背景のビューを生成
    public void ShowBlackView()
    {
        // Black is added only when this device check passes; otherwise the call does nothing, and
        // DismissBlackView below follows the same check.
        if (ClientCapability.Is4inchRetina() || ClientCapability.IsiPad())
        {
            int depthBlack = DepthParams[Depth.BLACK];
            AddView("Black", null, depthBlack);
        }
    }

    // ブラック背景のビューを削除
    public void DismissBlackView()
    {
        if (ClientCapability.Is4inchRetina() || ClientCapability.IsiPad())
        {
            RemoveView("Black");
        }
    }

    // マップ更新
    public void show()
    {
        // Depths are reassigned first so they reflect the current add order; every active view,
        // including ones already visible, then has its queued events cleared and is shown again.
        updateDepth();

        foreach (LwfIntegration view in mViews.Values)
        {
            view.ClearEvent();
            view.Show();
        }
    }
	
	public void Clear()
	{
        // false, so the Black view is removed as well.
        clearView(false);

        GameObject.Destroy(mMap.MapRoot);
	}

    public void ClearView()
    {
        clearView(true);
    }

    private void clearView(bool isRetainBlack)
    {
        // Keys are copied first because RemoveView deletes entries from mViews during the loop.
        List<string> keys = new List<string>();
        keys.AddRange(mViews.Keys);

        foreach (string key in keys)
        {
            if (key == "Black" && isRetainBlack)
            {
                continue;
            }
            // Destroy view.
            RemoveView(key);
        }

		// Resetting the main view lets a following ChangeView to the same name proceed instead of
		// returning early.
		mCurrentMainView = null;
    }

    public bool IsPrepared(string viewName)
    {
        return (FindPreparedView(viewName) != null);
    }

    public bool TryPopEvent(string viewName, out EventInfo ev)
    {
        ev = null;

        // Only active views are consulted, so a view that is still loading yields false.
        LwfIntegration lwf = FindPreparedView(viewName);
        if (lwf == null)
        {
            return false;
        }

        // イベント検索
        if (lwf.TryPopEvent(out ev) == false)
        {
            return false;
        }    

        // チュートリアル中ならイベントに応じて実行していいかを判断する
        TutorialEngine engine = TutorialEngine.GetInstance();
        if (engine.IsBusy)
        {
            // The tutorial command is the class name plus the event name; for example, view
            // Popup.Window with event OK gives PopupWindow.OK. A skipped event has already been
            // popped, so it is discarded and not returned later.
            string command = getClassName(viewName) + "." + ev.Name;
            if (engine.ShouldSkip(TutorialEvent.CommandEngine_Execute, command))
            {
                ev = null; // チュートリアルでスキップすべきイベントだった
                return false;
            }
            engine.Event(TutorialEvent.CommandEngine_Execute, command);
        }        

        return true;
    }

    public void PushEvent(string viewName, EventInfo ev)
    {
        // Ignored silently when the view is not active yet; ClearEvent below does the same.
        LwfIntegration lwf = FindPreparedView(viewName);
        if (lwf == null)
        {
            return;
        }

        lwf.PushEvent(ev);
    }

    public void ClearEvent(string viewName)
    {
        LwfIntegration lwf = FindPreparedView(viewName);
        if (lwf == null)
        {
            return;
        }

        lwf.ClearEvent();
    }

    /** ポップアップ */

    public bool IsInteractionBlocked
    {
        // While ErrorEngine reports busy this is false even if tags remain.
        get { return mBlockTagList.Count > 0 && ErrorEngine.IsBusy == false; }
    }

    public bool IsInteractive
    {
        get { return mPopup == false && IsInteractionBlocked == false; }
    }

    public void ShowPopup(
        LwfPopupWindow.WindowType		windowType = LwfPopupWindow.WindowType.L,
        LwfPopupWindow.BackgroundType	backgroundType = LwfPopupWindow.BackgroundType.NORMAL,
        LwfPopupWindow.Label			label = LwfPopupWindow.Label.SHOW,
        string message = "An unknown error occurred.", string message2 = "", string message3 = "", string message4 = "",
        int value1 = 0, int value2 = 0, int value3 = 0, int value4 = 0,
        int level = 0,
        int rarity = 0,
        int charmCount1 = -1, int charmCount2 = -1,
        UIAnimalData uiAnimalData = null,
        string openUrl = null,
        LwfPopupWindow.PrePopupDelegator prePopup = null, LwfPopupWindow.PostPopupDelegator postPopup = null,
        LwfPopupWindow.ButtonDelegator okPopup = null, LwfPopupWindow.ButtonDelegator cancelPopup = null, LwfPopupWindow.ButtonDelegator onFailure = null,
        bool keepShowing = false,
        bool isDisplayBanner = false,
        System.Object thumbnailData = null,
        System.Object thumbnailCharm1 = null,
        System.Object thumbnailCharm2 = null)
    {
        // Only one popup is tracked: while one is open, a new request is dropped and onFailure, if
        // given, is called instead.
        if (mPopup)
        {
            if (onFailure != null)
            {
                onFailure();
            }
            return;
        }
        // The WebView is hidden unless the popup shows a banner, but HidePopup makes it visible
        // again in both cases.
        if (!isDisplayBanner)
        {
            // WebViewを非表示にする
            WebViewEngine.Instance.SetVisibility(false);
        }
        mPopup = true;
        LwfPopupWindow.PostPopupDelegator post;
        // With keepShowing, the caller's postPopup is used as is and the popup stays until
        // HidePopup is called; otherwise the wrapper hides the popup first and then runs
        // postPopup.
        if (keepShowing)
        {
            post = postPopup;
        }
        else
        {
            post = delegate
            {
                HidePopup();
                if (postPopup != null)
                {
                    postPopup();
                }
            };
        }
        AddView("Popup.Window", new LwfPopupWindow.Data(windowType, backgroundType, label,
            message, message2, message3, message4,
            value1, value2, value3, value4,
            level, rarity, charmCount1, charmCount2, uiAnimalData, openUrl, isDisplayBanner,
            prePopup, post, okPopup, cancelPopup, thumbnailData, thumbnailCharm1, thumbnailCharm2),
            DepthParams[Depth.POPUP]);
        SoundEngine.GetInstance().PlaySE("Code.Popup");
    }

    public void HidePopup()
    {
        // mPopup is cleared even if the window view was already gone, which allows the next
        // ShowPopup.
        RemoveView("Popup.Window");
        mPopup = false;
        // WebViewを表示にする
        WebViewEngine.Instance.SetVisibility(true);
    }

    /** !ポップアップ */

    /** 入力禁止表示 */

    public bool IsInteractionBlockedBy(string tag)
    {
        return mBlockTagList.Contains(tag);
    }

    /// <summary>
    /// Adding the same tag twice has no extra effect, and one UnlockInteraction with that tag
    /// clears it.
    /// </summary>
    public void BlockInteraction(string tag, bool showCommonLoading = false)
    {
        if (mBlockTagList.Contains(tag) == false) {
            mBlockTagList.Add(tag);
        }
        if (showCommonLoading) {
            AddView("Common.Loading");
        }
    }

    public void UnlockInteraction(string tag, bool removeCommonLoading = true)
    {
        // The loading view is removed by default even when other tags still block input; pass
        // false to leave it in place.
        if (removeCommonLoading) {
            RemoveView("Common.Loading");
        }
        if (mBlockTagList.Contains(tag))
        {
            mBlockTagList.Remove(tag);
        }
    }

    /// <summary>
    /// Drops every tag at once, no matter which caller added it.
    /// </summary>
    public void AllowInteraction()
    {
        RemoveView("Common.Loading");
        mBlockTagList.Clear();
    }

    // トランジションアウトしたあとに実行するアクション
    public void ExecTransitionCloseAction()
    {
        // The action runs at most once, and the field is cleared whether or not an action was set.
        if (mTransitionCloseAction != null)
        {
            mTransitionCloseAction.Invoke();
        }
        mTransitionCloseAction = null;
    }

    // トランジションをかけるビューを追加する
    public bool ShowTransitionView(System.Action closed = null, bool commonLoading = false)
    {
        string viewName = "Common.Transition";
        // When the transition view already exists, no block, sound or close action is set, so the
        // earlier close action stays.
        if (mViews.ContainsKey(viewName))
        {
            // すでにあったら何もしない
            return false;
        }
        // Input stays blocked under the transition tag until RemoveTransitionView unlocks it.
        BlockInteraction(EdenConstants.COMMON_TRANSITION, commonLoading);
        SoundEngine.GetInstance().PlaySE("Code.Transition1stHalf");
        mTransitionCloseAction = closed;
        int depthTransition = DepthParams[Depth.TRANSITION];
        AddView(viewName, null, depthTransition);
        return true;
    }

    // トランジションをかけるビューを削除する
    public void RemoveTransitionView()
    {
        RemoveView("Common.Transition");
        UnlockInteraction(EdenConstants.COMMON_TRANSITION);
    }

    // 隣人へのトランジションをかけるビューを削除する
    public void RemoveNeighborTransitionView()
    {
        RemoveView("Window.Neighbor.Transition");
        UnlockInteraction(EdenConstants.NEIGHBOR_TRANSITION);
    }

    public void OpenTransitionEffect()
    {
        string viewName = "Common.Transition";
        // The open effect and its sound run only while the transition view exists, but the loading
        // view is removed either way.
        if (mViews.ContainsKey(viewName))
        {
            PresentationCommonTransitionModule module = new PresentationCommonTransitionModule();
            module.OpenTransition();

            SoundEngine.GetInstance().PlaySE("Code.Transition2ndHalf");
        }

        // ローディングを消すタイミングをトランジション開始時に
        RemoveView("Common.Loading");
    }
	
	// メインビューの組み替え
	public void ChangeView(string mainViewName, object pData = null, bool isRemovedDelay = false, string suffix = null)
	{
		// Changing to the current main view does nothing, not even the sound event.
		if(mCurrentMainView == mainViewName)
		{
			return;
		}

		Jalsato.Ville.ErrorEngine.Log(string.Format("[View] {0} -> {1}", mCurrentMainView, mainViewName));

        List<string> addingViews = new List<string>();
		
		// 現在のメインビュー削除
        if (mRemovingViews.Contains(mCurrentMainView) == false)
        {
		    // The outgoing main view is queued for removal; on the very first change it is null,
		    // which RemoveView ignores.
		    mRemovingViews.Add(mCurrentMainView);
        }
        // Leaving Menu.Main.Menu or Menu.Main.Animal also queues the matching .Left view.
        if (mCurrentMainView != null
            && mCurrentMainView.Equals("Menu.Main.Menu", System.StringComparison.Ordinal)
            && mRemovingViews.Contains("Menu.Main.Menu.Left") == false) {
            mRemovingViews.Add("Menu.Main.Menu.Left");
		}
		if (mCurrentMainView != null
			&& mCurrentMainView.Equals("Menu.Main.Animal", System.StringComparison.Ordinal)
			&& mRemovingViews.Contains("Menu.Main.Animal.Left") == false) {
			mRemovingViews.Add("Menu.Main.Animal.Left");
		}
		
		// 表示すべきメインビューを変更
		mCurrentMainView = mainViewName;
		
		// メニューに遷移する場合のみウィンドウを消す
		if (mainViewName.StartsWith("Window.Menu") && mRemovingViews.Contains("Info.Main") == false)
        {
            // Targets starting with Window.Menu queue Info.Main for removal, while any target
            // starting with Menu requests it.
            mRemovingViews.Add("Info.Main");
        }
		// メニューに遷移する場合ウィンドウを表示する
        if (mainViewName.StartsWith("Menu"))
        {
            addingViews.Add("Info.Main");
        }

        // Both active and still-loading views are scanned, so a sub menu that is mid-load is
        // queued for removal too.
        List<string> viewNames = new List<string>();
        viewNames.AddRange(mViews.Keys);
        viewNames.AddRange(mReservedViews);

        // サブメニューはときどき非表示にする
        foreach (string viewName in viewNames) {
			if (viewName.StartsWith("Menu.Sub.") && mRemovingViews.Contains(viewName) == false) {
                mRemovingViews.Add(viewName);
			}
		}
        // Dependent info views follow their sub menu: Info.Plant goes with Menu.Sub.Info.Plant,
        // and Info.Evolution goes with either the animal or the evolution sub menu.
        if( mRemovingViews.Contains("Menu.Sub.Info.Plant") &&
            mRemovingViews.Contains("Info.Plant") == false  ) {
            mRemovingViews.Add("Info.Plant");
        }

        // サブメニューはときどき非表示にする
        if (mRemovingViews.Contains("Menu.Sub.Info.Animal") ||
            mRemovingViews.Contains("Menu.Sub.Info.Evolution"))
        {
            if (mRemovingViews.Contains("Info.Evolution") == false)
            {
                mRemovingViews.Add("Info.Evolution");
            }
        }

        // ツリービューにいくときは日替わりと宿題の追加をする
        if (mainViewName.StartsWith("Menu.Main.Top") || mainViewName.StartsWith("Menu.Main.Menu"))
        {
            // トップへの遷移するときはくじ表示を行う可能性があるため常に再生成
            addingViews.Add("Menu.Sub.Event.Top");

            // 特別受け取りボックス
            addingViews.Add("Menu.Sub.Tab.Special");
            
            // The neighbor ticker needs a friend visit, no open friend random box, no neighbor
            // garden and a Top target.
            if (Game.Current.IsFriendCome
                && mainViewName.StartsWith("Menu.Main.Top") // 遷移先がランダムボックスあつめ画面の場合は非表示、遷移先がフレンドツリーの時は表示しなければならない
                && Game.Current.IsFriendRandomBoxOpen == false
                && Game.Current.IsNeighborGarden == false)
            {
                addingViews.Add("Menu.Sub.Ticker.Neighbor");
            }
            if (mainViewName.StartsWith("Menu.Main.Top"))
            {
                // 特別プライスボタン表示
                UserSalePackModel userSalePackModel = UserSalePackModel.Get(false);
                UserInvitePackModel userInvitePackModel = UserInvitePackModel.Get(false);
                if ((userSalePackModel != null && userSalePackModel.IsOpen()) ||
                     (userInvitePackModel != null && userInvitePackModel.IsOpen()))
                {
                    // The sale view is added at once with suffix "2" rather than through
                    // addingViews, so the keep-or-add check below does not apply to it.
                    ViewEngine.GetInstance().AddView("Menu.Sub.Sale", null, -1, "2");
                }

                if (UserPresentModel.Count > 0)
                {
                    addingViews.Add("Menu.Sub.Presentbox.Top");
                }
                addingViews.Add("Menu.Sub.Quest.Top");
                GachaInfoModel model = (GachaInfoModel)GachaInfoModel.Get(true);
                if (model.IsExistsGacha)
                {
                    addingViews.Add("Menu.Sub.Gacha.Menu");
                }
            }
            // Active map element state is cleared on every move to the top or menu screens.
            ActiveMapElementModule module = new ActiveMapElementModule();
            module.Clear();
        }

        // A requested view already queued for removal is taken off the removal list and kept as it
        // is instead of being added again; only the rest are added. For example, with
        // Menu.Sub.Quest.Top shown and Menu.Main.Top as target, the Menu.Sub. sweep queues it,
        // this loop unqueues it, and the existing instance stays.
        List<string> exceptViews = addingViews;
		addingViews = new List<string>();
        foreach (string nextView in exceptViews)
        {
            if (mRemovingViews.Remove(nextView) == false)
            {
                addingViews.Add(nextView);
            }
        }
					
        // mPreparing stops showViewIfLoaded, including calls from cached reuse or from load
        // callbacks that run before this method ends, from removing or showing anything until all
        // additions are queued.
        mPreparing = true;

        // 新規メインビュー追加
        AddView(mCurrentMainView, pData, DEPTH_UNDEFINED, suffix);

        foreach (string view in addingViews)
        {
            AddView(view);
        }

		// 不要ビュー削除
        if (isRemovedDelay == false)
        {
            foreach (string oldView in mRemovingViews)
            {
                RemoveView(oldView);
            }
            mRemovingViews.Clear();
        }

        mPreparing = false;

        // Shows at once if nothing is loading; otherwise the last load callback triggers the
        // removals and show.
        showViewIfLoaded();
		
		if(mainViewName.StartsWith("Window.Message"))
		{
			ActiveMapElementModule module = new ActiveMapElementModule();
			module.RevertMove();
		}

        SoundEngine.GetInstance().Event(mainViewName);
	}

    public bool HasView(string viewName)
    {
        return mViews.ContainsKey(viewName) || mReservedViews.Contains(viewName);
    }

    // ビューを追加
    public void AddView( string viewName, object pData = null, int depth = DEPTH_UNDEFINED, string suffix = null )
    {
        // The tutorial can veto a view; then there is no reservation, no depth and no sound event.
        if (TutorialEngine.GetInstance().ShouldAddView(viewName) == false)
        {
            // チュートリアルで生成が許可されていないビュー
            return;
        }

        // A name that is already active is not reloaded and pData is ignored; reserveView likewise
        // ignores names that are still loading.
        if (mViews.ContainsKey(viewName) == false)
        {
            // まだコリジョンマップにない
            reserveView(viewName, pData, suffix);
        }

        // Only the first depth given for a name is kept, and RemoveView does not clear it, so a
        // later AddView with a different depth leaves the earlier one in effect.
        if (depth != DEPTH_UNDEFINED && mDepthMap.ContainsKey(viewName) == false)
        {
            mDepthMap.Add(viewName, depth);
        }
        // The sound event fires on every accepted call, even when the view already existed.
        SoundEngine.GetInstance().Event(viewName);
    }

    // ビューを削除
    public void RemoveView(string viewName, bool purgeCache = false)
    {
        if (viewName == null || viewName == string.Empty)
        {
            return;
        }

        // Dropping the reservation makes the pending load callback destroy the view when it
        // finishes instead of activating it.
        if (mReservedViews.Contains(viewName))
        {
            mReservedViews.Remove(viewName);
        }

        LwfIntegration view = null;

        // キャッシングをクリアする
        if (purgeCache && mCachingViews.TryGetValue(viewName, out view))
        {
            mCachingViews.Remove(viewName);
            destroyView(view);
        }

        // 表示しているのであれば削除
        if (mViews.TryGetValue(viewName, out view))
        {
            mViews.Remove(viewName);
            mAddedOrderViews.Remove(viewName);

            // Cached views are only hidden and stay in mCachingViews, so reserveView can
            // reactivate them without loading.
            if (!purgeCache && mCachingViews.ContainsKey(viewName))
            {
                // キャッシング対象なら非表示するだけ
                view.Hide();
            }
            else
            {
                destroyView(view);
            }
        }
    }

    // インタラクティブフラグをセット
    public void SetInteractive(bool pInteractive)
    {
        foreach (LwfIntegration lwf in mViews.Values)
        {
            lwf.SetInteractive(pInteractive);
        }
    }

    // ロード完了してるビューを返す
	public LwfIntegration FindPreparedView(string viewName)
    {
        LwfIntegration view = null;
        if (mViews.TryGetValue(viewName, out view))
        {
            return view;
        }
        return null;
    }

	private void showViewIfLoaded()
    {
		// Waits until nothing is loading and ChangeView is not mid-update, so removals and showing
		// happen once, for the whole new screen.
		if (mReservedViews.Count > 0 || mPreparing) {
			return;
		}

		// 不要ビュー削除
		foreach (string oldView in mRemovingViews)
		{
			RemoveView(oldView);
		}
		mRemovingViews.Clear();
	
        // 次の表示する画面を準備する
        show();
    }

    // ビューをリザーブ
    private void reserveView(string viewName, object pData = null, string suffix = null)
    {
        // Already loading: the new pData and suffix are ignored.
        if (mReservedViews.Contains(viewName))
        {
            // ロード中なら何もしない
            return;
        }
        // Moving the name to the end of mAddedOrderViews gives a re-added view the newest
        // order-based depth.
        if (mAddedOrderViews.Contains(viewName))
        {
            mAddedOrderViews.Remove(viewName);
        }
        mAddedOrderViews.Add(viewName);
        
        // A cached instance becomes active at once and receives OnPostLoad again with isCached set
        // in pData, which is cast to Hashtable here.
        if (mCachingViews.ContainsKey(viewName))
        {
            // キャッシュがあれば使ってみる・・・

            LwfIntegration lwf = mCachingViews[viewName];
            mViews.Add(viewName, lwf);
            showViewIfLoaded();

            // IsCachedフラグON
            Hashtable hashTable = (Hashtable)pData;
            hashTable["isCached"] = true;
            lwf.OnPostLoad(pData);
            return;
        }

        // The name is reserved before Init, so the completion callback finds the reservation even
        // if it runs during Init.
        mReservedViews.Add(viewName);

        LwfIntegration view = createView(viewName);
        view.Init(mPresentationDB, getLwfPath(viewName, suffix), pData,

            // ロード完了したとき
            delegate()
            {
                // ビュー隠す
                view.Hide();

                // Loaded views stay hidden until show(). Cacheable names are stored on first load,
                // so their later removal only hides them.
                if (mReservedViews.Contains(viewName))
                {
                    if (cacheViewNameList.Contains(viewName))
                    {
                        // キャッシング対象
                        mCachingViews[viewName] = view;
                    }
                    mViews.Add(viewName, view);
                    mReservedViews.Remove(viewName);
                    showViewIfLoaded();
                }
                else
                {
                    // 予約クリア済み
                    destroyView(view);
                }
            }
        );
    }

    private void updateDepth()
    {
        // order counts only active views without a fixed depth, in add order; for example,
        // Common.Fade then Menu.Main.Top get 39000 and 38000, while Black keeps 500. Views still
        // loading are skipped and use no step.
        int order = 0;
        foreach (string viewName in mAddedOrderViews)
        {
            int depth = BOTTOM_DEPTH;

            if (mViews.ContainsKey(viewName))
            {
                if (mDepthMap.ContainsKey(viewName))
                {
                    depth = mDepthMap[viewName];
                }
                else
                {
                    order ++;
                    depth -= VIEW_DEPTH_SPACE * order;
                }
                
                // From the 41st order-based view the value would fall below 0, so it is clamped to
                // 0 with a warning.
                if (depth < 0)
                {
                    ErrorEngine.LogWarning("AddView out of range depth={0} view={1}", depth, viewName);
                    depth = 0;
                }
                mViews[viewName].SetDepth(depth);
            }
        }
    }

    private LwfIntegration createView(string viewName)
    {
        // The class name is the view name without dots: Common.Fade gives a GameObject named
        // CommonFade and a component type looked up as LwfCommonFade. If no such type resolves,
        // the base LwfIntegration is added instead.
        string className = getClassName(viewName);
        GameObject p = new GameObject(className);
        System.Type t = System.Type.GetType("Lwf" + className);
        if (t != null)
        {
            return (LwfIntegration)p.AddComponent(t);
        }
        else
        {
            return p.AddComponent<LwfIntegration>();
        }
    }

    private void destroyView(LwfIntegration lwf)
    {
        // The view's own Destroy runs before its GameObject is destroyed.
        lwf.Destroy();
        GameObject.Destroy(lwf.gameObject);
    }

    private string getClassName(string viewName)
    {
        return viewName.Replace(".", string.Empty);
    }

    private string getLwfPath(string viewName, string suffix = null)
    {
        // For example, Menu.Sub.Sale with suffix 2 gives Eden/Lwf/Menu/Sub/Sale/MenuSubSale2;
        // without a suffix the path ends at MenuSubSale.
        if( suffix != null ) {
            return "Eden/Lwf/" + viewName.Replace(".", "/") + "/" + viewName.Replace(".", string.Empty) + suffix;
        }
        return "Eden/Lwf/" + viewName.Replace(".", "/") + "/" + viewName.Replace(".", string.Empty);
    }

    /// <summary>
    /// Views whose load has finished, by name; only these are shown, given depths and sent events.
    /// </summary>
    private Dictionary<string, LwfIntegration> mViews;

    /// <summary>
    /// Loaded instances of cacheable views; an entry can be hidden and absent from mViews.
    /// </summary>
    private Dictionary<string, LwfIntegration> mCachingViews;

    /// <summary>
    /// Names in the order they were last reserved; this order drives order-based depth and may
    /// still hold names that are no longer active.
    /// </summary>
    private List<string> mAddedOrderViews;

    /// <summary>
    /// Names whose load has started but not finished.
    /// </summary>
    private List<string> mReservedViews;

    /// <summary>
    /// Fixed depth per name; the first value recorded wins.
    /// </summary>
    private Dictionary<string, int> mDepthMap;

    private string mCurrentMainView;

    /// <summary>
    /// Views waiting to be removed once the new screen is ready.
    /// </summary>
    private List<string> mRemovingViews;

    private System.Action mTransitionCloseAction;

    private System.Action mTransitionFadeOutAction;

    protected LwfViewMap mMap;

    /// <summary>
    /// True while ChangeView is queuing views.
    /// </summary>
    private bool mPreparing;

    /// <summary>
    /// Whether the single tracked popup is open.
    /// </summary>
    private bool mPopup;
}
