/*
 * Runs the invite dialog flow on a StateMachine driven by Update. The start state puts the friend
 * code into the Invite_Message text, logs the origin and opens the dialog. It then waits until the
 * dialog's callback marks it closed before setting IsDone.
 */
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/**
	 * 招待の流れ: 招待画面を表示し、閉じられたら終了する
	 */
	public class Invite
	{
		private bool mDone = false;
		private bool mIsClosed = false;
		private InviteOrigin mOrigin;
		private Logger.Trace.Invite.RouteType mRouteType;
		private StateMachine mStateMachine;

		public Invite (InviteOrigin origin) : this (Logger.Trace.Invite.RouteType.InviteNormal)
		{
			this.mOrigin = origin;
		}

		/// <summary>
		/// Protected so InvitePack can pass another route; the public constructor uses InviteNormal
		/// and then stores the origin.
		/// </summary>
		protected Invite (Logger.Trace.Invite.RouteType routeType)
		{
			this.mRouteType = routeType;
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
			this.mStateMachine = new StateMachine ("Invite");
			this.mStateMachine.Spawn (this.StateStart);
		}

		private void execState ()
		{
			this.mStateMachine.Exec ();
		}

		private void StateStart ()
		{
			string message = MasterTextModel.GetMessage ("Invite_Message").Replace ("{FriendCode}", EdenUserModel.Get ().Friendcode);
			ErrorEngine.Log ("Invite from {0}", this.mOrigin);
			new InviteModule ().ShowInviteDialog (this.mRouteType, message, (isInvited) => {
				// The isInvited result is not kept; any close ends the flow.
				this.mIsClosed = true;
			});
			this.mStateMachine.SwitchTo (this.StateWaitClose);
		}

		private void StateWaitClose ()
		{
			if (this.mIsClosed) {
				this.mStateMachine.SwitchTo (this.StateDone);
			}
		}

		private void StateDone ()
		{
			this.mDone = true;
			this.mStateMachine.Exit ();
		}

		#endregion
	}
}
