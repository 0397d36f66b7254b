// Stand-in for Partytrack, Adways' install analytics: nothing is reported; the app it was started for is kept.

public static class Partytrack
{
	/// <summary>The app id and key of the last start (0 and null before one).</summary>
	public static int AppId { get; private set; }
	public static string AppKey { get; private set; }

	public static void start(int appId, string appKey)
	{
		AppId = appId;
		AppKey = appKey;
	}
}
