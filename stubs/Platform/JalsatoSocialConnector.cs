// Stand-in for JalsatoSocialConnector, the native Twitter/Facebook poster: nothing is posted, so every post reports
// "not shared" ({"result": false}).
using System;
using System.Collections;

public class JalsatoSocialConnector
{
	private static JalsatoSocialConnector sInstance = null;

	public static JalsatoSocialConnector GetInstance()
	{
		if (sInstance == null) {
			sInstance = new JalsatoSocialConnector();
		}
		return sInstance;
	}

	public void PostToTwitter(string imagePath, string message, Action<Hashtable> callback)
	{
		NotPosted(callback);
	}

	public void PostToFacebook(string imagePath, string message, Action<Hashtable> callback)
	{
		NotPosted(callback);
	}

	private static void NotPosted(Action<Hashtable> pCallback)
	{
		if (pCallback != null) {
			Hashtable tResult = new Hashtable();
			tResult["result"] = false;
			pCallback(tResult);
		}
	}
}
