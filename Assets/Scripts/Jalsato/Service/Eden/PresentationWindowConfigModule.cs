/*
 * Init ignores its argument and maps each of three PlayerPrefs keys to a button state: 1 gives
 * "ENABLED_ON", and any other value, including the 0 that GetInt returns for a missing key, gives
 * "ENABLED_OFF".
 */
using Jalsato.Ville;
using UnityEngine;

namespace Jalsato.Service.Eden
{
	public class PresentationWindowConfigModule : Module
	{
		public PresentationWindowConfigModule ()
		{
		}
		
		public void Init (object obj)
		{
			PresentationWindowConfigModel model = PresentationWindowConfigModel.Get (true);
			model.BgmButton = PlayerPrefs.GetInt ("ConfigBGM") == 1 ? "ENABLED_ON" : "ENABLED_OFF";
			model.SeButton = PlayerPrefs.GetInt ("ConfigSe") == 1 ? "ENABLED_ON" : "ENABLED_OFF";
			model.NotificationButton = PlayerPrefs.GetInt ("ConfigLocalNotification") == 1 ? "ENABLED_ON" : "ENABLED_OFF";
			model.Save (true);
		}
	}
}
