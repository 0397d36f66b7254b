/*
 * Runs the inquiry flow on a StateMachine that Update executes: the start state opens
 * EdenConstants.INQUIRY_URL and switches to the done state, which sets IsDone and exits the
 * machine.
 */
using UnityEngine;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/**
	 * お問い合わせの流れ: 問い合わせ先を開いて終了する
	 */
	public class Inquiry
	{
		private bool mDone = false;
		private StateMachine mStateMachine;

		public Inquiry ()
		{
			// The machine is built and given its start state on construction.
			this.initState ();
		}

		public bool IsDone {
			get {
				return mDone;
			}
		}

		public void Update ()
		{
			this.execState ();
		}

		#region State

		private void initState ()
		{
			this.mStateMachine = new StateMachine ("Inquiry");
			this.mStateMachine.Spawn (this.StateStart);
		}

		private void execState ()
		{
			this.mStateMachine.Exec ();
		}

		private void StateStart ()
		{
			Application.OpenURL (EdenConstants.INQUIRY_URL);
			this.mStateMachine.SwitchTo (this.StateDone);
		}

		private void StateDone ()
		{
			this.mDone = true;
			this.mStateMachine.Exit ();
		}

		#endregion
	}
}
