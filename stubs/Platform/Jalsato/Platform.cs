// Stand-in for Jalsato.Platform, the platform SDK's sign-in state. One local player is signed in, always: its id comes from
// the JALSATO_USER_ID environment variable (default "1"), the id the game's server stand-in gets as opensocial_viewer_id.
using System;
using System.Collections;

namespace Jalsato
{
	public static class Platform
	{
		/** How the game is distributed; it is a native app here. */
		public enum AppType
		{
			Native = 0
		}

		private static User sLocalUser = null;

		/** The signed-in local player; never null. */
		public static User GetLocalUser()
		{
			if (sLocalUser == null) {
				string tId = Environment.GetEnvironmentVariable("JALSATO_USER_ID");
				if (string.IsNullOrEmpty(tId)) {
					tId = "1";
				}
				Hashtable tProfile = new Hashtable();
				tProfile["id"] = tId;
				tProfile["nickname"] = "Player" + tId;
				tProfile["userGrade"] = (int)User.UserGrade.JALSATO_AWARD;
				sLocalUser = User.Deserialize(MiniJSON.JsonEncode(tProfile));
			}
			return sLocalUser;
		}

		public static AppType GetAppType()
		{
			return AppType.Native;
		}
	}
}
