/*
 * Drives the quest menu window as a small state machine that advances on each Update call.
 * StateStart opens "Window.Menu.Quest" with a slide-in animation and the focus quest id, unlocks
 * interaction and hands over to StateMain. StateMain drains the window's queued events and
 * forwards taps to a presentation module. Tab presses go through StateReloadQuestList, which
 * rebuilds the view and returns to StateMain. Back or escape leads to StateDone, which sets IsDone
 * and exits the machine.
 */
using UnityEngine;
using System;
using System.Collections;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class Quest
	{
		private bool mDone = false;
		private StateMachine mStateMachine;
		/// <summary>
		/// Sent to the view as "focusQuestMasterId" only when it first opens; the default 0 is
		/// passed on unchanged.
		/// </summary>
		private int mFocusQuestMasterId;
		/// <summary>
		/// Kept across Update calls, so an "ActiveEnd" event refers to the cell from the latest
		/// "HitEvent"; it is 0 before any tap.
		/// </summary>
		private int tappedCellID = 0;

		/// <summary>
		/// The state machine is built here, so the first Update already runs StateStart.
		/// </summary>
		public Quest (int focusQuestMasterId = 0)
		{
			mFocusQuestMasterId = focusQuestMasterId;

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
			this.mStateMachine = new StateMachine ("Quest");
			this.mStateMachine.Spawn (this.StateStart);
		}

		private void execState ()
		{
			this.mStateMachine.Exec ();
		}

		private void StateDone ()
		{
			// IsDone becomes true before the machine exits, so a caller checking it after Update
			// sees completion in the same frame.
			this.mDone = true;
			this.mStateMachine.Exit ();
		}

		private void StateMain ()
		{
			// The module is created only when at least one event is waiting, and a new one is made
			// on each call that has events.
			PresentationWindowMenuQuestModule mModule = null;
			EventInfo eventInfo;
			// Pops every queued event for the quest window in one pass, so several events in one
			// frame are handled in order.
			while (ViewEngine.GetInstance ().TryPopEvent ("Window.Menu.Quest", out eventInfo)) {
				if (mModule == null) {
					mModule = new PresentationWindowMenuQuestModule ();
				}

				switch (eventInfo.Name) {
				// 「戻る」ボタンが押されたかどうか
				case "BackPress":
				case "EscapePress":
					this.mStateMachine.SwitchTo (this.StateDone);
					break;
				// クエストが遂行中の「依頼書」アイコン上で手が離れたかどうか
				case "ActiveEnd":
					if (mModule.IsValid (tappedCellID)) {
						mModule.HoldHighlightedHelpIcon (tappedCellID);
					}
					break;
				// 手に取れるクエストがタップされたかどうか
				case "HitEvent":
					// The event data carries the cell id; Convert.ToInt32 throws if it is not
					// numeric.
					tappedCellID = Convert.ToInt32 (eventInfo.Data);
					if (mModule.IsValid (tappedCellID)) {
						mModule.Activate (tappedCellID);
					}
					break;
				// 「依頼書」アイコンのフリップが終了したかどうか
				case "FlipEnd":
					mModule.FlipEnd ();
					break;
					#region タブボタン処理
				case "PlantPress":
					// The tab is changed first, then StateReloadQuestList rebuilds the view.
					mModule.ChangeActiveTab (PresentationWindowMenuQuestModule.TabType.Plant);
					this.mStateMachine.SwitchTo (this.StateReloadQuestList);
					break;
				case "AnimalPress":
					mModule.ChangeActiveTab (PresentationWindowMenuQuestModule.TabType.Animal);
					this.mStateMachine.SwitchTo (this.StateReloadQuestList);
					break;
				case "DecorationPress":
					mModule.ChangeActiveTab (PresentationWindowMenuQuestModule.TabType.Decoration);
					this.mStateMachine.SwitchTo (this.StateReloadQuestList);
					break;
				case "OthersPress":
					mModule.ChangeActiveTab (PresentationWindowMenuQuestModule.TabType.Other);
					this.mStateMachine.SwitchTo (this.StateReloadQuestList);
					break;
					#endregion
				}
			}
		}

		private void StateReloadQuestList ()
		{
			var attributes = new Hashtable ();
			attributes ["slideInAnimation"] = false;

			// Removing and re-adding the window with slideInAnimation false refreshes the list in
			// place; focusQuestMasterId is not passed again on reload.
			ViewEngine.GetInstance ().RemoveView ("Window.Menu.Quest", false);
			ViewEngine.GetInstance ().AddView ("Window.Menu.Quest", attributes);

			this.mStateMachine.SwitchTo (this.StateMain);
		}

		private void StateStart ()
		{
			var attributes = new Hashtable ();
			attributes ["slideInAnimation"] = true;
			attributes ["focusQuestMasterId"] = mFocusQuestMasterId;

			ViewEngine.GetInstance ().ShowBlackView ();
			// The view is opened before interaction is unlocked.
			ViewEngine.GetInstance ().ChangeView ("Window.Menu.Quest", attributes);

			ViewEngine.GetInstance ().UnlockInteraction (Jalsato.Service.Eden.EdenConstants.QUEST);	// 処理ロックを解除

			this.mStateMachine.SwitchTo (this.StateMain);
		}

		#endregion
	}
}
