/*
 * Data types exchanged with a processor layer: a request carrying an API base, a processor name, a
 * JSON payload and an action; a response carrying a name, a payload and a status code; and a named
 * byte-array bag. The response can flatten its JSON payload into one line per value with
 * ToDebugString. That method walks objects and arrays through the mutually recursive analyzeObject
 * and analyzeArray, and builds each line from the path of keys and indexes leading to it.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using Object = System.Object;
using Debug = UnityEngine.Debug;
using Jalsato.Ville.LitJson;

namespace Jalsato.Ville
{
    /// <summary>
    /// バイナリーデータ
    /// </summary>
    public class ProcessorBinaryData
    {
        /// <summary>
        /// 保持しているデータ
        /// </summary>
        public Dictionary<string, byte[]> Data;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ProcessorBinaryData() {
            // The dictionary starts empty, not null.
            Data = new Dictionary<string, byte[]>();
        }
    }

    /// <summary>
    /// プロセッサ管理部に対して送信するリクエスト。
    /// </summary>
    public class ProcessorRequest
    {
        /// <summary>
        /// プロセッサ名
        /// </summary>
        public string Name;

        /// <summary>
        /// APIのBase。
        /// </summary>
        public string APIBase = String.Empty;
        /// <summary>
        /// リクエストするデータ。
        /// </summary>
        /// 
        public Jalsato.Ville.LitJson.JsonData Data;
        /// <summary>
        /// apiに相当する情報を記載
        /// </summary>
        /// 
        public string Action;

        public ProcessorRequest(string pAPIBase, string pName, Jalsato.Ville.LitJson.JsonData pData, string pAction = null)
        {
            // pAPIBase overwrites the String.Empty field default, so passing null leaves APIBase
            // null.
            Name = pName;
            Data = pData;
            Action = pAction;
            APIBase = pAPIBase;
        }

        public ProcessorRequest(string pName, Jalsato.Ville.LitJson.JsonData pData, string pAction = null)
        {
            // This overload never yields a request: it throws AnimalException with
            // CLIENT_GENERIC_ERROR, so requests must come through the constructor that takes an
            // API base.
            throw new AnimalException(AnimalError.CLIENT_GENERIC_ERROR, "[ProcessorRequest]ProcessorRequest is called from Animal Code.");
        }

        /// <summary>
        /// 文字列化
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Null Data, or Data of JsonType.None, prints as NULL, as does a null Action, so
            // ToJson is not called on an empty payload.
            return String.Format("[ProcessorRequest] API:{0}, Name:{1} Data:{2} Action:{3}", APIBase, Name, Data == null || Data.GetJsonType() == JsonType.None?"NULL":Data.ToJson(), Action==null?"NULL":Action);
        }
    }

    /// <summary>
    /// プロセッサから返されたレスポンス。
    /// </summary>
    public class ProcessorResponse
    {
        /// <summary>
        /// プロセッサ名
        /// </summary>
        public string Name;

        /// <summary>
        /// 返されたデータ
        /// </summary>
        public Object Data;

        /// <summary>
        /// 内部的に返ってくるエラーコード
        /// </summary>
        private int mErrorCode;

        public ProcessorResponse(string pName, Object pData, int pErrorCode)
        {
            Name = pName;
            Data = pData;
            mErrorCode = pErrorCode;
        }

        public ProcessorResponse(string pName, Object pObj)
        {
            throw new AnimalException(AnimalError.CLIENT_GENERIC_ERROR, "NOT IMPLEMENTED");
        }

        public Boolean IsStatusOK
        {
            // Only the exact code 200 counts as OK; every other value, including 0, is a failure.
            get { return mErrorCode == 200; }
        }

        public int ErrorCode
        {
            get { return mErrorCode; }
        }

        /// <summary>
        /// 文字列化関数。
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return String.Format("[ProcessorResponse] Name:{0} Data:{1}", Name, Data);
        }

        /// <summary>
        /// 文字列化関数。
        /// </summary>
        /// <returns></returns>
        public string ToDebugString()
        {
            string debugString = string.Empty;
            // Data must be a non-null JsonData: another type fails the cast, and null fails on
            // ToString.
            JsonData jsonData = (JsonData)Data;
            // LitJson's JsonData.ToString returns fixed markers for object and array nodes, which
            // is how the type is told apart here. A scalar payload matches neither and yields an
            // empty string.
            string jsonDataToString = jsonData.ToString();

            // switch文でtostringの結果と比較できなかったため、if文で比較
            if (jsonDataToString.Equals("JsonData object"))
            {
                debugString = analyzeObject(jsonData);
            }
            else if (jsonDataToString.Equals("JsonData array"))
            {
                debugString = analyzeArray(jsonData);
            }
            if (debugString.Length > 0)
            {
                // Every line starts with a newline, so dropping the first character removes only
                // the leading one: {"a":1} becomes data["a"]=1.
                debugString = debugString.Substring(1);
            }
            return debugString;
        }

        private string analyzeObject(JsonData data, string rootKey = "data")
        {
            if (rootKey.Equals("data"))
            {
                // Only the top-level call still has the default root "data". Nested calls pass a
                // path that already starts with a newline, so each line gets exactly one.
                rootKey = "\n" + rootKey;
            }
            string debugObjectString = string.Empty;
            // 1つ目のkeyの場合は、改行を入れずそれ以降は改行を加える
            string objectKeyString = string.Empty;
            foreach (string key in data.Keys)
            {
                double result = 0;
                // Keys that parse as numbers, such as "5", print unquoted like array indexes;
                // other keys are quoted.
                if (!double.TryParse(key, out result))
                {
                    objectKeyString = rootKey + "[\"" + key + "\"]";
                }
                else
                {
                    objectKeyString = rootKey + "[" + key + "]";
                }

                // 値を取得して
                JsonData objectValue = data[key];
                string objectValueString = objectValue.ToString();

                // JsonTypeの判定
                // switch文では比較できないのでif文で比較
                if (objectValueString.Equals("JsonData object"))
                {
                    string deepString = analyzeObject(objectValue, objectKeyString);
                    // A nested container writes its own path as a line, then its children:
                    // {"b":[true]} gives data["b"] followed by data["b"][0]=True.
                    objectKeyString = objectKeyString + deepString;
                }
                else if (objectValueString.Equals("JsonData array"))
                {
                    string deepString = analyzeArray(objectValue, objectKeyString);
                    objectKeyString = objectKeyString + deepString;
                }
                else
                {
                    objectKeyString = objectKeyString + "=" + objectValue;
                }

                debugObjectString = debugObjectString + objectKeyString;
            }

            return debugObjectString;
        }


        private string analyzeArray(JsonData data, string rootKey = "data")
        {
            if (rootKey.Equals("data"))
            {
                rootKey = "\n" + rootKey;
            }
            string debugArrayString = string.Empty;
            string keyString = string.Empty;

            for (int i = 0; i < data.Count; i++)
            {
                // This uses the same scheme as analyzeObject, with the loop index as the key:
                // [[1,2]] gives data[0], data[0][0]=1 and data[0][1]=2 on separate lines.
                keyString = rootKey + "[" + i + "]";
                // 値を取得して
                JsonData objectValue = data[i];
                string objectValueString = objectValue.ToString();

                // JsonTypeの判定
                // switch文では比較できないのでif文で比較
                if (objectValueString.Equals("JsonData object"))
                {
                    string deepString = analyzeObject(objectValue, keyString);
                    keyString = keyString + deepString;
                }
                else if (objectValueString.Equals("JsonData array"))
                {
                    string deepString = analyzeArray(objectValue, keyString);
                    keyString = keyString + deepString;
                }
                else
                {
                    keyString = keyString + "=" + objectValue;
                }

                debugArrayString = debugArrayString + keyString;
            }

            return debugArrayString;
        }
    }
}
