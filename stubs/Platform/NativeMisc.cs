// Stand-in for NativeMisc, the game's native OS helper: no other app is installed (and enabled) unless a test's own
// call puts one in InstalledApps (one also in DisabledApps is installed but disabled), and deleting an app takes it off that list;
// the iOS no-backup flag and the OS auto-rotate lock do not exist here, and the device holds no OAuth consumer key.
using System.Collections.Generic;

public static class NativeMisc
{
	/** The other apps on the device, by package name (bundle identifier). */
	public static readonly HashSet<string> InstalledApps = new HashSet<string>();

	/** The installed apps the user has disabled. */
	public static readonly HashSet<string> DisabledApps = new HashSet<string>();

	public static bool IsAppInstalled(string packageName)
	{
		return InstalledApps.Contains(packageName);
	}

	public static bool IsAppEnabled(string packageName)
	{
		return InstalledApps.Contains(packageName) && !DisabledApps.Contains(packageName);
	}

	public static void DeleteApp(string packageName)
	{
		InstalledApps.Remove(packageName);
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
