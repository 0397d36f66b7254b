/*
 * Exception types that carry an error code, a payload for whoever handles the error and a flag
 * asking handlers not to log it, alongside the message. The processor variant adds a JsonData
 * payload and passes every other argument unchanged to the base constructor.
 */
using Jalsato.Ville;
using Jalsato.Ville.LitJson;
using System;

namespace Jalsato.Ville
{
    // 動物の生成・進化の際に発生する例外を表現する
    [Serializable]
    public class AnimalException : Exception
    {
        public delegate void ErrorHandlingDelegator(string pNextState, System.Object pData);

        /// <summary>
        /// Set once by the constructor; the message itself goes to Exception.Message through the
        /// base constructor.
        /// </summary>
        public string ErrorCode;
        public System.Object HandleParam; // 引き継ぎデータ
        public bool SuppressLog;

        public AnimalException(string pErrorCode, string pMessage, System.Object pHandleParam = null,
                bool pSuppressLog = false)
                : base(pMessage)
        {
            ErrorCode = pErrorCode;
            HandleParam = pHandleParam;
            SuppressLog = pSuppressLog;
        }
    }

    [Serializable]
    public class ProcessorException : AnimalException
    {
        /// <summary>
        /// JSON data attached by the thrower, stored exactly as passed and possibly null.
        /// </summary>
        public JsonData mData;

        public ProcessorException(string pErrorCode, string pMessage, JsonData pData, System.Object pHandleParam = null,
                bool pSuppressLog = false)
                : base(pErrorCode, pMessage, pHandleParam, pSuppressLog)
        {
            mData = pData;
        }
    }
}
