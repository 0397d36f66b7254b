using System;
using System.Collections;
using UnityEngine;

namespace Jalsato
{
// --------------------------------------------------------
// Class ShareDialog
// --------------------------------------------------------
/**
 * To share invite messages on user's SNS activities.
 */
public class ShareDialog
{
	public const string KeyMessage = "message";
	public const string KeyImage = "image";

	/// <summary>
	/// Only static members are exposed, so the constructor is private to prevent instances.
	/// </summary>
	private ShareDialog ()
	{
	}

	/**
	 * To show the share dialog.
	 *
	 * @param parameters
	 *     Specifies invite message and image.
	 * @param onOpened
	 *     Called when the dialog is successfully opened.
	 * @param onClosed
	 *     Called when the dialog is successfully closed.
	 *
	 * @see Jalsato.ShareDialog
	 */
	public static void Show (Hashtable parameters, Action<string> onOpened, Action<string> onClosed) {
		// With captureScreen false, the shorterLength of 0 is never read.
		Show (parameters, false, 0, onOpened, onClosed);
	}

	/**
	 * To show the share dialog.
	 *
	 * @param parameters
	 *     Specifies invite message and image.
	 * @param captureScreen
	 *     true to post screenshot image taken by Unity as an attachment
	 * @param onOpened
	 *     Called when the dialog is successfully opened.
	 * @param onClosed
	 *     Called when the dialog is successfully closed.
	 *
	 * @see Jalsato.ShareDialog
	 */
	public static void Show (Hashtable parameters, bool captureScreen, Action<string> onOpened, Action<string> onClosed) {
		// Screen captures default to a shorter side of 320.
		Show (parameters, captureScreen, 320, onOpened, onClosed);
	}

	/**
	 * To show the share dialog.
	 *
	 * @param parameters
	 *     Specifies invite message and image.
	 * @param captureScreen
	 *     true to post screenshot image taken by Unity as an attachment
	 * @param shorterLength
	 *     the shorter image length. -1 for no resize.
	 * @param onOpened
	 *     Called when the dialog is successfully opened.
	 * @param onClosed
	 *     Called when the dialog is successfully closed.
	 *
	 * @see Jalsato.ShareDialog
	 */
	public static void Show (Hashtable parameters, bool captureScreen, int shorterLength, Action<string> onOpened, Action<string> onClosed) {
		GLog.d ("Jalsato.ShareDialog#Show");
		// On any other platform this does nothing, and neither callback is ever invoked.
		if (Application.platform == RuntimePlatform.Android) {
			JalsatoReceiver receiver = JalsatoReceiver.Receiver;

			// Both callbacks are registered before the dialog is shown, and the returned guid is
			// passed to the plugin so that its results reach these handlers.
			String guid = receiver.AddDialogCallback ((String json) => {
				if (onOpened != null) {
					// If the JSON does not decode to a string, the callback receives null.
					string decoded = MiniJSON.JsonDecode (json) as string;
					onOpened (decoded);
				}
			}, (String json) => {
				if (onClosed != null) {
					string decoded = MiniJSON.JsonDecode (json) as string;
					onClosed (decoded);
				}
			});
			String imageGuid = string.Empty;
			if (parameters != null) {
				if (parameters.ContainsKey (KeyImage)) {
					Texture2D image = parameters [KeyImage] as Texture2D;
					// The texture is taken out of the caller's table, so it is not JSON-encoded
					// and is sent separately by guid. The caller's Hashtable is modified in place.
					parameters.Remove (KeyImage);
					if (image != null) {
						SetImage (image, out imageGuid);
						GLog.d ("ShareDialog attach image. guid=" + imageGuid);
					}
				}
			} else {
				// A null table is treated as an empty one.
				parameters = new Hashtable ();
			}
			// The message key is always sent, with an empty string when absent.
			if (!parameters.ContainsKey (KeyMessage)) {
				parameters.Add (KeyMessage, string.Empty);
			}
			// The JSON is built now, so it holds the parameters as they are before any screen
			// capture.
			String paramJson = MiniJSON.JsonEncode (parameters);
			// When capturing, the dialog opens only after the capture callback runs. The
			// screenshot's guid replaces any image guid from parameters.
			if (captureScreen) {
				JalsatoUtility.GetInstance ().CaptureScreen ((Texture2D image) => {
					SetImageWithResize (image, shorterLength, out imageGuid);
					using (AndroidJavaClass shareDialogPluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity.ShareDialogPlugin")) {
						using (AndroidJavaObject shareDialogPluginObject = shareDialogPluginClass.CallStatic<AndroidJavaObject> ("getInstance")) {
							shareDialogPluginObject.Call ("show", receiver.name, guid, paramJson, imageGuid);
						}
					}
				});
			} else {
				using (AndroidJavaClass shareDialogPluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity.ShareDialogPlugin")) {
					using (AndroidJavaObject shareDialogPluginObject = shareDialogPluginClass.CallStatic<AndroidJavaObject> ("getInstance")) {
						shareDialogPluginObject.Call ("show", receiver.name, guid, paramJson, imageGuid);
					}
				}
			}
		}
	}

	/**
	 * To dismiss the share dialog.
	 */
	public static void Dismiss () {
		GLog.d ("Jalsato.ShareDialog#Dismiss");
		// Outside Android this is a no-op.
		if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass shareDialogPluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity.ShareDialogPlugin")) {
				using (AndroidJavaObject shareDialogPluginObject = shareDialogPluginClass.CallStatic<AndroidJavaObject> ("getInstance")) {
					shareDialogPluginObject.Call ("dismiss");
				}
			}
		}
	}

	private static void SetImage (Texture2D image, out String imageGuid) {
		imageGuid = string.Empty;
		using (AndroidJavaClass shareDialogPluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity.ShareDialogPlugin")) {
			using (AndroidJavaObject shareDialogPluginObject = shareDialogPluginClass.CallStatic<AndroidJavaObject> ("getInstance")) {
				// PNG bytes are decoded into an Android Bitmap so that the plugin receives a
				// native image. The plugin returns the guid that refers to it.
				byte[] jpg = image.EncodeToPNG ();
				using (AndroidJavaClass bitmapFactoryClass = new AndroidJavaClass ("android.graphics.BitmapFactory")) {
					using (AndroidJavaObject bitmapObj = bitmapFactoryClass.CallStatic<AndroidJavaObject> ("decodeByteArray", jpg, 0, jpg.Length)) {
						imageGuid = shareDialogPluginObject.Call<string> ("setImage", bitmapObj);
					}
				}
			}
		}
	}

	private static void SetImageWithResize (Texture2D image, int newSize, out String imageGuid) {
		imageGuid = string.Empty;
		using (AndroidJavaClass shareDialogPluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity.ShareDialogPlugin")) {
			using (AndroidJavaObject shareDialogPluginObject = shareDialogPluginClass.CallStatic<AndroidJavaObject> ("getInstance")) {
				byte[] jpg = image.EncodeToPNG ();
				using (AndroidJavaClass bitmapFactoryClass = new AndroidJavaClass ("android.graphics.BitmapFactory")) {
					using (AndroidJavaObject bitmapObj = bitmapFactoryClass.CallStatic<AndroidJavaObject> ("decodeByteArray", jpg, 0, jpg.Length)) {
						// newSize is forwarded unchanged; per the Show docs, -1 means no resize.
						imageGuid = shareDialogPluginObject.Call<string> ("setImageWithResize", bitmapObj, newSize);
					}
				}
			}
		}
	}

}
// --------------------------------------------------------
}
