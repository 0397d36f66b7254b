/*
 * Asks the server, through CommunicationModule.ServerLoad, for its load response. Any server_url
 * in the reply is stored in AnimalMain.Instance.ServerURL before onRespond is called.
 */
using System;
using Ville;
using Jalsato.Ville;
using Jalsato.Service.Eden;

namespace Jalsato.Ville
{
    /// <summary>サーバー読み込みを行うモジュールクラスです。</summary>
    public class ServerLoadModule : Module
    {
		public ServerLoadModule()
		{
		}

        public void Request(Action onRespond)
        {
            new CommunicationModule().ServerLoad(
            new Action<Response>(delegate(Response res)
            {
                LitJson.JsonData tData = res.Data;

                if (tData.Keys.Contains("server_url"))
                {
                    AnimalMain.Instance.ServerURL = tData["server_url"].GetString();
                }                    

                // Called whether or not server_url was present, so the caller continues even when
                // the URL stays unchanged.
                onRespond();
            }), null);      //// Aniサーバーへの通信エラーは無い想定なので、ハンドラ無しとする
        }
    }

}
