// Stand-in for Partytrack, Adways' install analytics: nothing is reported.

public static class Partytrack
{
	public static void start(int appId, string appKey)
	{
	}
}
