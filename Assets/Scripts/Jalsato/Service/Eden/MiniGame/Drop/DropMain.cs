/*
 * Runs a mini game as a chain of state methods, advancing the current one each Update: start,
 * loading, countdown, main, time-up demo, game over, then success or failed, ending in an idle
 * finish state. Most states pass straight through to the next. Game over waits for SetFailed or
 * SetSuccess, and failed waits for SetGiveup or SetContinue. A continue clears the failed and
 * continue flags and returns to main, which runs the time-up demo and game over again.
 */
using UnityEngine;
using System;


namespace Jalsato.Service.Eden.MiniGame.Drop {
	public class DropMain : MiniGameMain {
		private bool	mIsGameOver;
		private bool	mIsSuccess;
		private bool	mIsFailed;
		private bool	mIsContinued;
		private bool	mIsGiveup;
		private bool	mIsFinished;

		private bool	mSkipCountDown;
		private bool	mForceFinish;

		private Jalsato.Ville.StateMachine mStateMachine;


		public DropMain() {
			initState();
		}

		public override void Update() {
			execState();
		}
		
		/// <summary>
		/// Becomes true once the time-up demo state runs and is not cleared here, including after a
		/// continue.
		/// </summary>
		public override bool IsGameOver() {
			return mIsGameOver;
		}
		
		public override int Score() {
			return UnityEngine.Random.Range (0, 2000);
		}
		
		public override void SetSuccess() {
			mIsSuccess = true;
		}
		
		public override void SetFailed() {
			mIsFailed = true;
		}

		public override void SetContinue() {
			mIsContinued = true;
		}
		
		public override void SetGiveup() {
			mIsGiveup = true;
		}
		
		public override void Finish() {
			mIsFinished = true;
		}
		
		private void initState() {
			mStateMachine = new Jalsato.Ville.StateMachine("DropMain");
			mStateMachine.Spawn(() => StateStart());
		}
		
		private void execState() {
			mStateMachine.Exec();
		}

		private void StateCountDown() {
			mStateMachine.SwitchTo(() => StateMain());
		}
		
		private void StateFailed() {
			if (mIsGiveup) {
				mStateMachine.SwitchTo(() => StateFinish());
			} else if (mIsContinued) {
				mIsFailed = false;
				mIsContinued = false;
				mStateMachine.SwitchTo(() => StateMain());	
			}
		}
		
		private void StateFinish() {
		}
		
		/// <summary>
		/// Failed is checked before success, so if both flags are set the failed path wins. With
		/// neither flag set, this state repeats on every Update.
		/// </summary>
		private void StateGameOver() {
			if (mIsFailed) {
				mStateMachine.SwitchTo(() => StateFailed());
			} else if (mIsSuccess) {
				mStateMachine.SwitchTo(() => StateSuccess());
			}
		}
		
		private void StateLoading() {
			mStateMachine.SwitchTo(() => StateCountDown());
		}
		
		private void StateMain() {
			mForceFinish = false;
			mStateMachine.SwitchTo(() => StateTimeUpDemo());
		}
		
		private void StateStart() {
			mStateMachine.SwitchTo(() => StateLoading());
		}
		
		private void StateSuccess() {
			mStateMachine.SwitchTo(() => StateFinish());
		}
		
		private void StateTimeUpDemo() {
			mIsGameOver = true;
			mStateMachine.SwitchTo(() => StateGameOver());	
		}
	}
}
