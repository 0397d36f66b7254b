/*
 * Applies the config block of the login response to app-wide settings. These are the asset
 * download URL, several intervals and size limits, and the advert on/off flags, each written to
 * AnimalMain.Instance, CommunicationEngine, Logger or Log. A null response or null config throws
 * EdenException. Each individual key is optional, and an absent key leaves the earlier value in
 * place.
 */
using System;
using Ville;
using Jalsato.Ville;
using Jalsato.Service.Eden;

namespace Jalsato.Ville
{
	/// <summary>ログイン時にサーバーからのレスポンスを受け取るクラスです。</summary>
    public class LoginResponseModule : Module
    {
		public LoginResponseModule()
		{
		}

        public void Response(LitJson.JsonData data)
        {
            // Both cases throw; the second adds the raw response text to the message.
            if (data == null || data["config"] == null)
            {
                if (data == null)
                {
                    throw new EdenException("Application login error.");
                }
                else
                {
                    throw new EdenException("Application login error. {0}", data.ToString());
                }
            }

            // From here on, data refers only to the config object.
            data = data["config"];

            string assetDownloadURL = null;
            if (data.Keys.Contains("asset_download_url"))
            {
                assetDownloadURL = data["asset_download_url"].GetString();
            }

            // asset_version is appended only when a base URL exists, with a trailing slash added.
            // For example, base "B/" with version "12" gives "B/12/". No separator is inserted
            // before the version, so the base must carry its own.
            if (assetDownloadURL != null && data.Keys.Contains("asset_version"))
            {
                assetDownloadURL = assetDownloadURL + data["asset_version"].GetString() + "/";
            }

            if (assetDownloadURL != null)
            {
                AnimalMain.Instance.AssetURL = assetDownloadURL;
            }

			
			// 再起動インターバル
			if (data.Keys.Contains("reboot_interval"))
			{
				// Numbers are parsed from their text form. A value that is not an integer string
				// makes Convert.ToInt32 throw, and the settings after it are then not applied.
				AnimalMain.Instance.RebootInterval = Convert.ToInt32(data["reboot_interval"].ToString());
			}

            // リクエストインターバル変更
			if (data.Keys.Contains("request_interval"))
			{
                CommunicationEngine.GetInstance().SetInterval(Convert.ToInt32(data["request_interval"].ToString()));
			}

            // ログ送信インターバル変更
			if (data.Keys.Contains("log_send_interval"))
			{
                Logger.GetInstance().SetInterval(Convert.ToInt32(data["log_send_interval"].ToString()));
			}

            // LogServerへ送るサイズの上限
			if (data.Keys.Contains("log_send_capacity"))
			{
                Log.SetMaxDataSize(Convert.ToInt32(data["log_send_capacity"].ToString()));
			}
            
            // ショップチェックインターバル
			if (data.Keys.Contains("shop_check_interval"))
			{
				AnimalMain.Instance.ShopCheckInterval = Convert.ToInt32(data["shop_check_interval"].ToString());
			}
			
			// ランキング結果の表示時間
			if (data.Keys.Contains("ranking_result_display_time"))
			{
				AnimalMain.Instance.RankingResultDisplayTime = Convert.ToInt32(data["ranking_result_display_time"].ToString());
			}
			
			// 広告の有効・無効
			if (data.Keys.Contains("is_enable_reward1"))
			{
				// Convert.ToBoolean accepts "true"/"false" in any letter case, which matches how a
				// JSON boolean prints. Any other text throws FormatException.
				AnimalMain.Instance.IsEnableReward1 = Convert.ToBoolean(data["is_enable_reward1"].ToString());
			}
			
			if (data.Keys.Contains("is_enable_reward2"))
			{
				AnimalMain.Instance.IsEnableReward2 = Convert.ToBoolean(data["is_enable_reward2"].ToString());
			}
			
			if (data.Keys.Contains("is_enable_reward3"))
			{
				AnimalMain.Instance.IsEnableReward3 = Convert.ToBoolean(data["is_enable_reward3"].ToString());
			}
			
			if (data.Keys.Contains("is_enable_interstitial"))
			{
				AnimalMain.Instance.IsEnableInterstitial = Convert.ToBoolean(data["is_enable_interstitial"].ToString());
			}
			
        }
    }
}
