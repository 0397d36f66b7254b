/*
 * Runs the friend menu as a state machine that advances one step on each Update call. It clears
 * the cached friend lists, loads them from the server and opens the Follow tab. It then polls view
 * events to switch tabs, change pages, follow or unfollow, visit a neighbor garden or open
 * invites. Send states clear mFinishedCom and start a request whose callback sets it, and receive
 * states poll that flag on later frames before redrawing. Callers keep calling Update until IsDone
 * turns true, at which point the views are removed and the machine has exited.
 */
using Jalsato.Ville;
using System;

namespace Jalsato.Service.Eden {
	public class Friend {
		/// <summary>
		/// Page counters are 1-based, and the reload turns them into a server offset of (page - 1)
		/// * 20, so page 3 gives offset 40.
		/// </summary>
		private int mFollowCurrentPage = 1;
		private int mFollowerCurrentPage = 1;
		/// <summary>
		/// A new NeighborGarden is created each time a garden flow starts, and it is driven by
		/// StateNeighborGarden until it reports IsDone.
		/// </summary>
		private NeighborGarden mNeighborGarden;
		private Invite mInvite;
		/// <summary>
		/// Public flag that is true while a neighbor garden flow is running; it is set when the
		/// flow is created and cleared when it finishes.
		/// </summary>
		public bool IsNeighborGarden;
		private bool mDone;
		/// <summary>
		/// Handshake between each Send state and its Receive state: it is cleared before a request
		/// and set by the request's callback.
		/// </summary>
		private bool mFinishedCom;
		/// <summary>
		/// Recorded when the follower tab is opened, so StateDone knows whether to reset the
		/// follower notification count.
		/// </summary>
		private bool mIsTappedFollowerTab;
		/// <summary>
		/// Filled from the tapped row's list model just before a follow add, a follow remove or a
		/// visit; the name is only refreshed on some of these paths.
		/// </summary>
		private long mSelectedUserId;
		private string mSelectedUserName;
		/// <summary>
		/// Written asynchronously by the IgnoreCheck callback and read by the active list state on
		/// later frames to start the visit.
		/// </summary>
		private bool mIsNotIgnored;
		/// <summary>
		/// Chooses which page counter, view and list state the shared states use, and is cast to
		/// int as the list type sent to FollowLoad.
		/// </summary>
		private PresentationWindowMenuFriendModule.Tab mActiveTab;
		private StateMachine mStateMachine;

		//===============================================
		// Public.
		//===============================================
		public bool IsDone { get { return mDone; } }

		/// <summary>
		/// Spawning StateStart here means the first Update call clears the cached lists and starts
		/// the initial load.
		/// </summary>
		public Friend() {
			initState();
		}
		
		/// <summary>
		/// Each call runs the current state once, so every transition takes effect on the next
		/// call.
		/// </summary>
		public void Update() {
			execState();
		}

		//===============================================
		// Private.
		//===============================================
		private void execState() {
			mStateMachine.Exec();
		}
		
		private void initState() {
			mStateMachine = new StateMachine("Friend");
			mStateMachine.Spawn(StateStart);
		}
		
		/// <summary>
		/// Removes all three tab views whatever tab is showing, so it does not depend on which list
		/// was active.
		/// </summary>
		private void StateDone() {
			mDone = true;

			ViewEngine.GetInstance().RemoveView("Window.Menu.Friend.Follow");
			ViewEngine.GetInstance().RemoveView("Window.Menu.Friend.Follower");
			ViewEngine.GetInstance().RemoveView("Window.Menu.Friend.Recommended");

			// フォロワーリストを閲覧したら通知で表示していた分を初期化する.
			if(mIsTappedFollowerTab && NotificationFollowerModel.Count > 0) {
				CommunicationModule commModule = new CommunicationModule();
				commModule.ResetNotification("follower", null, null);
				NotificationFollowerModel.Truncate(false);
			}
			
			// Exit comes after cleanup; mDone is already true, so the caller sees IsDone on the
			// same frame.
			mStateMachine.Exit();
		}
		
		/// <summary>
		/// Drains the shared window queue first and the follower list queue second. Each handled
		/// event returns right away, so at most one transition happens per frame. Events with
		/// unmatched names are popped and dropped.
		/// </summary>
		private void StateFollowersList() {
			EventInfo eventInfo;
			
			while(ViewEngine.GetInstance().TryPopEvent("Window.Menu.Friend", out eventInfo)) {
				switch(eventInfo.Name) {
				case "FollowTabPress":
					ViewEngine.GetInstance().RemoveView("Window.Menu.Friend.Follower");
					ViewEngine.GetInstance().AddView("Window.Menu.Friend.Follow", mFollowCurrentPage);
					mActiveTab = PresentationWindowMenuFriendModule.Tab.Follow;
					new PresentationWindowMenuFriendModule().Active(mActiveTab);
					mStateMachine.SwitchTo(StateFollowingList);
					return;
				case "RecommendedTabPress" :
					ViewEngine.GetInstance().RemoveView("Window.Menu.Friend.Follower");
					ViewEngine.GetInstance().AddView("Window.Menu.Friend.Recommended");
					mActiveTab = PresentationWindowMenuFriendModule.Tab.Recommended;
					new PresentationWindowMenuFriendModule().Active(mActiveTab);
					mStateMachine.SwitchTo(StateRecommendedList);
					return;
				case "NeighborPress":
					ViewEngine.GetInstance().RemoveView("Window.Menu.Friend.Follower");
					mStateMachine.SwitchTo(StateStartNeighborGarden);
					return;
				case "InvitePress" :
					mStateMachine.SwitchTo(StateStartInvite);
					return;
				case "BackPress":
				case "EscapePress":
					mStateMachine.SwitchTo(StateDone);
					return;
				}
			}

			while(ViewEngine.GetInstance().TryPopEvent("Window.Menu.Friend.Follower", out eventInfo)) {
				switch(eventInfo.Name) {
				case "FollowEvent":
				case "CanceledEvent":
					// The event data is the row index, which is cast to int to look up the tapped
					// row's model.
					PresentationWindowMenuFriendFollowerListModel followListModel = new PresentationWindowMenuFriendFollowerModule().GetSelectListModel((int)eventInfo.Data);
					mSelectedUserId = followListModel.UserId;
					mSelectedUserName = followListModel.Name;
					mStateMachine.SwitchTo(StateSendFollowAdd);
					return;
				case "FollowingEvent":
					mSelectedUserId = new PresentationWindowMenuFriendFollowerModule().GetSelectListModel((int)eventInfo.Data).UserId;
					mStateMachine.SwitchTo(StateSendFollowRemove);
					return;
				case "VisitEvent":
					mSelectedUserId = new PresentationWindowMenuFriendFollowerModule().GetSelectListModel((int)eventInfo.Data).UserId;
					// The check is asynchronous, so the state does not switch here; the
					// mIsNotIgnored test below picks up the result on a later frame.
					new CommunicationModule().IgnoreCheck( mSelectedUserId, (r) => {
						bool is_ignored = Convert.ToBoolean(r.Data[ "is_ignored" ].ToString());
						if( is_ignored == true ) {
							mIsNotIgnored = false;
							// When the target user is ignored, only a popup is shown and the list
							// stays active.
							ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.S, LwfPopupWindow.BackgroundType.NORMAL, LwfPopupWindow.Label.SHOW, MasterTextModel.GetErrorMessage(31902));
						}
						else {
							mIsNotIgnored = true;
						}
					});
					return;
				// Page changes trigger a full reload; after the reload the page is capped at the
				// server's total page count.
				case "PrevPagePress":
					mFollowerCurrentPage--;
					mStateMachine.SwitchTo(StateSendUpdateFollowLoad);
					return;
				case "NextPagePress":
					mFollowerCurrentPage++;
					mStateMachine.SwitchTo(StateSendUpdateFollowLoad);
					return;
				}
			}

			// Fires once per successful check because the flag is reset before the view is removed
			// and the visit begins.
			if( mIsNotIgnored == true ) {
				mIsNotIgnored = false;
				ViewEngine.GetInstance().RemoveView("Window.Menu.Friend.Follower");
				mStateMachine.SwitchTo(StateStartSelectNeighborGarden);
			}
		}
		
		/// <summary>
		/// Works like the follower list, but on the Follow tab FollowingEvent means unfollow and
		/// CanceledEvent means follow again.
		/// </summary>
		private void StateFollowingList() {
			EventInfo eventInfo;
			
			while(ViewEngine.GetInstance().TryPopEvent("Window.Menu.Friend", out eventInfo)) {
				switch(eventInfo.Name) {
				case "FollowerTabPress":
					ViewEngine.GetInstance().RemoveView("Window.Menu.Friend.Follow");
					ViewEngine.GetInstance().AddView("Window.Menu.Friend.Follower", mFollowerCurrentPage);
					mActiveTab = PresentationWindowMenuFriendModule.Tab.Follower;
					new PresentationWindowMenuFriendModule().Active(mActiveTab);
					mIsTappedFollowerTab = true;
					mStateMachine.SwitchTo(StateFollowersList);
					return;
				case "RecommendedTabPress":
					ViewEngine.GetInstance().RemoveView("Window.Menu.Friend.Follow");
					ViewEngine.GetInstance().AddView("Window.Menu.Friend.Recommended");
					mActiveTab = PresentationWindowMenuFriendModule.Tab.Recommended;
					new PresentationWindowMenuFriendModule().Active(mActiveTab);
					mStateMachine.SwitchTo(StateRecommendedList);
					return;
				case "NeighborPress":
					ViewEngine.GetInstance().RemoveView("Window.Menu.Friend.Follow");
					mStateMachine.SwitchTo(StateStartNeighborGarden);
					return;
				case "InvitePress" :
					mStateMachine.SwitchTo(StateStartInvite);
					return;
				case "BackPress":
				case "EscapePress":
					mStateMachine.SwitchTo(StateDone);
					return;
				}
			}
			
			// Only FollowingEvent records the selected name; CanceledEvent sends the follow add
			// with whatever name was stored earlier.
			while(ViewEngine.GetInstance().TryPopEvent("Window.Menu.Friend.Follow", out eventInfo)) {
				switch(eventInfo.Name) {
				case "FollowingEvent":
					PresentationWindowMenuFriendFollowListModel followListModel = new PresentationWindowMenuFriendFollowModule().GetSelectListModel((int)eventInfo.Data);
					mSelectedUserId = followListModel.UserId;
					mSelectedUserName = followListModel.Name;
					mStateMachine.SwitchTo(StateSendFollowRemove);
					return;
				case "CanceledEvent":
					mSelectedUserId = new PresentationWindowMenuFriendFollowModule().GetSelectListModel((int)eventInfo.Data).UserId;
					mStateMachine.SwitchTo(StateSendFollowAdd);
					return;
				case "VisitEvent":
					mSelectedUserId = new PresentationWindowMenuFriendFollowModule().GetSelectListModel((int)eventInfo.Data).UserId;
					new CommunicationModule().IgnoreCheck( mSelectedUserId, (r) => {
						bool is_ignored = Convert.ToBoolean(r.Data[ "is_ignored" ].ToString());
						if( is_ignored == true ) {
							mIsNotIgnored = false;
							ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.S, LwfPopupWindow.BackgroundType.NORMAL, LwfPopupWindow.Label.SHOW, MasterTextModel.GetErrorMessage(31902));
						}
						else {
							mIsNotIgnored = true;
						}
					});
					return;
				case "PrevPagePress":
					mFollowCurrentPage--;
					mStateMachine.SwitchTo(StateSendUpdateFollowLoad);
					return;
				case "NextPagePress":
					mFollowCurrentPage++;
					mStateMachine.SwitchTo(StateSendUpdateFollowLoad);
					return;
				}
			}

			if( mIsNotIgnored == true ) {
				mIsNotIgnored = false;
				ViewEngine.GetInstance().RemoveView("Window.Menu.Friend.Follow");
				mStateMachine.SwitchTo(StateStartSelectNeighborGarden);
			}
		}
		
		/// <summary>
		/// When the invite flow ends, control goes back to whichever list tab was active, through
		/// StateSelectList.
		/// </summary>
		private void StateInvite() {
			mInvite.Update();
			if(mInvite.IsDone) {
				mStateMachine.SwitchTo(StateSelectList);
			}
		}
		
		/// <summary>
		/// Finishing a neighbor garden closes the whole friend menu instead of returning to the
		/// list.
		/// </summary>
		private void StateNeighborGarden() {
			mNeighborGarden.Update();
			if(mNeighborGarden.IsDone) {
				IsNeighborGarden = false;
				mStateMachine.SwitchTo(StateDone);
			}
		}
		
		/// <summary>
		/// After a follow add or remove the list state resumes without a reload, so the views are
		/// not redrawn here.
		/// </summary>
		private void StateReceiveFollowAdd() {
			if(mFinishedCom) {
				mStateMachine.SwitchTo(StateSelectList);
			}
		}
		
		private void StateReceiveFollowRemove() {
			if(mFinishedCom) {
				mStateMachine.SwitchTo(StateSelectList);
			}
		}
		
		/// <summary>
		/// totalPage keeps its default of 1 on the Recommended tab, which leaves the views
		/// untouched. For example, page 5 with 4 total pages becomes 4, and then the view is
		/// removed and re-added at that page to redraw with the new data.
		/// </summary>
		private void StateReceiveUpdateFollowLoad() {
			int totalPage = 1;

			if(mFinishedCom) {
				switch(mActiveTab) {
				case PresentationWindowMenuFriendModule.Tab.Follow:
					totalPage = new FriendInfoModule().GetFollowTotalPage();
					if(mFollowCurrentPage >= totalPage) {
						mFollowCurrentPage = totalPage;
					}
					ViewEngine.GetInstance().RemoveView("Window.Menu.Friend.Follow");
					ViewEngine.GetInstance().AddView("Window.Menu.Friend.Follow", mFollowCurrentPage);
					break;
				case PresentationWindowMenuFriendModule.Tab.Follower:
					totalPage = new FriendInfoModule().GetFollowerTotalPage();
					if(mFollowerCurrentPage >= totalPage) {
						mFollowerCurrentPage = totalPage;
					}
					ViewEngine.GetInstance().RemoveView("Window.Menu.Friend.Follower");
					ViewEngine.GetInstance().AddView("Window.Menu.Friend.Follower", mFollowerCurrentPage);
					break;
				}
				mStateMachine.SwitchTo(StateSelectList);
			}
		}
		
		/// <summary>
		/// After the first load, the menu window replaces the current view and the Follow tab opens
		/// at mFollowCurrentPage, which is 1 on this path.
		/// </summary>
		private void StateReceiveUserFollowLoad() {
			if(mFinishedCom) {
				ViewEngine.GetInstance().ShowBlackView();
				ViewEngine.GetInstance().ChangeView("Window.Menu.Friend");
				ViewEngine.GetInstance().AddView("Window.Menu.Friend.Follow", mFollowCurrentPage);
				mActiveTab = PresentationWindowMenuFriendModule.Tab.Follow;
				mStateMachine.SwitchTo(StateFollowingList);
			}
		}
		
		/// <summary>
		/// The recommended tab has no paging events, and its tab bar handling otherwise matches the
		/// other two lists.
		/// </summary>
		private void StateRecommendedList() {
			EventInfo eventInfo;
			
			while(ViewEngine.GetInstance().TryPopEvent("Window.Menu.Friend", out eventInfo)) {
				switch(eventInfo.Name) {
				case "FollowTabPress":
					ViewEngine.GetInstance().RemoveView("Window.Menu.Friend.Recommended");
					ViewEngine.GetInstance().AddView("Window.Menu.Friend.Follow", mFollowCurrentPage);
					mActiveTab = PresentationWindowMenuFriendModule.Tab.Follow;
					new PresentationWindowMenuFriendModule().Active(mActiveTab);
					mStateMachine.SwitchTo(StateFollowingList);
					return;
				case "FollowerTabPress":
					ViewEngine.GetInstance().RemoveView("Window.Menu.Friend.Recommended");
					ViewEngine.GetInstance().AddView("Window.Menu.Friend.Follower", mFollowerCurrentPage);
					mActiveTab = PresentationWindowMenuFriendModule.Tab.Follower;
					new PresentationWindowMenuFriendModule().Active(mActiveTab);
					mIsTappedFollowerTab = true;
					mStateMachine.SwitchTo(StateFollowersList);
					return;
				case "NeighborPress":
					ViewEngine.GetInstance().RemoveView("Window.Menu.Friend.Recommended");
					mStateMachine.SwitchTo(StateStartNeighborGarden);
					return;
				case "InvitePress" :
					mStateMachine.SwitchTo(StateStartInvite);
					return;
				case "BackPress":
				case "EscapePress":
					mStateMachine.SwitchTo(StateDone);
					return;
				}
			}

			// FollowEvent and CanceledEvent both send a follow add for the tapped recommended
			// user.
			while(ViewEngine.GetInstance().TryPopEvent("Window.Menu.Friend.Recommended", out eventInfo)) {
				switch(eventInfo.Name) {
				case "FollowEvent":
				case "CanceledEvent":
					PresentationWindowMenuFriendRecommendedListModel recommendedListModel = new PresentationWindowMenuFriendRecommendedModule().GetSelectListModel((int)eventInfo.Data);
					mSelectedUserId = recommendedListModel.UserId;
					mSelectedUserName = recommendedListModel.Name;
					mStateMachine.SwitchTo(StateSendFollowAdd);
					return;
				case "FollowingEvent":
					mSelectedUserId = new PresentationWindowMenuFriendRecommendedModule().GetSelectListModel((int)eventInfo.Data).UserId;
					mStateMachine.SwitchTo(StateSendFollowRemove);
					return;
				case "VisitEvent":
					mSelectedUserId = new PresentationWindowMenuFriendRecommendedModule().GetSelectListModel((int)eventInfo.Data).UserId;
					new CommunicationModule().IgnoreCheck( mSelectedUserId, (r) => {
						bool is_ignored = Convert.ToBoolean(r.Data[ "is_ignored" ].ToString());
						if( is_ignored == true ) {
							mIsNotIgnored = false;
							ViewEngine.GetInstance().ShowPopup(LwfPopupWindow.WindowType.S, LwfPopupWindow.BackgroundType.NORMAL, LwfPopupWindow.Label.SHOW, MasterTextModel.GetErrorMessage(31902));
						}
						else {
							mIsNotIgnored = true;
						}
					});
					return;
				}
			}

			if( mIsNotIgnored == true ) {
				mIsNotIgnored = false;
				ViewEngine.GetInstance().RemoveView("Window.Menu.Friend.Recommended");
				mStateMachine.SwitchTo(StateStartSelectNeighborGarden);
			}
		}
		
		/// <summary>
		/// Routes back to the list state that matches mActiveTab; with any other tab value the
		/// machine stays in this state.
		/// </summary>
		private void StateSelectList() {
			switch(mActiveTab) {
			case PresentationWindowMenuFriendModule.Tab.Follow:
				mStateMachine.SwitchTo(StateFollowingList);
				break;
			case PresentationWindowMenuFriendModule.Tab.Follower:
				mStateMachine.SwitchTo(StateFollowersList);
				break;
			case PresentationWindowMenuFriendModule.Tab.Recommended:
				mStateMachine.SwitchTo(StateRecommendedList);
				break;
			}
		}
		
		/// <summary>
		/// mFinishedCom is cleared before the request so that a true left over from an earlier call
		/// cannot skip the wait in StateReceiveFollowAdd.
		/// </summary>
		private void StateSendFollowAdd() {
			mFinishedCom = false;
			// The callback sets the flag whatever isSuccess reports.
			new FollowUserModule().SendFollowAdd(mSelectedUserId, mSelectedUserName, false, (isSuccess) => {
				mFinishedCom = true;
			});
			mStateMachine.SwitchTo(StateReceiveFollowAdd);
		}
		
		private void StateSendFollowRemove() {
			mFinishedCom = false;
			new FollowUserModule().SendFollowRemove(mSelectedUserId, () => {
				mFinishedCom = true;
			});
			mStateMachine.SwitchTo(StateReceiveFollowRemove);
		}
		
		/// <summary>
		/// Uses 20 rows per page, so Follower page 2 gives offset 20; on the Recommended tab the
		/// offset stays 0.
		/// </summary>
		private void StateSendUpdateFollowLoad() {
			mFinishedCom = false;
			int offset = 0;
			
			switch(mActiveTab) {
			case PresentationWindowMenuFriendModule.Tab.Follow:
				offset = (mFollowCurrentPage - 1) * 20;
				break;
			case PresentationWindowMenuFriendModule.Tab.Follower:
				offset = (mFollowerCurrentPage - 1) * 20;
				break;
			}
			
			// One response refreshes the follow, follower and recommended caches and the friend
			// info totals, and the totals are read afterwards to cap the page.
			new CommunicationModule().FollowLoad((int)mActiveTab, offset, 20, (res) => {
				// The flag is set only after the response data has been stored, so the receive
				// state reads fresh totals.
				if(res.IsStatusOK) {
					new FollowUserModule().LoadFollowUserModel(res.Data["follow_list"]);
					new FollowerUserModule().LoadFollowerUserModel(res.Data["follower_list"]);
					new RecommendedUserModule().LoadRecommendedUserModel(res.Data["recommend_list"]);
					new FriendInfoModule().UpdateFriendInfoModel(res.Data);
					mFinishedCom = true;
				}
			});
			
			mStateMachine.SwitchTo(StateReceiveUpdateFollowLoad);
		}
		
		/// <summary>
		/// On the initial load the type is 0 and the offset is mFollowCurrentPage - 1, which is 0
		/// at the starting page of 1.
		/// </summary>
		private void StateSendUserFollowLoad() {
			mFinishedCom = false;
			new CommunicationModule().FollowLoad(0, mFollowCurrentPage - 1, 20, (res) => {
				if(res.IsStatusOK) {
					new FollowUserModule().LoadFollowUserModel(res.Data["follow_list"]);
					new FollowerUserModule().LoadFollowerUserModel(res.Data["follower_list"]);
					new RecommendedUserModule().LoadRecommendedUserModel(res.Data["recommend_list"]);
					new FriendInfoModule().UpdateFriendInfoModel(res.Data);
					// invite_count is optional in the response; when present it is written to
					// EdenUserModel and saved.
					if( (object)res.Data[ "invite_count" ] != null ) {
						EdenUserModel eum = EdenUserModel.Get();
						eum.InviteCount = Convert.ToInt32(res.Data[ "invite_count" ].ToString());
						eum.Save();
					}
					mFinishedCom = true;
				}
			});
			
			mStateMachine.SwitchTo(StateReceiveUserFollowLoad);
		}
		
		/// <summary>
		/// Truncating the three caches first means the first view never shows lists left over from
		/// an earlier visit.
		/// </summary>
		private void StateStart() {
			FollowUserModel.Truncate(false);
			FollowerUserModel.Truncate(false);
			RecommendedUserModel.Truncate(false);
			mStateMachine.SwitchTo(StateSendUserFollowLoad);
		}

		/// <summary>
		/// Every invite press builds a new Invite tagged with the Friend origin.
		/// </summary>
		private void StateStartInvite() {
			mInvite = new Invite( InviteOrigin.Friend );
			mStateMachine.SwitchTo(StateInvite);
		}
		
		/// <summary>
		/// The neighbor button opens a garden with no selected user, unlike a visit from a list
		/// row.
		/// </summary>
		private void StateStartNeighborGarden() {
			mNeighborGarden = new NeighborGarden();
			IsNeighborGarden = true;
			mStateMachine.SwitchTo(StateNeighborGarden);
		}
		
		/// <summary>
		/// Opens the garden of the user chosen in a list, passing the active tab as an int.
		/// </summary>
		private void StateStartSelectNeighborGarden() {
			mNeighborGarden = new NeighborGarden(mSelectedUserId, (int)mActiveTab);
			IsNeighborGarden = true;
			mStateMachine.SwitchTo(StateNeighborGarden);
		}
	}
}
