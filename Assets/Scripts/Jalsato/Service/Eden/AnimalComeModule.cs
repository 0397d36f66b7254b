/*
 * Sends an animal-come request for an instance on an island. The response data goes to completed
 * when the status is OK; otherwise the error code goes to failed.
 */
using System;
using System.Collections.Generic;
using static Jalsato.Service.Eden.Main;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// 動物を引き寄せるサービスモジュールクラス
    /// </summary>
    public class AnimalComeModule
    {
        public void Come(long instanceId, int islandMasterId, Action<object> completed, Action<int> failed)
        {
            new CommunicationModule().AnimalCome(instanceId, islandMasterId, delegate(Response res)
            {
                if (res.IsStatusOK)
                {
                    completed( res.Data );
                }
                else
                {
                    failed(res.ErrorCode);
                }
            },
            new List<int>()
            {
                30501,
                30502
            });
        }
    }
}
