// Stand-in for GLog, the platform SDK's logger: debug lines, errors and "not supported" notices go to Unity's log.
using System.Diagnostics;

public static class GLog
{
	public static void d(string message)
	{
		UnityEngine.Debug.Log(message);
	}

	public static void e(string message)
	{
		UnityEngine.Debug.LogError(message);
	}

	/** Logs that the calling SDK method is not supported on this platform. */
	public static void PrintNotSupported()
	{
		System.Reflection.MethodBase tCaller = new StackFrame(1).GetMethod();
		UnityEngine.Debug.Log(tCaller.DeclaringType.Name + "#" + tCaller.Name + " is not supported.");
	}
}
