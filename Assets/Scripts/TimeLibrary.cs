/*
 * A frame-driven clock and timer system. TimeLibrary is a singleton whose Step, called repeatedly
 * while started, runs the registered update actions, advances its millisecond clock by real
 * elapsed time, throws on a large time jump and fires due timers. Keyed Timer objects are added
 * and removed through a queued action that Step runs after its firing pass, so requests made
 * during the pass do not touch the dictionary being enumerated. Delegate timers live in a list and
 * are removed after firing. IntervalTimer and DelegateCallbackIntervalTimer are separate repeating
 * timers, driven by their owner passing elapsed milliseconds to Update.
 */
using System.Collections.Generic;
using System;
using Jalsato.Service.Eden;
using Jalsato.Ville;
using Jalsato.Ville.LitJson;
using jalsato.system.lwf;

/// <summary>タイマー簡易クラスです。利用用途が不明なので、とりあえずソースのみ残しておきます。</summary>
public class Timer
{
    /*----メンバー変数----*/
    protected long mTimeToFire;
    protected string mName;
    protected object mData;
    protected EventHandlerBase mHandler;

	/*----メソッド----*/
    /// <summary>
    /// コンストラクタです。
    /// </summary>
    /// <param name="pTimeToFire"></param>
    /// <param name="pName"></param>
    /// <param name="pData"></param>
    /// <param name="pHandler"></param>
    public Timer(long pTimeToFire, string pName, object pData, EventHandlerBase pHandler)
    {
        mTimeToFire = pTimeToFire;
        mName = pName;
        mData = pData;
        mHandler = pHandler;
    }

    /// <summary>
    /// Fires only when pCurrentTime is strictly past mTimeToFire: a timer due at 5000 returns false
    /// at 5000 and fires at 5001. It stays armed and fires again on each later call, so the owner
    /// must drop it after a true result, as TimeLibrary.Step does.
    /// </summary>
    public bool Fire(long pCurrentTime)
    {
        if (pCurrentTime > mTimeToFire)
        {
            mHandler.HandleEvent(new EventInfo(mName, mData));

			return true;
        }

		// 未発動
		return false;
    }
}

/// <summary>経過時間をインターバル毎に取得するための簡易クラスです。</summary>
public class IntervalTimer
{
    public int Id;
    private long mTime;
    /// <summary>
    /// Period in milliseconds, matching Update's argument. A value of zero or less makes every
    /// running Update fire.
    /// </summary>
    private long mInterval;
	private bool mRunning;
    private object mData;

    private string mCommandName;
    private EventHandlerBase mHandler;

	/// <summary>このクラスのコンストラクタです。</summary>
    public IntervalTimer(int pId, long pInterval, string pCommandName, object pData, EventHandlerBase pHandler)
    {
        Id = pId;
        mInterval = pInterval;
        mCommandName = pCommandName;
        mData = pData;
        mHandler = pHandler;

        mTime = 0;
		// Starts running. Setting Running to false pauses the timer, which freezes the accumulated
		// time instead of resetting it.
		mRunning = true;
    }
	
	public bool Running
	{
		get{ return mRunning; }
		set{ mRunning = value; }
	}
	
	public void Reset()
	{
		mTime = 0;
	}

	public void Update(long pMsElapsed)
	{
		if(!mRunning)
		{
			return;
		}

		mTime += pMsElapsed;
		// Fires at most once per Update and carries the overshoot over. With interval 1000,
		// accumulated 900 and elapsed 250, the total of 1150 fires and 150 is kept. If the elapsed
		// time covers several intervals, say 2500 from 0, one event fires and 1500 remains, so the
		// next Update fires again.
		if( mTime >= mInterval )
		{
			// 実際にインターバルに対してどれくらい経過しているか？	というのを見る場合に、
			//  Command実行（その過程でインターバル毎に時間をリセットをする）前にここで計算をしている。

			long lRemain = mTime - mInterval;
            mHandler.HandleEvent(new EventInfo(mCommandName, mData));
			// A Reset called by the handler during the event has no lasting effect, because the
			// overshoot is re-added right after this.
			Reset();
            mTime += lRemain;
		}
	}
}

/// <summary>ハンドラー使用せずデリゲートで対応させるためのタイマークラスです。</summary>
public class DelegateCallbackTimer
{
    /*----定義----*/
    public delegate void TimerExpiredCallback();   //タイマー終了コールバック
    

    /*----メンバー変数----*/
    protected long mTimeToFire;
    protected string mName;
    public TimerExpiredCallback mCallback;

    public DelegateCallbackTimer(long pTimeToFire, string pName, TimerExpiredCallback pCallback)
    {
        mTimeToFire = pTimeToFire;
        mName = pName;
        mCallback = pCallback;
    }

    /// <summary>
    /// Same rule as Timer.Fire: it fires strictly after mTimeToFire and returns true again on every
    /// later call until the owner removes it.
    /// </summary>
    public bool Fire(long pCurrentTime)
    {
        if (pCurrentTime > mTimeToFire)
        {
            mCallback();
            return true;
        }

		// 未発動
		return false;
    }
}

/// <summary>ハンドラを使用せずデリゲートで対応させるためのインターバルタイマークラスです。</summary>
public class DelegateCallbackIntervalTimer
{
    /*----定義----*/
    public delegate void TimerUpdateCallback();   //更新時のコールバック
    

    /*----メンバー変数----*/
    public int Id;
    private long mTime;
    private long mInterval;
    protected string mName;
    protected object mData;
    public TimerUpdateCallback mCallback;

    public DelegateCallbackIntervalTimer(int pId, long pInterval, string pName, TimerUpdateCallback pCallback)
    {
        Id = pId;
        mInterval = pInterval;
        mName = pName;

        mTime = 0;
        mCallback = pCallback;
    }

    public void Reset()
    {
        mTime = 0;
    }

    public void Update(long pMsElapsed)
    {
        mTime += pMsElapsed;
        // Same carry-over rule as IntervalTimer.Update, but without a Running flag it always
        // accumulates.
        if (mTime >= mInterval)
        {
            long lRemain = mTime - mInterval;
            mCallback();
            Reset();
            mTime += lRemain;
        }
    }
}

/// <summary>時間を扱うためのクラスです。</summary>
public class TimeLibrary
{
	public enum ActionId : int
	{
		Building = 0,
		Gather = 1,
		Nursery = 2,
	}
	
	
    /*----メンバー変数----*/
    private bool mIsNotTimeCheck = true;
    /// <summary>
    /// Clock in milliseconds since 0001-01-01 UTC, taken from DateTime ticks divided by 10000 (one
    /// tick is 100 ns) and advanced by each Step.
    /// </summary>
    private long mTime;
    /// <summary>
    /// Real milliseconds measured by the most recent Step.
    /// </summary>
    private long mTimeSinceLast;
    /// <summary>
    /// DateTime ticks at the end of the previous Step (or at construction), used as the base for
    /// the next elapsed measurement.
    /// </summary>
    private long mLastDateTime;
    private bool mIsStarted;
    /// <summary>
    /// Server time minus device time, in seconds. Set by SetServerTime and added, multiplied by
    /// 1000, in GetTime and GetTimeInEpoch.
    /// </summary>
    private int mTimeOffset;
    /// <summary>
    /// The next automatic timer key, used as a decimal string when StartTimer is given no key.
    /// </summary>
    private int mAutoId;
    private List<Action> mUpdates;
    private Dictionary<string, Timer> mTimers;
    /// <summary>
    /// Pending adds and removals for mTimers, run and cleared once per Step after the firing pass.
    /// </summary>
    private Action mAddRemoveAction;
    private List<DelegateCallbackTimer> mDelegateCallbackTimers;

    #region Singleton

    private TimeLibrary()
    {
		mLastDateTime = System.DateTime.UtcNow.Ticks;
        mTime = mLastDateTime / 10000;
        mTimeSinceLast = 0;
        mTimers = new Dictionary<string, Timer>();
        mUpdates = new List<Action>();
        mDelegateCallbackTimers = new List<DelegateCallbackTimer>();
        // Step does nothing until Start is called.
        mIsStarted = false;
    }
    private static TimeLibrary mInstance;
    
	/// <summary>TimeLibraryのインスタンスを返す</summary>
    public static TimeLibrary GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new TimeLibrary();
        }
        return mInstance;
    }
    #endregion
	
	/// <summary>TimeLibraryのInstanceを削除する。</summary>
    /// <returns>void
    /// </returns>
	public static void DestroyInstance()
	{
		if( mInstance != null )
		{
			// Dropping the instance discards its timers, updates and offset; the next GetInstance
			// starts a fresh clock.
			mInstance = null;
		}
	}

    /// <summary>
	/// タイムライブラリを開始する。
	/// </summary>
    public void Start()
    {
        mIsStarted = true;
    }

    public void Stop()
    {
        mIsStarted = false;
        // While stopped, mLastDateTime is not advanced, so the first Step after Start measures the
        // whole stopped period. This flag keeps that long forward gap from raising the time-change
        // exception.
        mIsNotTimeCheck = true;
    }

    /// <summary>
	/// 現在時刻を取得する。
	/// </summary>
    public long GetTime()
    {
        // For example, mTime 1000000 ms with an offset of 3 s returns 1003000.
        return mTime + mTimeOffset * 1000L;
    }

    /// <summary>
	/// 日付形式の現在時刻を文字列で取得する。
	/// </summary>
    /// <returns></returns>
    public string GetTimeInString()
    {
        // GetTime is in milliseconds since year 1, so multiplying by 10000 gives DateTime ticks.
        // The text shows UTC plus the server offset, not local time.
        return new System.DateTime(GetTime() * 10000).ToString("yyyy/MM/dd HH:mm:ss");
    }

    /// <summary>
	/// ミリ秒表記の現在時刻を取得する。
	/// </summary>
    public long GetTimeInEpoch()
    {
        // Reads the system clock directly instead of mTime, so this value moves even when Step is
        // not running. Ticks/10000 gives milliseconds since year 1.
        return (System.DateTime.UtcNow.Ticks / 10000) - 62135596800000 + mTimeOffset*1000L; // 62135596800000  1970 / 1/ 1
    }

	/// <summary>
	/// ミリ秒表記の現在時刻を短くして返す
	/// </summary>
	public int GetTimeInEpochShort()
	{
		// Keeps only the last 1000000 ms and wraps around; for example, 1234567890123 becomes
		// 890123.
		return (int)(GetTimeInEpoch() % 1000000);
	}

    /// <summary>
	 /// 秒表記の現在時刻を取得する。
	 /// </summary>
    public int GetTimeInEpochSeconds()
    {
        // Truncates to whole seconds, with the offset already included.
        return (int)(GetTimeInEpoch() / 1000);
    }

    /// <summary>
	/// 前回からの経過時間を求める。
	/// </summary>
    public long GetTimeSinceLast()
    {// 前回からの経過時間
        return mTimeSinceLast;
    }

    /// <summary>
	/// 全ユーザー共通のアップデートを時間管理に登録する。
	/// </summary>
    /// <param name="pAction"></param>
    public void AddUpdate(Action pAction)
    {
        mUpdates.Add(pAction);
    }

    public void NotTimeCheckOneFrame()
    {
        // Suppresses the forward-jump check for the next Step only; Step clears the flag after
        // that check.
        mIsNotTimeCheck = true;
    }

    /// <summary>
	/// タイムオフセットをセットする。(Evalの世界に合わせるために利用する？)
	/// </summary>
    public void SetServerTime(int pServerTime)
    {
        mTimeOffset = 0;
        // The offset is zeroed first so that GetTimeInEpochSeconds returns raw device time. A
        // server time of 1000 against a device time of 990 gives an offset of 10 s.
        mTimeOffset = pServerTime - GetTimeInEpochSeconds();
    }

    /// <summary>
	/// タイマー関係--------------------------
	/// </summary>
    public void StartTimer(long pTimerDuration, string pName, object pData, EventHandlerBase pHandler = null, string pKey = null /* {optional} */ )
    {
        if (pHandler == null)
        {
            // The default handler forwards the timer's name and data to CommandEngine.
            pHandler = new TimerHandler();
        }
        if (pKey == null)
        {
            pKey = mAutoId.ToString();
            mAutoId++;
        }
        // Deferred to the next Step, after its firing pass. The fire time comes from GetTime when
        // that Step applies the action, not at this call. A key already in use is replaced.
        mAddRemoveAction += () =>
        {
            mTimers[pKey] = new Timer(GetTime() + pTimerDuration, pName, pData, pHandler);
        };
    }

    public void StartTimerSeconds(int pTimerDuration, string pName, object pData, EventHandlerBase pHandler = null, string pKey = null /* {optional} */ )
    {
        // Converts seconds to milliseconds; for example, 5 becomes 5000.
        StartTimer(pTimerDuration * 1000, pName, pData, pHandler, pKey);
    }

    public void RemoveTimer(string pKey)
    {
        // Also deferred, so a timer due in the next Step still fires in that Step's firing pass
        // before this removal runs.
        mAddRemoveAction += () =>
        {
            mTimers.Remove(pKey);
        };
    }

    public void StartDelegateCallbackTimer(long pTimerDuration, string pName, DelegateCallbackTimer.TimerExpiredCallback pCallback)
    {
        if (pCallback == null)
        {
            return;
        }

        // Unlike keyed timers, this one is added at once, with its fire time fixed from the
        // current GetTime. A null callback is ignored above.
        mDelegateCallbackTimers.Add(new DelegateCallbackTimer(GetTime() + pTimerDuration, pName, pCallback));
    }

    public void ClearAllTimers()
    {
        // Takes effect immediately and leaves the queued actions alone, so a StartTimer queued
        // earlier still adds its timer at the next Step.
        mTimers.Clear();
        mDelegateCallbackTimers.Clear();
    }

    /// <summary>
	/// ステップ					----------------------
	/// </summary>
    public void Step()
    {
        //Stop時には時間をProgressに渡さないようにするために、
        if (!mIsStarted)
        {
            // While stopped, no updates run, no time advances and nothing fires.
            return;
        }

        foreach (Action obj in mUpdates)
        {
            obj();
        }

        // Real elapsed milliseconds since the previous Step are added to the clock; the offset
        // plays no part here.
        mTimeSinceLast = (System.DateTime.UtcNow.Ticks - mLastDateTime) / 10000;
        mTime += mTimeSinceLast;

        // 時刻のチェック
        if (!mIsNotTimeCheck && 10000 < mTimeSinceLast || -10000 > mTimeSinceLast)
        {
            // Resetting the base before throwing lets a following Step measure from this moment.
            mLastDateTime = System.DateTime.UtcNow.Ticks;
            throw new AnimalException(AnimalError.TIME_CHANG, "Time change reLogin. mTimeSinceLast=" + mTimeSinceLast);
        }

        // Re-arms the jump check after the one suppressed Step.
        mIsNotTimeCheck = false;
        mLastDateTime = System.DateTime.UtcNow.Ticks;


        if (mTimers.Count > 0)
        {
            foreach (string key in mTimers.Keys)
            {
                Timer lTimer = mTimers[key];

                if (lTimer.Fire(GetTime()))
                {
                    // Copied for the closure. The lambda checks that the dictionary still holds
                    // this exact timer, so the fired one is removed but a new timer under the same
                    // key survives. Such a timer comes from the handler calling StartTimer, which
                    // is queued earlier in this pass.
                    string lKey = key;
                    mAddRemoveAction += () =>
                    {
                        Timer lCurrent;
                        if (mTimers.TryGetValue(lKey, out lCurrent) && lCurrent == lTimer)
                        {
                            mTimers.Remove(lKey);
                        }
                    };
                }
            }
        }

        //削除・追加をまとめて処理する（実行中のDictionary内のデータを変えないため）
        if (mAddRemoveAction != null)
        {
            // Applies, in request order, every start and removal queued since the last Step plus
            // those from this firing pass.
            mAddRemoveAction();
        }
        mAddRemoveAction = null;

        if (mDelegateCallbackTimers.Count > 0)
        {
            //リストから発火したものを削除する
            List<DelegateCallbackTimer> deleteRequiredTimers = null;

            // The count is captured first, so delegate timers added by a callback during this loop
            // are not checked until the next Step.
            for (int i = 0, l = mDelegateCallbackTimers.Count; i < l; ++i)
            {
                if (mDelegateCallbackTimers[i].Fire(GetTime()))
                {
                    if (deleteRequiredTimers == null)
                    {
                        deleteRequiredTimers = new List<DelegateCallbackTimer>();
                    }

                    deleteRequiredTimers.Add(mDelegateCallbackTimers[i]);
                }
            }

            if (deleteRequiredTimers != null)
            {
                foreach (DelegateCallbackTimer tDelCallbackTimer in deleteRequiredTimers)
                {
                    // Removed after the loop so that indices stay valid while iterating.
                    mDelegateCallbackTimers.Remove(tDelCallbackTimer);
                }
                deleteRequiredTimers = null;
            }
        }
    }

}
