// Stand-in for NativeMisc, the game's native OS helper: no other app is installed (unless a test installs one), nothing is deleted, the iOS no-backup
// flag and the OS auto-rotate lock do not exist here, and the device holds no OAuth consumer key.

public static class NativeMisc
{
	/// <summary>The packages installed (and enabled) on the device: none unless a test adds one.</summary>
	public static readonly System.Collections.Generic.List<string> InstalledApps = new System.Collections.Generic.List<string>();

	public static bool IsAppInstalled(string packageName)
	{
		return InstalledApps.Contains(packageName);
	}

	public static bool IsAppEnabled(string packageName)
	{
		return InstalledApps.Contains(packageName);
	}

	public static void DeleteApp(string packageName)
	{
	}

	public static string GetConsumerKey()
	{
		return string.Empty;
	}

	public static string GetConsumerSecret()
	{
		return string.Empty;
	}

	public static void AddSkipBackupAttribute(string path)
	{
	}

	public static bool IsAccelerometerRotation()
	{
		return false;
	}
}
