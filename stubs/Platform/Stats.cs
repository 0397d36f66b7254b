// Stand-in for Stats, the native storage-statistics plugin the client log reads: no external storage; internal storage is
// the free space of the disk the game runs from.
using System;
using System.IO;

public static class Stats
{
	/** Android's Environment.getExternalStorageState(): there is no external storage here. */
	public static string GetExternalStorageState()
	{
		return "removed";
	}

	public static long GetAvailableExternalStorage()
	{
		return 0L;
	}

	public static long GetAvailableInternalStorage()
	{
		return new DriveInfo(Path.GetPathRoot(AppDomain.CurrentDomain.BaseDirectory)).AvailableFreeSpace;
	}
}
