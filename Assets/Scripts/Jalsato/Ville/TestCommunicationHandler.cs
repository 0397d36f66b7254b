/*
 * Test event handler that records the outcome of a communication in public flags for polling. Any
 * named event sets mDataReceivedCompleted and stores the event, and an error sets both
 * mDataReceivedCompleted and mErrorFlag. Events other than "finish" also have their data logged
 * key by key. Nothing in this class clears the flags, so a caller reusing the singleton has to
 * reset them before the next request.
 */
using System;
using LetsTestGUILog;
using Ville;
using UnityEngine;
using Jalsato.Ville.LitJson;
using jalsato.system.lwf;
using Jalsato;

namespace Jalsato.Ville
{
    /// <summary>Eventの処理を行うためのクラスです。</summary>
    public class TestCommunicationHandler:EventHandlerBase
    {
        protected static TestCommunicationHandler mInstance;
		public bool mDataReceivedCompleted = false;
		public bool mErrorFlag = false;
		public EventInfo mReceivedEvent = null;

		public TestCommunicationHandler(){}

		public static TestCommunicationHandler GetInstance()
        {
            if(mInstance == null)
            {
                mInstance = new TestCommunicationHandler();
            }
            return mInstance;
        }
		
		/// <summary>TestCommunicationhandlerのHandlerを削除する。</summary>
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
			// The payload is cast to JsonData and its keys are enumerated, so an event other than
			// "finish" must carry a JsonData payload or the cast throws.
			if(!pEvent.Name.Equals("finish"))
			{
				ErrorEngine.Log("[HandleEvent Communication]:" + pEvent.Name);
				JsonData tData = (JsonData)pEvent.Data;
				
				foreach( string tKey in tData.Keys )
				{
					ErrorEngine.Log("tKey => " + tKey);
					ErrorEngine.Log("tValue => " + tData[tKey].ToString());
				}
				ErrorEngine.Log("pData => " + (JsonData)pEvent.Data.ToString());
			}
			
			if( pEvent.Name != null )
			{
				mDataReceivedCompleted = true;
				mErrorFlag = false;
				mReceivedEvent = pEvent;
			}
        }

		public override void HandleError(EventInfo pEvent)
		{
			ErrorEngine.Log("[HandleEvent Error]:" + pEvent.Name);
			
			mDataReceivedCompleted = true;
			// mReceivedEvent is left unchanged on error, so it can still hold an earlier event.
			mErrorFlag = true;
		}
    }
}
