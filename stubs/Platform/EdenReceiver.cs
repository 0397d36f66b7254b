// Stand-in for EdenReceiver, the object the game's native plugins send their messages to: created once and kept across
// scenes; no native side sends it anything here.
using UnityEngine;

public class EdenReceiver : MonoBehaviour
{
	private static EdenReceiver sInstance = null;

	public static EdenReceiver SharedInstance()
	{
		if (sInstance == null) {
			GameObject tObject = new GameObject("EdenReceiver");
			DontDestroyOnLoad(tObject);
			sInstance = tObject.AddComponent<EdenReceiver>();
		}
		return sInstance;
	}
}
