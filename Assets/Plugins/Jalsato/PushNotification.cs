using System;
using UnityEngine;

namespace Jalsato
{
	/// <summary>
	/// Support simple ways to allow users to launch the game from push notifications.
	/// 
	/// Sample code
	/// <code>
	/// PushNotification.SetCallback(delegate(string regId) { 
	/// 	Debug.Log("regId = " + regId);
	/// }, delegate(string msg) { 
	/// 	Debug.Log(msg);
	/// }, delegate(string error) {
	/// 	Debug.Log("PushNotification error: " + error); 
	/// });
	/// </code>
	/// </summary>
	public class PushNotification
	{
		public PushNotification ()
		{
		}

		/// <summary>
		/// Sets the callback of push notifications.
		/// </summary>
		/// <param name='onRegistered'>
		/// Registration callback, 
        /// if you register successfully on CMS it occurs.
		/// </param>
		/// <param name='onMessage'>
		/// Message callback if you received Push notifications successfully.
		/// </param>
		/// <param name='onError'>
		/// Error callback if you throw error in case of sending Push notifications.
		/// </param>
		public static void SetCallback(
			Action<string> onRegistered, Action<string> onMessage, Action<string> onError)
		{
			GLog.d ("Jalsato.PushNotification#SetCallback");
			
			if (Application.platform == RuntimePlatform.Android) {
				
				// The callbacks are held by the shared receiver, not by this class. Off Android
				// they are never registered.
				JalsatoReceiver receiver = JalsatoReceiver.Receiver;

				receiver.SetPushCallback(onRegistered, onMessage, onError);
			}
		}

		/// <summary>
		/// Registration ID via GCM(Google Cloud Messaging).
		/// </summary>
		/// <value>
		/// register ID.
		/// </value>
		public string registrationId {
			get {
				// This reads the shared receiver, so every instance returns the same value. Unlike
				// SetCallback, this getter has no platform check.
				JalsatoReceiver receiver = JalsatoReceiver.Receiver;
				return receiver.registrationId;
			}
		}
	}
}
