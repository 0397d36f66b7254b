/*
 * Shows a new-user login bonus information view opened with a fixed query string and waits until
 * the player presses close or escape. It then marks NewUserLoginBonusModel as no longer open,
 * removes the view and reports IsDone. The owner steps it by calling Update.
 */
namespace Jalsato.Service.Eden
{
    using Jalsato.Ville;
    using Jalsato.Ville.LitJson;
    using System;
    using System.Collections;
    using UnityEngine;

    public class NewUserLoginBonus
    {
        public bool mIsDone;
        private Jalsato.Ville.StateMachine mStateMachine;

        public NewUserLoginBonus()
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

        private void initState()
        {
            this.mStateMachine = new Jalsato.Ville.StateMachine("NewUserLoginBonus");
            this.mStateMachine.Spawn(new Action(this.StateStart));
        }

        private void execState()
        {
            this.mStateMachine.Exec();
        }

        private void StateCanceled()
        {
            this.mStateMachine.SwitchTo(new Action(this.StateDone));
        }

        /// <summary>
        /// Saving IsOpen as false records that the bonus window has been shown.
        /// NewUserLoginBonusModel.Get(false) must return an existing model here.
        /// </summary>
        private void StateDone()
        {
            this.mIsDone = true;
            NewUserLoginBonusModel model = NewUserLoginBonusModel.Get(false);
            model.IsOpen = false;
            model.Save(false);
            ViewEngine.GetInstance().RemoveView("Common.Information", false);
            this.mStateMachine.Exit();
        }

        private void StateStart()
        {
            UserInvitePackModel model = UserInvitePackModel.Get(false);
            Hashtable data = new Hashtable();
            // The format string has no placeholders, so the result is the literal query text.
            string str = string.Format("?action_user_newuser=true", new object[0]);
            data["open_url"] = str;
            ViewEngine.GetInstance().AddView("Common.Information", data, -1, null);
            this.mStateMachine.SwitchTo(new Action(this.StateWaitInput));
        }

        /// <summary>
        /// Both close and escape lead to the same cancel path; any other event from the view is
        /// popped and ignored.
        /// </summary>
        private void StateWaitInput()
        {
            EventInfo info;
            while (ViewEngine.GetInstance().TryPopEvent("Common.Information", out info))
            {
                string name = info.Name;
                if ((name == "ClosePress") || (name == "EscapePress"))
                {
                    this.mStateMachine.SwitchTo(new Action(this.StateCanceled));
                }
            }
        }
    }
}
