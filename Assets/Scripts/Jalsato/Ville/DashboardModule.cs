using UnityEngine;

using Jalsato.Ville;

namespace Jalsato.Ville
{
	public class DashboardModule
	{
		public DashboardModule ()
		{
		}
		
		public void Launch (string mode)
		{
#if !UNITY_EDITOR && (UNITY_ANDROID || UNITY_IPHONE)
		var localUser = Ggeeplugin.Platform.GetLocalUser ();
		if(localUser  ==  null)
			return;
        var parameter = new System.Collections.Hashtable ();
        parameter.Add ("app_id", "YOUR_APP_ID");
        parameter.Add ("user_id", localUser.id.ToString());
        parameter.Add ("KeyMode", mode);
        Dashboard.Launch(parameter);
#endif
		}

		public void LaunchDepositPopup ()
		{
#if !UNITY_EDITOR && (UNITY_ANDROID || UNITY_IPHONE)
		Wallet.LaunchDepositPopup(()=>{
				WebViewEngine.Instance.SetVisibility(false);
			},()=>{
				WebViewEngine.Instance.SetVisibility(true);
			});
#endif
		}
	}
}
