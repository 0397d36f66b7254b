using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Jalsato
{
	/// <summary>
	/// Provide the interface that use Request Dialog in unity.
	/// </summary>
	public class RequestDialog
	{
		/// <summary>
		/// Key for type selection of "all", "joined", or "specified" users.
		/// </summary>
		public const string KeyListType = "list_type";

		/// <summary>
		/// Key for title string that is used as a title of request dialog.
		/// </summary>
		public const string KeyTitle = "title";

		/// <summary>
		/// Key for request message content.
		/// </summary>
		public const string KeyBody = "body";

		/// <summary>
		/// Key for Player ID of request receiver.
		/// </summary>
		public const string KeyToUserId = "to_user_id";

		/// <summary>
		/// Key for deadline of request life time in seconds.
		/// </summary>
		public const string KeyExpireTime = "expire_time";

		/// <summary>
		/// Key for additional user define attributes.
		/// </summary>
		public const string KeyAttribute = "attrs";

		/// <summary>
		/// Value for all users of type.
		/// </summary>
		public const string ListTypeAll = "all";

		/// <summary>
		/// Value for joined users of type.
		/// </summary>
		public const string ListTypeJoined = "joined";

		/// <summary>
		/// Value for specified users of type.
		/// </summary>
		public const string ListTypeSpecified = "specified";

		private RequestDialog ()
		{
		}

		/// <summary>
		/// Call native App recommend dialog.
		/// </summary>
		/// <param name='parameters'>
		/// Parameters.
		/// You need to specify by the following keys.
		/// 
		/// RequestDialog.KeyListType
		/// RequestDialog.KeyTitle
		/// 
		/// Optional. 
		/// You can send additional user define attributes, specify to 'RequestDialog.KeyAttribute'.
		/// </param>
		/// <param name='onOpened'>
		/// Open callback. needs json in string.
		/// </param>
		/// <param name='onClosed'>
		/// Close callback. needs json in string.
		/// </param>
		public static void Show(Hashtable parameters,
			Action<string> onOpened, Action<string> onClosed)
		{
			GLog.d ("Jalsato.RequestDialog#Show");
			if (Application.platform == RuntimePlatform.Android) {
				using (var cls_plugin = new AndroidJavaClass ("net.jalsato.asdk.unity.RequestDialogPlugin")) {
	  				using (var obj_plugin = cls_plugin.CallStatic<AndroidJavaObject> ("getInstance")) {
						JalsatoReceiver receiver = JalsatoReceiver.Receiver;
						// The opened and closed replies are each JSON-decoded. A callback gets
						// null when its payload is not a JSON string.
						string callback = receiver.AddDialogCallback (delegate (string json) {
							if (onOpened != null) {
								string msg = MiniJSON.JsonDecode(json) as string;
								onOpened(msg);
							}
							}, delegate (string json) {
								if (onClosed != null) {
									string msg = MiniJSON.JsonDecode(json) as string;
									onClosed(msg);
								}
						});
						// With null parameters, the plugin receives an empty string instead of
						// JSON.
						string json_parameters = string.Empty;
						if (parameters != null) {
							// If list_type is not "specified", remove to_user_id.
							if (parameters.ContainsKey(KeyListType)) {
								string value = (string)parameters[KeyListType];
								// to_user_id is kept only for "specified" and is removed for any
								// other list type. This edits the caller's Hashtable in place.
								if (value != ListTypeSpecified) {
									if (parameters.Contains(KeyToUserId)) {
										parameters.Remove(KeyToUserId);
									}
								}
							}
							// replace attrs from Dictionary to Hashtable.
							if (parameters.ContainsKey(KeyAttribute)) {
								// attrs is read only as a Dictionary<string, string>. Any other
								// value counts as null, and attrs is then removed without a
								// replacement.
								Dictionary<String, String> attr = parameters[KeyAttribute] as Dictionary<String, String>;
								Hashtable table = new Hashtable();
								if (attr != null) {
									foreach (string key in attr.Keys) {
										table.Add(key, attr[key]);
									}
								}
								parameters.Remove(KeyAttribute);
								if (attr != null) {
									// attrs is sent as a JSON string nested inside the outer JSON,
									// for example {"attrs":"{\"k\":\"v\"}"}, not as an object.
									string handle_parameters = MiniJSON.JsonEncode(table);
									parameters.Add(KeyAttribute, handle_parameters);
								}
							}
							// The caller's table now holds the edits made above. Calling Show
							// again with the same table drops attrs, because it is now a string
							// and no longer a Dictionary.
							json_parameters = MiniJSON.JsonEncode(parameters);
						}
	           			obj_plugin.Call ("show", receiver.name, callback, json_parameters);
	  				}	
				}
			}
		}

		/// <summary>
		/// Force close RequestDialog.
		/// </summary>
		public static void Dismiss()
		{
			GLog.d ("Jalsato.RequestDialog#Dismiss");
			if (Application.platform == RuntimePlatform.Android) {
				using (var cls_plugin = new AndroidJavaClass ("net.jalsato.asdk.unity.RequestDialogPlugin")) {
	  				using (var obj_plugin = cls_plugin.CallStatic<AndroidJavaObject> ("getInstance")) {
	           			obj_plugin.Call ("dismiss");
	  				}
				}
			}
		}
	}
}
