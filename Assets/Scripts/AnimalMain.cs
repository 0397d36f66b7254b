/*
 * Root behaviour that boots the game's services in Start, forwards app-level settings to the Main
 * object, and turns pause, resume and long idle periods into a full restart. Restarting is a
 * three-state machine: Restart moves NONE to RESERVED and cancels network traffic, Update waits
 * until CommunicationEngine is no longer busy, and RestartNow then marks RESTARTING, tears down
 * the engine singletons and caches, and reloads scene 0. Idle time is measured between touches,
 * and across resume, against rebootIntervalSec. The Main-backed properties need mMain, which
 * exists only from Start until RestartNow clears it.
 */
using Jalsato.Service.Eden;
using Jalsato.Ville;
using Jalsato.Sentry;
using System.Collections.Generic;
using UnityEngine;

public class AnimalMain : MonoBehaviour
{
	public const string MAIN_DATABASE_ENGINE = "Dictionary";
	public const string PRESENTATION_DATABASE_ENGINE = "Dictionary";
	
	/// <summary>
	/// RESERVED means a restart is requested but waits for the network to go idle; RESTARTING
	/// blocks Update until the scene reload replaces this object.
	/// </summary>
	private enum RESTARTING_STATE
	{
		NONE,
		RESERVED,
		RESTARTING,
	}
	
	/// <summary>
	/// Set in Start and cleared in OnDestroy and RestartNow, so it is null before Start and during
	/// a restart.
	/// </summary>
	public static AnimalMain Instance;
	
	private Main mMain;
	private int rebootIntervalSec;
	private AnimalMain.RESTARTING_STATE restartingState;
	private float lastUserInteractedTime;

	/// <summary>
	/// Static, so it outlives the scene reload done by RestartNow; once set, further
	/// server-requested restarts are ignored until RequestRestartingIsOK clears it.
	/// </summary>
	private static bool isRestertedForServerRequest = false;
	public void RestartForServerRequest()
	{
		if(isRestertedForServerRequest == true)
		{
			return;
		}
		isRestertedForServerRequest = true;
		
		Restart();
	}
	public void RequestRestartingIsOK()
	{
		isRestertedForServerRequest = false;
	}
	public bool IsRestertedForServerRequest
	{	
		get{return isRestertedForServerRequest;}
	}
		
	private string serverURL = "http://prod-api.game-server.example/";
	public string ServerURL
	{
		get{ return serverURL;}
		set{ serverURL = value;}
	}
	
	public string AssetURL
	{
		get;
		set;
	}
	
	/// <summary>
	/// Write-only; Start assigns 1800 seconds, so a value set before Start is overwritten.
	/// </summary>
	public int RebootInterval
	{
		set{ rebootIntervalSec = value;}
	}
	public int ShopCheckInterval
	{
		get;
		set;
	}

	public int RankingResultDisplayTime
	{
		get;
		set;
	}

	/// <summary>
	/// These flags are static but Start reassigns all of them, so each Start restores the same
	/// defaults.
	/// </summary>
	private static bool isEnableReward1 = false;
	public bool IsEnableReward1
	{
		set{isEnableReward1 = value;}
		get{return isEnableReward1;}
	}
	private static bool isEnableReward2 = false;
	public bool IsEnableReward2
	{
		set{isEnableReward2 = value;}
		get{return isEnableReward2;}
	}
	private static bool isEnableReward3 = false;
	public bool IsEnableReward3
	{
		set{isEnableReward3 = value;}
		get{return isEnableReward3;}
	}
	private static bool isEnableReward4 = false;
	public bool IsEnableReward4
	{
		set{isEnableReward4 = value;}
		get{return isEnableReward4;}
	}
	private static bool isEnableInterstitial = false;
	public bool IsEnableInterstitial
	{
		// Also shows or hides the serialized ad object when one is assigned in the scene.
		set{isEnableInterstitial = value;
			if (InterstitialAdGo != null) {
				InterstitialAdGo.SetActive(IsEnableInterstitial);
			}
		}
		get{return isEnableInterstitial;}
	}
	
	/// <summary>
	/// Forwards to mMain, so it throws if used before Start or after RestartNow.
	/// </summary>
	public bool IsMaintenance
	{
		set {mMain.IsMaintenance = value;}
	}
	
	public string NeedUpdateFrom
	{
		set {mMain.NeedUpdateFrom = value;}
	}

	public bool StartupAssetsReady
	{
		get;
		set;
	}

	/// <summary>
	/// Clears the flag that Resume sets, once the resume has been dealt with.
	/// </summary>
	public void ResumeHandled() 
	{
		mMain.ShouldHandleResume = false;
	}
	public bool ShouldHandleResume
	{
		get{return mMain.ShouldHandleResume;}
	}

	public string AppURL
	{
		get{return mMain.AppURL;}
		set{mMain.AppURL = value;}
	}

	public bool IsImmediatelyAfterTutorial
	{
		get{return mMain.IsImmediatelyAfterTutorial;}
		set{mMain.IsImmediatelyAfterTutorial = value;}
	}
	public bool BackgroundDownloadForTutorial{
		get{return mMain.BackgroundDownloadForTutorial;}
		set{mMain.BackgroundDownloadForTutorial = value;}
	}

	public bool IsNeighborView
	{
		get {return mMain.IsNeighborView;}
		set {mMain.IsNeighborView = value;}
	}

	public Main.STOREVIEW_STATE StoreViewState
	{
		get {return mMain.StoreViewState;}
		set {mMain.StoreViewState = value;}
	}
	
	/// <summary>
	/// Order matters: Instance is published first, the idle clock starts from now, and Main is
	/// created before the receiver and trackers start.
	/// </summary>
	void Start()
	{
		Instance = this;
		setRotationSettings();
		this.rebootIntervalSec = 1800;
		this.ShopCheckInterval = 60;
		this.lastUserInteractedTime = Time.realtimeSinceStartup;
		this.restartingState = AnimalMain.RESTARTING_STATE.NONE;
		this.StartupAssetsReady = false;
		isEnableReward1 = false;
		isEnableReward2 = false;
		isEnableReward3 = true;//デバッグのため一旦決め打ち
		isEnableReward4 = false;
		this.mMain = new Main();
		EdenReceiver.SharedInstance();
		Partytrack.start(0, "PARTYTRACK_APP_KEY");

		//解析ツール動作開始
		Jalsato.Service.Eden.Logger.Trace.Playtime.Start(Jalsato.Service.Eden.Logger.Trace.Playtime.StartEvent.Start);

		// Keeps the first two characters of the current language code; a code shorter than two
		// characters would make Substring throw.
		ArchiveLoader.SharedInstance().language = LanguageUtil.CurrentCode.Substring(0, 2);
	}

	void Update ()
	{
		// During RESTARTING nothing else runs, including Main.Update, until the scene reload.
		if (this.restartingState == AnimalMain.RESTARTING_STATE.RESTARTING)
		{
			return;
		}
		if (this.restartingState == AnimalMain.RESTARTING_STATE.RESERVED)
		{
			// A reserved restart waits here frame by frame while requests are still in flight,
			// then restarts on the first idle frame.
			if (CommunicationEngine.GetInstance().IsBusy())
			{
				return;
			}
			
			this.RestartNow();
			return;
		}		
		
		if (mMain != null) mMain.Update();
		
		// Any touch frame counts as user interaction and resets the idle clock; touches are
		// ignored while paused.
		if (!inPause && Input.touchCount > 0)
		{
			CheckRestart();
		}
	}
	
	void OnApplicationQuit()
	{		
		CommunicationEngine.DestroyInstance();
	}

	private bool inPause = false;
	
	void OnApplicationPause(bool pIsPause)
	{
		inPause = pIsPause;
		if(pIsPause)
		{
			Pause();
		}
		else
		{
			Resume();
		}
	}

	
	void OnDestroy()
	{
		Instance = null;
		// Databases are destroyed only when Main got as far as initializing.
		if(mMain != null && mMain.IsInitialized)
		{
			AnimalDatabaseConnector.DestroyAll();
		}
	}
	
	private void Pause()
	{
		//WebView排除
		WebViewEngine.Instance.RemoveFromSuperview();

		//解析ツール一時停止
		Jalsato.Service.Eden.Logger.Trace.Playtime.End(Jalsato.Service.Eden.Logger.Trace.Playtime.EndEvent.Pause);
		Jalsato.Service.Eden.Logger.GetInstance().Save();
		LogMessage<EdenLogMessage>.instance.Destroy();

		TimeLibrary.GetInstance().Stop();
		CommunicationEngine.GetInstance().Pause();

		// The plant reminder is scheduled only after Main is initialized and outside the tutorial;
		// Resume clears it under the same condition.
		if(mMain != null && mMain.IsInitialized && !TutorialEngine.GetInstance().IsBusy)
		{//使い回しが出来ないのでここ
			LocalNotificationModule localNotification = new LocalNotificationModule();
			localNotification.SetPlantNotification();
		}
	}
	
	private void Resume()
	{
		setRotationSettings();

		//解析ツール動作開始
		Jalsato.Service.Eden.Logger.Trace.Playtime.Start(Jalsato.Service.Eden.Logger.Trace.Playtime.StartEvent.Resume);

		TimeLibrary.GetInstance().Start();
		LogMessage<EdenLogMessage>.instance.Init();
		CommunicationEngine.GetInstance().Resume();

		//起動時の復元等で画面がロックされたままになるとログインまで触れないので誰がロックしてもアンロックする
		ViewEngine.GetInstance().UnlockInteraction(EdenConstants.LOGIN, false);
		
		if(mMain != null)
		{
			// Tells Main to run its resume handling; ResumeHandled resets this.
			this.mMain.ShouldHandleResume = true;
			if(mMain.IsInitialized && !TutorialEngine.GetInstance().IsBusy)
			{//使い回しが出来ないのでここ
				LocalNotificationModule localNotification = new LocalNotificationModule();
				localNotification.ClearPlantNotification();
			}
		}	
		// Resuming after a long absence can reserve a restart here, since the gap since the last
		// recorded interaction is compared with the reboot interval.
		CheckRestart();

		//WebView追加
		WebViewEngine.Instance.AddView( );
	}


	[SerializeField]
	private GameObject InterstitialAdGo;
	private void CheckRestart()
	{
		float realtimeSinceStartup = Time.realtimeSinceStartup;
		// Example: last touch at 100 s, next check at 2000 s, interval 1800 s: 1900 > 1800, so a
		// restart is reserved; either way the clock is reset to now.
		if (realtimeSinceStartup - this.lastUserInteractedTime > rebootIntervalSec)
		{
			this.Restart();
		}
		this.lastUserInteractedTime = realtimeSinceStartup;
	}
	
	public void Restart()
	{
		// A repeated request while already RESERVED just cancels communication again; once
		// RESTARTING the call does nothing.
		if (this.restartingState != AnimalMain.RESTARTING_STATE.RESTARTING)
		{
			this.restartingState = AnimalMain.RESTARTING_STATE.RESERVED;
			Jalsato.Ville.CommunicationEngine.GetInstance().Cancel();
		}
	}
	
	private void RestartNow()
	{
		//解析ツール動作終了
		Jalsato.Service.Eden.Logger.Trace.Playtime.End(Jalsato.Service.Eden.Logger.Trace.Playtime.EndEvent.Restart);

		// Set before teardown so Update stops touching the engines being destroyed.
		this.restartingState = AnimalMain.RESTARTING_STATE.RESTARTING;

		GL.Clear(true, true, Color.black);
		WebViewEngine.Instance.Destroy();
		MapCamera.Instance.TerminateCameraModel();
		CommunicationEngine.DestroyInstance();
		CommandEngine.DestroyInstance();
		DatabaseInspector.DestroyInstance();
		TimeLibrary.DestroyInstance();
		SoundEngine.DestroyInstance();

		AssetDownloadEngine.DestroyInstance();
		TutorialEngine.DestroyInstance();
		ViewEngine.DestroyInstance();
		LwfHandler.DestroyInstance();
		AnimalHuntEngine.DestroyInstance();
		ArchiveCache.SharedInstance().Clear();
		LWFCachedObject.ClearCache();
		LWF.UnityRenderer.ResourceCache.SharedInstance().UnloadAll();

		Jalsato.Ville.AnimalDatabaseConnector.DestroyAll();
		Resources.UnloadUnusedAssets();
		Jalsato.Service.Eden.Logger.GetInstance().DestroyInstance();
		Jalsato.Service.Eden.GridProperties.GetInstance().Clear();
		Jalsato.Ville.ErrorEngine.Clear();
		
		// Clears the references so nothing reaches the torn-down Main; LoadLevel(0) then reloads
		// the first scene in the build.
		StartupAssetsReady = false;
		mMain = null;
		Instance = null;
		Application.LoadLevel(0);
	}

	/// <summary>
	/// Allows only landscape: with accelerometer rotation on, both landscape sides; otherwise only
	/// the landscape side the screen currently has. In any other orientation the landscape flags
	/// keep their earlier values.
	/// </summary>
	private void setRotationSettings(){
		bool isEnableAccelerometerRotation = NativeMisc.IsAccelerometerRotation();

		if(isEnableAccelerometerRotation){
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
		}else if(Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeLeft){
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = false;
		}else if(Screen.orientation == ScreenOrientation.LandscapeRight){
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = true;
		}
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.orientation = ScreenOrientation.AutoRotation;
	}
}
