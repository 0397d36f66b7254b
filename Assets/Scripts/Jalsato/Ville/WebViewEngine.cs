/*
 * Singleton wrapper around a native WebView component. On first Init it creates a GameObject
 * holding the view and registers handlers for commands sent from pages. It converts margins given
 * in a 640-unit-tall layout into screen pixels, and it renders HTML fetched through
 * CommunicationModule. Links followed inside a rendered page come back through LoadNextContents,
 * which fetches the new page, shows it, pushes its URL onto a history stack and updates the
 * back-button flag. GoBack and CanGoBack read that stack. Creation and visibility are suppressed
 * while ErrorEngine.IsBusy is set or the engine is disabled.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Service.Eden;

namespace Jalsato.Ville
{
    /**
     * WebView エンジン
     * 
     * @class	WebViewEngine
     * @property
     */
    public class WebViewEngine
    {
        /// <summary>
        /// Reference layout height: SetWebViewMargins multiplies layout values by Screen.height
        /// divided by this, as if the screen were 640 units tall.
        /// </summary>
        private const float LWF_HEIGHT = 640f;
        /// <summary>
        /// Destroy resets this to null, so the next Instance access builds a fresh engine that is
        /// enabled and has an empty history.
        /// </summary>
        private static WebViewEngine sInstance = null;
        /// <summary>
        /// Null until Init runs; most checks use Unity's implicit bool conversion, so a destroyed
        /// component also counts as absent.
        /// </summary>
        private WebView mWebView;
        /// <summary>
        /// While false, Init creates nothing, AddHandler registers nothing and SetVisibility forces
        /// the view hidden.
        /// </summary>
        private bool mIsEnabled;
        private bool mIsShown;
        private bool mIsHideProgress;
        /// <summary>
        /// Visited URLs with the current page on top; LoadNextContents pushes only after a fetch
        /// succeeds.
        /// </summary>
        private Stack historyStack;

        private WebViewEngine()
        {
            mIsEnabled = true;
            mWebView = null;
            historyStack = new Stack();
        }

        public static WebViewEngine Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = new WebViewEngine();
                }
                return sInstance;
            }
        }

#region Private ##############################################################

        /**
         * WebView 初期化
         *
         * @method  Init
         * @return  nothing
         */
        public void Init()
        {
            // Nothing is created while an error is being handled or the engine is disabled, so
            // callers must check that the view exists afterwards.
            if (ErrorEngine.IsBusy || mIsEnabled == false)
            {
                return;
            }

            // Only the first call, or the first after the view is destroyed, creates the view and
            // registers the handlers, so later calls never register them twice.
            if (mWebView == false)
            {
                mWebView = new GameObject("WebView").AddComponent<WebView>();
                // Page-sent numbers arrive boxed as double, so each value is unboxed to double
                // before narrowing to float; a missing key or another boxed type throws in the
                // cast.
                mWebView.AddHandler("system.SetWebViewMargins", delegate(Hashtable h)
                {
                    float lwfWidth = (float)(double)h["lwfWidth"];
                    float lwfMarginTop = (float)(double)h["lwfMarginTop"];
                    float lwfMarginBottom = (float)(double)h["lwfMarginBottom"];
                    SetWebViewMargins(lwfWidth, lwfMarginTop, lwfMarginBottom);
                });
                mWebView.AddHandler("system.LaunchDepositPopup", delegate(Hashtable h)
                {
                    DashboardModule module = new DashboardModule();
                    module.LaunchDepositPopup();
                });
                // The reward handlers act only when a local platform user exists and pass its id;
                // the Metaps handler also waits until that plugin reports its initialization
                // finished.
                mWebView.AddHandler("system.ca_reward", delegate(Hashtable h)
                {
                    Ggeeplugin.User user = Ggeeplugin.Platform.GetLocalUser();
                    if (user != null)
                    {
                        string title = MasterTextModel.GetMessage("WindowMenuOthers_Reward_Title");
                        string back = MasterTextModel.GetMessage("WindowMenuOthers_Reward_Back");
                        CAReward.StartReward(user.id, title, back);
                    }
                });
                mWebView.AddHandler("system.gree_reward", delegate(Hashtable h)
                {
                    Ggeeplugin.User user = Ggeeplugin.Platform.GetLocalUser();
                    if (user != null)
                    {
                        GreeAdsReward.ShowOfferwall(user.id);
                    }
                });
                mWebView.AddHandler("system.metaps_reward", delegate(Hashtable h)
                {
                    Ggeeplugin.User user = Ggeeplugin.Platform.GetLocalUser();
                    if (user != null && MetapsPluginAndroid.IsInitializationFinished())
                    {
                        MetapsPluginAndroid.LaunchOfferWall(user.id, null);
                    }
                });

            }
        }

        /// <summary>
        /// If Init was suppressed, the float overload of SetWebViewMargins finds no view and leaves
        /// the margins unchanged.
        /// </summary>
        public void Init(float lwfWidth, float lwfMarginTop, float lwfMarginBottom)
        {
            Init();
            SetWebViewMargins(lwfWidth, lwfMarginTop, lwfMarginBottom);
        }

        /// <summary>
        /// Pixel overload: it retries Init when the view is missing, then passes the values through
        /// unscaled, but only if a view now exists.
        /// </summary>
        public void SetWebViewMargins(int left, int top, int right, int bottom)
        {
            if (mWebView == false)
            {
                ErrorEngine.LogWarning("Init webview failure.");
                Init();
            }
            if (mWebView)
            {
                mWebView.SetMargins(left, top, right, bottom);
            }
        }

        // 外部公開可能メソッド
        public void SetWebViewMargins(float lwfWidth, float lwfMarginTop, float lwfMarginBottom)
        {
            // Example: a 720x1280 screen gives a scale of 2, so lwfWidth 320 becomes 640 px, left
            // and right are (720-640)/2 = 40 and lwfMarginTop 50 becomes 100. A scaled width wider
            // than the screen clamps the side margins to 0. Unlike the int overload, this does not
            // call Init.
            if (mWebView)
            {
                float scale = (float)Screen.height / (float)LWF_HEIGHT;
                int left = (int)Math.Max(0f, (Screen.width - scale * lwfWidth) / 2f);
                int top = (int)(scale * lwfMarginTop);
                int bottom = (int)(scale * lwfMarginBottom);

                mWebView.SetMargins(left, top, left, bottom);
            }
        }

        /**
         * WebView 初期化
         *
         * @method  Init
         * @return  nothing
         * @param   url  対象URL 
         * @param lwfWidth LWFのwidth
         * @param lwfMarginTop LWFのマージン
         * @param lwfMarginBottom
         */
        public void Init(string url, float lwfWidth, float lwfMarginTop, float lwfMarginBottom)
        {
            Init(lwfWidth, lwfMarginTop, lwfMarginBottom);
            if(mWebView != null)
            {
                // The relative url is appended to the fixed base and loaded directly, bypassing
                // CommunicationModule and the history stack.
                mWebView.LoadURL("https://web-api.example/" + url);
            }
        }
#endregion #Private ##########################################################

        /**
         * WebView 破棄
         *
         * @method  Destory
         * @return  nothing
         */
        public void Destroy()
        {
            // Removes both the GameObject and the component's own view, then clears the field so
            // later calls treat the view as absent.
            if (mWebView)
            {
                GameObject.Destroy(mWebView.gameObject);
                mWebView.Destroy();
                mWebView = null;
            }

            // Discarding the singleton also discards its history stack and enabled flag.
            if (sInstance != null)
            {
                sInstance = null;
            }
        }

        /**
         * 次のWebViewに遷移する
         *
         * @method  LoadNextContents
         * @return  nothing
         * @param nextUrl 次のURL
         */
        public void LoadNextContents(string nextUrl)
        {
            CommunicationModule module = new CommunicationModule();
            // The request is asynchronous: rendering, showing and recording history happen only
            // when the response callback runs.
            module.SendWebContentsRequest(nextUrl, delegate(string nextResponse)
            {
                SetResponse(nextResponse);
                SetVisibility(true);
                // Pushing after rendering keeps the top of the stack equal to the page on screen,
                // which GoBack depends on.
                historyStack.Push(nextUrl);

                PresentationCommonAnnounceModel model = (PresentationCommonAnnounceModel)PresentationCommonAnnounceModel.Get(true);
                // Becomes true once at least two URLs are stacked.
                model.BackButton = WebViewEngine.Instance.CanGoBack();
                model.Save();
            }, "GET");
        }

        /**
         * WebView のレスポンス設定
         *
         * @method  SetResponse
         * @return  nothing
         */
        public void SetResponse(string response)
        {
            if (mWebView)
            {
                // The response is rendered as UTF-8 HTML against the base URL; navigations from
                // inside the page are routed to LoadNextContents, which chains the history.
                mWebView.SetResponse("https://web-api.example/",
                                    response,
                                    "text/html",
                                    "utf-8",
                                    delegate(String nextUrl)
                                    {
                                        LoadNextContents(nextUrl);
                                    });
            }
        }

        /**
         * WebViewの履歴の追加
         *
         * @method  PushUrlHistory
         * @return  nothing
         */
        public void PushUrlHistory(string url)
        {
            // Records a URL without loading it.
            historyStack.Push(url);
        }

        /**
         * WebViewの履歴を削除
         *
         * @method  ClearUrlHistory
         * @return  nothing
         */
        public void ClearUrlHistory()
        {
            historyStack.Clear();
        }

        /**
         * WebView View の追加
         *
         * @method  AddView
         * @return  nothing
         */
        public void AddView()
        {
            if (mWebView)
            {
                mWebView.AddView();
            }
        }

        /**
         *  webview の非表示
         * 
         * @method  RemoveFromSuperview
         * @return  nothing
         */
        public void RemoveFromSuperview()
        {
            // Emptying the history first makes CanGoBack false once the view is removed.
            historyStack.Clear();
            if (mWebView)
            {
                mWebView.RemoveFromSuperview();
            }
        }

        /**
         * AndroidのUserAgentの取得
         *
         * @method  GetUserAgent
         * @return  string
         */
        public string GetUserAgent()
        {
            return WebView.GetUserAgent();
        }

        // 戻るボタンを実装する
        public void GoBack()
        {
            // Example: with [A, B, C] and C on top, the first Pop drops C and the second returns
            // B, leaving [A]. LoadNextContents then pushes B back after loading, giving [A, B]. At
            // least two entries are required for the second Pop.
            if (mWebView && historyStack.Count > 1)
            {
                historyStack.Pop();
                LoadNextContents(historyStack.Pop().ToString());
            }

        }

        // Web ブラウジング履歴の直前のページに戻れるか?
        public bool CanGoBack()
        {
            // Returns false whenever the view is absent, whatever the history holds.
            if (mWebView)
            {
                if (historyStack.Count > 1)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /**
         * Visibilityの変更
         *
         * @method SetVisibility
         * @return nothing
         * @param isVisible 表示・非表示設定
         */
        public void SetVisibility(bool isVisible)
        {
            if (mWebView == null)
            {
                return;
            }

            // A caller asking for visible can still get hidden while errors are busy or the engine
            // is disabled.
            if (ErrorEngine.IsBusy || mIsEnabled == false)
            {
                isVisible = false;
            }

            // GetComponentInChildren checks the object itself before its children, so this
            // normally finds mWebView's own component.
            WebView view = mWebView.GetComponentInChildren<WebView>();
            view.SetVisibility(isVisible);
        }

        /**
         * WebView生成可否
         *
         * @method  SetEnabled
         * @return  nothing
         * @param   isEnabled 生成可否
         */
        public void SetEnabled(bool isEnabled)
        {
            // Affects only later Init, AddHandler and SetVisibility calls; an existing view is
            // neither destroyed nor hidden.
            mIsEnabled = isEnabled;
        }

        /**
         * ハンドラの登録
         *
         * @method  AddHandler
         * @return  nothing
         * @param   cmd
         * @param   h コールバック
         */
        public void AddHandler(string cmd, Action<Hashtable> h)
        {
            if (mWebView == false)
            {
                ErrorEngine.LogWarning("Init webview failure.");
                Init();
            }
            // Checked after the Init attempt, so the handler is dropped whenever creation was
            // suppressed.
            if (ErrorEngine.IsBusy || mIsEnabled == false)
            {
                return;
            }
            mWebView.AddHandler(cmd, h);
        }

        // webview を表示
        public void ShowBanner(string openUrl, int width, int marginTop, int marginBottom)
        {
            // 再生成のときはindicatorを表示しない
            mIsHideProgress = true;

            Instance.Init();
            // The int arguments widen to floats and select the layout-scaled margin overload.
            Init(width, marginTop, marginBottom);
            CommunicationModule module = new CommunicationModule();
            // The banner page is rendered and shown but not pushed onto the history, so CanGoBack
            // is unaffected.
            module.SendWebContentsRequest(
                "https://web-api.example/" + openUrl,
                delegate(string response)
                {
                    SetResponse(response);
                    SetVisibility(true);
                },
                "GET"
            );
        }

        // webview が存在しているか
        public bool ExistsWebView()
        {
            // Reports whether the field is set.
            return mWebView != null ? true : false;
        }
    }
}
