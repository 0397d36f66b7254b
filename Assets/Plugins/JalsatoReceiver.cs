using UnityEngine;
using System;
using System.Collections;
using Jalsato;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// デバイス側からの要求を受け取るクラス
/// </summary>
public class JalsatoReceiver : MonoBehaviour {
    
    /// 実行中のリクエスト番号
    static long _guid = 0;
    
    /// インスタンス
    static JalsatoReceiver _instance = null;
    
    /// それぞれのリクエストに対する呼び出し先
    static Dictionary<string, Action<string>[]> _receiveTable = new Dictionary<string, Action<string>[]>();
    
    /// ダイアログのイベントを受け取る場合のコールバック
    static Dictionary<string, DialogCallback> _dialogReceiveTable = new Dictionary<string, DialogCallback>();
    
    private const String keyGuid = "guid";
    private const String keyMessage = "message";
    
    /// コールバック起動条件
    enum Result
    {
        Success = 0,
        Failure,
        Cancel,
        
        Max
    }
    
    /// Dialogイベント起動条件
    enum DialogResult
    {
        Opened = 0,
        Closed,
        
        Max
    }
    
    /// プッシュ通知イベント起動条件
    enum PushResult
    {
        Registered = 0,
        Message,
        Error,
        
        Max
    }

    /// 次のリクエスト番号を取得
    public static long GetGuid(){
        return Interlocked.Increment(ref _guid);
    }
    
    // インスタンス化したときに一度だけ呼び出される
    void Start() {
       
    }
    
    /// Jalsato SDK-Unityのメソッドを実行したあとに呼び出す処理を設定
    /// <param name='onSuccess'>
    /// リクエストが成功したときに呼び出される。
    /// </param>
    /// <param name='onFailure'>
    /// リクエストが失敗したときに呼び出される。
    /// </param>
    /// <param name='onCancel'>
    /// リクエストがキャンセルされたときに呼び出される。
    /// </param>
    public string AddCallback(Action<string> onSuccess,
                              Action<string> onFailure = null,
                              Action<string> onCancel = null) {
        
        Action<string>[] action = {
            onSuccess,
            onFailure,
            onCancel,
        };
        
        string guid = GetGuid().ToString();
        _receiveTable.Add(guid, action);
        
        return guid;
    }
    
    private bool GetGuidAndMessage(string json, out string guid, out string message) {

        guid = null;
        message = null;
        
        Hashtable param = MiniJSON.JsonDecode(json) as Hashtable;
        
        if (param != null) {
            
            if (param.Contains(keyGuid)) {
                guid = param[keyGuid] as string;
                GLog.d(string.Format("guid={0}", guid));
            } else {
                GLog.e("guid is none.");
            }
            
            if (param.Contains(keyMessage)) {
                message = param[keyMessage] as string;
                GLog.d(string.Format("message={0}", message));
            } else {
                GLog.e("message is none.");
            }
        } else {
             GLog.e("JsonDecode error");
        }
        
        return (guid != null) && (message != null);
    }
    
    private bool ExecCallback(string json, Result type) {
        
        string guid, message;
        
        if (GetGuidAndMessage(json, out guid, out message)) {

            Action<string>[] cb = null;
            
            if (_receiveTable.TryGetValue(guid, out cb)) {
                
                if (cb[(int)type] != null) {
                    
                    cb[(int)type](message);
                    
                    // 終了したのでリストから消去
                    _receiveTable.Remove(guid);
                    return true;
                    
                } else {
                    GLog.e("Callback is not saved for event type: " + type.ToString());
                }
                                
            } else {
                GLog.e("Callback Not Found.");
                GLog.e("_receiveTable does not have guid=" + guid);
            }
            
        } else {
            GLog.e("Guid / Message Not Found.");
        }
        
        return false;
    }
    
    /// <summary>
    /// リクエストが成功したとき呼び出される
    /// </summary>
    /// <param name='json'>
    /// Json.
    /// </param>
    public void OnSuccess(string json) {
        
        bool result = ExecCallback(json, Result.Success);
        if (!result) {
            GLog.e("OnSuccess failed.");
        }
    }
    
    /// リクエストが失敗したとき呼び出される
    /// <param name='json'>
    /// Json.
    /// </param>
    public void OnFailure(string json) {
        
        bool result = ExecCallback(json, Result.Failure);
        if (!result) {
            GLog.e("OnFailure failed.");
        }
    }
    
    /// リクエストがキャンセルされたとき呼び出される
    /// <param name='json'>
    /// Json.
    /// </param>
    public void OnCancel(string json) {
        
        bool result = ExecCallback(json, Result.Cancel);
        if (!result) {
            GLog.e("OnCancel failed.");
        }
    }
    
    public static JalsatoReceiver Receiver {
        
        get {
            if (_instance == null) {
                GLog.d("Create JalsatoReceiver");
                GameObject obj = new GameObject("JalsatoReceiver");
                DontDestroyOnLoad(obj);
                _instance = obj.AddComponent<JalsatoReceiver>();
                return _instance;
            }
            return _instance;
        }
    }    
    
    /// Dialogのイベント時に通知するコールバック。
    /// <param name='onOpened'>
    /// Dialogが開始されたときに呼び出される。
    /// </param>
    /// <param name='onClosed'>
    /// Dialog完了したときに呼び出される。
    /// </param>
    public string AddDialogCallback(Action<string> onOpened, Action<string> onClosed) {
        
        DialogCallback callback = new DialogCallback(onOpened, onClosed);
        
        string guid = GetGuid().ToString();
        _dialogReceiveTable.Add(guid, callback);
        
        return guid;
    }
    
    private bool ExecCallback(string json, DialogResult type) {
        
        string guid, message;
        
        if (GetGuidAndMessage(json, out guid, out message)) {

            DialogCallback cb = null;
            
            if (_dialogReceiveTable.TryGetValue(guid, out cb)) {
                
                cb.onEvent(type, message);
                
                // 絶対に終了するので消す
                if (type == DialogResult.Closed && cb.done) {
                    _dialogReceiveTable.Remove(guid);
                }
                
                return true;
                
            } else {
                GLog.e("Callback is not saved for event type: " + type.ToString());
            }
        }
        
        return false;
    }
    
    /// <summary>
    /// リクエスト開始時に呼び出される。
    /// </summary>
    /// <param name='json'>
    /// Json.
    /// </param>
    public void OnOpened(string json) {
        
        bool result = ExecCallback(json, DialogResult.Opened);
        if (!result) {
            GLog.e("OnOpened failed");
        }
    }
        
    /// <summary>
    /// リクエスト終了時に呼び出される。
    /// </summary>
    /// <param name='json'>
    /// Json.
    /// </param>
    public void OnClosed(string json) {
        
        bool result = ExecCallback(json, DialogResult.Closed);
        if (!result) {
            GLog.e("OnClosed failed");
        }
    }

    /// <summary>
    /// Dialogの開始・終了のコールバック用のクラス
    /// </summary>
    private class DialogCallback {
        
        Action<string>[] _onEvent;
        int _refCount;
        
        public DialogCallback(Action<string> onOpened, Action<string> onClosed) {
            _onEvent = new Action<string>[]{
                onOpened,
                onClosed,
            };
        }
        
        /// 参照カウントが0ならtrueを返す
        public bool done {
            get {
                return _refCount == 0;
            }
        }
        
        /// Dialogのイベントを受け取る
        public void onEvent(DialogResult type, string msg) {
            
            if (type < DialogResult.Max) {
                
                Action<string> cb = _onEvent[(int)type];
                
                switch (type) {
                    case DialogResult.Opened:
                        if (_refCount == 0) {
                            if (cb != null) {
                                cb(msg);
                            }
                        }
                        ++_refCount;
                        break;
                        
                    case DialogResult.Closed:
                        if (_refCount == 1) {
                            if (cb != null) {
                                cb(msg);
                            }
                        }
                        --_refCount;
                        break;
                }
                
            } else {
                GLog.e("onEvent:type is invalid");
            }
        }
    }
    
    private static Action<string> _requestAttributeCallback = null;
    /// <summary>
    /// Request attribute callback をセット
    /// </summary>
    /// <param name='callback'>
    /// Callback.
    /// </param>
    public void SetRequestAttributeCallback(Action<string> callback) {
        _requestAttributeCallback = callback;
    }
    
    /// <summary>
    /// Request Attribute を受け取った
    /// </summary>
    /// <param name='param'>
    /// Param.
    /// </param>
    public void OnRequestAttributeReceived(string param) {
        
        if (_requestAttributeCallback != null) {
            _requestAttributeCallback(param);
        }
    }

    /// タスクイベント
    private static Dictionary<string, Action> _taskEventTable = new Dictionary<string, Action>();
    /// タスクイベントが発生したときに通知するコールバックを追加します。
    ///   @param[in] taskEventCallback タスクイベントを通知するコールバック
    ///   @retval guid取得
    public string AddTaskEventCallback(Action taskEventCallback) {
        
        string guid = GetGuid().ToString();
        _taskEventTable.Add(guid, taskEventCallback);
        
        return guid;
    }
    
    /// タスクイベントコールバック
    public bool OnReceivedTaskEvent(string json) {
        
        String guid, message;
        
        if (GetGuidAndMessage(json, out guid, out message)) {

            Action taskEvent;
            if (_taskEventTable.TryGetValue(guid, out taskEvent) && taskEvent != null) {
                taskEvent();
                return true;
            }
            
            GLog.e("Callback Not Found.");
            GLog.e("_taskEventTable does not have guid=" + guid);
            
        } else {
             GLog.e("Guid / Message Not Found.");
        }
        
        return false;
    }
    
    private static Action<int> _badgeCountCallback = null;
    /// <summary>
    /// バッジカウントコールバックをセット
    /// </summary>
    /// <param name='callback'>
    /// Callback.
    /// </param>
    public void SetBadgeCountCallback(Action<int> callback) {
        _badgeCountCallback = callback;
    }
    
    /// <summary>
    /// バッジ数が更新されたコールバック
    /// </summary>
    /// <param name='param'>
    /// Param.
    /// </param>
    public void OnBadgeCountUpdated(string param) {
        
        int intParam = Convert.ToInt32(param);
        if (_badgeCountCallback != null) {
            _badgeCountCallback(intParam);
        }
    }
    
    /// 初期化
    void Awake () {
        DontDestroyOnLoad(gameObject);
    }
    #region CaptureScreen
#if UNITY_ANDROID
    /// <summary>
    /// Captures the screen.
    /// </summary>
    /// <param name='data'>
    /// スクリーンショット取得後、しゅうりょうが通知にコールする
    /// </param>
    public void OnCapture(string data){
        GLog.d("JalsatoReceiver#OnCapture");
                
        JalsatoUtility utility = JalsatoUtility.GetInstance();
        
        utility.CaptureScreen((Texture2D image)=> {
            
            using (AndroidJavaClass widgetPlugin = new AndroidJavaClass("net.jalsato.asdk.unity.WidgetPlugin")) {        
                using (AndroidJavaObject obj = widgetPlugin.CallStatic<AndroidJavaObject>("getInstance")){
                    
                    //Image to bytes
                    byte[] imageBytes = image.EncodeToPNG();
                    
                    //bytes to bitmap
                    using(AndroidJavaClass bitmapClass = new AndroidJavaClass("android.graphics.BitmapFactory")) {
                         using (AndroidJavaObject imgObj = bitmapClass.CallStatic<AndroidJavaObject>("decodeByteArray", imageBytes, 0, imageBytes.Length)){
                            obj.Call("setImageWithResize", imgObj);
                        }
                    }
                }
            }
        });
    }
#endif
    #endregion
    #region Push
    
    /// <summary>
    /// PUSH用デバイストークンの取得
    /// </summary>
    public string registrationId {
        get {
            return _registrationId;
        }
    }

    private string _registrationId;
    
    private static Action<string>[] _pushCallbacks = new Action<string>[3];
    
    // ハンドラを渡す
    /// コールバックを設定する
    public void SetPushCallback(Action<string> onRegsitered,
                                Action<string> onMessage,
                                Action<string> onError) {
        
        _pushCallbacks = new Action<string>[] {
            onRegsitered,
            onMessage,
            onError,
        };
    }
    
    private bool ExecCallback(string json, PushResult type) {
        
        string message = MiniJSON.JsonDecode(json) as string;
        
        if (message != null && _pushCallbacks != null) {
            if (_pushCallbacks[(int)type] != null) {
                _pushCallbacks[(int)type](message);
                return true;
            }
        }
        
        return false;
    }

    /// <summary>
    /// PUSHのイベント通知
    /// </summary> 
    public void OnRegistered(string json) {
        
        bool result = ExecCallback(json, PushResult.Registered);
        if (!result) {
            GLog.e("OnRegistered failed.");
        }
    }
    
    /// パケット受信
    public void OnMessage(string json) {
        
        bool result = ExecCallback(json, PushResult.Message);
        if (!result) {
            GLog.e("OnMessage failed.");
        }
    }
    
    /// エラー受信
    public void OnError(string json) {
        
        bool result = ExecCallback(json, PushResult.Error);
        if (!result) {
            GLog.e("OnError failed.");
        }
    }
#endregion
}
