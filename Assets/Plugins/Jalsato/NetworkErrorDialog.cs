using UnityEngine;

namespace Jalsato
{
	/// <summary>
	/// Display Network error dialog.
	/// </summary>
	public class NetworkErrorDialog
	{
		public NetworkErrorDialog ()
		{
		}

		/// <summary>
		/// Is the device connected to internet now.
		/// </summary>
		/// <returns>
		/// <c>true</c> if this instance is connected to internet; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsConnectedToInternet()
		{
			GLog.d ("Jalsato.NetworkErrorDialog#IsConnectedToInternet");

			if (Application.platform == RuntimePlatform.Android) {
				using (AndroidJavaClass cls_plugin = new AndroidJavaClass ("net.jalsato.asdk.unity.AsyncErrorDialogPlugin")) {
					using (AndroidJavaObject obj_plugin = cls_plugin.CallStatic<AndroidJavaObject>("getInstance")) {
						// Connected is reported as the inverse of shouldShowErrorDialog.
						return (!obj_plugin.CallStatic<bool>("shouldShowErrorDialog"));
					}
				}
			}
			// Off Android this always reports false, which reads as not connected.
			return false;
		}

		/// <summary>
		/// Show modeless alert "No connection". If not connected to internet, do nothing.
		/// </summary>
		public static void Show()
		{
			GLog.d ("Jalsato.NetworkErrorDialog#ShowNoConnectionModelessAlert");
			
			// Only Android shows the dialog. On other platforms this call does nothing.
			if (Application.platform == RuntimePlatform.Android) {
				using (AndroidJavaClass cls_plugin = new AndroidJavaClass ("net.jalsato.asdk.unity.AsyncErrorDialogPlugin")) {
					using (AndroidJavaObject obj_plugin = cls_plugin.CallStatic<AndroidJavaObject>("getInstance")) {
						obj_plugin.Call("show");
					}
				}
			}	
		}
	}
}
