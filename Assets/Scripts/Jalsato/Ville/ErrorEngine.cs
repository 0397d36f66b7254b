/*
 * Catches exceptions and turns them into logs, an error popup and an app restart. Try runs an
 * action and sends any exception to handleException, unwrapping TargetInvocationException first.
 * handleException queues a closure on ForegroundAction, and Update, called from the main loop,
 * runs and clears it under lockAction. The closure logs the error with a code, saves the log and
 * stops sound. It then shows a popup whose OK button restarts the app, or restarts at once when
 * startup assets are not ready. isBusy stays true from the failure until the restart is triggered.
 */
using System;
using Jalsato.Service.Eden;
using UnityEngine;

namespace Jalsato.Ville
{
    public class ErrorEngine
    {
        public enum ErrorLevel
        {
            Error = 1,
            Warning,
            Log,
        };

        static LwfPopupWindow.PostPopupDelegator postPopupDelegator;
        public delegate void ErrorHandlingDelegator(object pData);
        private static bool isBusy = false;
        /// <summary>
        /// Turns true when an exception is handled and false again when the restart is triggered.
        /// </summary>
        public static bool IsBusy { get { return isBusy; } }
        /// <summary>
        /// Incremented by each restart made before startup assets were ready; Update resets it once
        /// they are.
        /// </summary>
        public static int NumRestartsBeforeStartupAssetReady { get; protected set; }

        private static object lockAction = new object();
        /// <summary>
        /// Because handleException uses +=, two failures before the next Update queue both
        /// closures, and they run in order on one call.
        /// </summary>
        private static Action ForegroundAction = null;

        public static void Clear()
        {
            isBusy = false;
        }

        public static void Update()
        {
            // Runs queued work on whichever thread calls Update, so UI and restart calls happen
            // there and not on the failing thread.
            lock (lockAction) {
                try {
                    if (ForegroundAction != null) {
                        ForegroundAction();
                        ForegroundAction = null;
                    }
                    // Restartが無限に続くのを防ぐため、
                    // StartupAssetの完了状態になったらリセット
                    if (AnimalMain.Instance.StartupAssetsReady) {
                        NumRestartsBeforeStartupAssetReady = 0;
                    }
                } catch (Exception) {
                }
            }
        }

        public static void Try(Action pAction)
        {
            try {
                try {
                    pAction();
                }
                catch (System.Reflection.TargetInvocationException tex) {
                    // Reflection-invoked actions wrap their error, so the inner exception is
                    // rethrown to be logged under its own type.
                    throw tex.InnerException;
                }
            }
            catch (Exception e) {
                handleException(e);
            }
        }

        private static void handleException(Exception e)
        {
            try {
                isBusy = true;
                lock (lockAction) {
                    ForegroundAction += () =>
                    {
                        int tErrorCode = 9000;
                        if (e is EdenException) {
                            EdenException eee = e as EdenException;
                            tErrorCode = eee.ErrorCode;
                            // The listed codes and NO_FATAL_STATUS_CODE entries are logged as
                            // warnings, all others as fatal; the popup or restart below follows in
                            // both cases.
                            if (  tErrorCode == 9004 || tErrorCode == 9005 || tErrorCode == 9006 || EdenErrorCodes.NO_FATAL_STATUS_CODE.Contains(tErrorCode)) {
                                Logger.Warning.Add(eee.Format, eee.Args);
                            } else {
                                Logger.Fatal.Add(tErrorCode, eee.Format, eee.StackTrace, eee.Args);  
                            }
                        } else if (e is AnimalException) {
                            AnimalException aae = e as AnimalException;
                            if (aae.ErrorCode == AnimalError.MASTER_DATA_LOAD_FROM_FILE_FAILED) {
                                // For a master-data load failure, a listing of persistentDataPath
                                // is logged first to show which files exist.
                                string sContents = FileUtility.TraverseTree(Application.persistentDataPath);
                                LogWarning("Files:{0}", sContents);
                            }
                            string msg = e.GetType().ToString() + " : " + e.Message;
                            Logger.Fatal.Add(tErrorCode, msg, e.StackTrace);
                        } else {
                            string msg = e.GetType().ToString() + " : " + e.Message;
                            Logger.Fatal.Add(tErrorCode, msg, e.StackTrace);
                        }
                        Logger.GetInstance().Save();
                        SoundEngine.GetInstance().Stop();

                        if (AnimalMain.Instance.StartupAssetsReady) {
                            dialog(tErrorCode);
                        } else {
                            // スタートアップ処理が完了していない場合は、エラー段メッセージを表示しない
                            // エラーを発生させた処理を実行できるようにするために、
                            // RPCQueueをストアして、再開時に実行できるようにする
                            // ※内部でDestroyObj(gameObject); を発行しているので、
                            ///  コルーチン中のステートフルなパラメータ操作は行わない
                            NumRestartsBeforeStartupAssetReady++;
                            isBusy = false;
                            AnimalMain.Instance.Restart();
                        }
                    };
                }
            } catch (Exception ex) {
                // A failure while queuing is only logged, so Try never lets an exception escape.
                LogError("caught another exception while handling exception: " + ex.ToString());
            }
        }

        private static void dialog(int errorCode)
        {
            // Hides any open popup and re-enables input so the single OK popup with the localized
            // message for the code can be dismissed; its callback clears isBusy and restarts.
            ViewEngine root = ViewEngine.GetInstance();
            root.HidePopup();
            root.AllowInteraction();
            root.ShowPopup(LwfPopupWindow.WindowType.S,
                LwfPopupWindow.BackgroundType.NORMAL,
                LwfPopupWindow.Label.SHOW_OK,
                MasterTextModel.GetErrorMessage(errorCode),
                string.Empty,
                string.Empty,
                string.Empty,
                0, 0,
                0, 0,
                0, 0,
                -1, -1,
                null,
                null,
                null,
                () =>
                {
                    isBusy = false;
                    AnimalMain.Instance.Restart();
                }, 
                null,
                null,
                null,
                true,
                false,
                null,
                null,
                null);
            return;
        }

        /// <summary>
        /// The body is empty, so every ErrorEngine.Log call, including those in
        /// AssetDownloadEngine, has no effect.
        /// </summary>
        public static void Log(string format, params object[] args)
        {
            //ErrorEngineのLogをWebGlLogに出力すると、ローカルストレージの容量を圧迫するので出力しない
        }

        public static void LogError(string format, params object[] args)
        {
            Logger.Error.Add(format, args);
        }

        public static void LogWarning(string format, params object[] args)
        {
            Logger.Warning.Add(format, args);
        }

        private static string getTime()
        {
            return "[" + new TimeModule().GetCurrentTimeInString() + "] ";
        }

        private static string makeMessage(string format, params object[] args)
        {
            // With no arguments the format is returned untouched, so braces in a plain message are
            // not parsed by string.Format.
            if (args.Length == 0)
                return format;
            return string.Format( format, args );
        }
    }
}
