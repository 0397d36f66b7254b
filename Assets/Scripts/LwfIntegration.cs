/*
 * Binds an LWF screen to a Database as an observer and to optional hooks found by reflection on a
 * type named after the LWF file. Init attaches to the database, fills the delegators, picks a
 * renderer and starts loading. The load callback fits the movie to the LWFCamera stage, runs
 * OnPostLoad and bindEventHandler, calls the PostLoad hook, UpdateView and the Initialize hook in
 * that order, and hides the root. Database notifications reach Notify, which forwards to the
 * Notify hook and refreshes the view for watched model types. Fired events go to LwfHandler under
 * a class-qualified name and into a local queue read by TryPopEvent.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LWF;
using System.IO;
using Jalsato.Ville;

public class LwfIntegration : LWFFireEventObject, IObserver
{
    /// <summary>
    /// use Combined mesh or Draw mesh.
    /// </summary>
    protected LWF_RENDER_TYPE lwfRenderType = LWF_RENDER_TYPE.DEFAULT;

    /// <summary>
    /// First-in-first-out queue filled by FireEvent and PushEvent and drained by TryPopEvent.
    /// </summary>
    protected Queue<EventInfo> mEvents;
    protected Dictionary<string, string> mEventHanlders;

    protected InitializeDelegator mInitializeDelegator;
    protected DestroyDelegator mDestroyDelegator;
    protected NotifyDelegator mNotifyDelegator;
    protected PostLoadDelegator mPostLoadDelegator;
    protected PostInitListDelegator mPostInitListDelegator;
    protected GetUsePresentationModelsDelegator mGetUsePresentationModelsDelegator;

    public bool CanEscape = false;

    protected bool mIsList = false;
    public bool IsList
    {
        get { return mIsList; }
    }

    public delegate void InitializeDelegator(object pData);
    public delegate void DestroyDelegator();
    public delegate void NotifyDelegator(LwfIntegration pLwf, object pObj);
    public delegate void PostLoadDelegator(LwfIntegration pLwf);
    public delegate void PostInitListDelegator(LwfList pLwf);
    public delegate Type[] GetUsePresentationModelsDelegator();

    private Database mDB = null;
    /// <summary>
    /// Set only after the load callback has fitted and updated the movie; Notify refreshes the view
    /// only once it is true.
    /// </summary>
    private bool mIsInit = false;

    private System.Action onEnterFrameCallback;

    protected string mClassName;

    /// <summary>
    /// Per-frame tasks by key; each is removed once it returns true.
    /// </summary>
    private Dictionary<string, LwfMovieUtility.UpdateAction> mTask = new Dictionary<string, LwfMovieUtility.UpdateAction>();

    protected enum LWF_RENDER_TYPE
    {
        /// use CombinedMesh
        COMBINED_MESH,
        /// use DrawMesh
        DRAW_MESH,
        DEFAULT
    }

    public virtual void Init(Database db, string lwfPath, object pData, System.Action pOnEnterFrameCallback)
    {
        mDB = db;
        // Registers this object for Notify calls; OnDestroy detaches it again.
        mDB.Attach(this);
        // Must run before loading, because the load callback throws if mClassName is still null.
        setDelegators(lwfPath);

        LWFCamera lwfCamera = LWFCamera.SharedInstance();

        mEvents = new Queue<EventInfo>();

		onEnterFrameCallback = pOnEnterFrameCallback;

        // DEFAULT uses the draw-mesh renderer, the same as DRAW_MESH.
        switch (lwfRenderType)
        {
            case LWF_RENDER_TYPE.DRAW_MESH:
            case LWF_RENDER_TYPE.DEFAULT:
                UseDrawMeshRenderer();
                break;
            case LWF_RENDER_TYPE.COMBINED_MESH:
                UseCombinedMeshRenderer();
                break;
        }

		Camera camera = lwfCamera != null ? lwfCamera.gameObject.camera : Camera.main;
		
        Init(lwfPath, 0f, 1f, 0, camera, true, null, (d) =>
        {
            if(this.lwf == null)
            {
                return;
            }

            if(this.onEnterFrameCallback != null)
            {
                // The "_root" enter-frame handler calls the callback on the first frame and then
                // nulls it so it runs once.
                SetMovieEventHandler("_root", null, null, null, (m) =>
                {
                    if (this.onEnterFrameCallback == null)
                    {
                        return;
                    }

                    this.onEnterFrameCallback();
                    this.onEnterFrameCallback = null;
                });
            }

            if (lwfCamera != null)
            {
                // Fits to the stage height of 640 set by LWFCamera.
                FitForHeight((int)lwfCamera.stageHeight);

                lwfCamera.Add(this);
            }

            lwf.Update();

            mIsInit = true;

            if (mClassName == null)
            {
                throw new Exception("please call this function after SetDelegators!");
            }

            // Only OnPostLoad is wrapped in ErrorEngine.Try; exceptions from the later hooks are
            // not caught here.
            ErrorEngine.Try(() =>
            {// 内部でcallerを呼んでいるのでTryに
                OnPostLoad(pData);
            });

            bindEventHandler();

            if (mPostLoadDelegator != null)
                mPostLoadDelegator(this);

            UpdateView();

            if (mInitializeDelegator != null)
                mInitializeDelegator(pData);

            // Every screen ends the load hidden; Show must be called to display it.
            Hide();
        }, error =>
            {
                ErrorEngine.LogWarning("LwfIntegration:{0}:{1}", error, lwfPath);
            });
    }

    public override void OnDestroy()
    {
        // Detaches from the database before the Destroy hook runs.
        mDB.Detach(this);

        if (mDestroyDelegator != null)
            mDestroyDelegator();

        base.OnDestroy();
    }
    public virtual void Destroy() { }

    /// <summary>
    /// pop EventInfo from event queue
    /// </summary>
    /// <param name="ev"></param>
    /// <returns>all event can pop.every time pop return "true"</returns>
    public bool TryPopEvent(out EventInfo ev)
    {
        // Returns events in the order they were queued and false when empty; needs the queue Init
        // creates.
        if (mEvents.Count == 0)
        {
            ev = null;
            return false;
        }

        ev = mEvents.Dequeue();
        return true;
    }

    public void PushEvent(EventInfo ev)
    {
        // Created lazily so events can be pushed before Init runs.
        if (mEvents == null)
        {
            mEvents = new Queue<EventInfo>();
        }
        mEvents.Enqueue(ev);
    }

    public virtual void Notify(object pObj)
    {
        // pObj must be a ModelNotifier; any other type makes this cast throw.
        ModelNotifier notifier = (ModelNotifier)pObj;

        // The else pairs with the inner if, so the warning is logged only when a Notify hook
        // exists but the movie is not loaded.
        if (mNotifyDelegator != null)
            if (lwf != null)
            {
            	mNotifyDelegator(this, pObj);
            }
            else
            {
                ErrorEngine.LogWarning("[LwfIntegration.Notify][Name:" + (mPath == null ? "undefined" : mPath) + "][" + notifier.ModelType.ToString() + "]the current object is null.");
            }

        // The view refreshes only for watched model types and only after loading completed.
        if (isNotifyModel(notifier.ModelType) && this.lwf != null && this.mIsInit)
        {
            UpdateView();
        }
    }

	public void AddTask(string pKey, LwfMovieUtility.UpdateAction pAction)
	{
        // A second task under the same key replaces the first.
        mTask[pKey] = pAction;
    }

    public override void Update()
    {
        if (0 < mTask.Keys.Count)
        {
            // Keys are collected first because removing from a Dictionary while enumerating it
            // throws.
            var removeList = new List<string>();
            foreach (string key in mTask.Keys)
            {
                if (mTask[key]())
                {
                    // 戻り値がtrueならタスクから削除する
                    removeList.Add(key);
                }
            }
            foreach (string rkey in removeList)
            {
                mTask.Remove(rkey);
            }
        }
    }

    private bool isNotifyModel(Type pNotifyType)
    {
        // The override's list wins; if it is empty the reflected hook is asked; with neither,
        // every model type is accepted. Matching is exact type equality, not inheritance.
        Type[] usePresentationModels = GetUsePresentationModels();
        if (usePresentationModels.Length <= 0)
        {
            if (mGetUsePresentationModelsDelegator == null)
            {
                return true;
            }

            usePresentationModels = mGetUsePresentationModelsDelegator();
        }

        return Array.Exists(usePresentationModels, pType => pType == pNotifyType);
    }

    private string getLWFClassName(string lwfPath)
    {
        // Example: "ui/Sample" gives "Sample"; any extension on the last segment is kept.
        return Path.GetFileName(lwfPath);
    }

    protected virtual void setDelegators(string lwfPath)
    {
        mClassName = getLWFClassName(lwfPath);
        // Type.GetType with a plain name only looks in the executing assembly and mscorlib; when
        // nothing is found no hooks are set.
        Type type = Type.GetType(mClassName);

        if (type != null)
        {
            System.Reflection.MethodInfo mi;

            // Each hook is looked up as a public method whose signature must match its delegate
            // type, or CreateDelegate throws.
            mi = type.GetMethod("Initialize");
            if(mi != null)
            {
                mInitializeDelegator = (InitializeDelegator)Delegate.CreateDelegate(typeof(InitializeDelegator), mi);
            }

            mi = type.GetMethod("Notify");
            if(mi != null)
            {
                mNotifyDelegator = (NotifyDelegator)Delegate.CreateDelegate(typeof(NotifyDelegator), mi);
            }

            mi = type.GetMethod("Destroy");
            if(mi != null)
            {
                mDestroyDelegator = (DestroyDelegator)Delegate.CreateDelegate(typeof(DestroyDelegator), mi);
            }

            mi = type.GetMethod("PostLoad");
            if(mi != null)
            {
                mPostLoadDelegator = (PostLoadDelegator)Delegate.CreateDelegate(typeof(PostLoadDelegator), mi);
            }

            mi = type.GetMethod("PostInitList");
            if(mi != null)
            {
                mPostInitListDelegator = (PostInitListDelegator)Delegate.CreateDelegate(typeof(PostInitListDelegator), mi);
            }

            mi = type.GetMethod("GetUsePresentationModels");
            if(mi != null)
            {
                mGetUsePresentationModelsDelegator = (GetUsePresentationModelsDelegator)Delegate.CreateDelegate(typeof(GetUsePresentationModelsDelegator), mi);
            }
        }
    }

    public virtual Type[] GetUsePresentationModels()
    {
        return new Type[] { };
    }

    public virtual void UpdateView()
    {
        // available in overridden class
    }

    public virtual void OnPostLoad(object pData)
    {
        // available in overridden class
    }

    /// <summary>
    /// Logs the concrete type name when the movie is not loaded.
    /// </summary>
    public bool IsAvailable()
    {
        if (lwf != null)
        {
            return true;
        }
        else
        {
            ErrorEngine.Log("[LwfObject.lwf is not Available]" + GetType().Name);
            return false;
        }
    }

    public override void FireEvent(string pEventName, object pData, object[] pParams = null)
    {
        ErrorEngine.Try(() =>
        {// invoke call normal delegater
            // The handler sees the class-qualified name, e.g. "Sample.open", while the local queue
            // gets the bare "open".
            LwfHandler.GetInstance().HandleEvent(new EventInfo(mClassName + "." + pEventName, pData));

            base.FireEvent(pEventName, pData, pParams);

            // Queued last, after LwfHandler and the base handlers have run.
            mEvents.Enqueue(new EventInfo(pEventName, pData));
        });
    }

    /// <summary>
    /// 指定したLWFの画面位置座標をワールド座標に変換する関数
    /// </summary>
    public void MoveToInWorld(string pName, float pX, float pY, float pZ)
    {
        if (lwf == null)
        {
            return;
        }
        MoveToInWorld(lwf[pName], pX, pY, pZ);
    }

    /// <summary>
    /// Converts the world point to screen space with Camera.main, flips y to a top-left origin
    /// (height 640, y 100 becomes 540), maps it with ScreenToLWFPoint and adds the result as an
    /// offset to the movie's current position.
    /// </summary>
    public void MoveToInWorld(LWF.Movie pMovie, float pX, float pY, float pZ)
    {
        if (lwf == null)
        {
            return;
        }

        if (pMovie == null)
        {
            return;
        }

        // ワールド座標を入力
        Vector3 scenePos = new Vector3(pX, pY, pZ);
        // ワールド→スクリーンへ変換
        Vector3 screenPos = Camera.main.WorldToScreenPoint(scenePos);
        // 左下原点から、左上原点へ
        screenPos.y = Screen.height - screenPos.y;  // 反転

        // スクリーン→LWFへ変換
        Vector3 lwfScreenPos = ScreenToLWFPoint(screenPos);

        // 仮想ドキュメントじゃなくても、めんどくさいから、現在の座標データを使って(リソースデータに持ってないけど)、Unity表示用のパラメータで配置計算を行う
        pMovie.MoveTo(LWF.Utility.GetX(pMovie) + lwfScreenPos.x, LWF.Utility.GetY(pMovie) + lwfScreenPos.y);
    }

    public void Show()
    {
        // Visibility goes through a "_root" load handler rather than a direct call.
        AddMovieLoadHandler("_root", m => m.SetVisible(true));
    }

    public void Hide()
    {
        AddMovieLoadHandler("_root", m => m.SetVisible(false));
    }

    public void SetDepth(int pDepth)
    {
        var pos = this.gameObject.transform.position;
        // The depth becomes the world z coordinate, truncated to whole units by the int parameter.
        pos.z = pDepth;
        this.gameObject.transform.position = pos;
    }

    public void SetInteractive(bool interactive)
    {
        AddLoadCallback((o) =>
        {
            // Set through AddLoadCallback rather than directly on lwf.
            lwf.interactive = interactive;
        });
    }

    public void ClearEvent()
    {
        // Needs the queue Init creates.
        mEvents.Clear();
    }
}
