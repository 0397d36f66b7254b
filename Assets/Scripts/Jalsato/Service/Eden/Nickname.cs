/*
 * Runs a nickname-change flow as a small state machine that advances one step per Update call.
 * StateStart opens the shared "Common.Information" web view on the nickname input page and
 * registers a web-view handler that stores the submitted nickname. StateWaitInput then either
 * closes the view on a close or escape press (only outside the tutorial) or sends the stored
 * nickname to the server. It switches to StateDone as soon as the request is sent. Because of
 * that, IsDone can turn true before the server replies, while IsPopupClosed turns true only after
 * the result popup is dismissed.
 */
using System.Collections;
using System.Collections.Generic;

namespace Jalsato.Service.Eden
{
    public class Nickname
    {
        /// <summary>
        /// Set only by StateDone; read through IsDone by the owner polling this flow.
        /// </summary>
        private bool mDone;
        /// <summary>
        /// One-shot flag raised by the web-view handler and cleared by StateWaitInput before the
        /// request is sent, so each submission sends exactly one request.
        /// </summary>
        private bool mIsSendNickname;
        /// <summary>
        /// In the tutorial the input URL gets an extra query parameter and close or escape presses
        /// are ignored, so the only way out is to submit a nickname.
        /// </summary>
        private bool mIsTutorial;
        /// <summary>
        /// Raised by the result popup's close callback, which can run after IsDone is already true.
        /// </summary>
        private bool mIsPopupClosed;
        /// <summary>
        /// Holds whatever the web view sent under "nickname". It is null if that entry is missing
        /// or not a string.
        /// </summary>
        private string mNickname;
        private Jalsato.Ville.StateMachine mStateMachine;
        /// <summary>
        /// Text of the result popup; cleared when the popup closes.
        /// </summary>
        private string mMessage;

        public Nickname(bool isTutorial = false)
        {
            mIsTutorial = isTutorial;
            initState();
        }

        public bool IsDone
        {
            get
            {
                return mDone;
            }
        }

        public bool IsPopupClosed
        {
            get
            {
                return mIsPopupClosed;
            }
        }

        public void Update()
        {
            execState();
        }

        private void initState()
        {
            mStateMachine = new Jalsato.Ville.StateMachine("Nickname");
            mStateMachine.Spawn(StateStart);
        }

        private void execState()
        {
            mStateMachine.Exec();
        }

        private void StateDone()
        {
            mDone = true;
            mStateMachine.Exit();
        }

        private void StateStart()
        {
            Hashtable views = new Hashtable();
            // With the tutorial flag the URL becomes
            // "?action_user_nickname_input=true&from_tutorial=1".
            views["open_url"] = "?action_user_nickname_input=true";
            if (mIsTutorial)
            {
                views["open_url"] += "&from_tutorial=1";
            }
            ViewEngine.GetInstance().AddView("Common.Information", views);
            // The handler only records the value; the request is made from StateWaitInput on a
            // later Exec, keeping the server call inside the state machine.
            WebView.SharedInstance().AddHandler("system.SendNickname", (result) =>
            {
                mNickname = result["nickname"] as string;
                mIsSendNickname = true;
            });
            mStateMachine.SwitchTo(StateWaitInput);
        }

        private void StateWaitInput()
        {
            Jalsato.Ville.EventInfo eventInfo;
            // Drains every queued event for the information view this frame; in the tutorial they
            // are popped and discarded.
            while (ViewEngine.GetInstance().TryPopEvent("Common.Information", out eventInfo))
            {
                if (!mIsTutorial)
                {
                    switch (eventInfo.Name)
                    {
                        case "ClosePress":
                        case "EscapePress":
                            ViewEngine.GetInstance().RemoveView("Common.Information");
                            mStateMachine.SwitchTo(StateDone);
                            break;
                    }
                }
            }

            if (mIsSendNickname)
            {
                mIsSendNickname = false;
                CommunicationModule module = new CommunicationModule();
                // The response callback runs asynchronously. It builds the popup text and then
                // removes the information view, so both happen after this flow has already
                // reported done.
                module.NicknamePut(mNickname,
                    res => {
                        if (res.IsStatusOK)
                        {
                            // On success the popup shows the localized confirmation text, a
                            // newline, then the nickname as the server returned it rather than the
                            // value that was sent.
                            mMessage = MasterTextModel.GetMessage("PopupWindow_NicknamePut") + "\n" + res.Data["user"]["nickname"];
                        }
                        else
                        {
                            mMessage = MasterTextModel.GetErrorMessage(res.ErrorCode);
                        }
                        ViewEngine.GetInstance().ShowPopup(
                            LwfPopupWindow.WindowType.M,
                            LwfPopupWindow.BackgroundType.NORMAL,
                            LwfPopupWindow.Label.SHOW_OK,
                            mMessage,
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
                            () => {
                                mIsPopupClosed = true;
                                mMessage = string.Empty;
                            },
                            null,
                            null,
                            null,
                            false,
                            false,
                            null,
                            null,
                            null);
                        ViewEngine.GetInstance().RemoveView("Common.Information");
                    },
                    new List<int>
                    {
                        32701,
                        32702,
                        32703,
                    });
                // Switching here does not wait for the response, so the owner may leave this flow
                // while the request is still pending.
                mStateMachine.SwitchTo(StateDone);
            }
        }
    }
}
