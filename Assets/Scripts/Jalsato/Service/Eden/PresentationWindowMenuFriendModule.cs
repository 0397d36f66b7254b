/*
 * Holds the friend menu's tab and button state. Init opens on the Follow tab with both buttons
 * enabled, and flags the follower tab NEW when any follower notification exists. Active switches
 * which tab is ACTIVE.
 */
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class PresentationWindowMenuFriendModule : Module
	{
		public enum Tab
		{
			Follow = 1,
			Follower,
			Recommended
		}

		public void Init(object obj)
		{
			var m = PresentationWindowMenuFriendModel.Get(true);
			m.FollowTab    = "ACTIVE";
			m.FollowerTab  = "INACTIVE";
			m.InviteButton = "ENABLED";
			m.NeighborButton = "ENABLED";
			m.RecommendedTab = "INACTIVE";

			m.FollowerNewIcon = NotificationFollowerModel.Count > 0;

			m.Save(true);
		}

		public void Active( Tab tab )
		{
			var m = PresentationWindowMenuFriendModel.Get(true);
			// All three tabs are reset first, so at most one ends ACTIVE. A value outside the enum
			// leaves all three INACTIVE.
			m.RecommendedTab = m.FollowerTab = m.FollowTab = "INACTIVE";

			switch (tab)
			{
				case Tab.Follow:
					m.FollowTab = "ACTIVE";
					break;
				case Tab.Follower:
					m.FollowerTab = "ACTIVE";
					break;
				case Tab.Recommended:
					m.RecommendedTab = "ACTIVE";
					break;
			}
			m.Save(true);
		}
	}
}
