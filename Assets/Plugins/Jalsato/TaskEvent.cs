using System;
using UnityEngine;

namespace Jalsato
{
// --------------------------------------------------------
// Class Jalsato.TaskEvent
// --------------------------------------------------------
public class TaskEvent
{
	/**
	 * TaskEvent type.
	 */
	public enum TaskEventType {
		/// <summary>
		/// These values are sent to the plugin as ints, so changing them changes what the native
		/// side receives.
		/// </summary>
		Open = 1,
		Closed = 2,
		LocalUserUpdated = 3
	}

	/**
	 * View type.
	 */
	public enum ViewType {
		Dashboard = 0,
		NotificationBoard = 1,
		InviteDialog = 2,
		ShareDialog = 3,
		RequestDialog = 4,
		AuthorizationDialog = 5,
		WalletPaymentDialog = 6,
		WalletDepositDialog = 7,
		WalletDepositHistoryDialog = 8,
		/// <summary>
		/// Kept far from the dialog values so that new view types can be added below it.
		/// </summary>
		Other = 4096
	}

	/**
	 * Constructor.
	 * @since 4.0.0
	 */
	public TaskEvent () {
	}

	/**
	 * Specifies the method called back when a task event occurs.
	 *
	 * @since 4.0.0
	 * @param taskEventType
	 *     TaskEvent type.
	 * @param viewType
	 *     View type
	 * @param callback
	 *     Handlet that executes when the task event occurs.
	 */
	public static void AddTaskEventListener(TaskEventType taskEventType, ViewType viewType, Action callback) {
		GLog.d("Jalsato.TaskEvent#AddTaskEventListener");
		if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass taskEventListenerPluginClass = new AndroidJavaClass("net.jalsato.asdk.unity.TaskEventListenerPlugin"))
			using (AndroidJavaObject taskEventListenerPluginObject = taskEventListenerPluginClass.CallStatic<AndroidJavaObject>("getInstance")) {
				JalsatoReceiver receiver = JalsatoReceiver.Receiver;
				// The receiver holds a wrapper, and the guid lets the native side trigger it.
				String guid = receiver.AddTaskEventCallback(() => {
					callback();
				});
				// The listener is keyed by event type, view type and the callback's method name. A
				// null callback throws here.
				taskEventListenerPluginObject.CallStatic("registerTaskEventListener", receiver.name, guid, (int)taskEventType, (int)viewType, callback.Method.Name);
			}
		}
	}

	/**
	 * Specifies the method to remove from being called back when a task event occurs.
	 *
	 * @since 4.0.0
	 * @param taskEventType
	 *     TaskEvent type.
	 * @param viewType
	 *     View type
	 * @param callback
	 *     Handlet that executes when the task event occurs.
	 */
	public static void RemoveTaskEventListener(TaskEventType taskEventType, ViewType viewType, Action callback) {
		GLog.d("Jalsato.TaskEvent#RemoveTaskEventListener");
		if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass taskEventListenerPluginClass = new AndroidJavaClass("net.jalsato.asdk.unity.TaskEventListenerPlugin"))
			using (AndroidJavaObject taskEventListenerPluginObject = taskEventListenerPluginClass.CallStatic<AndroidJavaObject>("getInstance")) {
				// Matching uses the method name, not the delegate instance, so different callbacks
				// that share a method name cannot be told apart.
				taskEventListenerPluginObject.Call("unRegisterTaskEventListener", (int)taskEventType, (int)viewType, callback.Method.Name);
			}
		}
	}
}
// --------------------------------------------------------
}
