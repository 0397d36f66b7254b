/*
 * Request holds an action name, parameters, a reply handler, a list of error codes and a restart
 * option. Send passes these to CommunicationModule with method GET and routes the reply to
 * onReceive. Response parses the raw reply as JSON when it is built and exposes the code. Most of
 * its named entries come from data and are null unless the code is 200.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

using LitJson = Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden
{
    public class Request
    {
        /// <summary>
        /// When the one-argument constructor is used, subclasses fill these fields in their own
        /// constructors before Send.
        /// </summary>
        protected Dictionary<string, object> parameter;
        protected System.Action<Response> onReceive;
        protected List<int> errors;
        protected bool restartNetworkError; // "NetworkError" 発生時の 「タイトルから」 再起動オプション
        private string action;
        /// <summary>
        /// Nothing here changes method, so every Send uses GET.
        /// </summary>
        private string method = "GET";
        
        public Request (string action)
        {
            this.action = action;
        }
        public Request (string action, Dictionary<string, object> parameter, System.Action<Response> onReceive, List<int> errors, bool restartNetworkError = true)
        {
            this.action = action;
            this.parameter = parameter;
            this.onReceive = onReceive;
            this.errors = errors;
            this.restartNetworkError = restartNetworkError;
        }
        
        public void Send ()
        {
            new CommunicationModule ().SendRequest (action, parameter, receive, null, false, method, errors, true, restartNetworkError, false);
        }
        
        void receive (Response res)
        {
            // If no handler was set, calling onReceive throws NullReferenceException.
            onReceive (res);
        }
    }
    
    public class Response
    {
        public Response (string result)
        {
            try {
                this.result = LitJson.JsonMapper.ToObject (result);
            } catch (LitJson.JsonException jsonException) {
                // Unparseable text that starts with '<' is reported as 9004; any other unparseable
                // text is reported as 9001.
                if (result.StartsWith ("<")) {
                    throw new EdenException (9004, "failed to parse json. exception={0}, data={1}", jsonException, result);
                } else {
                    throw new EdenException (9001, "failed to parse json. exception={0}, data={1}", jsonException, result);
                }
            }
        }

        public override string ToString ()
        {
            StringBuilder result = new StringBuilder ();

            // The code is listed first, then each data key name, then the whole JSON.
            result.AppendLine (string.Format("code={0}", this.result["code"]));
            if (Payload != null && 0 < Payload.Keys.Count) {
                foreach (string dataKey in Payload.Keys) {
                    result.AppendLine (string.Format("data[{0}]", dataKey));
                }
            }
            result.Append (this.result.ToJson ());
            return result.ToString ();
        }

        readonly LitJson.JsonData result;
        
        public int ErrorCode {
            get {
                // This throws 9002 when the reply is not an object or has no code, so every
                // property that reads ErrorCode can throw as well.
                if (result.IsObject == false || result.Keys.Contains ("code") == false) {
                    throw new EdenException (9002, "no error code. data={0}", result);
                }
                return result ["code"].GetInt ();
            }
        }
        
        public bool IsStatusOK {
            get { return (ErrorCode == 200); }
        }
        
        LitJson.JsonData getContent (string key)
        {
            // Payload is null unless the code is 200, so each named entry below then reads as
            // null.
            if (Payload == null) {
                return null;
            }
            
            return Payload [key];
        }
        
        public LitJson.JsonData ServerTime {
            get { return getContent ("server_time"); }
        }
        
        public LitJson.JsonData NextTutorial {
            get { return getContent ("next_tutorial"); }
        }
        
        public LitJson.JsonData Notification {
            get { return getContent ("notification"); }
        }
        
        public string AppURL {
            get {
                // Unlike the other entries, the app URL is also read for code 10008, taken
                // directly from data rather than through Payload.
                if (ErrorCode != 200 && ErrorCode != 10008) {
                    return null;
                }
                // A reply with no app_version gives null instead of failing on the url lookup.
                if (result ["data"] ["app_version"] == null) {
                    return null;
                }
                
                return result ["data"] ["app_version"] ["url"].ToString ();
            }
        }
        
        public LitJson.JsonData MasterVersion {
            get { return getContent ("master_version"); }
        }
        
        public LitJson.JsonData Data {
            get { return getContent ("response"); }
        }
        
        LitJson.JsonData Payload {
            get {
                // The data object is exposed only for code 200; for any other code this returns
                // null.
                if (ErrorCode == 200) {
                    return result ["data"];
                }
                
                return null;
            }
        }
    }
}
