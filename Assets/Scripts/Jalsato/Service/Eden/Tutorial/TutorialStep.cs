/*
 * Defines one tutorial step, assembled through the nested Builder. Init switches to the step's
 * view when a state was set, logs its name and initialises its actions in the order they were
 * added. Event offers the tutorial event to each trigger in order; the first one that accepts it
 * makes the step dispose its actions, run its post actions and return true. ShouldSkip is true
 * only when every action agrees to skip, which includes a step with no actions.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato {
namespace Service {
namespace Eden.Tutorial {
	public class Step {
		public class Builder {
			Step mStep;

			public Builder() {
				this.mStep = new Step();
			}

			/// <summary>
			/// Returns the same instance the builder has been filling, so any builder call made
			/// after Build still changes the returned step.
			/// </summary>
			public Step Build() {
				return mStep;
			}

			public Step.Builder SetState(string state) {
				mStep.mState = state;
				return this;
			}

			public Step.Builder AddAction( IAction action ) {
				mStep.mActions.Add( action );
				return this;
			}

			public Step.Builder AddTrigger( ITrigger action ) {
				action.SetTrigger( true );
				mStep.mTriggerList.Add( action );
				return this;
			}

			/// <summary>
			/// The action is always added as an action. It is registered as a trigger only if it
			/// implements ITrigger; otherwise an error is logged and the action stays a plain
			/// action.
			/// </summary>
			public Step.Builder AddActionAsTrigger( IAction action ) {
				AddAction( action );
				if (action is ITrigger) {
					AddTrigger( (ITrigger)action );
				} else {
					ErrorEngine.LogError("ITrigger is not implemented" );
				}
				return this;
			}

			public Step.Builder AddPostAction( Action action ) {
				mStep.mPostActions.Add( action );
				return this;
			}

			public Step.Builder SetName( string name ) {
				mStep.mName = name;
				return this;
			}
		}

		private List<IAction> mActions = new List<IAction>();
		private List<Action> mPostActions = new List<Action>();
		private List<ITrigger> mTriggerList = new List<ITrigger>();
		private string mName;
		private string mState;

		private Step() {
		}

		public void Init() {
			if (mState != null) {
				ViewEngine.GetInstance().ChangeView(mState);
			}
			if (mName != null) {
				ErrorEngine.Log("Tutorial step: " + mName  );
			}
			foreach (IAction action in mActions) {
				action.Init();
			}
		}

		public bool Event( TutorialEvent e, object obj = null ) {
			// A step with no triggers can never complete, so the error is logged and false is
			// returned every time.
			if (mTriggerList.Count == 0) {
				ErrorEngine.LogError( "no trigger is set" );
				return false;
			}
			foreach( ITrigger trigger in mTriggerList ) {
				if (trigger.Event(e, obj)) {
					dispose();
					return true;
				}
			}
			return false;
		}

		public bool ShouldSkip( TutorialEvent e, object obj ) {
			foreach (IAction action in mActions) {
				if (!action.ShouldSkip(e, obj)) {
					return false;
				}
			}
			return true;
		}

		private void dispose() {
			foreach (IAction action in mActions) {
				action.Dispose();
			}
			foreach (Action action in mPostActions) {
				action();
			}
		}
	}
}
}
}
