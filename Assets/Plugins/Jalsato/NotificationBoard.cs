using UnityEngine;

namespace Jalsato
{
	/// <summary>
	/// Display NotificationBoard.
	/// </summary>
	public class NotificationBoard
	{
		public NotificationBoard ()
		{
		}

		/// <summary>
		/// This method implements transition of Notification board to Game. 
		/// If current screen type is game, Notification screen is closed. 
		/// If current screen type is not game, not implemented. 
		/// </summary>
		public static void LaunchGame()
		{
			GLog.d ("Jalsato.NotificationBoard#LaunchGame");

			// Only Android reaches the plugin's launch. On other platforms this call does nothing.
			if (Application.platform == RuntimePlatform.Android) {
				using (AndroidJavaClass cls_plugin = new AndroidJavaClass ("net.jalsato.asdk.unity.NotificationBoardPlugin")) {
					using (AndroidJavaObject obj_plugin = cls_plugin.CallStatic<AndroidJavaObject>("getInstance")) {
						obj_plugin.Call("launch");
					}
				}
			}	
		}
	}
}
