/*
 * Provides a lazily created singleton component that survives scene loads and captures the screen
 * into a texture. CaptureScreen starts a coroutine that saves a timestamped PNG screenshot, polls
 * for the file under persistentDataPath, loads it into the texture, deletes the file and passes
 * the texture to the callback.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;

/// Unity-SDK便利関数
public class JalsatoUtility : MonoBehaviour {
    
    /// シングルトンのインスタンス
    static JalsatoUtility _instance;
    
    /// Use this for initialization
    void Start () {
        if(_instance == null){
            _instance = this;
        }
    }
    
    /// Update is called once per frame
    void Update () 
    {
    }
    
    /// JalsatoUtilityのシングルトンインスタンスを取得
    public static JalsatoUtility GetInstance() {
        if(_instance == null){
            GameObject obj = new GameObject("JalsatoUtility");
            DontDestroyOnLoad(obj);
            _instance = obj.AddComponent<JalsatoUtility>();
            return _instance;
        }
        
        return _instance;
    }
    
    #region CaptureScreen
    public void CaptureScreen(Action<Texture2D> callback){
        GLog.d("JalsatoUtility#CaptureScreen");
        // LoadImageIntoTexture later resizes this texture to the loaded image, so the initial 4x4
        // size does not matter.
        Texture2D image = new Texture2D(4, 4, TextureFormat.ARGB32, false);
        StartCoroutine(_CaptureScreen(image,callback));
    }
    
    IEnumerator _CaptureScreen(Texture2D image, Action<Texture2D> callback){
        
        // Waiting for end of frame lets the frame finish rendering before capture.
        yield return new WaitForEndOfFrame();
        
        // Ticks keep each capture's filename distinct.
        String filename = "jalsato_sharedialog_capturescreen" + DateTime.Now.Ticks + ".png";
        GLog.d(filename);
        Application.CaptureScreenshot(filename);
        yield return new WaitForSeconds(0.1f);
        int cnt=0;
        String fullapth = Application.persistentDataPath + "/" + filename;
        GLog.d("Capture path="+fullapth);
        // Each pass waits 0.1 s; break comes when cnt reaches 30, so about 3.2 s in all, after
        // which loading proceeds anyway.
        while (!File.Exists(fullapth)){
            yield return new WaitForSeconds(0.1f);
            if(cnt++ >= 30){
                GLog.e("Error: CaptureScreen Timeout");
                break;
            }
        }
        
        using(WWW www = new WWW("file://" + Application.persistentDataPath + "/" + filename))
        {
            GLog.d("capture file="+www.url);
            yield return www;
            
            www.LoadImageIntoTexture(image);
            
            // The file is deleted after loading so screenshots do not pile up.
            if (File.Exists(Application.persistentDataPath + "/" + filename))
            {
                File.Delete(Application.persistentDataPath + "/" + filename);
            }
            
            if(callback != null)
            {
                callback(image);
            }
        }
    }
    #endregion
}
