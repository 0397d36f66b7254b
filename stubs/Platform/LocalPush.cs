// Stand-in for LocalPush, the OS local-notification plugin: there are no OS notifications here, so a notification is
// only logged and never fires.
using UnityEngine;

public static class LocalPush
{
	public static void ScheduleLocalNotification(string title, string barTitle, string message, int delaySeconds, int id)
	{
		Debug.Log("LocalPush: notification " + id + " (" + title + ") not scheduled in " + delaySeconds + " s: no OS notifications");
	}

	public static void CancelLocalNotification(int id)
	{
		Debug.Log("LocalPush: cancel notification " + id);
	}

	public static void CancelAllLocalNotifications()
	{
		Debug.Log("LocalPush: cancel all notifications");
	}
}
