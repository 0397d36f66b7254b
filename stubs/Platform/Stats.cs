// Stand-in for Jalsato.Sentry.Stats, the native storage-statistics plugin of the client-log library: no external storage;
// internal storage is the free space of the disk the game runs from.
using System;
using System.IO;

namespace Jalsato.Sentry
{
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
}
