// Stand-in for NativeDialogManager, the native OS dialog: with no OS dialog to show, the submit dialog answers OK at once.
using System;

public class NativeDialogManager
{
	private static NativeDialogManager sInstance = new NativeDialogManager();

	public static NativeDialogManager Instance
	{
		get { return sInstance; }
	}

	public void ShowSubmitDialog(string title, string message, Action<bool> onResult)
	{
		if (onResult != null) {
			onResult(true);
		}
	}
}
