// Stand-ins for the free-gem ad offerwalls: CyberAgent's CAReward, GREE Ads Reward and its renamed twin JalsatoAdsReward.
// There are no ads here: an offerwall offers nothing, so no reward is ever earned (rewards would come through the game's server).

public static class CAReward
{
	public static void StartReward(string userId, string title, string backLabel)
	{
	}
}

public static class GreeAdsReward
{
	public static void ShowOfferwall(string userId)
	{
	}
}

public static class JalsatoAdsReward
{
	public static void ShowOfferwall(string userId)
	{
	}
}
