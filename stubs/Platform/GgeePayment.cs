// Stand-in for GgeePayment, the native store purchase activity (billing). Nothing is bought here: the activity pays nothing,
// so the game's server keeps the same gem balance.

public class GgeePayment
{
	private static GgeePayment sInstance = null;

	public static GgeePayment getInstance()
	{
		if (sInstance == null) {
			sInstance = new GgeePayment();
		}
		return sInstance;
	}

	public void StartPurchaseActivity(string apiBaseUrl, string apiHost, int shopMasterId, string appVersion, string sessionId)
	{
	}
}
