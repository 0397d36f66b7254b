/*
 * Shows the invite dialog with the message as its body, then reports through onComplete whether
 * anyone was invited and logs the recipients. Only the second dialog callback does anything; the
 * first ignores its message. onComplete is called with false whenever the message is empty or
 * lacks the expected fields.
 */
using System;
using System.Collections;
using Jalsato.Ville.LitJson;
using static Jalsato.Service.Eden.Logger.Trace;

namespace Jalsato.Service.Eden
{
    /**
     * ゲーム内の招待画面を表示するモジュール
     */
	public class InviteModule 
    {
        public InviteModule()
        {
        }

		/**
		 * 招待画面を表示する
		 */
		public void ShowInviteDialog(Logger.Trace.Invite.RouteType routeType, string inviteMessage, System.Action<bool> onComplete)
		{
			var isInvited = false;
			System.Collections.Hashtable args = new System.Collections.Hashtable();
			args.Add("body", inviteMessage);

			// モーダルオープン
			InviteDialog.Show(args,
			(string msg) => { },
			(string msg) => {
				if ( (!string.IsNullOrEmpty(msg)) )
				{
					var data = JsonMapper.ToObject(msg);
					// The dialog counts as an invite only when callback equals close and the data
					// object's recipient_user_ids is a non-empty array.
					if( (data.Keys.Contains("callback")) &&
						(data["callback"].GetString() == "close") &&
						(data.Keys.Contains("data"))
					)
					{
						data = data["data"];
						if( data.Keys.Contains("recipient_user_ids") )
						{
							var jd = data["recipient_user_ids"];
							if(jd.IsArray && jd.Count > 0)
							{
								var userList = string.Empty;
								for(int i=0; i<jd.Count; ++i)
								{
									if(userList != string.Empty)
									{
										userList += ",";
									}
									// Ids are joined with commas, so recipients 11 and 22 are
									// logged as 11,22.
									userList += jd[i];
								}

								Logger.Trace.Invite.Add(routeType, userList);

								isInvited = true;
							}
						}
					}
				}

				onComplete(isInvited);
			});
		}
	}
}
