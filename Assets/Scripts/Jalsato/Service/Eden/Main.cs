/*
 * Runs application startup and then the game loop as a chain of states in a StateMachine, which
 * Update advances once per call. Startup first installs the first-priority archives bundled under
 * StreamingAssets and waits for the login button on the download view. It then installs the
 * remaining bundled startup archives and checks the maintenance and required-update flags. After
 * that come the server load, application login, master data load and asset download, and the flow
 * branches into either the opening movie and tutorial or a boot-data request before running the
 * game and any modal user events. Each asynchronous request is tracked by a bool field that its
 * callback sets; the matching wait state polls that field and pumps CommunicationEngine.Process
 * meanwhile. The static maintenance and required-update setters raise needRestart, which makes
 * Update call AnimalMain.Instance.Restart instead of running states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// One instance owns the state machine and every per-state flag, so all state methods share
    /// these fields; none of them runs on its own, only through execState from Update.
    /// </summary>
    public class Main
    {
        // 優先的にダウンロードするアセットのリスト
        private List<string> firstPriorityFiles = new List<string> {
            "Eden/Lwf/Black/Black",
            "Eden/Lwf/Popup/Window/PopupWindow",
            "Eden/Lwf/Common/Information/CommonInformation",
            "Eden/Lwf/Common/Fade/CommonFade",
            "Eden/Lwf/Common/Download/CommonDownload",
            "Eden/Lwf/Common/Loading/CommonLoading"
        };

        /// <summary>
        /// Passed to ArchiveDownloader.LimitConcurrentConnections before each non-priority startup
        /// archive is queued.
        /// </summary>
        private const int ARCHIVE_DOWNLOADER_CONCURRENT_LIMIT = 4;
        /// <summary>
        /// Passed to the same limit call before each first-priority archive is queued; it currently
        /// equals the non-priority limit.
        /// </summary>
        private const int ARCHIVE_DOWNLOADER_FIRST_PRIORITY_CONCURRENT_LIMIT = 4;
        //起動時ログに仕様するためのリストの数
        private const int MAX_LOG_BEFORE_STARTUP = 3;
        
        /// <summary>
        /// Pairs an event kind with a Hashtable of event-specific values; the enum members carry
        /// explicit numbers, so adding a member in the middle does not renumber the others.
        /// </summary>
        public class UserEvent
        {
                public enum EVENT_TYPE
                {
                    LEVELUP = 0,
                    LEVELUP_UNLOCK = 1,
                    MAX_EXP = 2,
                    QUEST_COMPLETE = 3,
                    NEW_ANIMAL_GROWTH = 4,
                    ANIMAL_BIRTH = 5,
                    MINIGAME_EVENT = 6,
                    SHARE = 7,
                    ANIMAL_CHARM = 8,
                    MINIGAME_UNLOCK = 9
                }
                public EVENT_TYPE Type;
                public System.Collections.Hashtable Data;
        }

        /// <summary>
        /// Filled by initializeDataBase and handed to ViewEngine in
        /// StateWaitInstallingFirstPriorityAssets, before ViewEngine.Initialize runs.
        /// </summary>
        Jalsato.Ville.Database mPresentationDB;

        /// <summary>
        /// アプリバージョンが変わったか
        /// </summary>
        public static bool IsApplicationVersionChanged
        {
            get
            {
                // Compares the version stored by ClearCache with the literal; any other stored
                // value, including a missing key, reports a change and makes StateInit clear the
                // cache.
                string tCachedAppVersion = PlayerPrefs.GetString("CachedAppVersion");
                return (tCachedAppVersion != "1.0.2394");
            }
        }

        public static bool ForceUpdate {
            get {
                // A missing key reads as false and any stored value above zero as true, so
                // ClearForceUpdateFlag only has to write 0.
                return PlayerPrefs.HasKey("ForceUpdate") ? PlayerPrefs.GetInt("ForceUpdate") > 0 : false;
            }
        }

        /// <summary>
        /// Writes 0 only when the key already exists, so devices that never had a force update get
        /// no key. Saving immediately keeps a crash before the next save from leaving ForceUpdate
        /// true and repeating the update on the next launch.
        /// </summary>
        public static void ClearForceUpdateFlag() {
            if (PlayerPrefs.HasKey("ForceUpdate")) {
                PlayerPrefs.SetInt("ForceUpdate", 0);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Medataをすべて削除する
        /// </summary>
        public static void ClearCache()
        {
            // The stored version is blanked and saved before anything is deleted, and the literal
            // is written only afterwards. If the process dies mid-deletion, the version still
            // mismatches and the next StateInit clears the cache again.
            PlayerPrefs.SetString("CachedAppVersion", String.Empty);
            PlayerPrefs.Save();
            // Each listed exception is logged as a warning and swallowed, so the version literal
            // below is stored even when the deletion fails.
            try
            {
                if (FileUtility.DirectoryExists(EdenConstants.MASTER_DATA_PATH))
                {
                    FileUtility.DeleteDirectory(EdenConstants.MASTER_DATA_PATH, recursive : true, ignoreError : true);
                }
            }
            catch (System.IO.DirectoryNotFoundException e)
            {
                ErrorEngine.LogWarning("[ClearCache] DirectoryNotFoundException: " + e.Message);
            }
            catch (System.IO.PathTooLongException e)
            {
                ErrorEngine.LogWarning("[ClearCache] PathTooLongException: " + e.Message);
            }
            catch (System.IO.IOException e)
            {
                ErrorEngine.LogWarning("[ClearCache] IOException: " + e.Message);
            }
            catch (System.UnauthorizedAccessException e)
            {
                ErrorEngine.LogWarning("[ClearCache] UnauthorizedAccessException: " + e.Message);
            }
            catch (System.ArgumentNullException e)
            {
                ErrorEngine.LogWarning("[ClearCache] ArgumentNullException: " + e.Message);
            }
            catch (System.ArgumentException e)
            {
                ErrorEngine.LogWarning("[ClearCache] ArgumentException: " + e.Message);
            }
            PlayerPrefs.SetString("CachedAppVersion", "1.0.2394");
            PlayerPrefs.Save();
        }

        public enum STOREVIEW_STATE {
                UNKNOWN,
                OPENED,
                CLOSED
        };

        /// <summary>
        /// initState is wrapped in ErrorEngine.Try like the per-frame work in Update; timeModule is
        /// created afterwards and is only updated once isInitialized is set.
        /// </summary>
        public Main ()
        {
            ErrorEngine.Try (() => {
                initState ();
            });
            timeModule = new TimeModule ();
        }

        public bool IsInitialized {
                get { return this.isInitialized; }
        }

        /// <summary>
        /// Static, so the flag keeps its value across Main instances in the same process.
        /// StateJalsatoLoginDone and StateWaitWithPolling read it, and Update's restart check
        /// depends on the setter below.
        /// </summary>
        private static bool isWhileMaintenance = false;
        public bool IsMaintenance {
                // needRestart is raised only on a change from false to true, so assigning true
                // repeatedly during maintenance does not request another restart. Assigning false
                // is what lets StateWaitWithPolling restart.
                set {
                        if (value) {
                                if (!isWhileMaintenance) {
                                        needRestart = true;
                                }
                        }
                        isWhileMaintenance = value;
                }
        }

        private bool shouldHandleResume = false;
        /// <summary>
        /// Set from outside this class. Update clears it before sending one status check, and only
        /// once a session id exists, so each set produces at most one check.
        /// </summary>
        public bool ShouldHandleResume {
                get { return this.shouldHandleResume; }
                set { this.shouldHandleResume = value; }
        }

        /// <summary>
        /// Static like isWhileMaintenance. StateJalsatoLoginDone sends a true value to
        /// StateShowNewApp, ahead of normal loading but after the maintenance check.
        /// </summary>
        private static bool applicationNeedUpdate = false;
        /// <summary>
        /// Set in StateStart from the installed-package check; StateCheckOldApp uses it to decide
        /// whether to offer deleting that package.
        /// </summary>
        private bool  hasOldApp;
        private string oldBundleIdentifier = String.Empty;
        /// <summary>
        /// Cleared when the retry dialog opens and set by the dialog's post-popup delegate;
        /// StateRetryAssetDownloadConfirmDialog polls it.
        /// </summary>
        private bool mIsOk = false;
        public string NeedUpdateFrom {
                // Write-only: storing a store URL flags a required update, keeps the URL for the
                // popup button and requests a restart, which Update performs on its next call.
                set {
                    applicationNeedUpdate = true;
                    applicationStoreURL = value;
                    needRestart = true;
                }
        }
        private static string applicationStoreURL = String.Empty;

        /// <summary>
        /// Once true, every Update call restarts through AnimalMain and returns before any state or
        /// download work; nothing in this class sets it back to false.
        /// </summary>
        private bool needRestart = false;

        /// <summary>
        /// Set by StateStartGame. It gates timeModule.Update and, together with waitMaintenance,
        /// the resume check in Update.
        /// </summary>
        private bool isInitialized = false;
        public STOREVIEW_STATE StoreViewState {
            get { return storeViewState; }
            set { storeViewState = value; }
        }

        public string AppURL {
            get { return applicationStoreURL; }
            set { applicationStoreURL = value; }
        }

        private TimeModule timeModule;

        /// <summary>
        /// Counts asset download passes that ended with assets still missing. Zero marks the first
        /// pass, which is the only one that reports StartedAssetDownload and enables log sending;
        /// StateWaitMasterVersion resets it.
        /// </summary>
        private int mAssetDownloadLoopCount = 0;

        private STOREVIEW_STATE storeViewState;

        private bool isImmediatelyAfterTutorial = false;

        public bool IsImmediatelyAfterTutorial {
            get { return isImmediatelyAfterTutorial; }
            set { isImmediatelyAfterTutorial = value; }
        }

        /// <summary>
        /// Set by StateStartAssetDownload when a beginner-tutorial player enters the game with
        /// assets still missing; while it is true, Update keeps driving AssetDownloadEngine.
        /// </summary>
        private bool mBackgroundDownloadForTutorial = false;
        public bool BackgroundDownloadForTutorial {
            get { return mBackgroundDownloadForTutorial; }
            set { mBackgroundDownloadForTutorial = value; }
        }

        private bool isNeighborView = false;
        public bool IsNeighborView {
            get { return isNeighborView; }
            set { isNeighborView = value; }
        }

        /// <summary>
        /// Per-frame entry point. The restart check comes first so that no state runs on a frame
        /// that restarts, and ErrorEngine.Update runs last, after the states and downloads.
        /// </summary>
        public void Update ()
        {
            ErrorEngine.Try (() => {
                if (needRestart)
                {
                    AnimalMain.Instance.Restart ();

                    return;
                }

                if(isInitialized) {
                    timeModule.Update();
                }

                execState();
                // The resume check also runs while waiting out maintenance, when isInitialized is
                // still false.
                if (IsInitialized || waitMaintenance)
                {
                    if (shouldHandleResume && CommunicationModule.HasSessionId())
                    {
                        shouldHandleResume = false;
                        // The response callback is empty, so nothing here depends on the result of
                        // this check.
                        new CommunicationModule().Check(true, false, (Response res) =>
                        {
                        },
                        null, false);
                    }
                }

                // Uses the same completion test as StateWaitAssetDownload, but a pass that leaves
                // assets missing restarts the download silently instead of asking the user. When
                // none remain, the flag is cleared, ASSET_LOAD is recorded and the tutorial
                // receives Assetdownload_Completed.
                if (mBackgroundDownloadForTutorial) {
                    AssetDownloadEngine.GetInstance.Update();
                    // A pass ends when the engine is idle or flagged ShouldDestroy; a flagged
                    // engine is destroyed before the remaining list is computed.
                    if(AssetDownloadEngine.GetInstance.IsIdle() ||
                        AssetDownloadEngine.GetInstance.ShouldDestroy){
                        if (AssetDownloadEngine.GetInstance.ShouldDestroy){
                            AssetDownloadEngine.DestroyInstance();
                        }
                        var lAssetModule = new AssetModule();
                        lAssetModule.Save();

                        string lLanguageCode = LanguageUtil.CurrentCode;
                        string lDestinationDirectory = AssetDownloadEngine.GetInstance.GetDestinationDirectory();

                        var lDownloadList = MasterAssetBundleModel.Find().ToList();
                        var lFailedDownloadList = new List<MasterAssetBundleModel>();

                        // The returned list holds the bundles GetDownloadList still reports for
                        // this destination and language; an empty list means the download is
                        // complete.
                        lFailedDownloadList = AssetDownloadEngine.GetInstance.GetDownloadList(lDownloadList, lDestinationDirectory, lLanguageCode);

                        if (lFailedDownloadList.Count == 0){
                            mBackgroundDownloadForTutorial = false;
                            
                            Logger.Trace.Progress.Add(Logger.Trace.Progress.CheckPoint.ASSET_LOAD);
                            TutorialEngine.GetInstance().Event(TutorialEvent.Assetdownload_Completed, null);

                        }else{
                            AssetDownloadEngine.GetInstance.Start(AnimalMain.Instance.AssetURL);

                        }

                    }

                }
                
                ErrorEngine.Update();
            });

        }



        /// <summary>
        /// Parses the startup list once per instance into a path-to-hash dictionary, where each
        /// line reads "path,hash". CRLF is turned into LF first, so no carriage return ends up in
        /// the hash, and empty lines such as the one after a final newline are skipped. A duplicate
        /// path makes Dictionary.Add throw, and a line without a comma throws on index 1. For
        /// example, "Eden/Lwf/Black/Black,abc" stores the key "Eden/Lwf/Black/Black" with the value
        /// "abc".
        /// </summary>
        private void createStartUpAssetList() {
            if (startUpAssets != null) {
                return;
            }
            startUpAssets = new Dictionary<string, string> ();
            var lAssets = FileUtility.ReadText (Constants.STARTUP_ASSETS_LIST_PATH).Replace ("\r\n", "\n").Split (new char[]{ '\n' });
            foreach (var lAsset in lAssets) {
                if (lAsset.Length <= 0) {
                    continue;
                }
                var lEachAsset = lAsset.Split (new char[]{ ',' });
                var lPath = lEachAsset [0];
                var lHash = lEachAsset [1];
                startUpAssets.Add (lPath, lHash);
            }
        }

        private Dictionary<string, string> startUpAssets = null;
        /// <summary>
        /// Copies one bundled archive and is skipped entirely under force update. An .arc file that
        /// already has content counts as installed and is kept, while a zero-length one is logged
        /// and copied again. No hash is passed to Download here, and a failure is only a warning.
        /// </summary>
        private void installFromStartUpAssets(string path) {
            if (ForceUpdate) {
                return;
            }
            var lFilePath = ArchiveLoader.SharedInstance().GetFullPath(path) + ".arc";
            if (System.IO.File.Exists(lFilePath)) {
                var lFileInfo = new System.IO.FileInfo(lFilePath);
                if (lFileInfo.Length > 0) {
                    return;
                } else {
                    ErrorEngine.LogWarning("[StartUpAssets] ContentLength is Zero. File: {0}", lFilePath);
                }
            }
            var lFilename = System.IO.Path.GetFileNameWithoutExtension(path);
            var lHash = startUpAssets[path];
            var lAssetFolderFilePath = System.IO.Path.Combine(Application.streamingAssetsPath, path) + ".bytes";
            ArchiveDownloader.SharedInstance().LimitConcurrentConnections(ARCHIVE_DOWNLOADER_CONCURRENT_LIMIT);
            ArchiveDownloader.SharedInstance().Download(path, lAssetFolderFilePath, null,
                (filepath, status) => {
                    if (status == ArchiveDownloader.STATUS.OK) {
                        // assetModule was created by installFromFirstPriorityStartUpAssets, which
                        // always runs first in StateInstallFirstPrioriryAssets.
                        assetModule.AddInstalledAsset(lFilename, lHash);
                    } else {
                        ErrorEngine.LogWarning("[StartUpAssets] ArchiveDownloader Error. Status: {0} File: {1}", status.ToString(), filepath);
                    }
                }
            );
        }

        /// <summary>
        /// Installs when force update is on or when AssetModule.ShouldUpdate reports the file needs
        /// updating for its listed hash, passing that hash to Download. It creates assetModule on
        /// first use, and the callbacks of both install methods record into that shared instance.
        /// Any non-OK status logs an error and quits the application.
        /// </summary>
        private void installFromFirstPriorityStartUpAssets(string path) {
            var lFilename = System.IO.Path.GetFileNameWithoutExtension(path);
            var lHash = startUpAssets[path];
            var lAssetFolderFilePath = System.IO.Path.Combine(Application.streamingAssetsPath, path) + ".bytes";
            if (assetModule == null) {
                assetModule = new AssetModule();
            }
            if (ForceUpdate || assetModule.ShouldUpdate(lFilename, lHash)) {
                ArchiveDownloader.SharedInstance().LimitConcurrentConnections(ARCHIVE_DOWNLOADER_FIRST_PRIORITY_CONCURRENT_LIMIT);
                ArchiveDownloader.SharedInstance().Download(path, lAssetFolderFilePath, lHash,
                    (filepath, status) => {
                        if (status == ArchiveDownloader.STATUS.OK) {
                            assetModule.AddInstalledAsset(lFilename, lHash);
                        } else {
                            ErrorEngine.LogError("[FirstPriorityStartUpAssets] ArchiveDownloader Error. Status: {0} File: {1}", status.ToString(), filepath);
                            Application.Quit();
                        }
                    }
                );
            }
        }

        #region state (wait, execAndChangeState are same)

        /// <summary>
        /// Called once from the constructor. It names the machine "Main" and registers StateStart
        /// as the first state.
        /// </summary>
        private void initState ()
        {
            mStateMachine = new StateMachine ("Main");
            mStateMachine.Spawn (StateStart);
        }

        private void execState ()
        {
            mStateMachine.Exec ();
        }

        /// <summary>
        /// Reached only for beginner-tutorial players. The first tutorial runs the opening movie,
        /// letter and fade before the tutorial, and otherwise the tutorial starts at once.
        /// </summary>
        private void StateCheckFirstTutorial ()
        {
            // region オープニングアニメ
            if (EdenTutorialModule.IsFirstTutorial ()) {
                mStateMachine.SwitchTo (StateStartOpening);
            } else {
                mStateMachine.SwitchTo (StateStartTutorial);
            }
        }

        /// <summary>
        /// Opens modal after modal while mGame still reports IsModal, then returns to the game
        /// loop.
        /// </summary>
        private void StateCheckNextModal ()
        {
            if (mGame.IsModal) {
                mStateMachine.SwitchTo (StateStartModal);
            } else {
                mStateMachine.SwitchTo (StateWaitGame);
            }
        }

        private void StateCheckOldApp ()
        {
            if (hasOldApp) {
                mStateMachine.SwitchTo (StateShowDeleteOldAppPopup);
            } else {
                mStateMachine.SwitchTo (StatePrepareJalsatoLogin);
            }
        }

        /// <summary>
        /// Creates mGame, so every state that uses mGame has to come after this one. Sound settings
        /// are applied after SoundModule.Init, and beginner-tutorial players skip the boot-data
        /// request.
        /// </summary>
        private void StateCheckTutorial ()
        {
            SoundModule.Init ();

            mGame = new Game ();

            var userSettings = new UserSettingsModule ();
            userSettings.ApplySoundSettings ();

            //カメラの初期化
            MapCamera.Instance.InitCameraModel ();

            if (EdenTutorialModule.IsBeginnerTutorial ()) {
                mStateMachine.SwitchTo (StateCheckFirstTutorial);
            } else {

                mStateMachine.SwitchTo (StateRequestBootData);
            }
        }

        /// <summary>
        /// Deletes the old package only if the user accepted the dialog; login preparation follows
        /// either way.
        /// </summary>
        private void StateDeleteOldApp ()
        {
            if (deleteOldAppAccepted) {
                NativeMisc.DeleteApp (this.oldBundleIdentifier);
            }
            mStateMachine.SwitchTo (StatePrepareJalsatoLogin);
        }

        private bool jalsatoLoginDone = false;
        private bool jalsatoLoginFailed = false;
        private bool jalsatoLoginAuthorized = false;
        private Action<string> tOnFailure;
        private Action<Jalsato.Authenticate.User> tOnSuccess;
        /// <summary>
        /// Drains every queued Common.Download event each frame. GameStart starts the platform
        /// login, marks the login done and authorized, and shows the downloading elements. The
        /// inquiry and takeover buttons can be pressed any number of times without leaving this
        /// state.
        /// </summary>
        private void StateJalsatoLogin ()
        {
            if (jalsatoLoginDone) {
                mStateMachine.SwitchTo (StateWaitJalsatoLogin);
            }

            Jalsato.Ville.EventInfo lViewL;
            while (ViewEngine.GetInstance ().TryPopEvent ("Common.Download", out lViewL)) {
                if (lViewL.Name == "GameStart") {
                    Ggeeplugin.Authorizer.Login ();
                    jalsatoLoginDone = true;
                    jalsatoLoginAuthorized = true;
                    new PresentationCommonDownloadModule ().ShowDownloadingElements ();
                }

                if (lViewL.Name == "InquiryPress") {
                    Application.OpenURL (EdenConstants.INQUIRY_URL);
                }
                // 引き継ぎボタン
                if (lViewL.Name == "TakeoverPress") {
                    Ggeeplugin.Platform.ShowMigrationInputDialog ();
                }
            }
        }

        private void StateJalsatoLoginDone ()
        {
            if (isWhileMaintenance) {
                mStateMachine.SwitchTo (StateShowMaintenance);
            } else if (applicationNeedUpdate) {
                mStateMachine.SwitchTo (StateShowNewApp);
            } else {
                mStateMachine.SwitchTo (StateRequestServerLoad);
            }
        }

        /// <summary>
        /// Ends startup by throwing rather than switching state: with no network reachability it
        /// throws the network code, and otherwise the authentication code.
        /// </summary>
        private void StateJalsatoLoginFailed ()
        {
            // ネットワーク未接続の場合は9006をスロー
            if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable)
            {
                throw new EdenException (9006, "NetworkReachability.NotReachable");
            }

            throw new EdenException (1001, "jalsato login failed. authentication failed");
        }

        /// <summary>
        /// Both connectors are fetched with the same key; the first feeds the common and master
        /// model initializers and the second the presentation ones. Only the presentation database
        /// is kept, for ViewEngine.
        /// </summary>
        private void initializeDataBase ()
        {
                var lCommonAnimalDatabaseConnector = AnimalDatabaseConnector.GetInstance ("Dictionary");

                ModelInitializer.Initialize (lCommonAnimalDatabaseConnector);
                MastermodelInitializer.Initialize (lCommonAnimalDatabaseConnector);

                var lPresentationAnimalDatabaseConnector = AnimalDatabaseConnector.GetInstance ("Dictionary");
                CommonPresentationmodelInitializer.Initialize (lPresentationAnimalDatabaseConnector);
                PresentationmodelInitializer.Initialize (lPresentationAnimalDatabaseConnector);
                this.mPresentationDB =
                        lPresentationAnimalDatabaseConnector.GetDatabase ();
        }

        private void initializeCommunicationEngine ()
        {
                // The returned instance is discarded, so the call only makes the engine exist
                // before later states call Process on it.
                CommunicationEngine.GetInstance ();
        }

        /// <summary>
        /// The cache is cleared before initializeDataBase, so the database is set up after the
        /// master data directory has been removed.
        /// </summary>
        private void StateInit ()
        {
            //アプリバージョンが変わったら、メタデータをクリアする
            if (IsApplicationVersionChanged) {
                ClearCache();
            }

            initializeDataBase ();
            // must be called after DB being initialized.
            DebugTimer.Start ();
            ErrorEngine.Log (DebugTimer.TimeFromStart (ToString ()));
            initializeCommunicationEngine ();
            UnityLWF.InitializeLWF ();

            var userSettings = new UserSettingsModule ();
            userSettings.Initialize ();

            if (ForceUpdate) {
                ErrorEngine.LogWarning("[ForceUpdate] Start force update.");
            }
            mStateMachine.SwitchTo (StateInstallFirstPrioriryAssets);
        }

        /// <summary>
        /// Queues every listed archive, including the first-priority ones, which
        /// installFromStartUpAssets skips when their .arc file already has content.
        /// </summary>
        private void StateInstallAllStartUpAssets () {
            foreach (var file in startUpAssets.Keys) {
                installFromStartUpAssets(file);
            }
            mStateMachine.SwitchTo(StateWaitAllStartUpAssetsInstalled);
        }

        private void StateInstallFirstPrioriryAssets () {
            // startUpAssets has to be built before the installs below, which index it by path.
            createStartUpAssetList();
            new AssetModule().Initialize();

            foreach (var file in firstPriorityFiles) {
                installFromFirstPriorityStartUpAssets(file);
            }

            mStateMachine.SwitchTo(StateWaitInstallingFirstPriorityAssets);
        }

        /// <summary>
        /// appLoginDone is cleared before the request, and the callback sets it only after
        /// LoginResponseModule has processed the response data.
        /// </summary>
        private void StateLogIntoApplication ()
        {
            new PresentationCommonDownloadModule ().SetStatus (PresentationCommonDownloadModule.Status.LoginConnecting);

            appLoginDone = false;
            new CommunicationModule().ApplicationLogin((Response res) =>
            {
                var lApplicationLoginReponseModule =
                  new LoginResponseModule ();
              lApplicationLoginReponseModule.Response (res.Data);

                appLoginDone = true;
            }, null);

            mStateMachine.SwitchTo (StateWaitLogIntoApplication);
        }

        private void StatePrepareJalsatoLogin ()
        {
            // Both login flags are reset so that a new visit starts unauthorized, and the download
            // view whose buttons StateJalsatoLogin reads is shown.
            jalsatoLoginDone = false;
            jalsatoLoginAuthorized = false;
            ViewEngine.GetInstance ().ChangeView ("Common.Download");
            mStateMachine.SwitchTo (StateJalsatoLogin);
        }

        private bool isBootDataReceived = false;
        private void StateRequestBootData ()
        {
            new PresentationCommonDownloadModule ().SetStatus (PresentationCommonDownloadModule.Status.UserDataLoading);
            isBootDataReceived = false;

            // EdenUserModule.Response runs before the island response because the active island id
            // is read from EdenUserModel.
            new CommunicationModule().BootData((Response res) =>
            {
                new EdenUserModule ().Response (res);
                new IslandModule().Response(res.Data["user_island"], EdenUserModel.Get().ActiveIslandId);

                isBootDataReceived = true;
            }, null);

            mStateMachine.SwitchTo (StateWaitBootData);
        }

        // gree登録後、Version異なる場合データ取得
        private bool masterVersionRequestDone = false;
        /// <summary>
        /// Runs after the application login and before the asset download. The log limits are set
        /// inside the callback because they are read from master data that MasterDataModule has
        /// just loaded.
        /// </summary>
        private void StateRequestMasterVersion ()
        {
            new PresentationCameraModule ().Init ();
            new PresentationCommonDownloadModule ().SetStatus (PresentationCommonDownloadModule.Status.MasterDataLoading);

            masterVersionRequestDone = false;

            new CommunicationModule().MasterLoad((Response res) => {
                var lMasterModule = new MasterDataModule ();
                lMasterModule.Load ();
                lMasterModule.Broadcast ();

                //lMasterModule内で更新されてるので、ログの最大件数はここで

                var logHandler = EdenLogMessage.instance;
                logHandler.SetLimit("fatal", MasterLogClientModel.GetSize((int)EdenLogType.Fatal));
                logHandler.SetLimit("error", MasterLogClientModel.GetSize((int)EdenLogType.Error));
                logHandler.SetLimit("warning", MasterLogClientModel.GetSize((int)EdenLogType.Warning));

                Logger.Trace.Progress.Add (Logger.Trace.Progress.CheckPoint.MASTER_LOAD);

                masterVersionRequestDone = true;
            },null);

            mStateMachine.SwitchTo (StateWaitMasterVersion);
        }



        private bool isServerLoadReplied = false;

        /// <summary>
        /// The callback sets the flag and reports FinishedApiServerLoad; StateWaitServerLoad pumps
        /// CommunicationEngine until the flag is set.
        /// </summary>
        private void StateRequestServerLoad ()
        {
            new PresentationCommonDownloadModule ().SetStatus (PresentationCommonDownloadModule.Status.ServerLoading);

            isServerLoadReplied = false;

            new ServerLoadModule().Request(() => {
                isServerLoadReplied = true;
                new DataUpdatingProgressModule ().UpdateProgress (DataUpdatingProgressModule.Progress.FinishedApiServerLoad);
            }
            );
            mStateMachine.SwitchTo (StateWaitServerLoad);
        }

        /// <summary>
        /// Polls the flag set by the retry dialog; the user's OK restarts the download without
        /// counting a new first pass.
        /// </summary>
        private void StateRetryAssetDownloadConfirmDialog ()
        {
            if (mIsOk) {
                mStateMachine.SwitchTo (StateStartAssetDownload);
            }
        }

        private bool isOkDeleteOldApp = false;
        private bool deleteOldAppAccepted = false;
        /// <summary>
        /// The dialog result records whether deletion was accepted, and isOkDeleteOldApp only marks
        /// that the dialog has closed.
        /// </summary>
        private void StateShowDeleteOldAppPopup ()
        {
            var lTitle = MasterTextModel.GetMessage ("DeleteOldAppPopup_Title");
            var lMessage = MasterTextModel.GetMessage ("DeleteOldAppPopup_Message");
            NativeDialogManager.Instance.ShowSubmitDialog (lTitle, lMessage, (bool result) =>
            {
                deleteOldAppAccepted = result;
                isOkDeleteOldApp = true;
            });
            mStateMachine.SwitchTo (StateWaitDeleteOldAppPopup);
        }

        bool waitMaintenance = false;
        /// <summary>
        /// Shows a stop popup with the maintenance query. waitMaintenance lets Update's resume
        /// check run while StateWaitWithPolling waits for maintenance to be lifted.
        /// </summary>
        private void StateShowMaintenance ()
        {
            ViewEngine.GetInstance ().ShowPopup (
                LwfPopupWindow.WindowType.L,
                LwfPopupWindow.BackgroundType.NORMAL,
                LwfPopupWindow.Label.SHOW_STOP,
                "An unknown error occurred.",
                String.Empty,
                String.Empty,
                String.Empty,
                0, 0,
                0, 0,
                0, 0,
                -1, -1, null, "?action_maintenance=true", null, null,
                null, null, null, true, false,
                null, null, null
            );
            waitMaintenance = true;
            new PresentationCommonDownloadModule ().HideLoading ();
            mStateMachine.SwitchTo (StateWaitWithPolling);
        }

        private void StateShowNewApp ()
        {
            // The post-popup delegate opens the store URL set through NeedUpdateFrom or AppURL.
            LwfPopupWindow.PostPopupDelegator postPopupDelegator = () => {Application.OpenURL (applicationStoreURL);};

            ViewEngine.GetInstance().ShowPopup(
                LwfPopupWindow.WindowType.L,
                LwfPopupWindow.BackgroundType.NORMAL,
                LwfPopupWindow.Label.SHOW_OK_STOP,
                "An unknown error occurred.",
                String.Empty,
                String.Empty,
                String.Empty,
                0, 0,
                0, 0,
                0, 0,
                -1, -1, null, "?action_appupdate=true", null, postPopupDelegator,
                null, null, null, true, false,
                null, null, null
            );
            new PresentationCommonDownloadModule().HideLoading();
            // StateWaitForever never switches, so the update popup is the last thing this machine
            // shows.
            mStateMachine.SwitchTo(StateWaitForever);
        }


        /// <summary>
        /// The progress module is initialized here, before the startup archive install starts
        /// reporting progress to it.
        /// </summary>
        private void StateShowTitle ()
        {
            new PresentationCommonDownloadModule ().ShowDownloadingElements ();
            //DataUpdatingProgressModule 初期化
            new DataUpdatingProgressModule ().Init ();
            mStateMachine.SwitchTo (StateInstallAllStartUpAssets);
        }

        private void StateStart ()
        {
          // Builds the old package identifier and records whether that package is installed;
          // StateCheckOldApp reads hasOldApp.
          oldBundleIdentifier = "com.melrator.vividruntime." + System.Convert.ToString (33);
          hasOldApp = NativeMisc.IsAppInstalled (oldBundleIdentifier);
          Logger.Trace.Progress.HasOldApp=hasOldApp;

            // Fetches the current activity through AndroidJavaClass and passes it to a static Java
            // method; the using block disposes only the logger class handle.
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            using (AndroidJavaClass eventsLogger = new AndroidJavaClass("com.facebook.AppEventsLogger")) {
                eventsLogger.CallStatic("activateApp", activity, "YOUR_FACEBOOK_APP_ID");
            }

            Logger.Trace.Progress.Add (Logger.Trace.Progress.CheckPoint.START);

            // A Splash object is created only when none with that name exists, so running
            // StateStart again does not add a second one.
            var lObject = GameObject.Find("Splash");
            if(lObject == null){
                var lGameObj = new GameObject ("Splash");
                lGameObj.AddComponent<Splash> ();
            }

            // ClientCapability is initialized here, well before StateWaitGame reads its frame-rate
            // values.
            ClientCapability.Init();
            mStateMachine.YieldTo (StateInit);
        }

        private void StateStartAssetDownload ()
        {
            new PresentationCommonDownloadModule ().SetStatus (PresentationCommonDownloadModule.Status.AssetDownLoading);

            // retry時には2回目以降の処理を呼ばない。
            if (mAssetDownloadLoopCount == 0){
                new DataUpdatingProgressModule ().UpdateProgress (DataUpdatingProgressModule.Progress.StartedAssetDownload);
                //logger送信できるようにする
                Logger.GetInstance().Send(false);
            }

            // For beginner-tutorial players, the check below runs right after the download starts;
            // any bundles still missing at that point are finished in the background by Update.
            AssetDownloadEngine.GetInstance.Start(AnimalMain.Instance.AssetURL);

            if (EdenTutorialModule.IsBeginnerTutorial()){
                string lLanguageCode = LanguageUtil.CurrentCode;
                string lDestinationDirectory = AssetDownloadEngine.GetInstance.GetDestinationDirectory();

                var lDownloadList = MasterAssetBundleModel.Find().ToList();
                var lFailedDownloadList = new List<MasterAssetBundleModel>();

                lFailedDownloadList = AssetDownloadEngine.GetInstance.GetDownloadList(lDownloadList, lDestinationDirectory, lLanguageCode);

                // For example, if 5 bundles remain, mBackgroundDownloadForTutorial is set and
                // ASSET_LOAD is recorded later by Update; if 0 remain, ASSET_LOAD is recorded now.
                if(lFailedDownloadList.Count > 0){
                    mBackgroundDownloadForTutorial = true;
                }else{
                    Logger.Trace.Progress.Add (Logger.Trace.Progress.CheckPoint.ASSET_LOAD);
                }

                mStateMachine.SwitchTo (StateCheckTutorial);
            }else{
                mStateMachine.SwitchTo (StateWaitAssetDownload);
            }


        }

        private void StateStartGame ()
        {
            // From here on, Update advances timeModule and may send the resume check.
            isInitialized = true;

            if(!TutorialEngine.GetInstance().IsBusy){
                // GARDEN_READY is recorded only when no tutorial is busy.
                Logger.Trace.Progress.Add (Logger.Trace.Progress.CheckPoint.GARDEN_READY);
            }
            ViewEngine.GetInstance ().ChangeView ("Menu.Main.Top");

            mStateMachine.SwitchTo (StateWaitGame);
        }

        private void StateStartLetter ()
        {
            SoundEngine.GetInstance ().PlayBGM ("BGM.Opening3");

            ViewEngine.GetInstance ().ChangeView ("Window.Letter");
            new PresentationCommonFadeModule ().FadeIn ();
            mStateMachine.SwitchTo (StateWaitLetter);
        }

        private Modal mModal;
        private void StateStartModal ()
        {
            // Each modal wraps the next user event popped from mGame.
            mModal = new Modal (mGame.PopUserEvent ());
            mStateMachine.SwitchTo (StateWaitModal);
        }

        private void StateStartOpening ()
        {
            // Opening.lwf
            ViewEngine.GetInstance ().ChangeView ("Window.Movie.Opening");
            mStateMachine.SwitchTo (StateWaitOpeningLoad);
        }

        private void StateStartRetryAssetDownloadConfirmDialog ()
        {
            // mIsOk is cleared before the popup is shown, so only a press of this popup's OK moves
            // the retry forward.
            mIsOk = false;
            var lMessage = MasterTextModel.GetMessage ("AssetDownload_RetryMessage");
            LwfPopupWindow.PostPopupDelegator lPostPopupDelegator = delegate() {
                mIsOk = true;
            };

            ViewEngine.GetInstance ().ShowPopup (
                LwfPopupWindow.WindowType.M,
                LwfPopupWindow.BackgroundType.NORMAL,
                LwfPopupWindow.Label.SHOW_OK,
                lMessage,
                String.Empty,
                String.Empty,
                String.Empty,
                0, 0,
                0, 0,
                0, 0,
                -1, -1, null, null, null,
                lPostPopupDelegator,
                null, null, null, false, false,
                null, null, null
            );
            mStateMachine.SwitchTo (StateRetryAssetDownloadConfirmDialog);
        }

        private void StateStartTutorial ()
        {
            // The tutorial user module starts before TutorialEngine, and the fade-in then reveals
            // the game that StateStartGame opens.
            new TutorialUserModule ().Start ();
            TutorialEngine.GetInstance ().Start ();
            new PresentationCommonFadeModule ().FadeIn ();
            mStateMachine.SwitchTo (StateStartGame);
        }

        //----------------------------------

        private void StateWaitAllStartUpAssetsInstalled () {
            // Reports downloader progress every frame until the downloader is idle, then saves the
            // installed-asset records and marks the startup assets ready. Logging is enabled only
            // when the login was authorized; otherwise the state moves to the throwing failure
            // state.
            var lDownloader = ArchiveDownloader.SharedInstance();
            new DataUpdatingProgressModule().InstallingStartUpAssets(lDownloader.Progress());
            if (lDownloader.IsIdle())
            {
                var lAssetModule = new AssetModule();
                lAssetModule.Save();

                //再ダウンロードの有無確認完了状態
            AnimalMain.Instance.StartupAssetsReady=true;

              if (jalsatoLoginAuthorized) {
                  Logger.GetInstance().SetEnable(true);
                    mStateMachine.SwitchTo (StateJalsatoLoginDone);
                }else {
                    mStateMachine.SwitchTo (StateJalsatoLoginFailed);
                }
            }
        }

        /// <summary>
        /// Each finished pass either asks the user to retry or completes. For example, a first pass
        /// leaving 3 bundles missing sets the loop count to 1 and opens the retry dialog. A second
        /// pass leaving 0 then logs "Loop Count -&gt; 1", clears a pending force update and moves
        /// on to StateCheckTutorial.
        /// </summary>
        private void StateWaitAssetDownload ()
        {
            CommunicationEngine.GetInstance().Process();
            AssetDownloadEngine.GetInstance.Update();
            if(AssetDownloadEngine.GetInstance.IsIdle() ||
                AssetDownloadEngine.GetInstance.ShouldDestroy){
                if (AssetDownloadEngine.GetInstance.ShouldDestroy){
                    AssetDownloadEngine.DestroyInstance();
                }
                var lAssetModule = new AssetModule();
                lAssetModule.Save();

                string lLanguageCode = LanguageUtil.CurrentCode;
                string lDestinationDirectory = AssetDownloadEngine.GetInstance.GetDestinationDirectory();

                var lDownloadList = MasterAssetBundleModel.Find().ToList();
                var lFailedDownloadList = new List<MasterAssetBundleModel>();

                lFailedDownloadList = AssetDownloadEngine.GetInstance.GetDownloadList(lDownloadList, lDestinationDirectory, lLanguageCode);

                if(lFailedDownloadList.Count > 0){
                    mAssetDownloadLoopCount++;
                    ErrorEngine.LogWarning("[StateWaitAssetDownload] Counts of uncompleted assets. -> {0}, Loop Count -> {1}", lFailedDownloadList.Count, mAssetDownloadLoopCount);
                    mStateMachine.SwitchTo(StateStartRetryAssetDownloadConfirmDialog);
                    return;
                }

                if (mAssetDownloadLoopCount > 0) {
                    // Finished Loop Download
                    ErrorEngine.LogWarning("[StateWaitAssetDownload] Finished Loop Download. Loop Count -> {0}", mAssetDownloadLoopCount);
                }
                if (ForceUpdate) {
                    // Finished Force Update;
                    ErrorEngine.LogWarning("[ForceUpdate] Finished force update.");
                    ClearForceUpdateFlag();
                }
                new PresentationCommonDownloadModule().UpdateProgressText(String.Empty);
                Logger.Trace.Progress.Add (Logger.Trace.Progress.CheckPoint.ASSET_LOAD);
                new DataUpdatingProgressModule ().UpdateProgress (DataUpdatingProgressModule.Progress.FinishedAssetDownload);
                    mStateMachine.SwitchTo (StateCheckTutorial);
            } else {
                // While downloading, the counter text is shown during force update or while fewer
                // assets are installed than listed, for example "120/300".
                if (ForceUpdate || InstalledAssetModel.Count < MasterAssetBundleModel.Count) {
                    new PresentationCommonDownloadModule().UpdateProgressText(String.Format("{0}/{1}", InstalledAssetModel.Count, MasterAssetBundleModel.Count));
                }
            }
        }


        private void StateWaitBlack ()
        {
            // Waits until the Black view is prepared before showing it and checking for the old
            // package.
            if (ViewEngine.GetInstance ().IsPrepared ("Black")) {
                ViewEngine.GetInstance ().ShowBlackView ();
                mStateMachine.SwitchTo (StateCheckOldApp);
            }
        }

        private void StateWaitBootData ()
        {
            // CommunicationEngine is pumped every frame until the boot-data callback has set the
            // flag.
            CommunicationEngine.GetInstance().Process();
            if (isBootDataReceived) {
                mStateMachine.SwitchTo (StateStartGame);
            }
        }

        private void StateWaitDeleteOldAppPopup ()
        {
            // Waits for the dialog callback only; the choice itself is read in StateDeleteOldApp.
            if (isOkDeleteOldApp) {
                mStateMachine.SwitchTo (StateDeleteOldApp);
            }
        }

        // フェード完了待ち
        private void StateWaitFadeOut ()
        {
            // Drains Common.Fade events, and only FadeOutEnd starts the tutorial.
            Jalsato.Ville.EventInfo lViewL;
            while (ViewEngine.GetInstance ().TryPopEvent("Common.Fade", out lViewL)) {
            if (lViewL.Name == "FadeOutEnd") {
                mStateMachine.SwitchTo (StateStartTutorial);
              }
            }
        }

        /// <summary>
        /// Terminal state with no transition.
        /// </summary>
        private void StateWaitForever () {

        }

        /// <summary>
        /// The Time.time of the last frame with Fire1 held; 0 means the idle frame rate is already
        /// in effect.
        /// </summary>
        private float mTouchedTime = 0.0f;
        private void StateWaitGame ()
        {
            mGame.Update ();

            // Throttling applies only when the interactive and idle rates differ. For example, if
            // Fire1 was last held at time 10 and WAIT_FOR_IDLE is 2, the idle rate returns on the
            // first frame after time 12, and mTouchedTime goes back to 0 so the rate is not set
            // again every frame.
            if (ClientCapability.FRAMERATE_FOR_INTERACTIVE != ClientCapability.FRAMERATE_FOR_IDLE) {
                if (Input.GetButton ("Fire1")) {
                    Application.targetFrameRate = ClientCapability.FRAMERATE_FOR_INTERACTIVE;
                    mTouchedTime = Time.time;
                } else if (mTouchedTime > 0 && (Time.time - mTouchedTime > ClientCapability.WAIT_FOR_IDLE)) {
                    Application.targetFrameRate = ClientCapability.FRAMERATE_FOR_IDLE;
                    mTouchedTime = 0;
                }
            }
            CommunicationEngine.GetInstance()
                .Process();
            AssetDownloadEngine.GetInstance.Update();
            TutorialEngine.GetInstance ().Update ();
            SoundEngine.GetInstance ().Update ();

            // Map interaction is disabled before modals start.
            if (mGame.IsModal) {
                Interaction.Instance.SetMapEnable(false);
                mStateMachine.SwitchTo (StateStartModal);
            }
        }

        private void StateWaitJalsatoLogin ()
        {
            if (jalsatoLoginDone) {
                // The startup warning and fatal logs are sent only for the first few restarts
                // before the startup assets are ready, as limited by MAX_LOG_BEFORE_STARTUP.
                if (ErrorEngine.NumRestartsBeforeStartupAssetReady <= MAX_LOG_BEFORE_STARTUP) {
                    Logger.GetLoggerInstance(typeof(Logger.Warning)).Send(EdenLogType.Startup);
                    Logger.GetLoggerInstance(typeof(Logger.Fatal)).Send(EdenLogType.Startup);
                }

                Logger.Trace.Progress.Add (Logger.Trace.Progress.CheckPoint.JALSATO_LOGIN);
                mStateMachine.SwitchTo (StateShowTitle);
            }
        }

        private void StateWaitInstallingFirstPriorityAssets () {
            // Runs once the priority archives are done. It saves their records, sets up the
            // database updaters, connects LwfHandler to CommandEngine, and gives ViewEngine the
            // presentation database before initializing it, so views such as Black can load.
            if (ArchiveDownloader.SharedInstance().IsIdle()) {
                var lAssetModule = new AssetModule();
                lAssetModule.Save();

                updaters = new List<DatabaseUpdater>();
                updaters.Add(new MapUpdater());
                updaters.Add(new GridPropertyUpdater());
                updaters.Add(new ShopUpdater());
                updaters.Add(new CommonDownloadUpdater());
                updaters.Add(new InfoMainUpdater());

                CommandEngine.GetInstance().Initialize();
                LwfHandler.GetInstance().SetCommandEngine(CommandEngine.GetInstance());

                ViewEngine.GetInstance().SetPresentationDB(mPresentationDB);
                ViewEngine.GetInstance().Initialize();

                mStateMachine.SwitchTo(StateWaitBlack);
            }
        }

        private void StateWaitLetter ()
        {
            Jalsato.Ville.EventInfo lViewL;
            // Drains Window.Letter events; Press records the checkpoint and starts the fade-out
            // that StateWaitFadeOut waits for.
            while (ViewEngine.GetInstance().TryPopEvent("Window.Letter", out lViewL)) {
                switch (lViewL.Name) {
                    case "Press":
                        Logger.Trace.Progress.Add (Logger.Trace.Progress.CheckPoint.MESSAGE);
                        new PresentationCommonFadeModule ().FadeOut ();
                        mStateMachine.SwitchTo (StateWaitFadeOut);
                        break;
                }
            }
            SoundEngine.GetInstance().Update();
        }

        private bool appLoginDone = false;
        private void StateWaitLogIntoApplication ()
        {
            CommunicationEngine.GetInstance().Process();
            // On a restart requested by the server, the reboot notification is reset and the
            // restart is acknowledged before the master data request.
            if (appLoginDone) {
                new DataUpdatingProgressModule ().UpdateProgress (DataUpdatingProgressModule.Progress.FinishedAppLogin);
                //サーバからのUSERLOADを使い、再起動が必要な場合
                if (AnimalMain.Instance.IsRestertedForServerRequest) {
                    // サーバ起動指定に合わせて、通知のOFF/ONを切り替える
                    new CommunicationModule ().ResetNotification("reboot", null, null);
                    AnimalMain.Instance.RequestRestartingIsOK ();
                }
                Logger.Trace.Progress.Add (Logger.Trace.Progress.CheckPoint.APP_LOGIN);
                mStateMachine.SwitchTo (StateRequestMasterVersion);
            }
        }

        // StateRequestMasterVersion で完了待ち
        private void StateWaitMasterVersion ()
        {
            CommunicationEngine.GetInstance().Process();
            if (masterVersionRequestDone) {
                // Resetting the count marks the next download as a first pass, so
                // StartedAssetDownload and log sending happen again.
                mAssetDownloadLoopCount = 0;
                mStateMachine.SwitchTo (StateStartAssetDownload);
            }
        }

        private void StateWaitModal ()
        {
            // The tutorial engine keeps updating while a modal is open, since StateWaitGame is not
            // running.
            TutorialEngine.GetInstance ().Update ();
            mModal.Update ();
            if (mModal.IsDone) {
                mStateMachine.SwitchTo (StateCheckNextModal);
            }
        }

        private void StateWaitOpening ()
        {
            Jalsato.Ville.EventInfo lViewL;
            // Drains opening-movie events; Done records the OPENING checkpoint and moves on to the
            // letter.
            while (ViewEngine.GetInstance().TryPopEvent("Window.Movie.Opening", out lViewL)) {
                switch (lViewL.Name) {
                    case "Done":
                        Logger.Trace.Progress.Add (Logger.Trace.Progress.CheckPoint.OPENING);
                        mStateMachine.SwitchTo (StateStartLetter);
                        break;
                }
            }
            SoundEngine.GetInstance().Update();
        }

        private void StateWaitOpeningLoad ()
        {
            // Once the movie view is prepared, both opening tracks start with one PlayAttr whose
            // TimeSpan counts 100 ns ticks: 50,000,000 ticks is a 5 s fade-out and 200,000,000 a
            // 20 s period. SoundEngine.Update is called here and in the other opening states
            // because StateWaitGame, which normally calls it, is not running yet.
            if (ViewEngine.GetInstance ().IsPrepared ("Window.Movie.Opening")) {
                // 黒窓が消えて演劇が始まる
                SoundEngine.GetInstance().PlayBGM(new[] {"BGM.Opening1", "BGM.Opening2"}, false,
                            new[] { new SoundEngine.PlayAttr() { FadeOut = new System.TimeSpan(50000000L), Period = new System.TimeSpan(200000000L) } });
                SoundEngine.GetInstance().PlaySE("BGM.OpeningSE");
                mStateMachine.SwitchTo (StateWaitOpening);
            }
            SoundEngine.GetInstance().Update();
        }

        private void StateWaitServerLoad ()
        {
            // CommunicationEngine is pumped until the server load callback fires, and then the
            // application login starts.
            CommunicationEngine.GetInstance().Process();
            if (isServerLoadReplied) {
                mStateMachine.SwitchTo (StateLogIntoApplication);
            }
        }

        private void StateWaitUserRestart ()
        {
                mStateMachine.Exit ();
        }

        private void StateWaitWithPolling ()
        {
            // Keeps pumping CommunicationEngine during maintenance and restarts as soon as
            // isWhileMaintenance is set back to false.
            CommunicationEngine.GetInstance().Process();
            if (!isWhileMaintenance) {
                AnimalMain.Instance.Restart ();
            }
        }

        #endregion

        /// <summary>
        /// Created in initState; every state method switches through this one instance.
        /// </summary>
        private StateMachine mStateMachine;

        /// <summary>
        /// Null until StateCheckTutorial creates it.
        /// </summary>
        private Game mGame;

        private List<DatabaseUpdater> updaters;

        #region firstPriorityStartUpAssets
        /// <summary>
        /// Created lazily by installFromFirstPriorityStartUpAssets and shared with the callbacks of
        /// both install methods.
        /// </summary>
        AssetModule assetModule;
        #endregion
    }
}
