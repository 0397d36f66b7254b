/*
 * Drives the animal share flow as a state machine that runs one step per Update call, and turns
 * IsDone true at its final state. It opens a share window and answers a Twitter or Facebook press
 * by checking the matching Android app. It then shows a random share frame, captures part of the
 * screen to a PNG in the temporary cache, asks for confirmation, notifies the server and posts the
 * image with a templated message. Server replies, the capture, popup buttons and the SNS post
 * report back only by setting fields that the next wait state polls.
 */
namespace Jalsato.Service.Eden {
    using System;
    using System.Collections;
    using System.IO;

    using UnityEngine;

    using Jalsato.Ville;
    using Jalsato.Ville.LitJson;

    public class ShareAnimal
    {
        /// <summary>
        /// Size of the captured region at the reference screen height (640, or 720 on iPad);
        /// Capture scales it by the real screen height.
        /// </summary>
        private const int LWF_CAPTURE_FRAME_WIDTH = 960;
        private const int LWF_CAPTURE_FRAME_HEIGHT = 480;
        /// <summary>
        /// Number of share frame variants; StateStartShareFrame picks one from 1 to this value.
        /// </summary>
        public  const int SHARE_FRAME_COUNT = 2;
        /// <summary>
        /// StateWaitShareFrame waits longer than this after adding the frame view before it starts
        /// the capture.
        /// </summary>
        public  const int WAIT_SHARE_FRAME_TIME_MILLISECONDS = 1000;

        /// <summary>
        /// Completion and result flags written by callbacks (server, post-render action, popups,
        /// SNS post) and read by the matching wait states; the start states reset the ones they use
        /// before they launch work.
        /// </summary>
        private   bool                  mIsDone;
        private   bool                  mFinishedCom;
        private   bool                  mFinishedCapture;
        private   bool                  mSuccessCapture;
        /// <summary>
        /// Full path of the PNG written by Capture; StateStartShare hands it to the SNS post.
        /// </summary>
        private   string                mCaptureImagePath;
        private   bool                  mIsOkPopup;
        private   bool                  mIsCancelPopup;
        private   bool                  mShareFinished;
        private   bool                  mShareSuccess;

        /// <summary>
        /// Filled from the constructor hashtable. mIncentiveGem is only passed on to the share
        /// window, while the master id and step also go to the frame view, the server request and
        /// the message template.
        /// </summary>
        private int                     mAnimalMasterId;
        private int                     mAnimalStep;
        private int                     mIncentiveGem;
        /// <summary>
        /// Set when the frame view is added; StateWaitShareFrame measures elapsed time from it.
        /// </summary>
        private DateTime                mShareFrameStartTime;

        /// <summary>
        /// Set by the Twitter or Facebook press and read by every later state that branches on the
        /// network.
        /// </summary>
        private EdenConstants.ShareType mShareType;
        private StateMachine mStateMachine;

        /// <summary>
        /// The hashtable must hold boxed ints under animalMasterId, step and shareIncentiveGem. A
        /// missing key unboxes null and throws NullReferenceException, and another value type
        /// throws InvalidCastException. The state machine is spawned here, so the first Update runs
        /// StateStart.
        /// </summary>
        public ShareAnimal(Hashtable param)
        {
            this.mAnimalMasterId = (int)param["animalMasterId"];
            this.mAnimalStep = (int)param["step"];
            this.mIncentiveGem = (int)param["shareIncentiveGem"];

            this.initState();
        }

        public bool IsDone
        {
            get
            {
                return this.mIsDone;
            }
        }

        /// <summary>
        /// Call once per frame until IsDone is true; each call runs the current state through the
        /// state machine.
        /// </summary>
        public void Update()
        {
            this.execState();
        }

        private void initState()
        {
            this.mStateMachine = new StateMachine("ShareAnimal");
            this.mStateMachine.Spawn(this.StateStart);
        }

        private void execState()
        {
            this.mStateMachine.Exec();
        }

        /// <summary>
        /// Terminal state: raises IsDone for the owner and exits the state machine.
        /// </summary>
        private void StateDone()
        {
            this.mIsDone = true;

            this.mStateMachine.Exit();
        }

        /// <summary>
        /// Removes the frame view, the share window and the black backdrop added in
        /// StateStartShareConfirm. It is reached on close or escape, and after a completed share.
        /// </summary>
        private void StateRemoveShareConfirm()
        {
            ViewEngine.GetInstance().RemoveView("Window.Share.Frame", false);
            ViewEngine.GetInstance().RemoveView("Window.Message.Share", false);
            ViewEngine.GetInstance().DismissBlackView();

            this.mStateMachine.SwitchTo(this.StateDone);
        }

        /// <summary>
        /// Runs after the user confirms the captured image. mFinishedCom is cleared first, and the
        /// reply callback sets it before checking anything, so the flow moves on to posting even
        /// when the status is not OK or the data is empty. On an OK reply with data, user_present
        /// goes to UpdatePresent; ShareType is sent as its enum integer.
        /// </summary>
        private void StateRequestShareAnimalForAndroid()
        {
            this.mFinishedCom = false;

            CommunicationModule cm = new CommunicationModule();
            cm.ShareAnimal(
                this.mAnimalMasterId,
                this.mAnimalStep,
                (int)this.mShareType,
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

                        new UserCommonModule().UpdatePresent(data["user_present"]);
                    }
                },
                null);

            this.mStateMachine.SwitchTo(this.StateWaitShareAnimalForAndroid);
        }

        /// <summary>
        /// Reached after a successful post; because mFinishedCom is set at once,
        /// StateWaitShareAnimalForIOS passes on its first run and closes the share window.
        /// </summary>
        private void StateRequestShareAnimalForIOS()
        {
            this.mFinishedCom = true; // iOSは通信無し

            this.mStateMachine.SwitchTo(this.StateWaitShareAnimalForIOS);
        }

        /// <summary>
        /// Entry state spawned by initState; it only forwards to the share window.
        /// </summary>
        private void StateStart()
        {
            this.mStateMachine.SwitchTo(this.StateStartShareConfirm);
        }

        /// <summary>
        /// The flags are cleared before Capture registers its post-render work, because that work
        /// sets them later and StateWaitCapture polls them.
        /// </summary>
        private void StateStartCapture()
        {
            this.mFinishedCapture = false;
            this.mSuccessCapture = false;


            this.Capture();
            
            this.mStateMachine.SwitchTo(this.StateWaitCapture);
        }

        /// <summary>
        /// Computes a capture rectangle centred on the screen and defers reading the pixels to
        /// LWFCamera's post-render action. ratio scales the 960x480 frame from a 640-pixel
        /// reference height (720 on iPad). Example: a 1280x720 non-iPad screen gives ratio 1.125, a
        /// 1080x540 capture and offsets (1280-1080)/2 = 100 and (720-540)/2 = 90. The rectangle is
        /// fixed when Capture runs, not when the action runs.
        /// </summary>
        private void Capture()
        {
            var ratio = 1f;
            if (ClientCapability.IsiPad())
            {
                ratio = Screen.height / 720f;
            }
            else
            {
                ratio = Screen.height / 640f;
            }

            int captureImageWidth  = (int)(LWF_CAPTURE_FRAME_WIDTH * ratio);
            int captureImageHeight = (int)(LWF_CAPTURE_FRAME_HEIGHT * ratio);

            int offsetX = (int)(Screen.width - captureImageWidth) / 2;
            int offsetY = (int)(Screen.height - captureImageHeight) / 2;

            LWFCamera.SharedInstance().OnPostRenderAction(() =>
            { 
                // temporaryCachePath のpng画像を削除する
                try {
                    // Every PNG in the temporary cache is deleted first, so only the newest
                    // capture remains; a cleanup failure is only logged and the capture still goes
                    // on.
                    var files = Directory.GetFiles(Application.temporaryCachePath+"/", "*.png");
                    foreach (string s in files) 
                    {
                        File.Delete(s);
                    }
                }
                catch(Exception e)
                {
                    ErrorEngine.LogWarning("ShareAnimal.StateStartCapture Exception: {0}", e.ToString());
                }

                try {
                    // ReadPixels copies the computed screen rectangle into an RGB24 texture
                    // without mipmaps. Apply uploads it, and the texture is destroyed once it has
                    // been encoded to PNG bytes.
                    Texture2D tex = new Texture2D(captureImageWidth, captureImageHeight, TextureFormat.RGB24, false);
                    tex.ReadPixels(new Rect(offsetX, offsetY, captureImageWidth, captureImageHeight), 0, 0);
                    tex.Apply();
                    
                    byte[] data = tex.EncodeToPNG();
                    GameObject.Destroy(tex);
                    
                    // The file name is the current Environment.TickCount, a millisecond counter,
                    // followed by .png.
                    this.mCaptureImagePath = Application.temporaryCachePath + "/" + System.Environment.TickCount.ToString() + ".png";
                    File.WriteAllBytes(this.mCaptureImagePath, data);
                    
                    this.mSuccessCapture = true;
                }
                catch(Exception e)
                {
                    ErrorEngine.LogWarning("ShareAnimal.StateStartCapture Exception: {0}", e.ToString());
                    this.mSuccessCapture = false;
                }
                finally
                {
                    // Set in finally, so StateWaitCapture leaves its wait after both success and
                    // exception once the action has run.
                    this.mFinishedCapture = true;
                }
            });
        }

        /// <summary>
        /// Shows a popup with only an OK button. Its callback sets mIsOkPopup, which
        /// StateWaitFailedCapturePopup uses to return to the share window.
        /// </summary>
        private void StateStartFailedCapturePopup()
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

            this.mStateMachine.SwitchTo(this.StateWaitFailedCapturePopup);
        }

        /// <summary>
        /// Builds the post text from a randomly chosen SharePostInfoModel. Random.Range with int
        /// bounds excludes the upper bound, so the index runs from 0 to Count-1. {Name} becomes the
        /// animal name when the master record exists, {FriendCode} the user's friend code, and
        /// {RedirectURL} the URL for the chosen network. With no SharePostInfoModel entries the
        /// message stays empty and the image is still posted.
        /// </summary>
        private void StateStartShare()
        {
            this.mShareFinished = false;
            this.mShareSuccess = false;

            string message = string.Empty;
            
            SharePostInfoModel sharePostInfoModel = null;
            int sharePostMsgCount = SharePostInfoModel.Count;
            if(sharePostMsgCount > 0)
            {
                int randomPostMsgIndex = UnityEngine.Random.Range(0, sharePostMsgCount);
                sharePostInfoModel = SharePostInfoModel.Get(randomPostMsgIndex);
                
                message = sharePostInfoModel.Message;

                MasterAnimalModel ma = MasterAnimalModel.Get(this.mAnimalMasterId);
                if(ma != null)
                {
                    message = message.Replace("{Name}", ma.Name);
                }

                message = message.Replace("{FriendCode}", EdenUserModel.Get(true).Friendcode);

                switch(this.mShareType)
                {
                case EdenConstants.ShareType.Twitter:
                    message = message.Replace("{RedirectURL}", sharePostInfoModel.RedirectUrlTwitter);
                    break;
                case EdenConstants.ShareType.Facebook:
                    message = message.Replace("{RedirectURL}", sharePostInfoModel.RedirectUrlFacebook);
                    break;
                }
            }

            // The connector's callback later reports the outcome into mShareFinished and
            // mShareSuccess, which StateWaitShare polls.
            switch(this.mShareType)
            {
            case EdenConstants.ShareType.Twitter:
                JalsatoSocialConnector.GetInstance().PostToTwitter(this.mCaptureImagePath, message, 
                    this.twitterCallback);
                break;
            case EdenConstants.ShareType.Facebook:
                JalsatoSocialConnector.GetInstance().PostToFacebook(this.mCaptureImagePath, message, 
                    this.facebookCallback);
                break;
            }

            this.mStateMachine.SwitchTo(this.StateWaitShare);
        }

        /// <summary>
        /// Both SNS callbacks expect param["result"] to be a boxed bool; a missing or non-bool
        /// value makes the cast throw.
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
        /// Shows the black backdrop and the share window with the animal data;
        /// StateWaitShareConfirm reads the window's button events.
        /// </summary>
        private void StateStartShareConfirm()
        {
            Hashtable data = new Hashtable();
            data.Add("animalMasterId", this.mAnimalMasterId);
            data.Add("step", this.mAnimalStep);
            data.Add("shareIncentiveGem", this.mIncentiveGem);

            ViewEngine.GetInstance().ShowBlackView();
            ViewEngine.GetInstance().AddView("Window.Message.Share", data);

            this.mStateMachine.SwitchTo(this.StateWaitShareConfirm);
        }

        /// <summary>
        /// OK/Cancel confirmation shown after a successful capture while the frame view is still on
        /// screen. OK goes on to the server request; Cancel removes the frame.
        /// </summary>
        private void StateStartShareConfirmPopup()
        {
            string message = MasterTextModel.GetMessage("ShareAnimal_Confirm_Popup");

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

            this.mStateMachine.SwitchTo(this.StateWaitShareConfirmPopup);
        }

        /// <summary>
        /// Random.Range(1, SHARE_FRAME_COUNT + 1) yields 1 or 2. Frame 1 uses the view's default,
        /// and any other number is passed as a string after -1.
        /// </summary>
        private void StateStartShareFrame()
        {
            int rndFrameIndex = UnityEngine.Random.Range(1, ShareAnimal.SHARE_FRAME_COUNT + 1);

            Hashtable data = new Hashtable();
            data.Add("masterId", this.mAnimalMasterId);
            data.Add("step", this.mAnimalStep);

            var viewEngine = ViewEngine.GetInstance();
            if (rndFrameIndex == 1)
            {
                viewEngine.AddView("Window.Share.Frame", data);
            }
            else 
            {
                viewEngine.AddView("Window.Share.Frame", data, -1, rndFrameIndex.ToString());
            }
            
            this.mShareFrameStartTime = DateTime.Now;

            this.mStateMachine.SwitchTo(this.StateWaitShareFrame);
        }

        /// <summary>
        /// Shown when the SNS app is installed but disabled; OK only returns to the share window.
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
        /// Shown when the SNS app is missing; OK opens its store page, Cancel does not, and both go
        /// back to the share window.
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
        /// Polls the flags set by Capture's post-render action and stays in this state until that
        /// action has run.
        /// </summary>
        private void StateWaitCapture()
        {
            if(this.mFinishedCapture)
            {
                if(this.mSuccessCapture)
                {
                    this.mStateMachine.SwitchTo(this.StateStartShareConfirmPopup);
                }
                else
                {
                    this.mStateMachine.SwitchTo(this.StateStartFailedCapturePopup);
                }
            }
        }

        private void StateWaitFailedCapturePopup()
        {
            if(this.mIsOkPopup)
            {
                this.mStateMachine.SwitchTo(this.StateWaitShareConfirm);
            }
        }
        
        /// <summary>
        /// On success the flow goes on through the iOS-named step, which closes the window. On
        /// failure only the frame is removed, and the share window keeps waiting for another press.
        /// </summary>
        private void StateWaitShare()
        {
            if(this.mShareFinished)
            {
                if(this.mShareSuccess)
                {
                    this.mStateMachine.SwitchTo(this.StateRequestShareAnimalForIOS);
                }
                else
                {
                    ErrorEngine.LogWarning("ShareAnimal.StateWaitShare failed.");
                    ViewEngine.GetInstance().RemoveView("Window.Share.Frame", false); // シェアフレームのみ消しておく
                    this.mStateMachine.SwitchTo(this.StateWaitShareConfirm);
                }
            }
        }

        private void StateWaitShareAnimalForAndroid()
        {
            if(this.mFinishedCom)
            {
                this.mStateMachine.SwitchTo(this.StateStartShare);
            }
        }

        private void StateWaitShareAnimalForIOS()
        {
            if(this.mFinishedCom)
            {
                this.mStateMachine.SwitchTo(this.StateRemoveShareConfirm);
            }
        }


        /// <summary>
        /// Drains every queued event of the share window on each run. Close or escape closes
        /// everything. A Twitter or Facebook press stores the ShareType and checks the Android
        /// package: a missing app leads to the install popup, a disabled one to the enable popup,
        /// and otherwise the frame step follows. Unknown event names are ignored.
        /// </summary>
        private void StateWaitShareConfirm()
        {
            EventInfo eventInfo;
            while (ViewEngine.GetInstance().TryPopEvent("Window.Message.Share", out eventInfo))
            {
                switch(eventInfo.Name)
                {
                case "ClosePress":
                case "EscapePress":
                    this.mStateMachine.SwitchTo(this.StateRemoveShareConfirm);
                    break;
                case "TwitterPress":
                    this.mShareType = EdenConstants.ShareType.Twitter;
                    if (NativeMisc.IsAppInstalled("com.twitter.android"))
                    {
                        if (NativeMisc.IsAppEnabled("com.twitter.android"))
                        {
                            this.mStateMachine.SwitchTo(this.StateStartShareFrame);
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
                case "FbPress":
                    this.mShareType = EdenConstants.ShareType.Facebook;
                    if (NativeMisc.IsAppInstalled("com.facebook.katana"))
                    {
                        if (NativeMisc.IsAppEnabled("com.facebook.katana"))
                        {
                            this.mStateMachine.SwitchTo(this.StateStartShareFrame);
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
        /// Waits for either popup button; OK is checked first, so it wins if both flags are set.
        /// </summary>
        private void StateWaitShareConfirmPopup()
        {
            if(this.mIsOkPopup)
            {
                this.mStateMachine.SwitchTo(this.StateRequestShareAnimalForAndroid);
            }
            else if(this.mIsCancelPopup)
            {
                ViewEngine.GetInstance().RemoveView("Window.Share.Frame", false);
                this.mStateMachine.SwitchTo(this.StateWaitShareConfirm);
            }
        }

        /// <summary>
        /// Stays here until more than WAIT_SHARE_FRAME_TIME_MILLISECONDS (1000) have passed since
        /// the frame was added, measured with DateTime.Now.
        /// </summary>
        private void StateWaitShareFrame()
        {
            if((DateTime.Now - this.mShareFrameStartTime).TotalMilliseconds > ShareAnimal.WAIT_SHARE_FRAME_TIME_MILLISECONDS)
            {
                this.mStateMachine.SwitchTo(this.StateStartCapture);
            }
        }

        private void StateWaitSnsAppEnablePopup()
        {
            if(this.mIsOkPopup)
            {
                this.mStateMachine.SwitchTo(this.StateWaitShareConfirm);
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
                this.mStateMachine.SwitchTo(this.StateWaitShareConfirm);
            }
            else if(this.mIsCancelPopup)
            {
                this.mStateMachine.SwitchTo(this.StateWaitShareConfirm);
            }
        }
    }
}
