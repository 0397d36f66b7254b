/*
 * A plain, non-singleton event handler that runs each event through CommandEngine's Execute with
 * the event's name and data. TimeLibrary.StartTimer creates one when no handler is given.
 */
using LetsTestGUILog;
using Ville;
using UnityEngine;
using Jalsato.Ville.LitJson;
using jalsato.system.lwf;
using Jalsato;

namespace Jalsato.Ville
{
    /// <summary>Eventの処理を行うためのクラスです。</summary>
    public class TimerHandler:EventHandlerBase
    {

        public TimerHandler()
        {
        }

        /// <summary>受信したEventを処理します。</summary>
        /// <param name="pEvent">イベント</param>
        public override void HandleEvent(EventInfo pEvent)
        {
            CommandEngine.GetInstance().Execute(pEvent.Name, pEvent.Data);
        }
    }
}
