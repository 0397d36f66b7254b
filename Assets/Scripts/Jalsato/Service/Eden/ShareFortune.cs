/*
 * Drives the fortune share flow as a state machine that runs one step per Update call, and turns
 * IsDone true at its final state. It opens an announce view on the fortune page and waits for a
 * web view action that carries the network, fortune id and image URL. After checking the matching
 * Android app, it downloads that image into the temporary cache, notifies the server and posts the
 * image with a templated message. Callbacks from the web view, download, server, popups and SNS
 * post only set fields that the wait states poll, and every failure, cancel or close ends in
 * StateDone.
 */
namespace Jalsato.Service.Eden {
    using System;
    using System.Collections;
    using System.IO;

    using UnityEngine;

    using Jalsato.Ville;
    using Jalsato.Ville.LitJson;

    public class ShareFortune
    {
        private   bool                  mIsDone;
        private   bool                  mFinishedCom;
        private   bool                  mFinishedDownload;
        private   bool                  mSuccessDownload;
        private   string                mCaptureImagePath;
        private   bool                  mIsOkPopup;
        private   bool                  mIsCancelPopup;
        /// <summary>
        /// Set by the web view handler together with mShareType, mFortuneId and mImageUrl;
        /// StateWaitFortuneView consumes it and clears it.
        /// </summary>
        private   bool                  mIsWebViewAction;
        private   bool                  mShareFinished;
        private   bool                  mShareSuccess;
        /// <summary>
        /// Download started by StateStartDownloadShareImage and polled for isDone on each run.
        /// </summary>
        private   WWW                   mWWW;

        /// <summary>
        /// Name of the announce view, used to add it, to remove it and to pop its events.
        /// </summary>
        private string                  mViewName;
        private EdenConstants.ShareType mShareType;
        private string                  mImageUrl;
        private int                     mFortuneId;
        private StateMachine            mStateMachine;



        /// <summary>
        /// Only spawns the state machine; all share data arrives later from the web view.
        /// </summary>
        public ShareFortune()
        {
            this.initState();
        }

        public bool IsDone
        {
            get
            {
                return this.mIsDone;
            }
        }

        public void Update()
        {
            this.execState();
        }

        /// <summary>
        /// The handler accepts a message only when type, fortuneId and assetDownloadUrl are all
        /// non-null, and ignores anything else. type and fortuneId pass through Convert.ToInt32, so
        /// numeric strings work and non-numeric ones throw FormatException. assetDownloadUrl must
        /// be a string, or the cast throws.
        /// </summary>
        private void setWebViewAction()
        {
            // WebViewのカスタムボタンの処理を受け取る
            WebViewEngine.Instance.AddHandler("system.ShareFortune", (h) => {
                if (h["type"] != null && h["fortuneId"] != null && h["assetDownloadUrl"] != null)
                {
                    this.mIsWebViewAction = true;
                    this.mShareType       = (EdenConstants.ShareType)Convert.ToInt32(h["type"]);
                    this.mFortuneId       = Convert.ToInt32(h["fortuneId"]);
                    this.mImageUrl        = (string)h["assetDownloadUrl"];
                }
            });
        }

        private void initState()
        {
            this.mStateMachine = new StateMachine("ShareFortune");
            this.mStateMachine.Spawn(this.StateStart);
        }

        private void execState()
        {
            this.mStateMachine.Exec();
        }

        /// <summary>
        /// Terminal state: raises IsDone and exits the state machine.
        /// </summary>
        private void StateDone()
        {
            this.mIsDone = true;
            
            this.mStateMachine.Exit();
        }

        /// <summary>
        /// mFinishedCom is set before any check, so the flow moves on to posting whatever the
        /// status or data. On an OK reply, only the user_present key is handled, and each element
        /// of its array is passed to UpdatePresent in order.
        /// </summary>
        private void StateRequestShareFortuneForAndroid()
        {
            this.mFinishedCom = false;

            CommunicationModule cm = new CommunicationModule();
            cm.ShareFortune(
                (int)this.mShareType,
                this.mFortuneId,
                (res) => 
                { 
                    this.mFinishedCom = true;
                    
                    if(res.IsStatusOK)
                    {
                        JsonData data = res.Data;
                        
                        if(data == null || data.Count == 0)
                        {
                            return;
                        }

                        foreach(string k in data.Keys)
                        {
                            JsonData o = data[k];
                            if(k.Equals("user_present"))
                            {
                                UserCommonModule ucModule = new UserCommonModule();
                                for(int i=0; i<o.Count; i++)
                                {
                                    JsonData p = o[i];
                                    ucModule.UpdatePresent(p);
                                }
                            }
                        } 
                    }
                },
                null);

            this.mStateMachine.SwitchTo(this.StateWaitShareFortuneForAndroid);
        }

        /// <summary>
        /// Reached after a successful post; with mFinishedCom already true, the next wait state
        /// ends the flow at once.
        /// </summary>
        private void StateRequestShareFortuneForIOS()
        {
            this.mFinishedCom = true; // iOSは通信無し

            this.mStateMachine.SwitchTo(this.StateWaitShareFortuneForIOS);
        }

        private void StateStart()
        {
            this.mStateMachine.SwitchTo(this.StateStartFortuneView);
        }

        /// <summary>
        /// Starts the download of the image URL from the web view action;
        /// StateWaitDownloadShareImage polls the result.
        /// </summary>
        private void StateStartDownloadShareImage()
        {
            this.mWWW = new WWW(this.mImageUrl);

            this.mStateMachine.SwitchTo(this.StateWaitDownloadShareImage);
        }

        /// <summary>
        /// Popup with only an OK button, shown for a failed download or file write; OK ends the
        /// flow.
        /// </summary>
        private void StateStartFailedDownloadPopup()
        {
            this.mIsOkPopup = false;
            
            string message = MasterTextModel.GetMessage("Share_ShareFailed_Popup");
            
            ViewEngine.GetInstance().ShowPopup
                    (LwfPopupWindow.WindowType.M,
                     LwfPopupWindow.BackgroundType.NORMAL,
                     LwfPopupWindow.Label.SHOW_OK,
                     message,
                     string.Empty,
                     string.Empty,
                     string.Empty,
                     0,
                     0,
                     0,
                     0,
                     0,
                     0,
                     -1,
                     -1,
                     null,
                     null,
                     null,
                     ()=>{mIsOkPopup = true;},
                     null,
                     null,
                     null,
                     false,
                     false);

            this.mStateMachine.SwitchTo(this.StateWaitFailedDownloadPopup);
        }

        /// <summary>
        /// Adds the announce view of type Fortune, opened with the fortune page query, then
        /// registers the web view handler that reports a share request.
        /// </summary>
        private void StateStartFortuneView()
        {
            this.mViewName = "Common.Announce";

            Hashtable data = new Hashtable();

            data["type"]                  = EventView.TYPE.Fortune;
            data["open_url"]              = "?action_fortune_top=true";

            ViewEngine.GetInstance().AddView(this.mViewName, data);
            this.setWebViewAction();
            this.mStateMachine.SwitchTo(this.StateWaitFortuneView);
        }

        /// <summary>
        /// The post text comes from master text ShareFortune_ShareMessage. #{FlowerMeaning} becomes
        /// the fortune title only when a master record exists for the current language, and
        /// #{FriendCode} becomes the user's friend code. #{RedirectURL} becomes the URL for the
        /// chosen network, or an empty string when the record is missing. The downloaded image at
        /// mCaptureImagePath is what gets posted.
        /// </summary>
        private void StateStartShare()
        {
            this.mShareFinished = false;
            this.mShareSuccess = false;

            string message = MasterTextModel.GetMessage("ShareFortune_ShareMessage");

            MasterFortuneModel fortuneModel = MasterFortuneModel.Get(this.mFortuneId, LanguageUtil.CurrentCode);
            if(fortuneModel!=null)
            {
                message = message.Replace("#{FlowerMeaning}", fortuneModel.Title);
            }
            message = message.Replace("#{FriendCode}", EdenUserModel.Get(true).Friendcode);

            switch(this.mShareType)
            {
            case EdenConstants.ShareType.Twitter:
                message = message.Replace("#{RedirectURL}", fortuneModel != null ? fortuneModel.RedirectUrlTwitter : string.Empty);
                JalsatoSocialConnector.GetInstance().PostToTwitter(this.mCaptureImagePath, message, 
                    this.twitterCallback);
                break;
            case EdenConstants.ShareType.Facebook:
                message = message.Replace("#{RedirectURL}", fortuneModel != null ? fortuneModel.RedirectUrlFacebook : string.Empty);
                JalsatoSocialConnector.GetInstance().PostToFacebook(this.mCaptureImagePath, message, 
                    this.facebookCallback);
                break;
            }

            this.mStateMachine.SwitchTo(this.StateWaitShare);
        }

        /// <summary>
        /// Both SNS callbacks need param["result"] as a boxed bool; otherwise the cast throws.
        /// </summary>
        private void twitterCallback(Hashtable param)
        {
            this.mShareFinished = true;
            this.mShareSuccess  = (bool)param["result"];
        }
        
        private void facebookCallback(Hashtable param)
        {
            this.mShareFinished = true;
            this.mShareSuccess  = (bool)param["result"];
        }

        /// <summary>
        /// Shown when the app is installed but disabled; OK ends the flow.
        /// </summary>
        private void StateStartSnsAppEnablePopup()
        {
            string message = string.Empty;
            switch (this.mShareType)
            {
            case EdenConstants.ShareType.Twitter:
                message = MasterTextModel.GetMessage("Share_TwitterAppEnable_Popup");
                break;
            case EdenConstants.ShareType.Facebook:
                message = MasterTextModel.GetMessage("Share_FacebookAppEnable_Popup");
                break;
            }
            
            this.mIsOkPopup = false;
            
            ViewEngine.GetInstance().ShowPopup
                    (LwfPopupWindow.WindowType.M,
                     LwfPopupWindow.BackgroundType.NORMAL,
                     LwfPopupWindow.Label.SHOW_OK,
                     message,
                     string.Empty,
                     string.Empty,
                     string.Empty,
                     0,
                     0,
                     0,
                     0,
                     0,
                     0,
                     -1,
                     -1,
                     null,
                     null,
                     new LwfPopupWindow.PrePopupDelegator(()=>{;}),
                     null,
                     () => {this.mIsOkPopup = true;},
                     null,
                     null,
                     false,
                     false);

            this.mStateMachine.SwitchTo(this.StateWaitSnsAppEnablePopup);
        }
        
        /// <summary>
        /// Shown when the app is missing; OK opens the store page, and either button ends the flow.
        /// </summary>
        private void StateStartSnsAppInstallPopup()
        {
            string message = string.Empty;

            switch (this.mShareType)
            {
            case EdenConstants.ShareType.Twitter:
                message = MasterTextModel.GetMessage("Share_TwitterAppInstall_Popup");
                break;
            case EdenConstants.ShareType.Facebook:
                message = MasterTextModel.GetMessage("Share_FacebookAppInstall_Popup");
                break;
            }
            
            this.mIsOkPopup = false;
            this.mIsCancelPopup = false;
            
            ViewEngine.GetInstance().ShowPopup
                    (LwfPopupWindow.WindowType.M,
                     LwfPopupWindow.BackgroundType.NORMAL,
                     LwfPopupWindow.Label.SHOW_OK_CANCEL,
                     message,
                     string.Empty,
                     string.Empty,
                     string.Empty,
                     0,
                     0,
                     0,
                     0,
                     0,
                     0,
                     -1,
                     -1,
                     null,
                     null,
                     new LwfPopupWindow.PrePopupDelegator(()=>{;}),
                     null,
                     () => {this.mIsOkPopup = true;},
                     () => {this.mIsCancelPopup = true;},
                     null,
                     false,
                     false);

            this.mStateMachine.SwitchTo(this.StateWaitSnsAppInstallPopup);
        }

        /// <summary>
        /// Once the download finishes, an empty error means success. All older PNGs in the
        /// temporary cache are deleted, and a failed cleanup is only logged. The bytes then go to a
        /// new PNG named after Environment.TickCount, and a write exception shows the failure popup
        /// and returns before the server step.
        /// </summary>
        private void StateWaitDownloadShareImage()
        {
            // ダウンロード完了待ち
            if(this.mWWW.isDone)
            {
                if(string.IsNullOrEmpty(this.mWWW.error))
                {
                    // temporaryCachePath のpng画像を削除する
                    try {
                        var files = Directory.GetFiles(Application.temporaryCachePath+"/", "*.png");
                        foreach (string s in files) 
                        {
                            File.Delete(s);
                        }
                    }
                    catch(Exception e)
                    {
                        ErrorEngine.LogWarning("ShareFortune.StateStartCapture Exception: {0}", e.ToString());
                    }

                    try {            
                        this.mCaptureImagePath = Application.temporaryCachePath + "/" + System.Environment.TickCount.ToString() + ".png";
                        File.WriteAllBytes(this.mCaptureImagePath, this.mWWW.bytes);
                    }
                    catch(Exception e)
                    {
                        ErrorEngine.LogWarning("ShareFortune.StateStartCapture Exception: {0}", e.ToString());
                        this.mStateMachine.SwitchTo(this.StateStartFailedDownloadPopup);
                        return;
                    }

                    this.mStateMachine.SwitchTo(this.StateRequestShareFortuneForAndroid);
                }
                else
                {
                    ErrorEngine.LogWarning(this.mWWW.error);
                    this.mStateMachine.SwitchTo(this.StateStartFailedDownloadPopup);
                }
            }
        }

        /// <summary>
        /// Ends the flow once OK on the failure popup has been pressed.
        /// </summary>
        private void StateWaitFailedDownloadPopup()
        {
            if(this.mIsOkPopup)
            {
                this.mStateMachine.SwitchTo(this.StateDone);
            }
        }

        /// <summary>
        /// First drains the announce view's events: close or escape removes the view and ends the
        /// flow. It returns at once, so the web view flag is not checked on that run. If a share
        /// request has arrived, the flag is cleared and the view removed, and the Android package
        /// for the chosen network selects the download, the enable popup or the install popup.
        /// </summary>
        private void StateWaitFortuneView()
        {
            EventInfo eventInfo;
            while (ViewEngine.GetInstance().TryPopEvent(this.mViewName, out eventInfo))
            {
                switch(eventInfo.Name)
                {
                case "ClosePress":
                case "EscapePress":
                    ViewEngine.GetInstance().RemoveView(this.mViewName);
                    this.mStateMachine.SwitchTo(this.StateDone);
                    return;
                default:
                    break;
                }
            }

            if(this.mIsWebViewAction)
            {
                this.mIsWebViewAction = false;

                ViewEngine.GetInstance().RemoveView(this.mViewName); 

                switch (this.mShareType)
                {
                case EdenConstants.ShareType.Twitter:
                    if (NativeMisc.IsAppInstalled("com.twitter.android"))
                    {
                        if (NativeMisc.IsAppEnabled("com.twitter.android"))
                        {
                            this.mStateMachine.SwitchTo(this.StateStartDownloadShareImage);
                        }
                        else
                        {
                            this.mStateMachine.SwitchTo(this.StateStartSnsAppEnablePopup);
                        }
                    }
                    else
                    {
                        this.mStateMachine.SwitchTo(this.StateStartSnsAppInstallPopup);
                    }
                    break;
                case EdenConstants.ShareType.Facebook:
                    if (NativeMisc.IsAppInstalled("com.facebook.katana"))
                    {
                        if (NativeMisc.IsAppEnabled("com.facebook.katana"))
                        {
                            this.mStateMachine.SwitchTo(this.StateStartDownloadShareImage);
                        }
                        else
                        {
                            this.mStateMachine.SwitchTo(this.StateStartSnsAppEnablePopup);
                        }
                    }
                    else
                    {
                        this.mStateMachine.SwitchTo(this.StateStartSnsAppInstallPopup);
                    }
                    break;
                default:
                    break;
                }
            }
        }
        
        /// <summary>
        /// Success passes through the iOS-named step to StateDone; failure or cancel is logged and
        /// ends the flow directly.
        /// </summary>
        private void StateWaitShare()
        {
            if(this.mShareFinished)
            {
                if(this.mShareSuccess)
                {
                    this.mStateMachine.SwitchTo(this.StateRequestShareFortuneForIOS);
                }
                else
                {
                    ErrorEngine.LogWarning("ShareFortune.StateWaitShare failed or cancel.");
                    this.mStateMachine.SwitchTo(this.StateDone);
                }
            }
        }

        private void StateWaitShareFortuneForAndroid()
        {
            if(this.mFinishedCom)
            {
                this.mStateMachine.SwitchTo(this.StateStartShare);
            }
        }

        private void StateWaitShareFortuneForIOS()
        {
            if(this.mFinishedCom)
            {
                this.mStateMachine.SwitchTo(this.StateDone);
            }
        }

        private void StateWaitSnsAppEnablePopup()
        {
            if(this.mIsOkPopup)
            {
                this.mStateMachine.SwitchTo(this.StateDone);
            }
        }
        
        private void StateWaitSnsAppInstallPopup()
        {
            if(this.mIsOkPopup)
            {
                switch (this.mShareType)
                {
                case EdenConstants.ShareType.Twitter:
                    Application.OpenURL("market://details?id=com.twitter.android");
                    break;
                case EdenConstants.ShareType.Facebook:
                    Application.OpenURL("market://details?id=com.facebook.katana");
                    break;
                }
                this.mStateMachine.SwitchTo(this.StateDone);
            }
            else if(this.mIsCancelPopup)
            {
                this.mStateMachine.SwitchTo(this.StateDone);
            }
        }
    }
}
