// Stand-in for LocalPush, the OS local-notification plugin: there are no OS notifications here, so a notification is
// only kept in the pending list the OS would hold (by id, a second one with the same id replaces the first) and never
// fires; cancelling takes it off that list.
using System.Collections.Generic;
using UnityEngine;

public static class LocalPush
{
	/** A notification waiting to be shown. */
	public class Notification
	{
		public string Title;
		public string BarTitle;
		public string Message;
		public int DelaySeconds;
	}

	/** The notifications scheduled and not cancelled, by id. */
	public static readonly Dictionary<int, Notification> Pending = new Dictionary<int, Notification>();

	public static void ScheduleLocalNotification(string title, string barTitle, string message, int delaySeconds, int id)
	{
		Debug.Log("LocalPush: notification " + id + " (" + title + ") pending for " + delaySeconds + " s: no OS notifications");
		Pending[id] = new Notification { Title = title, BarTitle = barTitle, Message = message, DelaySeconds = delaySeconds };
	}

	public static void CancelLocalNotification(int id)
	{
		Pending.Remove(id);
	}

	public static void CancelAllLocalNotifications()
	{
		Pending.Clear();
	}
}
