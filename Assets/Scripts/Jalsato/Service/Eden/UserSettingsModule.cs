/*
 * Stores sound and notification switches in PlayerPrefs as 0 or 1 and applies the sound switches
 * to SoundEngine. If ApplySoundSettings runs before Initialize has written a key, GetInt returns 0
 * for that key and the channel is muted.
 */
using UnityEngine;
using Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden
{
    public class UserSettingsModule
    {
	    /// <summary>
	    /// on/off.
	    /// </summary>
	    public enum SETTING : int {
		    /// <summary>
		    /// ON takes the value 1 after OFF, and these ints are what PlayerPrefs holds.
		    /// </summary>
		    OFF = 0,
		    ON
	    }


	    /**
	     * @brief Initialize
	     */
	    public void Initialize() {

		    // Only missing keys get the ON default, so a choice already saved is kept.
		    if (!PlayerPrefs.HasKey("ConfigBGM")) {
			    PlayerPrefs.SetInt("ConfigBGM", (int) UserSettingsModule.SETTING.ON);
			    PlayerPrefs.Save();
		    }
		    if (!PlayerPrefs.HasKey("ConfigSe")) {
			    PlayerPrefs.SetInt("ConfigSe", (int) UserSettingsModule.SETTING.ON);
			    PlayerPrefs.Save();
		    }
		    if (!PlayerPrefs.HasKey("ConfigLocalNotification")) {
			    PlayerPrefs.SetInt("ConfigLocalNotification", (int) UserSettingsModule.SETTING.ON);
			    PlayerPrefs.Save();
		    }

		    if (!PlayerPrefs.HasKey("ConfigRemoteNotification")) {
			    PlayerPrefs.SetInt("ConfigRemoteNotification", (int) UserSettingsModule.SETTING.ON);
			    PlayerPrefs.Save();
		    }
	    }

        /**
	     * @brief Apply sound settings to BGM and SE.
	     */
	    public void ApplySoundSettings() {
		    // Any stored value other than 1 mutes the channel, not just 0.
		    if (PlayerPrefs.GetInt("ConfigBGM") == (int) UserSettingsModule.SETTING.ON) {
                SoundEngine.GetInstance().MuteBGM(false);
		    } else {
                SoundEngine.GetInstance().MuteBGM(true);
		    }
		
		    if (PlayerPrefs.GetInt("ConfigSe") == (int) UserSettingsModule.SETTING.ON) {
                SoundEngine.GetInstance().MuteAllSE(false);
		    } else {
                SoundEngine.GetInstance().MuteAllSE(true);
		    }
	    }
    }
}
