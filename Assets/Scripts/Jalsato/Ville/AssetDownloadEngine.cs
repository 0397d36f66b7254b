/*
 * Downloads the asset bundle files listed in master data into
 * persistentDataPath/assets/<language>/ on several background workers. Start splits the asset list
 * across delegates run with BeginInvoke. Each threadLoop worker keeps only the assets that need
 * downloading, adds that count to the total, then fetches each file over HTTP, checks its SHA-256
 * against the asset's Version and writes it to disk. Workers share results, the first exception
 * and per-worker countdown lists under mStatusLock. Update must run every frame on the main
 * thread: it publishes progress, records installed assets, rethrows a worker failure and advances
 * the status.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using UnityEngine;
using Jalsato.Service.Eden;

namespace Jalsato.Ville
{
    public class AssetDownloadEngine
    {
        /// <summary>
        /// Progress_Checking runs until the last worker has counted its list. The status becomes
        /// Progress_StartDownload only if at least one asset is due, and the next Update turns that
        /// into Progress_Downloading. Finishable is set once every worker's callback has run, and
        /// Update then returns to Idle.
        /// </summary>
        private enum Status
        {
            Idle,
            Progress_Checking,
            Progress_StartDownload,
            Progress_Downloading,
            Finishable
        }
        
        private object mStatusLock = new object();
        /// <summary>
        /// Used with BeginInvoke, so each worker runs on a pool thread and threadFinish is called
        /// when it returns.
        /// </summary>
        private delegate bool ThreadLoopDelegate(Dictionary<string, object> pInputData);
        /// <summary>
        /// Holds one entry per worker, used only as a countdown: threadFinish removes one entry per
        /// ended worker, and an empty list means Finishable.
        /// </summary>
        private List<bool> mThreadStatusProgress = new List<bool>();
        /// <summary>
        /// Holds one entry per worker; each worker removes one after adding its count, so the last
        /// worker to finish checking sees it empty.
        /// </summary>
        private List<bool> mThreadStatusChecking = new List<bool>();
        /// <summary>
        /// Holds assets already written by workers, waiting for Update to record them on the main
        /// thread; it is guarded by mStatusLock.
        /// </summary>
        private List<MasterAssetBundleModel> mThreadInstalledAsset = new List<MasterAssetBundleModel>();
        /// <summary>
        /// Sets how many workers and asset shares Start creates; a forced update sets it to 1.
        /// </summary>
        private int mThreadConcurrencyNum = 4;

        private AssetDownloadEngine()
        {
        }

        /// <summary>
        /// Built lazily on first access; DestroyInstance drops the reference, so the next access
        /// creates an engine with default field values.
        /// </summary>
        private static volatile AssetDownloadEngine sAssetDownloadEngine = null;
        public  static AssetDownloadEngine GetInstance
        {
            get
            {
                if (sAssetDownloadEngine == null)
                {
                    sAssetDownloadEngine = new AssetDownloadEngine();
                }
                return sAssetDownloadEngine;
            }
        }
        public static void DestroyInstance()
        {
            if (sAssetDownloadEngine != null)
            {
                sAssetDownloadEngine = null;
            }
        }

        //--------------------------------------------------
        // デバッグメッセージ設定
        //--------------------------------------------------
        private const int mCommunicationGaugeEnd = 100;

        //--------------------------------------------------
        //Network設定
        //--------------------------------------------------
        private const int mHttpRequestTimeout = 20000;      //[ms] 
        private const string mHttpRequestUserAgent = "";    //nullを設定した場合にはヘッダは設定されない
        /// <summary>
        /// Sets the attempt count both for sendHttpRequest and for the hash-check loop in
        /// threadLoop; at 1, a hash mismatch throws immediately without a retry.
        /// </summary>
        private const int mHttpRequestTryCount = 1;         //[回]
        /// <summary>
        /// Sets the wait after each unsuccessful request attempt in sendHttpRequest, including the
        /// last one.
        /// </summary>
        private const int mHttpRequestRetryWaitMsec = 1000; //[ms]

        //--------------------------------------------------
        //ダウンロードの設定
        //--------------------------------------------------
        private const int mBlockSize = 4096;

        //--------------------------------------------------
        //内部処理用メンバ変数
        //--------------------------------------------------
        private volatile Status mStatus = Status.Idle;
        /// <summary>
        /// Holds the first exception from any worker, kept under the lock so later failures do not
        /// replace it; Update rethrows it.
        /// </summary>
        private Exception mException = null;

        /// <summary>
        /// Set by any worker failure; other workers see it before their next asset and stop, and
        /// Update starts counting the abort time.
        /// </summary>
        private volatile bool mBeAbort = false;
        /// <summary>
        /// Copied from Main.ForceUpdate at Start; when true, workers download their whole share
        /// without checking what is installed.
        /// </summary>
        private volatile bool mForceUpdate = false;

        //全モジュール共通（一括）ダウンロード用カウント
        //全モジュール共通（一括）ダウンロード進捗表示用カウント設定
        private int mDownloadTotalCount = 0;
        /// <summary>
        /// Incremented by workers after each asset is written; Update reads it every frame to
        /// publish progress.
        /// </summary>
        private volatile int mDownloadCurrentCount = 0;

        //破棄警告用カウント
        //破棄警告用カウント設定
        private const int mBeAbortExtraTime = 2000;
        /// <summary>
        /// Set once mTime, the milliseconds accumulated since the abort, exceeds mBeAbortExtraTime
        /// (2000); at 60 fps that is roughly 120 frames.
        /// </summary>
        private bool mShouldDestroy = false;
        private float mTime = 0.0f;
        
        /// <summary>
        /// アセットのダウンロードを開始する
        /// </summary>
        public void Start(string pAssetDownloadUrl)
        {
            ErrorEngine.Log(DebugTimer.TimeFromStart(ToString()));

            //時間がかかる処理なので、非同期で処理をすべき
            lock (mStatusLock)
            {
                // The check and the switch to Progress_Checking happen together under the lock, so
                // a second Start cannot pass until the engine is Idle again.
                if (mStatus != Status.Idle)
                {
                    ErrorEngine.LogWarning("AssetDownloadEngine.Start: Already Started");
                    return;
                }
                mStatus = Status.Progress_Checking;
            }

            mException = null;
            mBeAbort = false;

            mForceUpdate = Main.ForceUpdate;
            if (mForceUpdate)
            {
                //強制アップデートの場合は、排他を使わなくて良いように1
                mThreadConcurrencyNum = 1;
            }

            //全モジュール共通（一括）ダウンロード用カウント初期化
            mDownloadTotalCount = 0;
            mDownloadCurrentCount = 0;//初回のUpdate()でアセットバンドル画面を表示させるためダウンロード開始前に表示
            // Written here because Update only publishes the counts once both are non-zero.
            updateAssetBundleCount();

            //ダウンロードスレッドの数だけステータス情報格納用のメンバを追加
            mThreadStatusProgress.Clear();
            mThreadStatusChecking.Clear();
            mThreadInstalledAsset.Clear();
            // Adds one countdown entry per worker to each list.
            for (int i = 0; i < mThreadConcurrencyNum; i++)
            {
                mThreadStatusProgress.Add(true);
                mThreadStatusChecking.Add(true);
            }

            //マスターデータでのアセット数を、スレッド数分に均等分割
            Dictionary<int, List<MasterAssetBundleModel>> tAssetMap = new Dictionary<int, List<MasterAssetBundleModel>>();
            for (int i = 0; i < mThreadConcurrencyNum; i++)
            {
                tAssetMap[i] = new List<MasterAssetBundleModel>();
            }

            int index = 0;
            // Splits the assets round-robin; with 4 workers and 10 assets, workers 0 and 1 get 3
            // each and workers 2 and 3 get 2 each.
            foreach (MasterAssetBundleModel tAssetBundle in MasterAssetBundleModel.Find())
            {
                tAssetMap[index % mThreadConcurrencyNum].Add(tAssetBundle);
                index++;
            }

            // Only the first two characters of the language code choose both the server folder and
            // the local folder; Substring throws if the code is shorter than two characters.
            string tLanguage = LanguageUtil.CurrentCode.Substring(0, 2);
            string tOriginDirectory = GetOriginDirectory(tLanguage, pAssetDownloadUrl);
            string tDestinationDirectory = GetDestinationDirectory();

            //スレッド数分用意したアセットデータに対し、ダウンロード処理開始
            for (int i = 0; i < mThreadConcurrencyNum; i++)
            {
                // Each worker gets its own dictionary and its own asset list, so the lists are
                // never shared between threads.
                Dictionary<string, object> tInputData = new Dictionary<string, object>();
                tInputData.Add("OriginDirectory", tOriginDirectory);
                tInputData.Add("DestinationDirectory", tDestinationDirectory);
                tInputData.Add("AssetList", tAssetMap[i]);

                ThreadLoopDelegate tHandler = new ThreadLoopDelegate(threadLoop);
                // BeginInvoke returns at once, so Start finishes before any download does;
                // progress and completion are observed only through Update.
                tHandler.BeginInvoke(tInputData, threadFinish, null);
            }

            ErrorEngine.Log("====== START ASSET UPDATE");
        }
        
        //毎フレーム実行されるメソッド
        public void Update()
        {
            //ダウンロードの進捗を表示するため、
            //各スレッドであまり頻繁にDBに書き込むより、
            //１フレーム間隔で書き込んだほうがオーバーヘッドが小さい
            if (mDownloadTotalCount != 0 && mDownloadCurrentCount != 0)
            {
                // Before the first asset completes, the zeros that Start wrote stay in place.
                updateAssetBundleCount();
            }

            //エラーが発生してAbortした後の後始末
            if (mBeAbort)
            {
                // deltaTime is in seconds, so multiplying by 1000 makes mTime comparable with the
                // millisecond limit.
                mTime += Time.deltaTime * 1000;
                if (mTime > mBeAbortExtraTime)
                {
                    mShouldDestroy = true;
                }
            }
            
            // Everything below reads or changes state that workers also write, so it all runs
            // under mStatusLock.
            lock (mStatusLock)
            {
                //DBへのInstalledAsset保存（スレッドからは行わない）
                if (mThreadInstalledAsset.Count > 0)
                {
                    // Each finished asset is recorded with its file name without extension and its
                    // Version, the same key and value that GetDownloadList compares against
                    // InstalledAssetModel.
                    AssetModule mModule = new AssetModule();
                    foreach (MasterAssetBundleModel model in mThreadInstalledAsset)
                    {
                        mModule.AddInstalledAsset(Path.GetFileNameWithoutExtension(model.Path), model.Version);
                    }
                    // Clearing inside the lock means each queued asset is recorded exactly once.
                    mThreadInstalledAsset.Clear();
                }

                //エラー発生時の処理
                if (mException != null)
                {
                    new AssetModule().Save();//ダウンロードが済んでいるアセットだけでも登録しておく
                    // Hands the worker failure to the main-thread caller as EdenException code
                    // 400, with the original exception text in the message.
                    throw new EdenException(400, "AssetDownloadEngine:Exception={0}", mException.ToString());
                }

                switch (mStatus)
                {
                    case Status.Progress_StartDownload:
                        // Progress_StartDownload lasts exactly one Update call before becoming
                        // Progress_Downloading.
                        mStatus = Status.Progress_Downloading;
                        break;
                    case Status.Finishable:
                        mStatus = Status.Idle;
                        ErrorEngine.Log("====== FINISH ASSET UPDATE ======");
                        // Reached only after every worker's callback has run; the whole
                        // destination folder is then passed to NativeMisc.AddSkipBackupAttribute.
                        NativeMisc.AddSkipBackupAttribute(GetDestinationDirectory());
                        break;
                    default:
                        break;
                }
            }
        }

        private void threadFinish(IAsyncResult pAsyncResult)
        {
            // Casting to AsyncResult recovers the delegate so EndInvoke can complete the call;
            // threadLoop's bool result is discarded.
            AsyncResult tAsyncResult = (AsyncResult)pAsyncResult;
            ThreadLoopDelegate tLoopDeleagte = (ThreadLoopDelegate)tAsyncResult.AsyncDelegate;
            tLoopDeleagte.EndInvoke(pAsyncResult);

            lock (mStatusLock)
            {
                // Removes one entry per ended worker; with 4 workers, the fourth callback empties
                // the list. Aborted workers also end here, so a failed run can reach Finishable
                // too.
                mThreadStatusProgress.RemoveAt(0);
                if (mThreadStatusProgress.Count <= 0)
                {
                    mStatus = Status.Finishable;
                }
            }
        }

        private bool threadLoop(Dictionary<string, object> pInputData)
        {
            // Stays false unless every asset in this worker's list was written.
            Boolean tResultStatus = false;
            try
            {
                //---------------------------------------------------
                //スレッドのパラメータからDictionaryを生成
                //---------------------------------------------------
                string tOriginDirectory = pInputData["OriginDirectory"].ToString();
                string tDestinationDirectory = pInputData["DestinationDirectory"].ToString();
                List<MasterAssetBundleModel> tAssetList = (List<MasterAssetBundleModel>)pInputData["AssetList"];
                string tLanguageCode = LanguageUtil.CurrentCode;

                List<MasterAssetBundleModel> tDownloadList = null;
                if(mForceUpdate)
                {
                    //強制更新の場合は、必要なアセットだけでなく、全アセットを洗い替える
                    tDownloadList = tAssetList;
                }
                else
                {
                    // With no forced update, only assets that are missing, empty or at a different
                    // version are downloaded.
                    tDownloadList = GetDownloadList(tAssetList, tDestinationDirectory, tLanguageCode);
                }

                lock (mStatusLock)
                {
                    //---------------------------------------------------
                    //モジュールごとのダウンロード更新確認時のカウント集計
                    //もし、カウントが表示と合わないときは、複数回の重複を疑うこと
                    //---------------------------------------------------
                    mDownloadTotalCount += tDownloadList.Count;

                    // The last worker to finish checking empties the list. Only a combined total
                    // above zero moves the status to Progress_StartDownload; with nothing to
                    // download it stays at Progress_Checking until threadFinish sets Finishable.
                    mThreadStatusChecking.RemoveAt(0);
                    if (mThreadStatusChecking.Count <= 0 && mDownloadTotalCount > 0)
                    {
                        mStatus = Status.Progress_StartDownload;
                    }
                }
                
                //---------------------------------------------------
                //ダウンロード処理（実際はダウンロード＋ファイル書き込み）
                //---------------------------------------------------
                foreach (MasterAssetBundleModel tAsset in tDownloadList)
                {
                    
                    // Another worker's failure stops this one before its next asset; a download
                    // already in progress is not interrupted.
                    if (mBeAbort)
                    {
                        ErrorEngine.LogWarning("AssetDownloadEngine.threadLoop: abort");
                        return false;
                    }
                    
                    // Both directories end with "/", so the asset's relative Path is appended
                    // directly.
                    string tDestinationFilePath = tDestinationDirectory + tAsset.Path;
                    string tOriginUrl = tOriginDirectory + tAsset.Path;

                    FileStream tDestinationFile = null;
                    HttpWebResponse tSourceWebResponse = null;
                    Stream tSourceStream = null;
                    //DownloadByteをループ内で宣言しないと、GCにより確実に開放タイミング不明のため、ループ外で宣言
                    byte[] tDownloadByte = null;
                    try
                    {
                        //---------------------------------------------------
                        //ダウンロード確認処理
                        //---------------------------------------------------
                        //リトライループ開始
                        for (int i = 1; i <= mHttpRequestTryCount; i++)
                        {
                            // Closes the response and stream left by a previous attempt before a
                            // new request replaces them.
                            if (tSourceWebResponse != null)
                            {
                                tSourceWebResponse.Close();
                            }
                            if (tSourceStream != null)
                            {
                                tSourceStream.Close();
                            }
                            // sendHttpRequest makes its own attempts and may leave the response
                            // null or non-OK instead of throwing.
                            sendHttpRequest(ref tSourceWebResponse, tOriginUrl);

                            // A request that fails after all attempts aborts every worker through
                            // mBeAbort and returns without setting mException, so Update does not
                            // throw in this case.
                            if (tSourceWebResponse == null || tSourceWebResponse.StatusCode != HttpStatusCode.OK)
                            {
                                ErrorEngine.LogWarning("AssetDownloadEngine.threadLoop: error http request {url=" + tOriginUrl + "}");
                                mBeAbort = true;
                                return false;
                            }
                            tSourceStream = tSourceWebResponse.GetResponseStream();
                            // Reads exactly ContentLength bytes into memory. If the server sends
                            // no length, ContentLength is -1, ReadBytes throws, and the outer
                            // catch stores the exception.
                            BinaryReader tSourceReader = new BinaryReader(tSourceStream);
                            //ダウンロードサイズ上限をHeaderの情報に任せる場合には、pDownloadStream.ReadBytes()を使わなければならない
                            tDownloadByte = tSourceReader.ReadBytes((int)tSourceWebResponse.ContentLength);
                            
                            // Produces lowercase hex with the dashes removed; for example, hash
                            // bytes AB 01 become "ab01". Version must hold the same 64-character
                            // form.
                            string tSHA256 = BitConverter.ToString(new SHA256Managed().ComputeHash(tDownloadByte)).ToLower().Replace("-", string.Empty);
                            if (tSHA256 != tAsset.Version)
                            {
                                // Retries only while attempts remain; otherwise the mismatch
                                // becomes an AnimalException.
                                if (i < mHttpRequestTryCount)
                                {
                                    ErrorEngine.LogWarning("AssetDownloadEngine.threadLoop: response bytes is corrupted. retry {url=" + tOriginUrl + ", try_count=" + i + "}");
                                    continue;
                                }
                                throw new AnimalException(AnimalError.ERROR_ASSET_DOWNLOAD, "AssetDownloadEngine.threadLoop: error responce bytes is corrupted {url=" + tOriginUrl + "}", null, true);
                            }
                            break;
                        }

                        //---------------------------------------------------
                        //ファイル書き込み処理
                        //---------------------------------------------------
                        string tDirectory = Path.GetDirectoryName(tDestinationFilePath);
                        // CreateDirectory also creates every missing parent folder along the path.
                        if (!Directory.Exists(tDirectory))
                        {
                            Directory.CreateDirectory(tDirectory);
                            ErrorEngine.Log("AssetDownloadEngine.getDownloadList: Create Directory {path=" + tDirectory + "}");
                        }
                        // FileMode.Create truncates an existing file, so a stale or empty copy is
                        // overwritten.
                        tDestinationFile = new FileStream(tDestinationFilePath, FileMode.Create, FileAccess.Write);
                        FileUtility.WriteFromBytesToFile(tDestinationFile, tDownloadByte);

                        ErrorEngine.Log("AssetDownloadEngine.threadLoop: Downloaded {from=" + tOriginUrl + ", to=" + tDestinationFilePath + "}");

                        lock (mStatusLock)
                        {
                            // Queues the asset for Update to record in the database; workers never
                            // write those records themselves.
                            mThreadInstalledAsset.Add(tAsset);
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorEngine.LogWarning("AssetDownloadEngine.threadLoop: Exception: {0}", ex.ToString());
                        // Rethrown after logging so the outer catch stores it in mException and
                        // aborts the other workers.
                        throw;
                    }
                    finally
                    {
                        if (tDestinationFile != null)
                        {
                            try
                            {
                                tDestinationFile.Close();
                            }
                            catch (IOException ex)
                            {
                                // A close failure becomes FILE_WRITE_FAILED; throwing from finally
                                // replaces any exception already in flight, and the outer catch
                                // stores it.
                                throw new AnimalException(AnimalError.FILE_WRITE_FAILED, ex.ToString(), null, false);
                            }
                        }
                        if (tSourceWebResponse != null)
                        {
                            tSourceWebResponse.Close();
                        }
                        if (tSourceStream != null)
                        {
                            tSourceStream.Close();
                        }
                    }

                    // Counted only after the file has been written and closed.
                    mDownloadCurrentCount++;
                }
                
                tResultStatus = true;
            }
            catch (Exception ex)
            {
                //ステータス集計は失敗してもスレッドは終了するため、タイミングによって残数0になることは考えらえる
                lock (mStatusLock)
                {
                    // Only the first failure is kept; mBeAbort is set on every failure.
                    if (mException == null)
                    {
                        mException = ex;
                    }
                    mBeAbort = true;
                }
            }
            return tResultStatus;
        }

        /// <summary>
        /// Makes up to mHttpRequestTryCount attempts to get a 200 response and leaves the last
        /// response in the ref argument. Errors are logged rather than thrown, so the caller must
        /// check the response for null or a non-OK status. An invalid URL still throws from the Uri
        /// constructor.
        /// </summary>
        private void sendHttpRequest(ref HttpWebResponse pDestinationWebResponse, string pSourceUrl)
        {
            int tTimeOut = mHttpRequestTimeout;                           // [msec]
            string tUserAgent = mHttpRequestUserAgent;
            int tTryCount = mHttpRequestTryCount;
            int tSleepTime = mHttpRequestRetryWaitMsec;                     // [msec]

            Uri tUri = new Uri(pSourceUrl);
            for (int i = 1; i <= tTryCount; i++)
            {
                HttpWebRequest tSourceWebRequest = (HttpWebRequest)WebRequest.Create(tUri);
                tSourceWebRequest.Timeout = tTimeOut;
                tSourceWebRequest.UserAgent = tUserAgent;

                try
                {
                    // Closes an earlier response before it is replaced, so only one is open at a
                    // time.
                    if (pDestinationWebResponse != null)
                    {
                        pDestinationWebResponse.Close();
                        pDestinationWebResponse = null;
                    }
                    pDestinationWebResponse = (HttpWebResponse)tSourceWebRequest.GetResponse();
                    // A response that is not 200 but raised no exception stays in the ref argument
                    // while the loop tries again.
                    if (pDestinationWebResponse.StatusCode == HttpStatusCode.OK) {
                        break;
                    }
                }
                catch (WebException ex)
                {
                    //プロトコルエラー
                    if (ex.Status == WebExceptionStatus.ProtocolError)
                    {
                        // With ProtocolError, the exception carries the server's response, so its
                        // status code and description can be logged.
                        HttpWebResponse tWebExceptionResponse = (HttpWebResponse)ex.Response;
                        ErrorEngine.LogWarning("AssetDownloadEngine.sendHttpRequest: {0} TryCount= {1} pSourceUrl={2} StatusCode={3} StatusDescription={4}", ex.Message, i, pSourceUrl, tWebExceptionResponse.StatusCode, tWebExceptionResponse.StatusDescription);
                    }
                    else
                    {
                        ErrorEngine.LogWarning("AssetDownloadEngine.sendHttpRequest: {0} TryCount= {1} pSourceUrl={2} ExceptionStatus = {3}", ex.Message, i, pSourceUrl, ex.Status.ToString());
                    }
                    // Aborts the failed request before waiting for the next attempt.
                    tSourceWebRequest.Abort();
                }
                // Skipped only by the break on success; with one attempt, a single failure still
                // costs a 1000 ms wait.
                System.Threading.Thread.Sleep(tSleepTime);
            }
        }

        //ユニークチェック結果から、サーバーからダウンロードする必要のあるアセットを返す
        public List<MasterAssetBundleModel> GetDownloadList(List<MasterAssetBundleModel> pAssetList, string pDestinationDirectory, string pLanguageCode)
        {
            // An asset is skipped only when its InstalledAssetModel has a VersionKey equal to the
            // asset's Version and the local file exists with a non-zero length. Every other asset
            // is queued, with a warning logged when the record matches but the file is missing or
            // empty.
            List<MasterAssetBundleModel> tResultDownloadList = new List<MasterAssetBundleModel>();

            foreach (MasterAssetBundleModel tAsset in pAssetList)
            {
                InstalledAssetModel tInstalledAsset = InstalledAssetModel.Get(Path.GetFileNameWithoutExtension(tAsset.Path), false);
                if (tInstalledAsset != null && tInstalledAsset.VersionKey == tAsset.Version)
                {
                    string tDestinationFilePath = pDestinationDirectory + tAsset.Path;
                    FileInfo tAssetFile = new FileInfo(tDestinationFilePath);
                    if (tAssetFile.Exists && tAssetFile.Length > 0)
                    {
                        // ダウンロード済みファイル
                        continue;
                    }else
                    {
                        if (tAssetFile.Exists)
                        {
                            ErrorEngine.LogWarning("AssetDownloadEngine.GetDownloadList: tDestinationFilePath: {0} Length: {1}", tDestinationFilePath, tAssetFile.Length);
                        }
                        else
                        {
                            ErrorEngine.LogWarning("AssetDownloadEngine.GetDownloadList: tDestinationFilePath: {0}", tDestinationFilePath);
                        }
                    }
                }
                tResultDownloadList.Add(tAsset);
            }

            return tResultDownloadList;
        }

        public string GetOriginDirectory(string pLanguage, string pAssetDownloadUrl = null)
        {
            if (pAssetDownloadUrl != null)
            {
                // The base URL must already end with a separator; the result gets a trailing "/"
                // so asset paths can be appended.
                return pAssetDownloadUrl + pLanguage + "/";
            }
            return null;
        }
        public string GetDestinationDirectory(string pLanguage = null)
        {
            // With no language given, the first two characters of the current language code are
            // used, matching what Start passes to GetOriginDirectory.
            string tLanguage = (pLanguage == null) ? LanguageUtil.CurrentCode.Substring(0, 2) : pLanguage;
            return Application.persistentDataPath + "/assets/" + tLanguage + "/";
        }

        public Boolean IsIdle()
        {
            // Reads the volatile status without taking the lock, so it can be polled from the main
            // thread.
            return mStatus == Status.Idle;
        }
        
        public Boolean ShouldDestroy
        {
            get
            {
                // Becomes true about two seconds after an abort; this class only reports it and
                // leaves acting on it to the caller.
                return mShouldDestroy;
            }
        }

        // AssetBundleModel更新
        // Entryでアセットバンドル表示orアセットロード時にしか更新しないと
        // Webviewを開いた時に進捗が動かずフリーズしたように見える
        private void updateAssetBundleCount()
        {
            // Overwrites both counts and saves; it is called from Start and Update rather than
            // from the workers.
            AssetBundleModel tModel = AssetBundleModel.Get(true);
            tModel.CurrentCount = mDownloadCurrentCount;
            tModel.TotalCount = mDownloadTotalCount;
            tModel.Save(true);
        }
    }
}
