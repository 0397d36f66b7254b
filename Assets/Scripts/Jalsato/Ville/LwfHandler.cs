/*
 * A process-wide singleton event handler that passes each event's name and data on to mCommand's
 * Execute. GetInstance builds the instance lazily. DestroyInstance only drops the static
 * reference, so the next GetInstance builds a fresh one.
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
    public class LwfHandler:EventHandlerBase
    {
        protected static LwfHandler mInstance;

		/// <summary>LwfHandlerのインスタンスを作る</summary>
        protected LwfHandler()
        {
        }

		/// <summary>LwfHandlerのインスタンスを返す</summary>
        public static LwfHandler GetInstance()
        {
            if(mInstance == null)
            {
                mInstance = new LwfHandler();
            }
            return mInstance;
        }
		
		/// <summary>LwfHandlerのHandlerを削除する。</summary>
        /// <returns>void
        /// </returns>
		public static void DestroyInstance()
		{
			if( mInstance != null )
			{
				mInstance = null;
			}
		}

		/// <summary>受信したEventを処理します。</summary>
        /// <param name="pEvent">イベント</param>
		public override void HandleEvent(EventInfo pEvent)
        {
			// No filtering happens here: every event name is handed to the command object as it
			// arrives.
			mCommand.Execute(pEvent.Name, pEvent.Data);
        }
    }
}
