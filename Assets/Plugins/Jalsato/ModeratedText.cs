using System;
using System.Collections;
using System.Text;
using UnityEngine;

namespace Jalsato
{
	/// <summary>
	/// Represents result of calling about <code>status</code>.
	/// </summary>
	public enum ModerationStatus
	{ 
		/// <summary>Default type.</summary>
		None,
		/// <summary>Verified text.</summary>
		Approved,
		/// <summary>Unverified text.</summary>
		Rejected,
		/// <summary>Under checked text.</summary>
		UnderReview
	}

	/// <summary>
	/// Manage ModeratedText on SNS.
	/// 
	/// Sample code
	/// <code>
	/// ModeratedText.Create("test", delegate(ModeratedText t) {
	/// 	t.Delete(delegate(bool b) {
	/// 		Debug.Log("success to delete.");
	/// 	}, delegate(string s) {
	/// 		Debug.Log("failed to delete. " + s);
	/// 	});
	/// }, delegate(string s) {
	/// 	Debug.Log("failed to create. " + s);
	/// });
	/// </code>
	/// </summary>
	public class ModeratedText
	{
		private string _textId;
		private string _appId;
		private string _authorId;
		private string _content;
		private ModerationStatus _status;

		/// <summary>
		/// Instances are only built from parsed replies. Every string starts empty and status
		/// starts at None, so keys missing from a reply leave these defaults rather than null.
		/// </summary>
		private ModeratedText() {
			_appId = string.Empty;
			_authorId = string.Empty;
			_content = string.Empty;
			_status = ModerationStatus.None;
			_textId = string.Empty;
		}

		public string textId
		{
			get {
				return _textId;
			}
		}
		
		/// <summary>
		/// Game uniquely string at which is set at CMS. 
		/// </summary>
		public string appId
		{
			get {
				return _appId;
			}
		}
		
		/// <summary>
		/// PlayerId of text creator.
		/// </summary>
		public string authorId
		{
			get {
				return _authorId;
			}
		}

		/// <summary>
		/// Text content.
		/// </summary>
		public string content
		{
			get {
				return _content;
			}
		}
		
		/// <summary>
		/// Text status.
		/// </summary>
		public ModerationStatus status
		{
			get {
				return _status;
			}			
		}
		
		/// <summary>
		/// Create ModeratedText on SNS.
		/// </summary>
		/// <param name='textInput'>
		/// Moderated text content.
		///  
		/// Note:
		/// None control characters.
		/// Plain text and Max 6144 length.
		/// </param>
		/// <param name='onSuccess'>
		/// Success callback for ModeratedText object.
		/// </param>
		/// <param name='onFailure'>
		/// Failure callback includes result message.
		/// </param>
		public static void Create(string textInput, Action<ModeratedText> onSuccess, Action<string> onFailure)
		{
			GLog.d ("Jalsato.ModeratedText#Create");
			
			// Only Android does anything here. On other platforms neither callback is ever
			// invoked.
			if (Application.platform == RuntimePlatform.Android) {
				using (var cls_plugin = new AndroidJavaClass ("net.jalsato.asdk.unity.ModeratedTextPlugin")) {
	  				using (var obj_plugin = cls_plugin.CallStatic<AndroidJavaObject> ("getInstance")) {
						JalsatoReceiver receiver = JalsatoReceiver.Receiver;
						// The receiver stores both delegates under the returned key. The Java side
						// gets the receiver's name and that key so its reply can reach these
						// delegates.
						string callback = receiver.AddCallback (delegate (string json) {
								ModeratedText[] result = ModeratedText.ParseModeratedTextsJSON(json);
								if (onSuccess != null) {
									// Success gets the first parsed entry, or null when the reply
									// holds no entries.
									if (result != null && result.Length > 0) {
										onSuccess(result[0]);
									} else {
										onSuccess(null);
									}
								}
							}, delegate (string json) {
								if (onFailure != null) {
									// The failure payload is JSON-decoded. If it is not a JSON
									// string, msg is null.
									string msg = MiniJSON.JsonDecode(json) as string;
									onFailure(msg);
								}
							});
	           			obj_plugin.Call ("create", receiver.name, callback, textInput);
	  				}
				}
			}
		}

		/// <summary>
		/// Load ModeratedText list on SNS.
		/// </summary>
		/// <param name='ids'>
		/// Text ID string array.
		/// </param>
		/// <param name='onSuccess'>
		/// Success callback for ModeratedText object.
		/// </param>
		/// <param name='onFailure'>
		/// Failure callback includes result message.
		/// </param>		
		public static void Load(string[] ids, Action<ModeratedText[]> onSuccess, Action<string> onFailure)
		{
			GLog.d ("Jalsato.ModeratedText#Load");
			
			if (Application.platform == RuntimePlatform.Android) {
				using (var cls_plugin = new AndroidJavaClass ("net.jalsato.asdk.unity.ModeratedTextPlugin")) {
	  				using (var obj_plugin = cls_plugin.CallStatic<AndroidJavaObject> ("getInstance")) {
						JalsatoReceiver receiver = JalsatoReceiver.Receiver;
						string callback = receiver.AddCallback (delegate (string json) {
								ModeratedText[] result =  ModeratedText.ParseModeratedTextsJSON(json);
								if (onSuccess != null) {
									// The array is passed as parsed. An entry is null wherever the
									// reply held a JSON null.
									onSuccess(result);
								}
							}, delegate (string json) {
									string msg = MiniJSON.JsonDecode(json) as string;
									if (onFailure != null) {
										onFailure(msg);
									}
							});
	           			obj_plugin.Call ("load", receiver.name, callback, ids);
	  				}
				}
			}
		}

		/// <summary>
		/// Update ModeratedText and not overwaite.
		/// Update is executed by only author of text. 
		/// </summary>
		/// <param name='updateString'>
		/// Update text content.
		/// 
		/// Note:
		/// None control characters.
		/// Plain text and Max 6144 length.
		/// </param>
		/// <param name='onSuccess'>
		/// Success callback for ModeratedText object.
		/// </param>
		/// <param name='onFailure'>
		/// Failure callback includes result message.
		/// </param>
		public void Update(string updateString, Action<bool> onSuccess, Action<string> onFailure)
		{
			GLog.d ("Jalsato.ModeratedText#Update");
			
			if (Application.platform == RuntimePlatform.Android) {
				using (var cls_plugin = new AndroidJavaClass ("net.jalsato.asdk.unity.ModeratedTextPlugin")) {
	  				using (var obj_plugin = cls_plugin.CallStatic<AndroidJavaObject> ("getInstance")) {
						JalsatoReceiver receiver = JalsatoReceiver.Receiver;
						string callback = receiver.AddCallback (delegate (string json) {
							if (onSuccess != null) {
								// Success only reports true. The reply body is ignored.
								onSuccess(true);
							}
						}, delegate (string json) {
							if (onFailure != null) {
								string msg = MiniJSON.JsonDecode(json) as string;
								onFailure(msg);
							}
						});
	           			// This acts on the textId this instance was parsed with. The local content
	           			// is not changed on success, so Load again to read the new text.
	           			obj_plugin.Call ("update", receiver.name, callback, _textId, updateString);
	  				}
				}
			}
		}
		
		/// <summary>
		/// Delete ModeratedText.
		/// Delete is executed by only author of text. 
		/// </summary>
		/// <param name='onSuccess'>
		/// Success callback for ModeratedText object.
		/// </param>
		/// <param name='onFailure'>
		/// Failure callback includes result message.
		/// </param>
		public void Delete(Action<bool> onSuccess, Action<string> onFailure)
		{
			GLog.d ("Jalsato.Platform#Delete");
			
			if (Application.platform == RuntimePlatform.Android) {
				using (var cls_plugin = new AndroidJavaClass ("net.jalsato.asdk.unity.ModeratedTextPlugin")) {
	  				using (var obj_plugin = cls_plugin.CallStatic<AndroidJavaObject> ("getInstance")) {
						JalsatoReceiver receiver = JalsatoReceiver.Receiver;
						string callback = receiver.AddCallback (delegate (string json) {
							if (onSuccess != null) {
								onSuccess(true);
							}
						}, delegate (string json) {
							if (onFailure != null) {
								string msg = MiniJSON.JsonDecode(json) as string;
								onFailure(msg);
							}
						});
	           			obj_plugin.Call ("delete", receiver.name, callback, _textId);
	  				}
				}
			}
		}

		/// <summary>
		/// Description of ModeratedText.
		/// </summary>
		/// <returns>
		/// Description string.
		/// </returns>
		public override string ToString ()
		{
			StringBuilder output = new StringBuilder ();
			output.AppendLine ("textId   = " + textId);
			output.AppendLine ("appId    = " + appId);
			output.AppendLine ("authorId = " + authorId);
			output.AppendLine ("content  = " + content);
			output.AppendLine ("status   = " + status);
			return output.ToString ();
		}

		/// <summary>
		/// Each field is set only when its key is present. A key holding a JSON null replaces the
		/// empty default with null.
		/// </summary>
		private static ModeratedText ConvertFromHashtable(Hashtable table)
		{
			ModeratedText text = new ModeratedText();

			// Verify table
			if ( table.ContainsKey("textId") ) {
				text._textId = (string)table["textId"];
			}
			if ( table.ContainsKey("appId") ) {
				text._appId = (string)table["appId"];
			}
			if ( table.ContainsKey("authorId") ) {
				text._authorId = (string)table["authorId"];
			}
			if ( table.ContainsKey("content") ) {
				text._content = (string)table["content"];
			}
			if ( table.ContainsKey("status") ) {
				// The status arrives as a double, so it is cast to double first and then truncated
				// to int. For example, 2.0 gives 2, which is Rejected. Values outside 0 to 3 stay
				// as unnamed enum values.
				int temp = (int)((double)table["status"]);
				text._status = (ModerationStatus)temp;
			}

			return text;
		}

		/// <summary>
		/// Returns one entry per decoded element, in reply order.
		/// </summary>
		private static ModeratedText[] ParseModeratedTextsJSON(string json)
		{
			ArrayList jsonArray = MiniJSON.JsonDecode(json) as ArrayList;
			
			// The array has one slot per element, so indexes match the decoded array.
			ModeratedText[] list = new ModeratedText [jsonArray.Count];
			int index = 0;
			foreach (object ob in jsonArray) {
				Hashtable table = (Hashtable)ob;
				if (table != null) {
					list[index] = ConvertFromHashtable(table);
				} else {
					GLog.e("Invalid json string.");
					list[index] = null;
				}
				index += 1;
			}
			return list;
		}
	}
}
