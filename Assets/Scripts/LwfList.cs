/*
 * Drives a scrolling grid of LWF cells in which a fixed set of cell movies, named by row and
 * column prefixes, is reused as the list scrolls. Each cell is refilled for whichever item index
 * it currently shows. Each frame, UpdateLWF captures pointer input, runs the current state of a
 * state machine (init, normal, press, move, decelerate, indicator scroll), then executes and
 * renders the LWF. The states write a requested scroll position that AdjustScroll clamps; from it
 * AdjustScroll derives the first visible item and the sub-item remainder, moves the list and
 * indicator, and calls UpdateCells when the first item changes. UpdateCells fills visible cells
 * and builds attached LWFs for a cache window, which UpdateAttachLWFs then attaches, detaches or
 * destroys.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using Jalsato.Ville;
using jalsato.system.handler;

/// <summary>
/// LWF Listクラス
/// </summary>
/// <description>
/// LWFのリストを使用するならこの機能を呼び出す
/// </description>
public class LwfList : LwfIntegration {
    /// <summary>
    /// Delegate types that setDelegators matches against public methods named List, ItemCount and
    /// ScrollHorizontal on the configured class.
    /// </summary>
    public delegate bool BoolDelegator();
    public delegate int IntDelegator();
    public delegate void ListDelegator(LwfIntegration pLwf, LWF.Movie pMovie, int pIndex);

    /// <summary>
    /// Pointer position of the current frame; int.MinValue on both axes means no pointer, which the
    /// states test as -2147483648f.
    /// </summary>
    protected Vector2 mPoint;

    /// <summary>
    /// Press flag of the current frame; it is only refreshed while lwf.interactive, otherwise the
    /// previous value stays.
    /// </summary>
    protected bool mPress;

    /// <summary>
    /// Release flag of the current frame, refreshed under the same condition as mPress.
    /// </summary>
    protected bool mRelease;

    /// <summary>
    /// Frames the pointer has stayed still during StateMove; it stops counting at 3, and any value
    /// above 2 cancels the fling on release.
    /// </summary>
    protected int mStationaryFrames;

    /// <summary>
    /// Button under the pointer this frame, or null when there is no pointer.
    /// </summary>
    protected LWF.Button mButton;
    //使用するLWFにリストとして設計されたレイアウトが必要
    protected string mItemPrefix = null;

    //リストの行数
    public int Row = 1;

    //リストの列数
    public int Column = 1;

    /// <summary>
    /// Keyed first by the child movie name given to SetMovieDelegate, then by the full name of the
    /// parent movie whose delegate should run.
    /// </summary>
    protected Dictionary<string, Dictionary<string, Action<LWF.Movie>>> mMovieEventDelegates;

    // 繰り返しを防ぐ
    protected bool mExecuted = false;

    //リストのアイテム数
    protected IntDelegator mNumItemCountDelegator = null;

    //横方向にスクロールするか
    protected BoolDelegator mScrollHorizontalDelegator = null;

    //リストの更新をUpdateCellsのタイミングで更新するようにします
    protected ListDelegator mListDelegator = null;

    /// <summary>
    /// Holds the current state method; InitState creates it starting at StateInitCells and
    /// ExecState runs it once per frame.
    /// </summary>
    private StateMachine mStateMachine;

    /// <summary>
    /// Latest pointer position seen while dragging; with the two fields below it forms a
    /// three-sample history used to pick the fling speed.
    /// </summary>
    private Vector2 mLastPoint;

    /// <summary>
    /// Pointer position one sample before mLastPoint.
    /// </summary>
    private Vector2 mBeforeLastPoint;

    /// <summary>
    /// Pointer position two samples before mLastPoint.
    /// </summary>
    private Vector2 mPenultimateLastPoint;

    /// <summary>
    /// Per-frame fling step added to mScrollPosition in StateDecelerate, shrunk by
    /// mDecelerationRate each frame.
    /// </summary>
    private Vector2 mScrollDistance;

    /// <summary>
    /// Drag accumulated since the press began; once its length passes
    /// ScreenParameters.DragStartThreshold the press becomes a drag.
    /// </summary>
    private Vector2 mTotalScrollDistance;

    /// <summary>
    /// Requested scroll position, not yet clamped; 0 is the start of the list and more negative
    /// values scroll further in.
    /// </summary>
    private Vector2 mScrollPosition;

    /// <summary>
    /// Last list offset passed to mScrollEvent; InitState seeds it with the most negative float so
    /// the first AdjustScroll always fires the event.
    /// </summary>
    private Vector2 mOldListPosition;

    /// <summary>
    /// Scroll position after clamping to the scrollable range by AdjustScroll.
    /// </summary>
    private Vector2 mCurrentPosition;

    /// <summary>
    /// Head marker position of the indicator; the tail marker minus this gives the indicator's
    /// travel length.
    /// </summary>
    private Vector2 mListIndicatorHeadBasePosition;

    private Vector2 mListIndicatorTailBasePosition;

    /// <summary>
    /// Multiplier applied to the fling step each frame; at 0.95 a 40 px step falls to 1 px or less
    /// after 72 frames.
    /// </summary>
    private float mDecelerationRate;

    /// <summary>
    /// Fling step in pixels at or below which deceleration ends.
    /// </summary>
    private static float DecelerationTolerance = 1;

    /// <summary>
    /// True only when the last AdjustScroll left the position inside the range without clamping;
    /// deceleration ends when it is false.
    /// </summary>
    private bool mScrolling;

    /// <summary>
    /// True for vertical scrolling; OnLoad derives it from ScrollHorizontal.
    /// </summary>
    private bool mVertical;

    /// <summary>
    /// Index of the item shown in the Row0 Column0 cell; cell positions and the visible range are
    /// computed relative to it.
    /// </summary>
    private int mItemOffset;

    /// <summary>
    /// Total number of items, as set by InitList.
    /// </summary>
    private int mItemCount;

    /// <summary>
    /// When false, StatePress stops accumulating drag distance, so a press can no longer turn into
    /// a drag.
    /// </summary>
    private bool mIsScrollEnabled = true;

    /// <summary>
    /// Number of physical cell rows in the LWF.
    /// </summary>
    private int mNumberOfRowsInLWF;

    /// <summary>
    /// Number of physical cell columns in the LWF.
    /// </summary>
    private int mNumberOfColumnsInLWF;

    /// <summary>
    /// Logical row count of the whole list; for a vertical list of 10 items in 3 columns it is
    /// ceil(10/3) = 4.
    /// </summary>
    private int mNumberOfRows;

    /// <summary>
    /// Logical column count of the whole list; for a horizontal list it is the item count divided
    /// by the LWF rows, rounded up.
    /// </summary>
    private int mNumberOfColumns;

    //リストのキャッシュの個数
    private int mCacheNum;

    /// <summary>
    /// Index of the item in the last cell, equal to mItemOffset plus the cell count minus 1; it can
    /// exceed the last real item.
    /// </summary>
    private int mItemLast;

    /// <summary>
    /// First item index whose attached LWFs are kept, clamped to 0.
    /// </summary>
    private int mCacheTop;

    /// <summary>
    /// Last item index whose attached LWFs are kept, clamped to mItemCount - 1.
    /// </summary>
    private int mCacheBottom;

    /// <summary>
    /// Attached-LWF groups destroyed since the last ExecState; a nonzero count makes ExecState run
    /// GC.Collect.
    /// </summary>
    private int mDestroyed;

    /// <summary>
    /// Receives the integer list offset from AdjustScroll; the default adds it to the List movie's
    /// current coordinates.
    /// </summary>
    private Action<int, int> mScrollEvent;

    /// <summary>
    /// Called with item index and cell movie for each cell that shows a real item.
    /// </summary>
    private Action<int, LWF.Movie> mCellUpdateEvent;

    /// <summary>
    /// Called with index and cell movie for each cell past the last item.
    /// </summary>
    private Action<int, LWF.Movie> mCellDisableEvent;

    /// <summary>
    /// Per-cell button handlers keyed as "button_row_column", built by
    /// SetButtonEventHandlerForCell.
    /// </summary>
    private Dictionary<string, ButtonEventHandler> mButtonEventHandlerDictionary;

    /// <summary>
    /// Handler for the cell button pressed in StateNormal, or null if no handler matches.
    /// </summary>
    private ButtonEventHandler mTargetButtonEventHandler;

    /// <summary>
    /// Top-left corner of the visible scroll area, read from a marker movie in PrepareList.
    /// </summary>
    private Vector2 mScrollAreaTopLeft;

    /// <summary>
    /// Bottom-right corner of the scroll area, including mScrollAreaBottomRightExtend on y.
    /// </summary>
    private Vector2 mScrollAreaBottomRight;

    /// <summary>
    /// First row marker; mRowAreaNextPosition minus this is the pitch of one row or column.
    /// </summary>
    private Vector2 mRowAreaTopLeft;

    /// <summary>
    /// Position of the marker for the next row or column.
    /// </summary>
    private Vector2 mRowAreaNextPosition;

    /// <summary>
    /// Button captured in StateNormal and passed on to the focus, unfocus and select handlers.
    /// </summary>
    private LWF.Button mTargetButton;

    /// <summary>
    /// Instance path prefix of the rows, also used in StateNormal to tell if a pressed button is
    /// inside a cell.
    /// </summary>
    private string mInstanceNameRowPrefixForFocus;

    /// <summary>
    /// Column part of the cell instance path, appended after the row index.
    /// </summary>
    private string mInstanceNameColumnPrefixForFocus;

    /// <summary>
    /// Item index to center on at the next AdjustScroll; -1 means no jump is pending.
    /// </summary>
    private int mScrollItemOffset = -1;

    /// <summary>
    /// Attached LWFs per item index, created in UpdateCells and maintained by UpdateAttachLWFs.
    /// </summary>
    private Dictionary<int, List<AttachLWFData>> mAttachLWFs;

    /// <summary>
    /// Factories run once for each item index in the cache window.
    /// </summary>
    private List<AttachLWFConstructorData> mAttachLWFConstructors;

    /// <summary>
    /// Set by the PrepareList handler for this marker; StateInitCells waits until all six marker
    /// flags are set, unless the indicator is hidden.
    /// </summary>
    private bool mIsSetScrollAreaTopLeft = false;

    private bool mIsSetScrollAreaBottomRight = false;

    private bool mIsSetRowAreaTopLeft = false;

    private bool mIsSetRowAreaNextPosition = false;

    private bool mIsSetListIndicatorHeadBasePosition = false;

    private bool mIsSetListIndicatorTailBasePosition = false;

    /// <summary>
    /// Cleared by HideListIndicator; while false, AdjustScroll returns immediately and
    /// StateInitCells no longer waits for the markers.
    /// </summary>
    private bool mVisibleListIndicator = true;

    /// <summary>
    /// Added to the bottom-right marker's y when it is read, extending the scroll area downward.
    /// </summary>
    protected float mScrollAreaBottomRightExtend = 0;

    /// <summary>
    /// クラス名から各デリゲータを設定する
    /// </summary>
    protected override void setDelegators(string pClassName) {
        // If the named type is not found, none of the three delegators are set and this class's
        // own virtual methods are used.
        var classType = Type.GetType(pClassName);
        if (classType != null) {
            var mi = classType.GetMethod("List");
            if (mi != null) {
                // CreateDelegate throws if the found method's signature does not match the
                // delegate type.
                mListDelegator = (ListDelegator)Delegate.CreateDelegate(typeof(ListDelegator), mi);
            }

            mi = classType.GetMethod("ItemCount");
            if (mi != null) {
                mNumItemCountDelegator = (IntDelegator)Delegate.CreateDelegate(typeof(IntDelegator), mi);
            }

            mi = classType.GetMethod("ScrollHorizontal");
            if (mi != null) {
                mScrollHorizontalDelegator = (BoolDelegator)Delegate.CreateDelegate(typeof(BoolDelegator), mi);
            }
        }

        // The base class sets its own delegators from the same class name.
        base.setDelegators(pClassName);
    }

    /// <summary>
    /// LWF更新処理
    /// </summary>
    /// <description>
    /// LWFの更新処理とゲーム内の処理を隔絶させます
    /// </description>
    public override void UpdateLWF(float tick, int pointX, int pointY, bool press, bool release) {
        // Nothing runs, not even the state machine, until an LWF is loaded.
        if (lwf == null) {
            return;
        }

        // Input is only sampled while the LWF is interactive; otherwise the states see the
        // previous frame's values.
        if (lwf.interactive) {
            mPoint = new Vector2(pointX, pointY);
            mPress = press;
            mRelease = release;

            // The int.MinValue sentinel means no pointer, so no button is hit-tested.
            if (pointX != int.MinValue && pointY != int.MinValue) {
                mButton = lwf.InputPoint(pointX, pointY);
            } else {
                mButton = null;
            }
        }

        // The state runs before lwf.Exec, so list moves and cell refills made this frame are in
        // this frame's execution and render.
        ExecState(tick);
        lwf.Exec(tick, null);
        lwf.ForceExecWithoutProgress();

        //リストが正常に挙動していない場合の保険
        if (!mExecuted) {
            mExecuted = true;
            UpdateCells();
        }

        lwf.Render();
    }

    /// <summary>
    /// Per-cell fill hook, called from the default cell update event after the reflected List
    /// delegator.
    /// </summary>
    public virtual void List(LWF.Movie pMovie, int pIntdex)
    {

    }

    /// <summary>
    /// Default item count, replaced by the reflected ItemCount delegator when one was found.
    /// </summary>
    public virtual int ItemCount()
    {
        return 100;
    }

    /// <summary>
    /// Default scroll direction (vertical), replaced by the reflected ScrollHorizontal delegator
    /// when one was found.
    /// </summary>
    public virtual bool ScrollHorizontal()
    {
        return false;
    }

    /// <summary>
    /// PrepareList registers the marker handlers before InitList starts the state machine that
    /// waits on them.
    /// </summary>
    public override void OnLoad()
    {
        base.OnLoad();

        mIsList = true;

        PrepareList();

        //リスト初期設定

        int itemCount = ItemCount();

        if (mNumItemCountDelegator != null)
        {
            itemCount = mNumItemCountDelegator();
        }

        // The name holds the opposite of its meaning: true means vertical, and it is passed to
        // InitList as pVertical.
        var horizontalScroll = !ScrollHorizontal();
        if (mScrollHorizontalDelegator != null)
        {
            horizontalScroll = !mScrollHorizontalDelegator();
        }

        int squareCount;
        Row = Column = 1;

        // The grid size comes from the highest NameN string in the LWF data, plus one; strings
        // Row0 to Row2 give Row = 3, and no match leaves 1.
        foreach (string str in lwf.data.strings)
        {
            if (str.StartsWith("Column") && int.TryParse(str.Replace("Column", string.Empty), out squareCount))
            {
                Column = Math.Max(Column, squareCount + 1);
            }
            else if (str.StartsWith("Row") && int.TryParse(str.Replace("Row", string.Empty), out squareCount))
            {
                Row = Math.Max(Row, squareCount + 1);
            }
        }

        // The reflected List delegator, if any, runs first, then the virtual List, for the same
        // cell.
        Action<int, LWF.Movie> defaultCellUpdateEvent = (index, movie) =>
        {
            if (mListDelegator != null)
            {
                mListDelegator(this, movie, index);
            }

            List(movie, index);
        };

        // The cache size is 0 here, so attached LWFs only exist for the visible items.
        InitList(itemCount, Row, Column, horizontalScroll, 0.95f, "_root.Pane.List.Row", ".Column", defaultCellUpdateEvent);

        // This check runs after InitList has already reset the list state.
        if (mClassName == null)
        {
            throw new Exception("please call this function after SetDelegators!");
        }

        string[] selectEventButtonName =
        {
            "Hit"
        };

        // Each cell's "Hit" button fires "HitEvent" with the item index on release.
        registerSelectEventButton(selectEventButtonName);

        // Covers every cell path named by the same prefixes that InitList and the focus lookup
        // use.
        for (int i = 0; i < Row; i++)
        {
            for (int j = 0; j < Column; j++)
            {
                UseTextWithMovie("_root.Pane.List.Row" + Convert.ToString(i) + ".Column" + Convert.ToString(j));
            }
        }

        if (mPostInitListDelegator != null) {
            mPostInitListDelegator(this);
        }

        OnPostInitList();
    }

    /// <summary>
    /// 特定のMovieと対応した関数をセットする
    /// </summary>
    /// <param name='pMovieName'>
    /// 特定の名前最後までの名前を記述
    /// </param>
    /// <param name='pDelegate'>
    /// 実行される関数
    /// </param>
    public void SetMovieDelegate(LWF.Movie pMovie, string pMovieName, Action<LWF.Movie> pDelegate) {
        // The outer dictionary is created on first use.
        if (mMovieEventDelegates == null) {
            mMovieEventDelegates = new Dictionary<string, Dictionary<string, Action<LWF.Movie>>>();
        }

        Dictionary<string, Action<LWF.Movie>> actions;
        // The first registration for a child name installs the one LWF handler for that name;
        // later ones only add parent entries.
        if (!mMovieEventDelegates.TryGetValue(pMovieName, out actions)) {
            mMovieEventDelegates[pMovieName] = new Dictionary<string, Action<LWF.Movie>>();
            lwf.SetMovieEventHandler(pMovieName, (m) =>
            {
                // Runs only the first registered parent whose full name prefixes the loaded
                // movie's full name, then stops.
                foreach (var r in mMovieEventDelegates[pMovieName].Keys) {
                    if (m.GetFullName().StartsWith(r)) {
                        mMovieEventDelegates[pMovieName][r](m);
                        break;
                    }
                }
            }, null, null, null, null, null);
        }

        // Registering the same parent again replaces its delegate.
        mMovieEventDelegates[pMovieName][pMovie.GetFullName()] = pDelegate;

        // If the child already exists under the parent, the delegate runs now instead of waiting
        // for a load event.
        var movie = pMovie[pMovieName];
        if (movie != null) {
            pDelegate(movie);
        }
    }

    public virtual void OnPostInitList() {
    }

    /// <summary>
    /// For each name, every cell gets a select handler that fires NameEvent, with default focus and
    /// unfocus animations.
    /// </summary>
    protected void registerSelectEventButton(string[] tSelectEventButtonName) {
        foreach (string t in tSelectEventButtonName) {
            string tEventName = t + "Event";
            Action<int, LWF.Button> tEvent = (index, button) =>
            {
                // All cells go back to "Normal" before the event fires, so no cell stays in its
                // pressed look.
                ClearFocus();
                FireEvent(tEventName, index, index);
            };

            SetButtonEventHandlerForCell(t, null, null, tEvent);
        }
    }

    public void PrepareList()
    {
        // Each marker's translation divided by its scale gives its position in unscaled units;
        // translateX 200 at scaleX 2 gives x = 100.
        Action<LWF.Movie> scrollAreaTopLeft = (m) =>
        {
            var matrix = m.matrix;
            mScrollAreaTopLeft = new Vector2(matrix.translateX / matrix.scaleX, matrix.translateY / matrix.scaleY);
            mIsSetScrollAreaTopLeft = true;
        };

        SetMovieEventHandler("ScrollAreaTopLeft", null, null, null, null, null, scrollAreaTopLeft);

        Action<LWF.Movie> scrollAreaBottomRight = (m) =>
        {
            var matrix = m.matrix;
            mScrollAreaBottomRight = new Vector2(matrix.translateX / matrix.scaleX, matrix.translateY / matrix.scaleY);

            // The extension is applied each time the marker is read, not accumulated.
            mScrollAreaBottomRight.y += mScrollAreaBottomRightExtend;

            mIsSetScrollAreaBottomRight = true;
        };

        SetMovieEventHandler("ScrollAreaBottomRight", null, null, null, null, null, scrollAreaBottomRight);

        Action<LWF.Movie> rowAreaTopLeft = (m) =>
        {
            var matrix = m.matrix;
            mRowAreaTopLeft = new Vector2(matrix.translateX / matrix.scaleX, matrix.translateY / matrix.scaleY);
            mIsSetRowAreaTopLeft = true;
        };

        SetMovieEventHandler("RowAreaTopLeft", null, null, null, null, null, rowAreaTopLeft);

        Action<LWF.Movie> rowAreaNextPosition = (m) =>
        {
            var matrix = m.matrix;
            mRowAreaNextPosition = new Vector2(matrix.translateX / matrix.scaleX, matrix.translateY / matrix.scaleY);
            mIsSetRowAreaNextPosition = true;
        };

        SetMovieEventHandler("RowAreaNextPosition", null, null, null, null, null, rowAreaNextPosition);

        Action<LWF.Movie> listIndicatorHeadBase = (m) =>
        {
            var matrix = m.matrix;
            mListIndicatorHeadBasePosition = new Vector2(matrix.translateX / matrix.scaleX, matrix.translateY / matrix.scaleY);
            mIsSetListIndicatorHeadBasePosition = true;
        };

        SetMovieEventHandler("ListIndicatorHeadBase", null, null, null, null, null, listIndicatorHeadBase);

        Action<LWF.Movie> listIndicatorTailBase = (m) =>
        {
            var matrix = m.matrix;
            mListIndicatorTailBasePosition = new Vector2(matrix.translateX / matrix.scaleX, matrix.translateY / matrix.scaleY);
            mIsSetListIndicatorTailBasePosition = true;
        };

        SetMovieEventHandler("ListIndicatorTailBase", null, null, null, null, null, listIndicatorTailBase);
    }

    /// <summary>
    /// Resets all list state and restarts the state machine, so constructors and cell handlers
    /// registered before it are discarded.
    /// </summary>
    public void InitList(int pItemCount = 0, int pNumberOfRowsInLWF = 1, int pNumberOfColumnsInLWF = 1, bool pVertical = true, float pDecelerationRate = 0.95f, string pRowPrefix = "_root.Pane.List.Row", string pColumnPrefix = ".Column", Action<int,LWF.Movie> pCellUpdateEvent = null, Action<int, LWF.Movie> pCellDisableHandler = null, Action<int, int> pScrollEvent = null,int pCacheNum=0)
    {
        // Attached LWFs of the previous setup are detached and destroyed before the dictionaries
        // are replaced.
        ClearAttachLWFs();

        mItemCount = pItemCount;
        mNumberOfRowsInLWF = pNumberOfRowsInLWF;
        mNumberOfColumnsInLWF = pNumberOfColumnsInLWF;

        // Only the scroll axis grows with the item count; the other axis keeps the LWF cell count.
        if (pVertical)
        {
            mNumberOfRows = (int)Mathf.Ceil((float)mItemCount / (float)mNumberOfColumnsInLWF);
            mNumberOfColumns = mNumberOfColumnsInLWF;
        }
        else
        {
            mNumberOfColumns = (int)Mathf.Ceil((float)mItemCount / (float)mNumberOfRowsInLWF);
            mNumberOfRows = mNumberOfRowsInLWF;
        }

        mScrollEvent = pScrollEvent;
        mCellUpdateEvent = pCellUpdateEvent;
        mCellDisableEvent = pCellDisableHandler;
        mVertical = pVertical;
        mDecelerationRate = pDecelerationRate;
        mInstanceNameRowPrefixForFocus = pRowPrefix;
        mInstanceNameColumnPrefixForFocus = pColumnPrefix;
        mButtonEventHandlerDictionary = new Dictionary<string, ButtonEventHandler>();
        mScrollPosition = Vector2.zero;
        mItemOffset = 0;
        mAttachLWFs = new Dictionary<int, List<AttachLWFData>>();
        mAttachLWFConstructors = new List<AttachLWFConstructorData>();

        mCacheNum = pCacheNum;
        // A negative cache size means one full screen of cells; 3 rows by 2 columns gives 6.
        if (mCacheNum<0) {
            mCacheNum = pNumberOfRowsInLWF*mNumberOfColumnsInLWF;
        }

        // The default moves the LWF movie named "List" by the given offset from its current
        // coordinates.
        if (mScrollEvent == null)
        {
            mScrollEvent = (x, y) =>
            {
                var list = lwf["List"];
                if (list != null)
                {
                    list.MoveTo(list.GetX() + x, list.GetY() + y);
                }
            };
        }

        // Restarts at StateInitCells and resets the clamped position.
        InitState();
    }

    public override void OnDestroy()
    {
        // Attached LWFs are destroyed before the base class tears down the LWF.
        ClearAttachLWFs();

        base.OnDestroy();
    }

    /// <summary>
    /// Each item's group is detached, then its GameObjects are destroyed, and the count prompts a
    /// GC.Collect in the next ExecState.
    /// </summary>
    private void ClearAttachLWFs()
    {
        if (mAttachLWFs != null)
        {
            foreach (var r in mAttachLWFs)
            {
                DetachLWFs(r.Value);
                DestroyLWFs(r.Value);
                this.mDestroyed++;
            }
        }
    }

    /// <summary>
    /// Builds a cell path such as "_root.Pane.List.Row1.Column2" from the stored prefixes.
    /// </summary>
    private string GetInstanceNameForFocus(int tRowIndex, int tColumnIndex)
    {
        string tInstanceNameForFocus = String.Format("{0}{1}{2}{3}", mInstanceNameRowPrefixForFocus, tRowIndex, mInstanceNameColumnPrefixForFocus, tColumnIndex);
        return tInstanceNameForFocus;
    }

    /// <summary>
    /// Handlers are made for each physical cell; null focus or unfocus events fall back to playing
    /// "Press" or "Normal" on that cell.
    /// </summary>
    public void SetButtonEventHandlerForCell(string pButtonName, Action<int, LWF.Button> pFocusEvent = null, Action<int, LWF.Button> pUnfocusEvent = null, Action<int, LWF.Button> pSelectEvent = null)
    {
        for (int r = 0; r < mNumberOfRowsInLWF; r++)
        {
            for (int c = 0; c < mNumberOfColumnsInLWF; c++)
            {
                // The path is captured per iteration, so each default closure addresses its own
                // cell.
                string instanceNameForFocus = GetInstanceNameForFocus(r, c);
                
                Action<int, LWF.Button> focusEvent = pFocusEvent ?? ((index, button) =>
                {
                    var movie = lwf[instanceNameForFocus];
                    
                    if (movie == null) {
                        return;
                    }
                    
                    movie.GotoAndPlay("Press");
                });

                Action<int, LWF.Button> unfocusEvent = pUnfocusEvent ?? ((index, button) =>
                {
                    var movie = lwf[instanceNameForFocus];
                    
                    if (movie == null) {
                        return;
                    }
                    
                    movie.GotoAndPlay("Normal");
                });

                // The key format matches the one StateNormal builds from the pressed button's name
                // and parsed row and column.
                string tButtonEventHandlerKey = String.Format("{0}_{1}_{2}", pButtonName, r, c);
                mButtonEventHandlerDictionary[tButtonEventHandlerKey] = new ButtonEventHandler(r, c,
                    mNumberOfRowsInLWF, mNumberOfColumnsInLWF, mVertical, focusEvent, unfocusEvent, pSelectEvent);
            }
        }
    }

    /// <summary>
    /// InitList replaces the constructor list, so constructors must be added after it.
    /// </summary>
    public void AddAttachLWFConstructor(string pTargetMovieSuffix, Func<int, LwfBase> pConstructor)
    {
        mAttachLWFConstructors.Add(new AttachLWFConstructorData(pTargetMovieSuffix, pConstructor));
    }

    /// <summary>
    /// The offset is used at the next AdjustScroll, which centers that item and cancels any fling.
    /// </summary>
    public void SetScrollPosition(int pItemOffset)
    {
        mScrollItemOffset = pItemOffset;
    }

    /// <summary>
    /// Builds each item's attached LWFs only once; they start deactivated, and null results are
    /// stored too so they are skipped later.
    /// </summary>
    private void ConstructAttachLWFs(int pItemIndex)
    {
        if (mAttachLWFConstructors.Count == 0) {
            return;
        }

        List<AttachLWFData> lwfList;
        if (mAttachLWFs.TryGetValue(pItemIndex, out lwfList)) {
            return;
        }

        lwfList = new List<AttachLWFData>();
        foreach (var data in mAttachLWFConstructors)
        {
            var lwf = data.AttachLWFConstructor(pItemIndex);
            if (lwf != null)
            {
                lwf.Deactivate();
            }
            lwfList.Add(new AttachLWFData(data.TargetMovieSuffix, lwf));
        }
        mAttachLWFs[pItemIndex] = lwfList;
    }

    /// <summary>
    /// Cell row relative to the first visible item; with offset 6 and 3 columns, item 10 gives
    /// (10-6)/3 = row 1.
    /// </summary>
    protected int GetRow(int pItemIndex)
    {
        if (mNumberOfColumnsInLWF == 0) {
            return 0;
        }
        int itemIndex = pItemIndex - mItemOffset;
        return itemIndex / mNumberOfColumnsInLWF;
    }

    /// <summary>
    /// Cell column relative to the first visible item; the same example gives (10-6)%3 = column 1.
    /// </summary>
    protected int GetColumn(int pItemIndex)
    {
        if (mNumberOfColumnsInLWF == 0) {
            return 0;
        }
        int itemIndex = pItemIndex - mItemOffset;
        return itemIndex % mNumberOfColumnsInLWF;
    }

    /// <summary>
    /// Finds the cell showing the item and attaches each LWF under the child movie that matches its
    /// suffix.
    /// </summary>
    private void AttachLWFs(int pItemIndex, List<AttachLWFData> pAttachLWFs)
    {
        int row = GetRow(pItemIndex);
        int column = GetColumn(pItemIndex);
        string instanceNameForFocus = GetInstanceNameForFocus(row, column);
        LWF.Movie movie = lwf[instanceNameForFocus];
        if (movie == null) {
            return;
        }
        foreach (AttachLWFData data in pAttachLWFs)
        {
            if (data.LwfBase == null)
            {
                continue;
            }
            LWF.Movie searchedMovie = movie.SearchMovieInstance(data.TargetMovieSuffix);
            if (searchedMovie == null) {
                continue;
            }
            // The GameObject is activated only when attaching succeeds.
            if (data.LwfBase.AttachToParentAt(searchedMovie.GetFullName()))
            {
                data.LwfBase.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Deactivates and detaches each LWF but keeps it for reuse.
    /// </summary>
    private void DetachLWFs(List<AttachLWFData> pAttachLWFs)
    {
        foreach (AttachLWFData data in pAttachLWFs)
        {
            if (data.LwfBase == null)
            {
                continue;
            }
            data.LwfBase.Deactivate();
            data.LwfBase.DetachFromParent();
        }
    }

    /// <summary>
    /// Destroys each LWF's GameObject; the caller is responsible for dropping the list.
    /// </summary>
    private void DestroyLWFs(List<AttachLWFData> pAttachLWFs)
    {
        foreach (AttachLWFData current in pAttachLWFs)
        {
            if (current.LwfBase == null)
            {
                continue;
            }
            UnityEngine.Object.Destroy(current.LwfBase.gameObject);
        }
    }

    /// <summary>
    /// Items outside the cache window are destroyed and removed, cached but hidden items are
    /// detached, and visible items are attached.
    /// </summary>
    private void UpdateAttachLWFs()
    {
        List<int> removeKeys = new List<int>();
        foreach (KeyValuePair<int, List<AttachLWFData>> kv in mAttachLWFs)
        {
            int itemIndex = kv.Key;
            if (itemIndex < mCacheTop || itemIndex > mCacheBottom)
            {
                DetachLWFs(kv.Value);
                DestroyLWFs(kv.Value);
                removeKeys.Add(kv.Key);
            }
            else if (itemIndex < mItemOffset || itemIndex > mItemLast)
            {
                DetachLWFs(kv.Value);
            }
            else
            {
                AttachLWFs(itemIndex, kv.Value);
            }
        }

        // Keys are removed after the loop because a Dictionary cannot be changed while being
        // enumerated.
        foreach (int index in removeKeys)
        {
            mAttachLWFs.Remove(index);
        }
    }


    /// <summary>
    /// Returns false at the first missing cell movie, before the cache window is recomputed, so
    /// StateInitCells retries next frame.
    /// </summary>
    public bool UpdateCells()
    {
        for (int r = 0; r < mNumberOfRowsInLWF; r++)
        {
            for (int c = 0; c < mNumberOfColumnsInLWF; c++)
            {
                // With offset 6 and 3 columns, the cell at row 1, column 2 shows item 6 + 3 + 2 =
                // 11.
                int index = mItemOffset + r * mNumberOfColumnsInLWF + c;
                string instanceNameForFocus = GetInstanceNameForFocus(r, c);
                LWF.Movie movie = lwf[instanceNameForFocus];

                if (movie == null) {
                    return false;
                }

                // Cells past the last item are hidden and get the disable event instead of the
                // update event.
                if (index < mItemCount)
                {
                    movie.SetVisible(true);
                    if (mCellUpdateEvent != null)
                    {
                        mCellUpdateEvent(index, movie);
                    }
                }
                else
                {
                    movie.SetVisible(false);
                    if (mCellDisableEvent != null)
                    {
                        mCellDisableEvent(index, movie);
                    }
                }
            }
        }

        this.mItemLast = mItemOffset + mNumberOfRowsInLWF * mNumberOfColumnsInLWF - 1;

        // With offset 6, 6 cells and cache 6: last item 11, window 0 to 17, then clamped to
        // mItemCount - 1.
        if (mCacheNum == 0)
        {
            mCacheTop = mItemOffset;
            mCacheBottom = mItemLast;
        }
        else
        {
            mCacheTop = mItemOffset - mCacheNum;
            mCacheBottom = mItemLast + mCacheNum;
        }
        if (mCacheTop < 0)
        {
            mCacheTop = 0;
        }
        if (mCacheBottom >= mItemCount)
        {
            mCacheBottom = mItemCount - 1;
        }
        // Constructs attached LWFs for new indices only; UpdateAttachLWFs in the next ExecState
        // attaches them.
        for (int index = mCacheTop; index <= mCacheBottom; index++)
        {
            ConstructAttachLWFs(index);
        }

        return true;
    }

    /// <summary>
    /// Plays "Normal" on every existing cell and skips missing ones.
    /// </summary>
    public void ClearFocus()
    {
        for (int r = 0; r < mNumberOfRowsInLWF; r++)
        {
            for (int c = 0; c < mNumberOfColumnsInLWF; c++)
            {
                string instanceNameForFocus = GetInstanceNameForFocus(r, c);
                LWF.Movie movie = lwf[instanceNameForFocus];

                if (movie == null) {
                    continue;
                }

                movie.GotoAndPlay("Normal");
            }
        }
    }

    /// <summary>
    /// The old list position starts at the most negative float so the first AdjustScroll always
    /// fires mScrollEvent.
    /// </summary>
    protected void InitState()
    {
        this.mStateMachine = new StateMachine(null);
        this.mStateMachine.Spawn(new Action(this.StateInitCells));
        this.mCurrentPosition = Vector2.zero;
        this.mOldListPosition = new Vector2(-3.40282347E+38f, -3.40282347E+38f);
    }

    /// <summary>
    /// Runs the state, then syncs attached LWFs with the window the state may have just changed.
    /// </summary>
    private void ExecState(float pTick)
    {
        if (this.mStateMachine != null)
        {
            this.mStateMachine.Exec();
        }

        UpdateAttachLWFs();

        if (this.mDestroyed > 0)
        {
            // Runs a full collection only on frames after attached LWFs were destroyed, then
            // resets the count.
            GC.Collect();
            this.mDestroyed = 0;
        }
    }

    /// <summary>
    /// Does nothing while the indicator is hidden.
    /// </summary>
    public void AdjustScroll(bool pScrollByIndicator = false)
    {
        if (!this.mVisibleListIndicator)
        {
            return;
        }

        // The distance between the first and next row markers is the pitch of one row (vertical)
        // or one column (horizontal).
        Vector2 itemSize = this.mRowAreaNextPosition - this.mRowAreaTopLeft;

        // Centers the item; with pitch 100, area height 500 and item 10, y = -(1000 - (500+100)/2)
        // = -700.
        if (this.mScrollItemOffset != -1)
        {
            //指定したアイテムがスクロールエリアの中央辺りに来るようにする
            this.mScrollPosition = -(itemSize * this.mScrollItemOffset - (this.mScrollAreaBottomRight - this.mScrollAreaTopLeft + itemSize) / 2);

            this.mScrollDistance = Vector2.zero;
            this.mScrollItemOffset = -1;
        }

        float num = 0f;
        int itemOffset = this.mItemOffset;
        this.mScrolling = false;
        bool flag = false;

        // With 20 rows of pitch 100 and a 500 area, the range runs from 0 to 500 - 2000 = -1500;
        // content shorter than the area pins it at 0.
        if (this.mVertical)
        {
            float p = (float)this.mNumberOfRows * itemSize.y;
            float num2 = this.mScrollAreaBottomRight.y - this.mScrollAreaTopLeft.y;
            float num3 = -p + num2;
            if (p < num2)
            {
                flag = true;
            }
            if (flag || this.mScrollPosition.y > 0f)
            {
                this.mCurrentPosition = Vector2.zero;
            }
            else if (this.mScrollPosition.y < num3)
            {
                this.mCurrentPosition.y = num3;
            }
            else
            {
                this.mCurrentPosition = this.mScrollPosition;
                this.mScrolling = true;
            }
            // Truncation splits the position into whole rows and a remainder; -730 gives num4 = -7
            // and remainder -30, so with 3 columns the offset is 21.
            int num4 = (int)(this.mCurrentPosition.y / itemSize.y);
            num = this.mCurrentPosition.y - itemSize.y * (float)num4;
            this.mItemOffset = -num4 * this.mNumberOfColumns;
        }
        else
        {
            float p2 = (float)this.mNumberOfColumns * itemSize.x;
            float num5 = this.mScrollAreaBottomRight.x - this.mScrollAreaTopLeft.x;
            float num6 = -p2 + num5;
            if (p2 < num5)
            {
                flag = true;
            }
            if (flag || this.mScrollPosition.x > 0f)
            {
                this.mCurrentPosition = Vector2.zero;
            }
            else if (this.mScrollPosition.x < num6)
            {
                this.mCurrentPosition.x = num6;
            }
            else
            {
                this.mCurrentPosition = this.mScrollPosition;
                this.mScrolling = true;
            }
            // Same split along x: whole columns times the row count give the first item, and the
            // remainder shifts the list.
            int num7 = (int)(this.mCurrentPosition.x / itemSize.x);
            num = this.mCurrentPosition.x - itemSize.x * (float)num7;
            this.mItemOffset = -num7 * this.mNumberOfRows;
        }

        Vector2 listPosition = Vector2.zero;
        if (this.mVertical)
        {
            listPosition.y = num;
        }
        else
        {
            listPosition.x = num;
        }

        // The list only moves when the sub-item remainder differs from the last one sent.
        if (this.mOldListPosition != listPosition)
        {
            this.mScrollEvent((int)listPosition.x, (int)listPosition.y);
            this.mOldListPosition = listPosition;
        }

        LWF.Movie listIndicatorHead = this.lwf["ListIndicatorHead"];
        LWF.Movie listIndicatorBody = this.lwf["ListIndicatorBody"];
        LWF.Movie listIndicatorGauge = this.lwf["ListIndicatorGauge"];
        LWF.Movie listIndicatorTail = this.lwf["ListIndicatorTail"];

        // The indicator is only updated when all four of its movies exist.
        if (listIndicatorHead != null && listIndicatorBody != null && listIndicatorGauge != null && listIndicatorTail != null)
        {
            // When everything fits, the gauge is set to full scale and the other pieces keep their
            // coordinates.
            if (flag)
            {
                listIndicatorHead.MoveTo(listIndicatorHead.GetX(), listIndicatorHead.GetY());
                listIndicatorBody.MoveTo(listIndicatorBody.GetX(), listIndicatorBody.GetY());
                listIndicatorGauge.ScaleTo(1f, 1f);
                listIndicatorTail.MoveTo(listIndicatorTail.GetX(), listIndicatorTail.GetY());
            }
            else if (mVertical)
            {
                // Fractions of the content: 2000 long, 500 area and position -700 give a top of
                // 0.35, a bottom of 0.6 and a gauge of 0.25.
                float num9 = (float)this.mNumberOfRows * itemSize.y;
                float num10 = -this.mCurrentPosition.y / num9;
                float num11 = num10 + (this.mScrollAreaBottomRight.y - this.mScrollAreaTopLeft.y) / num9;
                float num12 = (this.mScrollAreaBottomRight.y - this.mScrollAreaTopLeft.y) / num9;
                float num13 = mListIndicatorTailBasePosition.y - mListIndicatorHeadBasePosition.y;

                // Head and body move from their current coordinates by the travel length times the
                // top fraction.
                listIndicatorHead.MoveTo(listIndicatorHead.GetX(), listIndicatorHead.GetY() + num13 * num10);
                listIndicatorBody.MoveTo(listIndicatorBody.GetX(), listIndicatorBody.GetY() + num13 * num10);
                listIndicatorGauge.ScaleTo(1f, num12);
                // The tail moves by the travel length times (bottom fraction - 1), less one pixel.
                listIndicatorTail.MoveTo(listIndicatorTail.GetX(), listIndicatorTail.GetY() + num13 * (num11 - 1f) - 1);
            }
            else
            {
                // The same fractions computed along x for a horizontal list.
                float num9 = (float)this.mNumberOfColumns * itemSize.x;
                float num10 = -this.mCurrentPosition.x / num9;
                float num11 = num10 + (this.mScrollAreaBottomRight.x - this.mScrollAreaTopLeft.x) / num9;
                float num12 = (this.mScrollAreaBottomRight.x - this.mScrollAreaTopLeft.x) / num9;
                float num13 = mListIndicatorTailBasePosition.x - mListIndicatorHeadBasePosition.x;

                listIndicatorHead.MoveTo(listIndicatorHead.GetX() + num13 * num10, listIndicatorHead.GetY());
                listIndicatorBody.MoveTo(listIndicatorBody.GetX() + num13 * num10, listIndicatorBody.GetY());
                listIndicatorGauge.ScaleTo(num12, 1f);
                listIndicatorTail.MoveTo(listIndicatorTail.GetX() + num13 * (num11 - 1f) - 1, listIndicatorTail.GetY());
            }
        }

        // Cells are only refilled when the first visible item changed.
        if (itemOffset != this.mItemOffset)
        {
            UpdateCells();
        }
    }

    /// <summary>
    /// A press during a fling stops it and goes straight to dragging.
    /// </summary>
    private void StateDecelerate()
    {
        if (this.mPress)
        {
            this.mStateMachine.SwitchTo(new Action(this.StateStopDecelerate));
            return;
        }
        this.mScrollPosition += this.mScrollDistance;
        this.AdjustScroll(false);
        // The step shrinks after it is applied, so the first frame moves by the full release
        // speed.
        this.mScrollDistance *= this.mDecelerationRate;

        float num = (!this.mVertical) ? Mathf.Abs(this.mScrollDistance.x) : Mathf.Abs(this.mScrollDistance.y);
        // Ends when the step is small or the position hit a bound; the request snaps to the
        // clamped position so the next drag starts there.
        if (num <= DecelerationTolerance || !this.mScrolling)
        {
            this.mScrollDistance = Vector2.zero;
            this.mScrollPosition = this.mCurrentPosition;
            this.mStateMachine.SwitchTo(new Action(this.StateNormal));
        }
    }

    /// <summary>
    /// Pointer released: one last adjustment happens in StateIndicatorScrollWait.
    /// </summary>
    private void StateIndicatorScroll()
    {
        if (this.mPoint.x == -2147483648f && this.mPoint.y == -2147483648f)
        {
            this.mStateMachine.SwitchTo(new Action(this.StateIndicatorScrollWait));
            return;
        }

        // While on the indicator button, the hit fraction maps to a centered position; hitY/height
        // 0.5 with 20 rows of 100 and a 500 area gives -1000 + 250 = -750.
        if (this.mButton != null && this.mButton.name == "ListIndicatorButton")
        {
            Vector2 itemSize = this.mRowAreaNextPosition - this.mRowAreaTopLeft;
            float num;
            if (this.mVertical)
            {
                num = -itemSize.y * (float)this.mNumberOfRows * this.mTargetButton.hitY / this.mTargetButton.height + (this.mScrollAreaBottomRight.y - this.mScrollAreaTopLeft.y) / 2f;
            }
            else
            {
                num = -itemSize.x * (float)this.mNumberOfColumns * this.mTargetButton.hitX / this.mTargetButton.width + (this.mScrollAreaBottomRight.x - this.mScrollAreaTopLeft.x) / 2f;
            }
            if (this.mVertical)
            {
                this.mScrollPosition.y = num;
            }
            else
            {
                this.mScrollPosition.x = num;
            }
        }
        this.AdjustScroll(true);
    }

    /// <summary>
    /// Applies the final indicator position, then returns to normal input.
    /// </summary>
    private void StateIndicatorScrollWait()
    {
        this.AdjustScroll(true);
        this.mStateMachine.SwitchTo(new Action(this.StateNormal));
    }

    /// <summary>
    /// Waits for all six markers unless the indicator is hidden, and retries until every cell movie
    /// exists.
    /// </summary>
    private void StateInitCells()
    {
        if (!this.isSetScrollParam() && this.mVisibleListIndicator)
        {
            return;
        }
        if (this.UpdateCells())
        {
            this.AdjustScroll(false);
            this.mStateMachine.SwitchTo(new Action(this.StateNormal));
        }
    }

    /// <summary>
    /// On release the fling speed is the larger of the last two frame deltas on the scroll axis, or
    /// zero if clamped or still for more than 2 frames.
    /// </summary>
    private void StateMove()
    {
        if (this.mPoint.x == -2147483648f && this.mPoint.y == -2147483648f)
        {
            if (!this.mScrolling || this.mStationaryFrames > 2)
            {
                this.mScrollDistance = Vector2.zero;
            }
            else
            {
                Vector2 vector = this.mBeforeLastPoint - this.mPenultimateLastPoint;
                Vector2 vector2 = this.mLastPoint - this.mBeforeLastPoint;
                float num = (!this.mVertical) ? Mathf.Abs(vector.x) : Mathf.Abs(vector.y);
                float num2 = (!this.mVertical) ? Mathf.Abs(vector2.x) : Mathf.Abs(vector2.y);
                this.mScrollDistance = ((num <= num2) ? vector2 : vector);
            }
            this.mStateMachine.SwitchTo(new Action(this.StateDecelerate));
            return;
        }
        // Each frame with movement adds the pointer delta to the request and shifts the
        // three-sample history.
        if (this.mPoint != this.mLastPoint)
        {
            this.mScrollPosition += this.mPoint - this.mLastPoint;
            this.AdjustScroll(false);
            this.mPenultimateLastPoint = this.mBeforeLastPoint;
            this.mBeforeLastPoint = this.mLastPoint;
            this.mLastPoint = this.mPoint;
            this.mStationaryFrames = 0;
        }
        else if (this.mStationaryFrames <= 2)
        {
            this.mStationaryFrames++;
        }
    }

    /// <summary>
    /// Routes a new press on a cell button to its handler, a press on the indicator button to
    /// indicator scrolling, and any other input to the LWF.
    /// </summary>
    private void StateNormal()
    {
        string text = null;
        if (this.mButton != null)
        {
            this.mTargetButton = this.mButton;
            text = this.mTargetButton.GetFullName();
        }
        if (text != null && text.StartsWith(this.mInstanceNameRowPrefixForFocus))
        {
            // The row and column digits parsed from the button's full path, plus its name, rebuild
            // the handler key; a missing key leaves the handler null.
            Regex regex = new Regex("Row(?<Row>\\d+).*Column(?<Column>\\d+)");
            Match match = regex.Match(text);
            int row = Convert.ToInt32(match.Groups["Row"].Value);
            int column = Convert.ToInt32(match.Groups["Column"].Value);
            string name = String.Format("{0}_{1}_{2}", mTargetButton.name, row, column);
            mTargetButtonEventHandler = null;
            mButtonEventHandlerDictionary.TryGetValue(name, out mTargetButtonEventHandler);
            mStateMachine.SwitchTo(new Action(StatePressInit));
            return;
        }
        if (mButton != null && mButton.name == "ListIndicatorButton")
        {
            mStateMachine.SwitchTo(new Action(StateIndicatorScroll));
            return;
        }

        // Outside the list, press and release go to the LWF's own button handling.
        if (mPress) {
            lwf.InputPress();
        }
        else if (mRelease) {
            lwf.InputRelease();
        }
    }

    /// <summary>
    /// A release before the drag threshold selects; movement past the threshold unfocuses the cell
    /// and starts dragging.
    /// </summary>
    private void StatePress()
    {
        if (mRelease)
        {
            mStateMachine.SwitchTo(new Action(StateRelease));
        }
        else if (mPoint != mLastPoint)
        {
            if (mIsScrollEnabled)
            {
                mTotalScrollDistance += mPoint - mLastPoint;
            }

            if (mTotalScrollDistance.magnitude > ScreenParameters.DragStartThreshold)
            {
                if (mTargetButtonEventHandler != null) {
                    mTargetButtonEventHandler.ExecUnfocusEvent(mItemOffset, mTargetButton);
                }

                mStateMachine.SwitchTo(new Action(StateMove));
            }

            // The last point advances even below the threshold, so the total only counts real
            // movement.
            mLastPoint = mPoint;
        }
    }

    /// <summary>
    /// Starts a press: drops any leftover request, seeds the pointer history with the current
    /// point, and focuses the pressed cell.
    /// </summary>
    private void StatePressInit()
    {
        this.mScrollPosition = this.mCurrentPosition;
        this.mTotalScrollDistance = Vector2.zero;
        this.AdjustScroll(false);
        this.mBeforeLastPoint = this.mPoint;
        this.mPenultimateLastPoint = this.mPoint;
        this.mLastPoint = this.mPoint;
        this.mStationaryFrames = 0;

        if (mTargetButtonEventHandler != null) {
            mTargetButtonEventHandler.ExecFocusEvent(mItemOffset, mTargetButton);
        }

        mStateMachine.SwitchTo(new Action(StatePress));
    }

    /// <summary>
    /// リストが押されたというイベントを飛ばすところ
    /// </summary>
    private void StateRelease() {
        // Fires the select event with the current first item offset, then clears the drag total
        // for the next press.
        if (mTargetButtonEventHandler != null) {
            mTargetButtonEventHandler.ExecSelectEvent(mItemOffset,mTargetButton);
        }

        mTotalScrollDistance = Vector2.zero;
        mStateMachine.SwitchTo(new Action(StateNormal));
    }

    /// <summary>
    /// スクロールエリアをドラッグした場合、スクロールをストップさせる
    ///そのまま移動を継続する
    /// </summary>
    private void StateStopDecelerate()
    {
        // Catching a fling skips StatePress, so it never selects a cell.
        mScrollDistance = Vector2.zero;
        mScrollPosition = mCurrentPosition;
        AdjustScroll(false);
        mBeforeLastPoint = mPoint;
        mPenultimateLastPoint = mPoint;
        mLastPoint = mPoint;
        mStateMachine.SwitchTo(new Action(StateMove));
    }

    /// <summary>
    /// Sets the scroll.スクロールを有効化/無効化するメソッド
    /// </summary>
    /// <param name='enable'>
    /// If set to <c>true</c> enable.
    /// </param>
    protected void SetScroll(bool enable) {
        // Disabling only stops new drags from starting; an active drag or fling keeps going.
        mIsScrollEnabled = enable;
    }

    private bool isSetScrollParam()
    {
        // True once every marker handler in PrepareList has run.
        if (mIsSetListIndicatorHeadBasePosition && mIsSetListIndicatorTailBasePosition && mIsSetScrollAreaTopLeft && mIsSetScrollAreaBottomRight && mIsSetRowAreaTopLeft && mIsSetRowAreaNextPosition)
        {
            return true;
        }
        return false;
    }

    //スクロールエリアの製作が多大な量になりそうなので、スクロールエリアを消したスクロールのみの実装でいく
    protected void HideListIndicator()
    {
        // Hides the indicator movie, which also turns off AdjustScroll and the marker wait in
        // StateInitCells.
        LwfMovieUtility.SetMovieDelegate(this, "ListIndicator", (pMovie) => {
            pMovie.SetVisible(false);
        });

        mVisibleListIndicator = false;
    }

    /// <summary>
    /// Pairs a child movie suffix with a factory that builds an LWF for a given item index.
    /// </summary>
    public class AttachLWFConstructorData
    {
        public string TargetMovieSuffix;

        public Func<int, LwfBase> AttachLWFConstructor;

        public AttachLWFConstructorData(string pTargetMovieSuffix, Func<int, LwfBase> pAttachLWFConstructor)
        {
            TargetMovieSuffix = pTargetMovieSuffix;
            AttachLWFConstructor = pAttachLWFConstructor;
        }
    }

    /// <summary>
    /// An LWF built for one item, attached under the cell child that matches its suffix; it may be
    /// null if the factory returned null.
    /// </summary>
    public class AttachLWFData
    {
        public string TargetMovieSuffix;

        public LwfBase LwfBase;

        public AttachLWFData(string pTargetMovieSuffix, LwfBase pLwfBase)
        {
            TargetMovieSuffix = pTargetMovieSuffix;
            LwfBase = pLwfBase;
        }
    }
}
