/*
 * Sends the game's HTTP API calls and web-view requests, then turns each reply into a callback, a
 * popup, a change to global state, or a thrown EdenException. Each public wrapper packs its
 * arguments into a parameter dictionary and calls SendRequest; a few instead queue a Request on
 * CommunicationEngine. SendRequest adds the cookie header, flattens the parameters through
 * getParameters and hands them to requestWithoutSign. That method issues an asynchronous
 * HttpWebRequest and posts the outcome back through CommunicationEngine.AddAction to the success
 * or failure lambda built in SendRequest, where error codes are dispatched. The session cookie
 * lives in static fields shared by every instance: setSessionId captures it from Set-Cookie
 * replies and makeCookie sends it back. MasterLoad runs a two-stage fetch and waits for all of its
 * group downloads on a separate thread.
 */
using UnityEngine;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

using Ggeeplugin;
using Util;
using Jalsato.Service.Eden;
using Jalsato.Ville;
using Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// Instances hold only URL of their own. The session, the user agent and the consumer
    /// credentials are static, so every CommunicationModule reads and writes the same values.
    /// </summary>
    public class CommunicationModule : Module
    {
        /// <summary>
        /// Read from AnimalMain.Instance.ServerURL when the instance is constructed, so a later
        /// change to ServerURL is not seen unless ServerRoot is set. Every GET query is built on
        /// this value, not on the url handed to the request methods.
        /// </summary>
        private string URL = AnimalMain.Instance.ServerURL;
        /// <summary>
        /// Cookie name that setSessionId looks for in Set-Cookie headers. The whole "name=value"
        /// segment is kept and replayed by makeCookie.
        /// </summary>
        private readonly string sessionKeyName = "eden_sessid";
        /// <summary>
        /// Sent as the uatype cookie value on every request through makeCookie.
        /// </summary>
        private readonly string androidUaName = "android-app";

        /// <summary>
        /// Filled from WebViewEngine.GetUserAgent on the first request and reused afterwards. The
        /// app version suffix is appended to each request and is not stored here.
        /// </summary>
        private static string mUserAgent = string.Empty;

        /// <summary>
        /// Fetched from NativeMisc by signRequest whenever either value is still empty, then kept
        /// for the rest of the process.
        /// </summary>
        private static string mConsumerKey = string.Empty;
        private static string mConsumerSecret = string.Empty;

        /// <summary>
        /// Static lock, so globalSettings applies one reply at a time no matter which instance
        /// received it.
        /// </summary>
        private static object sLock = new object();


        /// <summary>
        /// Holds the full "eden_sessid=..." segment, or is empty until some reply sets it.
        /// makeCookie appends it verbatim.
        /// </summary>
        private static string sessionId = string.Empty;
        /// <summary>
        /// Backup written by ClearSessionId and consumed by RestoreSessionId.
        /// </summary>
        private static string tmpSessionId = string.Empty;

        /// <summary>
        /// Write-only. Points later requests of this instance at another server root and leaves the
        /// shared session untouched.
        /// </summary>
        public string ServerRoot
        {
            set
            {
                URL = value;
            }
        }
		
		/// <summary>
		/// Signature shared by requestWithoutSign and requestWithSign. The callbacks receive a
		/// status code, the response headers as a Hashtable (which can be null on success when the
		/// response had no headers), and either the body text or the exception text.
		/// </summary>
		private delegate void RequestMethod(
            string url, 
            string method,
            Dictionary<string, string> param,
            Dictionary<string, string> headers,
            Action<int, Hashtable, string> onSuccess,
            Action<int, Hashtable, string> onFailure);

		#region "SendRequest"
		/// <summary>
		/// The action name becomes an "action_&lt;name&gt;=true" parameter, the values are
		/// flattened by getParameters, and the reply is dispatched by its error code. wait blocks
		/// UI interaction until a reply or a failure arrives. signalRequired calls
		/// CommunicationEngine.OnReceive. errors lists codes other than 200 that onResponse wants
		/// to receive. restartNetworkError false makes a transport failure end quietly after
		/// onFailure. skipResponse drops the reply once the empty-body check has passed.
		/// </summary>
		public void SendRequest(
             string action, 
             Dictionary<string, object> parameter = null,
             Action<Response> onResponse = null,
             Action onFailure = null,
             bool wait = false,
             string method = "GET",
             List<int> errors = null,
             bool signalRequired = false,
             bool restartNetworkError = true,
             bool skipResponse = false)
        {


            if (wait)
            {
                // The matching unlock happens in the success callback before any parsing, and in
                // the failure callback after its skipResponse check.
                ViewEngine.GetInstance().BlockInteraction(EdenConstants.COMMUNICATION_MODULE, true);
            }

            Dictionary<string, string> httpHeaders = new Dictionary<string, string>();
            // The cookie is built fresh for each request, so a session stored by setSessionId from
            // an earlier reply goes out immediately.
            httpHeaders.Add("Cookie", makeCookie());

            // Example: action "api_animal_stored" with instance_ids {5, 7} gives
            // action_api_animal_stored=true, instance_ids[0]=5 and instance_ids[1]=7.
            Dictionary<string, string> httpParameters = getParameters(action, parameter);
            ErrorEngine.Log("[COMM] request: url={0}, action={1}", URL, action);

            RequestMethod method_send = null;
            // Every SendRequest goes through requestWithoutSign. That method also writes the local
            // user's id into httpParameters as opensocial_viewer_id before sending.
            method_send = requestWithoutSign;

            method_send(URL, method, httpParameters, httpHeaders,
                (statusCode, headers, result) =>
                {
                    ErrorEngine.Try(() =>
                    {
                        ErrorEngine.Log("statusCode: {0}", statusCode);
                        ErrorEngine.Log("received: {0}", result);
                        

                        // OnReceive is signalled before any parsing, so it fires even when the
                        // reply is rejected further down.
                        if (signalRequired)
                        {
                            CommunicationEngine.GetInstance().OnReceive();
                        }
                        if (wait)
                        {
                            // Interaction is unlocked before the session and error handling, so it
                            // is restored even when the reply throws below.
                            ViewEngine.GetInstance().UnlockInteraction(EdenConstants.COMMUNICATION_MODULE, true);
                        }


                        // Any reply that reached this callback can refresh the shared session
                        // cookie, whatever its error code turns out to be.
                        setSessionId(headers);
                        string oauthParam = getSignatureParameters();

                        // An empty body can't become a Response, so this block ends the handler in
                        // every case. It returns quietly when the status is 9003 and otherwise
                        // throws EdenException 9003. The request parameters are copied into a
                        // Hashtable only so they can be written into the message.
                        if (string.IsNullOrEmpty(result))
                        {
							Hashtable param = new Hashtable();
                            foreach (KeyValuePair<string, string> pair in httpParameters)
                            {
                                param.Add(pair.Key, pair.Value);
                            }
                            if (headers == null)
                            {
                                if (statusCode == 9003)
                                    return;
                                else
                                    throw new EdenException(9003, "empty response to action={0}, status={1}, headers={2}, parameters={3} oauth={4}", action, statusCode, string.Empty, new JsonData(param).ToJson(), oauthParam);
                            }   
                            // Indexing a Hashtable yields null for a missing key, so a reply
                            // without Location falls through to the 9003 check below.
                            string location = (string)headers["Location"];
                            // A 302 whose Location names a different host is reported as 9005
                            // instead of 9003.
                            if (statusCode == 302 && location != null && !location.Contains("apps.jalsato.net"))
                            {
                                throw new EdenException(9005, "received Loacation header. json. action={0}, status={1}, headers={2}, parameters={3} oauth={4}", action, statusCode, new JsonData(headers).ToJson(), new JsonData(param).ToJson(), oauthParam);
                            }
                            if (statusCode == 9003){
                                return;
                            }else{
                                throw new EdenException(9003, "empty response to action={0}, status={1}, headers={2}, parameters={3} oauth={4}", action, statusCode, new JsonData(headers).ToJson(), new JsonData(param).ToJson(), oauthParam);
                            }
                        }

                        // This test comes after the empty-body check, so even skipResponse callers
                        // get the 9003 handling for an empty reply.
                        if (skipResponse)
                        {
                            return;
                        }
                        // requestWithoutSign reports 200 for every response it manages to read, so
                        // the server's own verdict is judged by res.ErrorCode below.
                        Response res = new Response(result);
                        // A transport status other than 200 throws with the parsed error code
                        // before any error-code dispatch.
                        if (statusCode != (int)HttpStatusCode.OK)
                        {
                            throw new EdenException(res.ErrorCode, "received w/ unexpected statusCode={0}, result={1}", statusCode, result);
                        }

                        // 認証エラー（別端末から同一アカウントでアクセスしてこられるとここに来る）
                        if (res.ErrorCode == 10000)
                        {
                            // Cleared so the message for non-login actions carries no oauth data.
                            // The login branch fetches it again for its own message.
                            oauthParam = string.Empty;

                            // ログインで認証エラーになった場合は致命的なのでここでとめる
                            if (action.Equals("login"))
                            {
                                oauthParam = getSignatureParameters();

                                throw new EdenException(res.ErrorCode, "received fatal: [{0}] {1} {2}", action, res.ToString(), oauthParam);
                            }
                            else
                            {
                                throw new EdenException(res.ErrorCode, "received fatal: [{0}] {1}", action, res.ToString());
                            }
                        }
                        // Codes 10009 and 10008 only set flags on AnimalMain. They skip
                        // onResponse, globalSettings and any popup, so what follows depends on
                        // code that reads IsMaintenance and NeedUpdateFrom.
                        if (res.ErrorCode == 10009)
                        {
                            AnimalMain.Instance.IsMaintenance = true;
                        }
                        else if (res.ErrorCode == 10008)
                        {
                            AnimalMain.Instance.NeedUpdateFrom = res.AppURL;
                        }
                        else
                        {
                            // A code-200 reply applies the server-wide settings before the caller
                            // sees it, then lets Logger send its periodic batch.
                            if (res.ErrorCode == 200)
                            {
                                globalSettings(res);
                                Logger.GetInstance().SendPeriodically();
                            }

                            // Example: with errors {20001}, code 20001 and onResponse set, the
                            // caller handles it. The same code with no onResponse, or a code not
                            // in errors, falls through to the popup-or-throw choice. A 200 reply
                            // with no onResponse ends silently after globalSettings.
                            if (onResponse != null && shouldHandleByCaller(res.ErrorCode, errors))
                            {
                                onResponse(res);
                            }
                            else if (res.ErrorCode != 200)
                            {
                                // Codes in NO_RESTART show the error popup but keep the app
                                // running, and the popup's handler shows the web view again.
                                if (dontRestart(res.ErrorCode))
                                {
                                    ErrorEngine.LogError("received error, will open popup, but won't restart app: [{0}] {1}", action, res.ToString());
                                    errorPopup(res.ErrorCode);
                                }
                                else
                                {
                                    // Any other unhandled code is raised as an EdenException
                                    // inside the surrounding ErrorEngine.Try.
                                    throw new EdenException(res.ErrorCode, "received unhandled error: [{0}] {1}", action, res.ToString());
                                }
                            }
                        }

                    });
                },
                (statusCode, headers, error) =>
                {
                    ErrorEngine.Try(() =>
                    {

                        ErrorEngine.Log("statusCode: {0}", statusCode);
                        ErrorEngine.Log("error: {0}", error);

						// 切断時のステータスコード対策
                        if (statusCode <= -999 && statusCode >= -3007)
                        {
							// Example: status -1001 with error "timeout" becomes "timeout(-1001)"
							// with status 400, so it meets the restartNetworkError check below.
							error = error + "(" + statusCode + ")";
							statusCode = 400;
                        }

                        // Headers are serialized only for the log or exception text. Failures from
                        // requestWithoutSign always carry a Hashtable, though it may be empty.
                        string headerString = string.Empty;
                        if (headers != null)
                        {
                            headerString = new JsonData(headers).ToJson();
                        }

                        if (signalRequired)
                        {
                            CommunicationEngine.GetInstance().OnReceive();
                        }
                        // Returns before the unlock and before onFailure. LogClient, the caller
                        // that sets skipResponse, passes wait false, so no interaction lock is
                        // left held.
                        if (skipResponse)
                        {
                            return;
                        }
                        
                        if (wait)
                        {
                            ViewEngine.GetInstance().UnlockInteraction(EdenConstants.COMMUNICATION_MODULE, true);
                        }


                        // onFailure runs before the restart decision, so the caller learns of
                        // every transport failure even when a popup or exception follows.
                        if(onFailure != null)
                        {
                            onFailure();
                        }

                        // requestWithoutSign reports every transport failure as 400, so
                        // restartNetworkError false reduces any such failure to the onFailure call
                        // alone.
                        if (statusCode == 400 && !restartNetworkError)
                        {
                            return;
                        }

                        // Codes in NO_FATAL_STATUS_CODE get a popup whose handler restarts the
                        // app. Other codes throw EdenException.
                        if(EdenErrorCodes.NO_FATAL_STATUS_CODE.Contains(statusCode)){
                            ErrorEngine.LogWarning("onFailure is called. statusCode={0}, header={1}, error={2}, action={3}",statusCode, headerString, error,action);
                            errorPopup(statusCode, true);
                        } else {
                            throw new EdenException(statusCode, "onFailure is called. statusCode={0}, header={1}, error={2}, action={3}",statusCode, headerString, error,action);
                        }
                    });
                }
                 );
        }
		#endregion


		#region "signRequest"
        /// <summary>
        /// Adds an OAuth 1.0 HMAC-SHA1 Authorization header. The opensocial ids go into both the
        /// signature base set and httpParameters, the remaining request parameters then join the
        /// base set, and the signature, timestamp and nonce are written into the header. The
        /// dictionaries are passed by ref, but only their contents change. httpParameters must not
        /// already hold these opensocial keys, because Dictionary.Add throws on a duplicate key.
        /// </summary>
        private void signRequest(ref Dictionary<string, string> httpHeaders, ref Dictionary<string, string> httpParameters, string method)
        {
            OAuth.OAuthBase auth = new OAuth.OAuthBase();
            Dictionary<string, string> signParam = new Dictionary<string, string>();

            // opensocial_app_id as parameter

            signParam.Add("opensocial_app_id", 33.ToString());
            httpParameters.Add("opensocial_app_id", 33.ToString());

            // opensocial_owner_id and _viewer_id as oauth param
            User localUser = Platform.GetLocalUser();

            // Without a local user, the owner and viewer ids are left out of both the signature
            // and the request.
            if (localUser != null)
            {
                signParam.Add("opensocial_owner_id", localUser.id.ToString());
                signParam.Add("opensocial_viewer_id", localUser.id.ToString());
                httpParameters.Add("opensocial_owner_id", localUser.id.ToString());
                httpParameters.Add("opensocial_viewer_id", localUser.id.ToString());
            }



            // The signature covers the bare server root. Query values are signed separately
            // through signParam.
            Uri uri = new Uri(URL);
            string timestamp = auth.GenerateTimeStamp();
            string nonce = auth.GenerateNonce();

            if (string.IsNullOrEmpty(mConsumerKey) || string.IsNullOrEmpty(mConsumerSecret))
            {
                mConsumerKey = NativeMisc.GetConsumerKey();
                mConsumerSecret = NativeMisc.GetConsumerSecret();
            }

            string token = "token";
            string tokenSecret = "tokenSecret";

            // Keys already in signParam are skipped, so the opensocial values added above are not
            // entered twice. The others are escaped with Uri.EscapeUriString before signing.
            foreach (KeyValuePair<string, string> pair in httpParameters)
            {
                if (!signParam.ContainsKey(pair.Key))
                {
                    signParam.Add(Uri.EscapeUriString(pair.Key), Uri.EscapeUriString(pair.Value));
                }
            }

            ErrorEngine.Log("mConsumerKey: " + mConsumerKey);
            ErrorEngine.Log("mConsumerSecret: " + (string.IsNullOrEmpty(mConsumerSecret) ? "(empty)" : "(set)"));
            ErrorEngine.Log("token: " + token);
            ErrorEngine.Log("tokenSecret: " + (string.IsNullOrEmpty(tokenSecret) ? "(empty)" : "(set)"));

            if (string.IsNullOrEmpty(token) || string.IsNullOrEmpty(tokenSecret))
            {
                ErrorEngine.LogError("Token or TokenSecret is null");
                AnimalMain.Instance.Restart();
            }

            // OAuth 1.0 requires the timestamp and nonce used here to be the same values placed in
            // the header below, so the server can recompute the signature.
            string signature = auth.GenerateSignature(uri, signParam, mConsumerKey, mConsumerSecret, token, tokenSecret, method, timestamp, nonce);
            ErrorEngine.Log("signature: " + signature);

            // Only the signature is URL-escaped here. The consumer key, token, timestamp and nonce
            // are inserted as they are.
            string authHeader = "OAuth realm=\"\", oauth_consumer_key=\"" + mConsumerKey + "\", oauth_token=\"" + token + "\", oauth_signature_method=\"HMAC-SHA1\", oauth_signature=\"" + WWW.EscapeURL(signature) + "\", oauth_timestamp=\"" + timestamp + "\", oauth_nonce=\"" + nonce + "\", oauth_version=\"1.0\"";
            httpHeaders.Add("Authorization", authHeader);
        }
		#endregion


		/// <summary>
		/// Reads until Read returns 0, taking fresh 8192-byte chunks, then copies them into one
		/// array sized exactly to the total. Example: a 20000-byte body gives segments of 8192,
		/// 8192 and 3616 bytes and a 20000-byte result. It serves responses that carry no
		/// Content-Length.
		/// </summary>
		private byte[] readToEnd(BinaryReader reader)
        {
            List<ArraySegment<byte>> segmentList = new List<ArraySegment<byte>>();
            int totalCount = 0;
            while (true)
            {
                // A new buffer on each pass keeps the earlier segments intact until the final
                // copy.
                byte[] buffer = new byte[8192];
                int len = reader.Read(buffer, 0, buffer.Length);
                if (len == 0)
                {
                    // EOF
                    break;
                }
                // Only the first len bytes of the chunk are recorded, so a short final read does
                // not pad the result.
                segmentList.Add(new ArraySegment<byte>(buffer, 0, len));
                totalCount += len;
            }
            byte[] result = new byte[totalCount];
            int offset = 0;
            foreach (ArraySegment<byte> segment in segmentList)
            {
                Buffer.BlockCopy(segment.Array, segment.Offset, result, offset, segment.Count);
                offset += segment.Count;
            }
            return result;
        }


        /// <summary>
        /// Follows the same pipeline as requestWithoutSign with four differences: it asks for gzip,
        /// logs the HttpWebResponse details, and passes the body through Util.GZIP.Decompress
        /// before UTF-8 decoding. It also sets no Accept header and does not add
        /// opensocial_viewer_id.
        /// </summary>
        private void requestWithSign(
           string url,
           string method,
           Dictionary<string, string> param,
           Dictionary<string, string> headers,
           Action<int, Hashtable, string> onSuccess,
           Action<int, Hashtable, string> onFailure)
        {
            if (string.IsNullOrEmpty(mUserAgent))
            {
                mUserAgent = WebViewEngine.Instance.GetUserAgent();
            }

            if (method.ToUpper() == "GET")
            {
                // For GET, the query is appended to the URL field and the url argument is
                // replaced.
                url = makeGetUrl(URL, param);
            }

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.KeepAlive = true;
            // The version in the user agent matches the appVersion cookie written by makeCookie.
            // The timeout is 20000 ms.
            request.UserAgent = mUserAgent + " AppVersion/1.0.2394";
            request.Timeout = 20000;
            request.ContentType = "application/json";
            request.Method = method;
            request.ContentLength = 0;
            request.Headers.Add("Accept-Encoding", "gzip");
            // HTTPヘッダを設定する
            foreach (KeyValuePair<string, string> v in headers)
            {
                request.Headers.Add(v.Key, v.Value);
            }
            // The body is the unescaped form string from joinParameter, encoded as UTF-8.
            // HttpWebRequest needs ContentLength set before GetRequestStream is opened.
            if (method.ToUpper() == "POST")
            {
                // dataのサイズは looks like --> a=1&b=2
                request.ContentType = "application/x-www-form-urlencoded";
                byte[] bodyData = Encoding.UTF8.GetBytes(joinParameter(param));
                request.ContentLength = bodyData.Length;

                using (var stream = request.GetRequestStream())
                using (var writer = new BinaryWriter(stream))
                {
                    writer.Write(bodyData);
                    writer.Flush();
                    writer.Close();
                }
            }

            // The request travels as AsyncState so the callback can end it. The callback runs off
            // the caller's thread and hands results back only through
            // CommunicationEngine.AddAction.
            request.BeginGetResponse(new AsyncCallback((ar) =>
            {
                ErrorEngine.Try(() =>
                {
                    var req = (WebRequest)ar.AsyncState;
                    WebResponse resp = null;
                    try
                    {
                        resp = req.EndGetResponse(ar);

                        if ((resp != null) && (resp.GetType() == typeof(HttpWebResponse)))
                        {

                            HttpWebResponse parameters1 = (HttpWebResponse)resp;

                            ErrorEngine.Log("StatusCode " + parameters1.StatusCode);
                            ErrorEngine.Log("StatusDescription " + parameters1.StatusDescription);
                            ErrorEngine.Log("Server " + parameters1.Server);
                            ErrorEngine.Log("CharacterSet " + parameters1.CharacterSet);
                            ErrorEngine.Log("ContentEncoding " + parameters1.ContentEncoding);
                            ErrorEngine.Log("ContentType " + parameters1.ContentType);
                            ErrorEngine.Log("ContentLength " + parameters1.ContentLength);
                            ErrorEngine.Log("ResponseUri " + parameters1.ResponseUri);
                            ErrorEngine.Log("Cookies " + parameters1.Cookies);

                        }


                        var respStm = resp.GetResponseStream();
                        var respReader = new BinaryReader(respStm);

                        // ContentLength is a long, and ReadBytes takes an int. A longer body
                        // throws here and is reported through onFailure as status 400.
                        if (resp.ContentLength > int.MaxValue)
                        {
                            throw new NotSupportedException();
                        }

                        byte[] readData;
                        int contentLength32 = (int)resp.ContentLength;

                        // -1 means the reply had no Content-Length, as with a chunked reply, so
                        // the stream is read to its end.
                        if (contentLength32 == -1)
                        {
                            readData = readToEnd(respReader);
                        }
                        else
                        {
                            readData = respReader.ReadBytes(contentLength32);
                        }

                        // It is the decompressed bytes, not the raw ones, that are decoded for
                        // onSuccess.
                        byte[] readDataContent = Util.GZIP.Decompress(readData);

                        if (onSuccess != null)
                        {
                            Jalsato.Ville.CommunicationEngine.GetInstance().AddAction(() =>
                            {
                                // headersTable stays null when the response has no headers, and
                                // SendRequest then treats an empty body as a headers-less reply.
                                Hashtable headersTable = null;
                                foreach (string key in resp.Headers.AllKeys)
                                {
                                    if (headersTable == null)
                                    {
                                        headersTable = new Hashtable();
                                    }
                                    headersTable.Add(key, resp.Headers[key]);
                                }
                                // Status 200 is reported for any response read here, whatever
                                // HttpWebResponse said.
                                onSuccess(200, headersTable, new System.Text.UTF8Encoding().GetString(readDataContent));
                            });
                        }
                    }
                    catch (Exception e)
                    {
                        // Any exception above lands here and becomes status 400 with the exception
                        // text. That includes the WebException EndGetResponse raises for a non-2xx
                        // reply. resp is still null when EndGetResponse itself threw, so the table
                        // stays empty in that case.
                        if (onFailure != null)
                        {
                            Hashtable headersTable = new Hashtable();
                            if (resp != null)
                            {
                                foreach (string key in resp.Headers.AllKeys)
                                {
                                    headersTable.Add(key, resp.Headers[key]);
                                }
                            }
                            Jalsato.Ville.CommunicationEngine.GetInstance().AddAction(() =>
                            {
                                onFailure(400, headersTable, e.ToString());
                            });
                        }
                    }
                });
            }), request);
        }

        /// <summary>
        /// Sends a web-view URL through the same request path without an action parameter. The
        /// query string is taken apart into parameters so requestWithoutSign can rebuild it, and
        /// the cookie carries the session. On success, the body text goes to onResponse after the
        /// session cookie is refreshed. A failure hides the web view before the popup or exception.
        /// </summary>
        public void SendWebContentsRequest(string url, Action<string> onResponse = null, string method = "GET")
        {
            if (method.ToUpper() != "GET")
            {
                // Any method other than GET clears the web view's URL history before the request
                // is sent.
                WebViewEngine.Instance.ClearUrlHistory();
            }

            Dictionary<string, string> httpHeaders = new Dictionary<string, string>();
            httpHeaders.Add("Cookie", makeCookie());

            Dictionary<string, object> httpParameterObj = null;

            int arg_pos = url.IndexOf('?');
            string uri = arg_pos >= 0 ? url.Substring(0, arg_pos) : url;
            // Example: "base?a=1&b=x%20y" gives uri "base" and the parts "a=1" and "b=x%20y". A
            // URL without "?" gives no parts.
            string[] parameters = arg_pos >= 0 ? url.Substring(arg_pos + 1).Split('&') : new string[0];

            for (int n = 0; n < parameters.Length; n++)
            {
                if (httpParameterObj == null)
                {
                    httpParameterObj = new Dictionary<string, object>();
                }
                string[] pair = parameters[n].Split('=');
                // Only parts with exactly one "=" are kept, so "flag" and "a=b=c" are dropped. A
                // repeated key makes Dictionary.Add throw.
                if (pair.Length == 2)
                {
                    // GET values are unescaped because makeGetUrl escapes them again. POST values
                    // stay escaped because joinParameter writes them as they are. Example: "x%20y"
                    // becomes "x y" here and "x%20y" again in the rebuilt GET query.
                    httpParameterObj.Add(pair[0], method.ToUpper() == "GET" ? Uri.UnescapeDataString(pair[1]) : pair[1]);
                }
            }

            // A null action adds no action_ entry. With no query at all, httpParameterObj stays
            // null and the parameter set starts empty apart from what requestWithoutSign adds.
            Dictionary<string, string> httpParameters = getParameters(null, httpParameterObj);

            RequestMethod method_send = null;
            method_send = requestWithoutSign;
            // uri is passed as the target, but for GET requestWithoutSign rebuilds the address
            // from the URL field and these parameters.
            method_send(uri, method, httpParameters, httpHeaders,
                (statusCode, headers, result) =>
                {
                    ErrorEngine.Try(() =>
                    {
                        ErrorEngine.Log("statusCodeW: {0}", statusCode);
                        foreach (DictionaryEntry entry in headers)
                        {
                            ErrorEngine.Log("headersW: {0} {1}", entry.Key, entry.Value);
                        }
                        ErrorEngine.Log("receivedW: {0}", result);
                        // Web-content replies refresh the shared session cookie just as API
                        // replies do.
                        setSessionId(headers);
                        if (onResponse != null)
                        {
                            onResponse(result);
                        }
                    });
                },
                (statusCode, headers, error) =>
                {
                    ErrorEngine.Try(() =>
                    {
                        ErrorEngine.Log("statusCodeW: {0}", statusCode);
                        foreach (DictionaryEntry entry in headers)
                        {
                            ErrorEngine.Log("headersW: {0} {1}", entry.Key, entry.Value);
                        }
                        ErrorEngine.Log("error: {0}", error);


                        if (statusCode <= -999 && statusCode >= -3007)
                        {
                            error = error + "(" + statusCode + ")";
                            statusCode = 400;
                        }

                        // Hidden before the error is reported. With restart true, errorPopup's
                        // handler restarts the app rather than showing the web view again.
                        WebViewEngine.Instance.SetVisibility(false);

                        string headerString = string.Empty;
                        if (headers != null)
                        {
                            headerString = new JsonData(headers).ToJson();
                        }
                        
                        // There is no restartNetworkError option on this path. A code outside
                        // NO_FATAL_STATUS_CODE always throws.
                        if(EdenErrorCodes.NO_FATAL_STATUS_CODE.Contains(statusCode)){
                            ErrorEngine.LogWarning("onFailure is called. statusCode={0}, header={1}, error={2}",statusCode, headerString, error);
                            errorPopup(statusCode, true);
                        } else {
                            throw new EdenException(statusCode, "onFailure is called. statusCode={0}, header={1}, error={2}",statusCode, headerString, error);
                        }
                    });
                }
                );
        }

        /// <summary>
        /// Shows an OK popup with the text MasterTextModel.GetErrorMessage returns for code, after
        /// hiding and disabling the web view. With restart true, the handler restarts the app. With
        /// restart false, it shows and re-enables the web view.
        /// </summary>
        private void errorPopup(int code, bool restart = false)
        {
            WebViewEngine.Instance.SetVisibility(false);
            WebViewEngine.Instance.SetEnabled(false);
            LwfPopupWindow.PostPopupDelegator popupResponse = null;
            if (restart)
            {
                popupResponse = () => {
                    AnimalMain.Instance.Restart();
                };
            }
            else
            {
                popupResponse = () => {
                    WebViewEngine.Instance.SetVisibility(true);
                    WebViewEngine.Instance.SetEnabled(true);
                };
            }
            
            ViewEngine.GetInstance().ShowPopup(
                LwfPopupWindow.WindowType.M,
                LwfPopupWindow.BackgroundType.NORMAL,
                LwfPopupWindow.Label.SHOW_OK,
                MasterTextModel.GetErrorMessage(code),
                "",
                "",
                "",
                0,
                0,
                0,
                0,
                0,
                0,
                -1,
                -1,
                null,
                null,
                () =>
                {
                    // This callback re-allows interaction through ViewEngine, separately from
                    // whatever popupResponse does.
                    ViewEngine.GetInstance().AllowInteraction();
                },
                popupResponse,
                null,
                null,
                null,
                false,
                false,
                null,
                null,
                null
                );
        }

        /// <summary>
        /// Applies the global fields of a code-200 reply under sLock: the maintenance flag reset,
        /// server time, next tutorial, notifications, the app URL when present, and a check of each
        /// reported master version against VersionModule.
        /// </summary>
        private void globalSettings(Response res)
        {
            lock(sLock)
            {
                if (AnimalMain.Instance == null)
                {
                    ErrorEngine.LogWarning("AnimalMain is null");
                }
                else {
                    // resetMaintenance.(LoginAPI will be called, AnimalMain.IsMaintenaince = true)
                    AnimalMain.Instance.IsMaintenance = false;
                }

                // A new TimeModule and a new EdenNotificationModule are created for each reply.
                // Whatever state they keep is not held on this class.
                new TimeModule().SetServerTime(res.ServerTime);
                EdenTutorialModule.SetNextTutorial(res.NextTutorial);
                new EdenNotificationModule().Set(res.Notification);
                // A missing AppURL leaves the previous value in place.
                if (res.AppURL != null)
                {
                    AnimalMain.Instance.AppURL = res.AppURL;
                }
 
                if(res.MasterVersion != null)
                {
                   foreach(string key in res.MasterVersion.Keys)
                   {
                        // Example: MasterVersion {"master_animal": {"version": "12"}} checks
                        // HasMaster("master_animal", "12", null). An entry without a string
                        // version only logs a warning carrying the whole MasterVersion.
                        if(res.MasterVersion[key] != null && res.MasterVersion[key].IsObject && res.MasterVersion[key]["version"] != null && res.MasterVersion[key]["version"].IsString)
                        {                             

                           // Each key whose version is missing locally opens its own 1002 popup,
                           // so several stale masters in one reply give several popups.
                           if(!VersionModule.HasMaster(key, res.MasterVersion[key]["version"].GetString(), null))
                           {
                               // maintenance start and reload all master mechanism
                               // call restart throughout sequence
                               errorPopup(1002, true);
                           }
                        } else {
                            ErrorEngine.LogWarning("unexpected MasterVersion={0}", res.MasterVersion.ToJson());
                        }
                   }
                }
            }
        }
        /// <summary>
        /// 200 always goes to the caller. Other codes go to the caller only when they appear in
        /// errors, so a null list means only 200. Example: with errors {20001, 20002}, code 20002
        /// gives true and code 20003 gives false.
        /// </summary>
        private bool shouldHandleByCaller(int code, List<int> errors)
        {
            if(code == 200)
            {
               return true;
            }

            if(errors != null)
            {
                foreach(int errorCode in errors)
                {
                    if(errorCode == code)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True when code is in EdenErrorCodes.NO_RESTART. SendRequest then shows errorPopup(code)
        /// without a restart instead of throwing.
        /// </summary>
        private bool dontRestart(int code)
        {
            foreach(int dontRestartCode in EdenErrorCodes.NO_RESTART)
            {
                if(dontRestartCode == code)
                {
                    return true;
                }
            }
            return false;
        }


        #region "requestWithoutSign"
        /// <summary>
        /// Issues one HttpWebRequest and reports back asynchronously. onSuccess gets 200, the
        /// headers and the UTF-8 body. onFailure gets 400, whatever headers were read and the
        /// exception text. Both are queued through CommunicationEngine.AddAction rather than
        /// invoked on the response thread.
        /// </summary>
        private void requestWithoutSign(
           string url,
           string method,
           Dictionary<string, string> param,
           Dictionary<string, string> headers,
           Action<int, Hashtable, string> onSuccess,
           Action<int, Hashtable, string> onFailure)
        {
            // Overwrites any value the caller put under opensocial_viewer_id, and changes the
            // caller's dictionary, since param is the same object SendRequest built.
            param["opensocial_viewer_id"] = Platform.GetLocalUser().id;
            if (string.IsNullOrEmpty(mUserAgent))
            {
                mUserAgent = WebViewEngine.Instance.GetUserAgent();
            }

            if (method.ToUpper() == "GET")
            {
                // The query is built on the URL field, not on url. The debug lines below print the
                // full address, parameter values included.
                url = makeGetUrl(URL, param);
                Debug.Log("***************************************");
                Debug.Log(@"URL :: " + url.ToString());
                Debug.Log("***************************************");
            }

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.KeepAlive = true; 
            request.UserAgent = mUserAgent + " AppVersion/1.0.2394";
            request.Timeout = 20000;
            // Asks for JSON. For GET, ContentLength stays 0 because there is no body.
            request.Accept = "application/json";
            request.ContentType = "application/json";
            request.Method = method;  
            request.ContentLength = 0; 
          
            // HTTPヘッダを設定する
            foreach (KeyValuePair<string, string> v in headers)
            {
                // The Cookie header from makeCookie is added here as raw text, so the session
                // segment reaches the server unchanged.
                request.Headers.Add(v.Key, v.Value);
            }

			
            if (method.ToUpper() == "POST")
            {
                // dataのサイズは looks like --> a=1&b=2
                request.ContentType = "application/x-www-form-urlencoded";
                // Example body: {"action_api_x": "true", "id": "5"} becomes
                // "action_api_x=true&id=5&", encoded as UTF-8.
                byte[] bodyData = Encoding.UTF8.GetBytes(joinParameter(param));
                request.ContentLength = bodyData.Length;

                using (var stream = request.GetRequestStream())
                using (var writer = new BinaryWriter(stream))
                {
                    writer.Write(bodyData);
                    writer.Flush();
                    writer.Close();
                }
            }

            // AsyncState carries the request so the callback can call EndGetResponse on it.
            request.BeginGetResponse(new AsyncCallback((ar) =>
            {
                ErrorEngine.Try(() =>
                {
                    var req = (WebRequest)ar.AsyncState;
                    WebResponse resp = null;
                    try
                    {
                        resp = req.EndGetResponse(ar);
                        var respStm = resp.GetResponseStream();
                        var respReader = new BinaryReader(respStm);

                        // ReadBytes takes an int, so a longer declared body throws and ends up in
                        // onFailure as status 400.
                        if (resp.ContentLength > int.MaxValue)
                        {
                            throw new NotSupportedException();
                        }

                        int contentLength32 = (int)resp.ContentLength;
                        byte[] readData;
                        // -1 means no Content-Length was sent, so readToEnd drains the stream.
                        // Otherwise exactly the declared number of bytes is read.
                        if (contentLength32 == -1)
                        {
                            readData = readToEnd(respReader);
                        }
                        else
                        {
                            readData = respReader.ReadBytes(contentLength32);
                        }
                        // The stream is closed after reading. The header table is built later
                        // inside the queued action from resp, which the closure keeps referenced.
                        respStm.Close();

                        if (onSuccess != null)
                        {
                            Jalsato.Ville.CommunicationEngine.GetInstance().AddAction(() =>
                            {
                                Hashtable headersTable = null;
                                foreach (string key in resp.Headers.AllKeys)
                                {
                                    if (headersTable == null)
                                    {
                                        headersTable = new Hashtable();
                                    }
                                    headersTable.Add(key, resp.Headers[key]);
                                }
                                // No gzip is requested on this path, so the raw bytes are decoded
                                // directly. Status 200 is reported for every response read.
                                onSuccess(200, headersTable, new System.Text.UTF8Encoding().GetString(readData));
                            });
                        }
                    }
                    catch (Exception e)
                    {
                        if (onFailure != null)
                        {
                            Hashtable headersTable = new Hashtable();
                            if (resp != null)
                            {
                                foreach (string key in resp.Headers.AllKeys)
                                {
                                    headersTable.Add(key, resp.Headers[key]);
                                }
                            }
                            Jalsato.Ville.CommunicationEngine.GetInstance().AddAction(() =>
                            {
                                // Every exception, including the WebException EndGetResponse
                                // raises for a non-2xx reply, becomes status 400. The real HTTP
                                // status survives only in the exception text.
                                onFailure(400, headersTable, e.ToString());
                            });
                        }
                    }
                });
            }), request);
        }
        #endregion

		#region "ApplicationLogin"
        /// <summary>
        /// Sends the "login" action with the Authorizer session hash and does not block
        /// interaction. For this action, an error code of 10000 also attaches the signature
        /// parameters to the exception message.
        /// </summary>
        public void ApplicationLogin(Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("session_hash", Authorizer.GetSessionHash());
            
            List<int> errs = errors;
            // Positional flags: wait false, GET, signalRequired false, restartNetworkError true.
            SendRequest("login", parameter, onResponse, null, false, "GET", errs, false, true);
        }
		#endregion


		#region "MasterLoad"
        /// <summary>
        /// Two-stage master download. It first asks for "master_version", then groups the masters
        /// whose versions VersionModule lacks by download_group, fires one loadMaster request per
        /// group, and reports completion with onResponse(null) once every group's event is set.
        /// Example: stale masters a and b in group g1 and c in group g2 give two requests and two
        /// events.
        /// </summary>
        public void MasterLoad(Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            List<string> master_name_list = new List<string>();
            master_name_list.Add("master_version");

            parameter.Add("master_name_list", master_name_list);

            List<int> errs = errors;
            SendRequest("api_master_load", parameter,
                (Response res) =>
                {
                    new DataUpdatingProgressModule().UpdateProgress(DataUpdatingProgressModule.Progress.FinishedApiMasterVersionLoad);
                    // Data[0] is read as an object keyed by master name. Each entry holds the
                    // string fields "version" and "download_group".
                    JsonData data = res.Data[0];

                    Dictionary<string, List<KeyValuePair<string, string>>> downloadGroupList = new Dictionary<string, List<KeyValuePair<string, string>>>();
                    foreach(string key in data.Keys)
                    {
                        string masterVersion = data[key]["version"].GetString();
                        // HasMaster receives both the server key and its converted name, for
                        // example "master_animal_data" and "AnimalData".
                        if(!VersionModule.HasMaster(key, masterVersion, convertMasterName(key)))
                        {
                            string downloadGroup = data[key]["download_group"].GetString();
                            if(!downloadGroupList.ContainsKey(downloadGroup))
                            {
                                downloadGroupList.Add(downloadGroup, new List<KeyValuePair<string, string>>());
                            }
                            downloadGroupList[downloadGroup].Add(new KeyValuePair<string, string>(key, masterVersion));
                        }
                    }

                    // The array is sized to the number of groups, so each group fills exactly one
                    // slot before loadMaster is called.
                    ManualResetEvent[] events = new ManualResetEvent[downloadGroupList.Count];
                    int i = 0;
                    foreach(string key in downloadGroupList.Keys)
                    {
                        ManualResetEvent completed = new ManualResetEvent(false);
                        events[i++] = completed;
                        loadMaster(downloadGroupList[key], completed);
                    }
                    // When nothing is stale, no requests go out and onResponse(null) runs at once
                    // on this path, without the waiting thread.
                    if (events.Length == 0) { onResponse(null); return; }

                    WaitMasterCompletionParam param = new WaitMasterCompletionParam();
                    param.events = events;
                    param.onResponse = onResponse;

                    // WaitAll blocks, so it runs on its own thread rather than inside this
                    // response handler. WaitHandle.WaitAll accepts at most 64 handles, which
                    // limits the number of download groups.
                    Thread thread = new Thread(waitMasterCompletion);
                    thread.Start(param);
                },
                null,
                false,
                "GET",
                errs,
                false,
                true
            );
        }

        /// <summary>
        /// Requests the listed masters in one call. On reply, it saves each entry's JSON as UTF-8
        /// bytes under the converted name and records the version under the raw key. res.Data is
        /// matched to masters by position, so the reply must list them in request order. completed
        /// is set only after every entry is saved.
        /// </summary>
        private void loadMaster(List<KeyValuePair<string, string>> masters, ManualResetEvent completed)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            List<string> master_name_list = new List<string>();
            foreach (KeyValuePair<string, string> item in masters) 
            {
                master_name_list.Add(item.Key);
            }
            parameter.Add("master_name_list", master_name_list);

            SendRequest("api_master_load", parameter,
                (Response res) =>
                {
                    int j =0;
                    foreach (KeyValuePair<string, string> item in masters)
                    {
                        // j walks res.Data in step with the masters list.
                        byte[] masterData = Encoding.UTF8.GetBytes(res.Data[j++].ToJson());
                        MasterDataModule module = new MasterDataModule();
                        module.Save(convertMasterName(item.Key), masterData);
                        // The version is saved after the data, so VersionModule reports the new
                        // version only once its data has been written.
                        VersionModule.Save(item.Key, item.Value);
                    }
                    completed.Set();
                },
                null,
                false,
                "GET",
                null,
                false,
                true
            );
        }

        /// <summary>
        /// Carries the events and the callback through Thread.Start's single object argument.
        /// </summary>
        public class WaitMasterCompletionParam
        {
            public ManualResetEvent[] events;
            public Action<Response> onResponse;
        }

        /// <summary>
        /// Runs on the thread MasterLoad starts. It blocks until every group has signalled, then
        /// queues onResponse(null) through AddAction instead of calling it on this thread.
        /// </summary>
        private void waitMasterCompletion(object o)
        {
            WaitMasterCompletionParam param = (WaitMasterCompletionParam)o;
            WaitHandle.WaitAll(param.events);
            Jalsato.Ville.CommunicationEngine.GetInstance().AddAction(() => 
            {
                param.onResponse(null);
            });
        }

        /// <summary>
        /// Drops the first "_" segment and joins the rest, upper-casing the first letter of each.
        /// Example: "master_animal_data" gives "AnimalData". A name without an underscore gives an
        /// empty string, and an empty later segment, as in "a__b", makes letters[0] throw.
        /// </summary>
        private string convertMasterName(string name)
        {
            StringBuilder builder = new StringBuilder();
            string[] names = name.Split('_');
            for(int i = 1; i < names.Length; i += 1)
            {
                char[] letters = names[i].ToCharArray();
                letters[0] = Char.ToUpper(letters[0]);
                builder.Append(new string(letters));
            }

            return builder.ToString();
        }
		#endregion


       public void ServerLoad(Action<Response> onResponse, List<int> errors = null)
        {
                    
            // No parameters and no interaction block, so only action_api_server_load and
            // opensocial_viewer_id are sent.
            SendRequest("api_server_load", null, onResponse, null, false, "GET", errors, false, true);
        }

		#region "BootData"
        public void BootData(Action<Response> onResponse, List<int> errors = null)
        {
            // Goes through CommunicationEngine.AddRequest as a Request instead of calling
            // SendRequest, so its sending and dispatch are decided there.
            CommunicationEngine.GetInstance().AddRequest(new Request("api_boot", null, onResponse, errors, true), true);
        }
		#endregion

		#region "RecommendIslandLoad"
        public void RecommendIslandLoad(Action<Response> onResponse, List<int> errors = null)
        {
            // Takes the same queued path as BootData, with no parameters.
            CommunicationEngine.GetInstance().AddRequest(new Request("api_recommend_island_load", null, onResponse, errors, true), true);
        }
		#endregion


		#region "NeighborIncentivePickup"
        public void NeighborIncentivePickup(long neighborId, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            // Like most wrappers below, it sends numbers as decimal strings and sets wait true, so
            // interaction stays blocked until the reply. It uses GET, skips the OnReceive signal
            // and lets transport failures reach the restart path.
            parameter.Add("neighbor_user_id", neighborId.ToString());

            SendRequest("api_neighbor_incentive_pickup", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "NeighborRandomBoxIncentivePickup"
        public void NeighborRandomBoxIncentivePickup(long neighborId, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("neighbor_user_id", neighborId.ToString());

            int fromAnimal = 0;
            RandomBoxNeighborModel neighborModel = RandomBoxNeighborModel.Get(NeighborGarden.mFriendGardenIslandMasterId, true);
            // from_animal is "1" when the RandomBoxNeighborModel for
            // NeighborGarden.mFriendGardenIslandMasterId reports IsFriendAnimal, and "0"
            // otherwise.
            if (neighborModel.IsFriendAnimal)
            {
                fromAnimal = 1;
            }
            parameter.Add("from_animal", fromAnimal.ToString());

            SendRequest("api_neighbor_box_open", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "ShareAnimal"
        public void ShareAnimal(int animalMasterId, int step, int shareType, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("animal_master_id", animalMasterId.ToString());
            parameter.Add("step", step.ToString());
            parameter.Add("share_type", shareType.ToString());

            SendRequest("api_share_animal", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "ShareFortune"
        public void ShareFortune(int shareType, int fortuneId, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("share_type", shareType.ToString());
            parameter.Add("fortune_id", fortuneId.ToString());

            SendRequest("api_share_fortune", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "FollowLoad"
        /// <summary>
        /// Defaults to list_type 0, starting at offset 0, with 20 entries per page.
        /// </summary>
        public void FollowLoad(int list_type = 0, int offset = 0, int limit = 20, Action<Response> onResponse = null, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("list_type", list_type.ToString());
            parameter.Add("offset", offset.ToString());
            parameter.Add("limit", limit.ToString());
            SendRequest("api_follow_load", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "FollowAdd"
        public void FollowAdd(long followUserId, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("follow_user_id", followUserId.ToString());
            SendRequest("api_follow_add", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "FollowRemove"
        public void FollowRemove(long followUserId, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("follow_user_id", followUserId.ToString());
            SendRequest("api_follow_remove", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "IgnoreCheck"
        public void IgnoreCheck(long targetUserId, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("target_user_id", targetUserId.ToString());
            SendRequest("api_ignorecheck", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

        public void MinigameCheck(int skipHeartRecovery = 0, bool isWait = false, Action<Response> onResponse = null, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("skip_heart_recovery", skipHeartRecovery.ToString());
            // Unlike most wrappers, blocking is optional here: isWait decides whether interaction
            // is locked during the call.
            bool isWaiting = isWait;

            SendRequest("api_minigame_check", parameter, onResponse, null, isWaiting, "GET", errors, false, true);
           
        }

        public void MinigameHelpLoad(int limit = 20, int offset = 0, Action<Response> onResponse = null, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("limit", limit.ToString());
            parameter.Add("offset", offset.ToString());

            SendRequest("api_minigame_help_load", parameter, onResponse, null, true, "GET", errors, false, true);
        }

        public void MinigameStart(int minigameMasterId, long[] animalInstanceIds, long helpUserId, int helpAnimalId, Action<Response> onResponse = null, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("minigame_master_id", minigameMasterId.ToString());
            // Copying into a List<long> routes the ids through getParameters' List<long> branch,
            // giving animal_instance_ids[0], [1], and so on. A null array makes the List
            // constructor throw ArgumentNullException.
            parameter.Add("animal_instance_ids", new List<long>(animalInstanceIds));
            parameter.Add("help_user_id", helpUserId.ToString());
            parameter.Add("help_animal_id", helpAnimalId.ToString());

            SendRequest("api_minigame_start", parameter, onResponse, null, true, "GET", errors, false, true);
        }

        public void MinigameRestart(string minigameInstanceId, Action<Response> onResponse = null, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("minigame_instance_id", minigameInstanceId);

            SendRequest("api_minigame_restart", parameter, onResponse, null, true, "GET", errors, false, true);
        }

        public void MinigameContinue(string minigameInstanceId, Action<Response> onResponse = null, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("minigame_instance_id", minigameInstanceId);

            SendRequest("api_gem_continue_minigame", parameter, onResponse, null, true, "GET", errors, false, true);
        }

        public void AnimalCharmEquip(long instanceId, int charmMasterId, Action<Response> onResponse = null, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("instance_id", instanceId.ToString());
            parameter.Add("charm_master_id", charmMasterId.ToString());

            SendRequest("api_animal_charm_equip", parameter, onResponse, null, true, "GET", errors, false, true);
        }

        public void AnimalCharmUnequip(long instanceId, Action<Response> onResponse = null, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("instance_id", instanceId.ToString());

            SendRequest("api_animal_charm_unequip", parameter, onResponse, null, true, "GET", errors, false, true);
        }

        public void MinigameEnd(string minigameInstanceId, int score, bool forceEnd = false, Action<Response> onResponse = null, Action onFailure = null, List<int> errors = null)
        {
            // A normal end sends restartNetworkError false, so a transport failure only calls
            // onFailure. forceEnd adds force_end=1 and lets a failure go on to the popup or
            // exception path.
            bool restartNetworkError = false;
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("minigame_instance_id", minigameInstanceId);
            parameter.Add("score", score.ToString());

            if (forceEnd)
            {
                parameter.Add("force_end", "1");
                restartNetworkError = true;
            }

            SendRequest("api_minigame_end", parameter, onResponse, onFailure, true, "GET", errors, false, restartNetworkError);
        }


		#region "IslandMove"
        public void IslandMove(int islandId, Action<Response> onResponse = null, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("island_master_id", islandId.ToString());
            SendRequest("api_island_move", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "IslandLoad"
        public void IslandLoad(long visitedUserId, int type, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("visited_user_id", visitedUserId.ToString());
            parameter.Add("type", type.ToString());
			List<int> errs = errors;
            // Uses SendRequest's defaults: no interaction block, no OnReceive signal, and
            // restartNetworkError true.
            SendRequest("api_island_load", parameter, onResponse, null, false, "GET", errs);
        }
		#endregion

		#region "InviteCommit"
        public void InviteCommit(string friendcode, Action<Response> onResponse = null, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("friendcode", friendcode);
			SendRequest("api_invite_commit", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "PlantRemove"
        public void PlantRemove(int islandMasterId, long[] instanceIds, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("island_master_id", islandMasterId.ToString());
            // Example: instanceIds {11, 12} go out as instance_ids[0]=11 and instance_ids[1]=12,
            // next to island_master_id.
            parameter.Add("instance_ids", new List<long>(instanceIds));
			SendRequest("api_plant_remove", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "PlantStoredSell"
        public void PlantStoredSell(int[] masterIds, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            // int ids use getParameters' List<int> branch. Example: {3, 4} gives
            // plant_master_ids[0]=3 and plant_master_ids[1]=4.
            parameter.Add("plant_master_ids", new List<int>(masterIds));

			SendRequest("api_plant_stored_sell", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "DecorationStoredSell"
        public void DecorationStoredSell(int[] masterIds, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("decoration_master_ids", new List<int>(masterIds));
			SendRequest("api_decoration_stored_sell", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "DecorationMove"
        public void DecorationMove(int islandMasterId, long instanceId, int x, int y, int direction, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("island_master_id", islandMasterId.ToString());
            parameter.Add("instance_id", instanceId.ToString());
            parameter.Add("x", x.ToString());
            parameter.Add("y", y.ToString());
            // Position and facing are sent as separate decimal strings x, y and direction.
            parameter.Add("direction", direction.ToString());
			SendRequest("api_decoration_move", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "DecorationSell"
        public void DecorationSell(int islandMasterId, long[] instanceIds, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("island_master_id", islandMasterId.ToString());
            parameter.Add("instance_ids", new List<long>(instanceIds));
			SendRequest("api_decoration_sell", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "DecorationStored"
        public void DecorationStored(int islandMasterId, long instanceId, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("island_master_id", islandMasterId.ToString());
            parameter.Add("instance_id", instanceId.ToString());
			SendRequest("api_decoration_stored", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "AnimalSell"
        public void AnimalSell(int islandMasterId, long[] instanceIds, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("island_master_id", islandMasterId.ToString());
            parameter.Add("instance_ids", new List<long>(instanceIds));
			SendRequest("api_animal_sell", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "AnimalMove"
        public void AnimalMove(int islandMasterId, long instanceId, int x, int y, int direction, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("island_master_id", islandMasterId.ToString());
            parameter.Add("instance_id", instanceId.ToString());
            parameter.Add("x", x.ToString());
            parameter.Add("y", y.ToString());
            parameter.Add("direction", direction.ToString());
			SendRequest("api_animal_move", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "AnimalPut"
        public void AnimalPut(long instanceId, int islandMasterId, int x, int y, int direction, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("instance_id", instanceId.ToString());
            parameter.Add("island_master_id", islandMasterId.ToString());
            parameter.Add("x", x.ToString());
            parameter.Add("y", y.ToString());
            parameter.Add("direction", direction.ToString());
			SendRequest("api_animal_put", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "AnimalGrowth"
        public void AnimalGrowth(long baseInstanceId, long useInstanceId, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("base_instance_id", baseInstanceId.ToString());
            parameter.Add("use_instance_id", useInstanceId.ToString());
			SendRequest("api_animal_growth", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "AnimalBreeding"
        public void AnimalBreeding(long baseInstanceId, long materialInstanceId, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("base_instance_id", baseInstanceId.ToString());
            parameter.Add("material_instance_id", materialInstanceId.ToString());
			SendRequest("api_animal_breeding2", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion
		#region "AnimalBreedingCommit"
        public void AnimalBreedingCommit(Action<Response> onResponse, List<int> errors = null)
        {
            // With null parameters, only action_api_animal_breeding_commit2 and
            // opensocial_viewer_id are sent.
            SendRequest("api_animal_breeding_commit2", null, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion
		#region "AnimalBreedingRetry"
        public void AnimalBreedingRetry(int routeCode, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("route_code", routeCode.ToString());
            SendRequest("api_gem_animal_breedingretry2", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "AnimalBreedingBorn"
        public void AnimalBreedingBorn(int islandMasterId, long instanceId, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("island_master_id", islandMasterId.ToString());
            parameter.Add("instance_id", instanceId.ToString());
			SendRequest("api_animal_breeding_born", parameter, onResponse, null, true, "GET", errors, false, true);
        }

        
		#endregion

		#region "AnimalBreedingMove"
        public void AnimalBreedingMove(int islandMasterId, long instanceId, int x, int y, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("island_master_id", islandMasterId.ToString());
            parameter.Add("instance_id", instanceId.ToString());
            parameter.Add("x", x.ToString());
            parameter.Add("y", y.ToString());
			SendRequest("api_animal_breeding_move", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "AnimalLeaderedit"
        public void AnimalLeaderedit(long animalInstanceId, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("animal_instance_id", animalInstanceId.ToString());
			SendRequest("api_animal_leaderedit", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "AnimalStored"
        public void AnimalStored(long[] instanceIds, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("instance_ids", new List<long>(instanceIds));
			SendRequest("api_animal_stored", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "Check"
        public void Check(bool skipPlantGrowth, bool checkBreedingGrowth, Action<Response> onResponse, List<int> errors = null, bool restartNetworkError = true)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            // Each flag is sent as "1" only when true. A false flag leaves its key out rather than
            // sending "0".
            if (skipPlantGrowth) {
                parameter.Add("skip_plant_growth", "1");
            }
            if (checkBreedingGrowth) {
                parameter.Add("check_breeding_growth", "1");
            }
            // Queued through AddRequest. The Request receives restartNetworkError directly, so
            // callers can silence transport failures for this check.
            CommunicationEngine.GetInstance().AddRequest(new Request("api_check", parameter, onResponse, errors, restartNetworkError), true);
        }
		#endregion

		#region "UserPresentGet"
        public void UserPresentGet(List<string> instanceIds, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            // The ids go under the short key "p", as p[0], p[1], and so on.
            parameter.Add("p", instanceIds);
            SendRequest("api_present_get", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "UserPresentLoad"
        public void UserPresentLoad(Action<Response> onResponse, List<int> errors = null)
        {
			SendRequest("api_present_load", null, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "TutorialEnd"
        public void TutorialEnd(int tutorialId, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("tutorial_id", tutorialId.ToString());

            List<int> errs = errors;
            // Sent without blocking interaction and with SendRequest's other defaults.
            SendRequest("api_tutorial_end", parameter, onResponse, null, false, "GET", errs);
        }
		#endregion

		#region "TutorialUpdate"
        public void TutorialUpdate(int tutorialId, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            // tutorialId is sent under "tutorial_bit", not under "tutorial_id" as TutorialEnd
            // does.
            parameter.Add("tutorial_bit", tutorialId.ToString());

            List<int> errs = errors;
            SendRequest("api_tutorial_update", parameter, onResponse, null, false, "GET", errs);
        }
		#endregion

		#region "ResetNotification"
        /// <summary>
        /// Sends api_check directly with both growth options fixed and no onResponse. A 200 reply
        /// therefore only runs globalSettings, and any other code goes to the popup-or-throw path.
        /// </summary>
        public void ResetNotification(string notification, List<int> targetIds = null,  List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("reset_notification", notification);
            parameter.Add("skip_plant_growth", "1");
            parameter.Add("check_breeding_growth", "0");
            // When present, the target ids are expanded by the List<int> branch into
            // target_ids[0], [1], and so on.
            if (targetIds != null) {
                parameter.Add("target_ids", targetIds);
            }
            List<int> errs = errors;
            SendRequest("api_check", parameter, null, null, false, "GET", errs);
        }
		#endregion

 
		#region "AnimalCome"
        public void AnimalCome(long instanceId, int islandMasterId, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("instance_id", instanceId.ToString());
            parameter.Add("island_master_id", islandMasterId.ToString());
            SendRequest("api_animal_come", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "AnimalHuntSkip"
        public void AnimalHuntSkip(long instanceId, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("instance_id", instanceId.ToString());
            SendRequest("api_animal_huntskip", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "AnimalHunt"
        public void AnimalHunt(string huntId, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("hunt_id", huntId);
            SendRequest("api_animal_hunt", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		
        public void AnimalGemHunt(string huntId, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("hunt_id", huntId);
            SendRequest("api_gem_animal_hunt", parameter, onResponse, null, true, "GET", errors, false, true);
        }

		#endregion

        #region "AnimalHuntEnd"
        public void AnimalHuntEnd(string huntId, int isQuit, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("hunt_id", huntId);
            // isQuit is sent as a decimal string, so callers choose the value rather than passing
            // a bool.
            parameter.Add("is_quit", isQuit.ToString());
            SendRequest("api_animal_huntend", parameter, onResponse, null, true, "GET", errors, false, true);
        }
        #endregion

        #region "GemSaleend"
        public void GemSaleend(int routeCode, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("route_code", routeCode.ToString());
            SendRequest("api_gem_saleend", parameter, onResponse, null, true, "GET", errors, false, true);
        }
        #endregion

        #region "GemReducePlantgrowth"
        public void GemReducePlantgrowth(long instanceId, int routeCode, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("instance_id", instanceId.ToString());
            parameter.Add("route_code", routeCode.ToString());
            SendRequest("api_gem_reduce_plantgrowth", parameter, onResponse, null, true, "GET", errors, false, true);
        }
        #endregion

        #region "GemReduceBreeding"
        public void GemReduceBreeding(long instanceId, int routeCode, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("instance_id", instanceId.ToString());
            parameter.Add("route_code", routeCode.ToString());
            SendRequest("api_gem_reduce_breeding", parameter, onResponse, null, true, "GET", errors, false, true);
        }
        #endregion

        #region "GemContinueAnimalhunt"
        public void GemContinueAnimalhunt(string huntId, int routeCode, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("hunt_id", huntId);
            parameter.Add("route_code", routeCode.ToString());
            SendRequest("api_gem_continue_animalhunt", parameter, onResponse, null, true, "GET", errors, false, true);
        }
        #endregion

        #region "GemExpandPlantmax"
        public void GemExpandPlantmax(int routeCode, bool isDiscount, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("route_code", routeCode.ToString());
            // isDiscount is sent as "1" or "0". The Expand wrappers below differ only in their
            // action name.
            parameter.Add("is_discount", isDiscount ? "1" : "0");
            SendRequest("api_gem_expand_plantmax", parameter, onResponse, null, true, "GET", errors, false, true);
        }
        #endregion

        #region "GemExpandAnimalmax"
        public void GemExpandAnimalmax(int routeCode, bool isDiscount, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("route_code", routeCode.ToString());
            parameter.Add("is_discount", isDiscount ? "1" : "0");
            SendRequest("api_gem_expand_animalmax", parameter, onResponse, null, true, "GET", errors, false, true);
        }
        #endregion

        #region "GemExpandAnimalStoredmax"
        public void GemExpandAnimalStoredmax(int routeCode, bool isDiscount, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("route_code", routeCode.ToString());
            parameter.Add("is_discount", isDiscount ? "1" : "0");
            SendRequest("api_gem_expand_animalstoredmax", parameter, onResponse, null, true, "GET", errors, false, true);
        }
        #endregion

        #region "GemExpandStoredmax"
        public void GemExpandStoredmax(int routeCode, bool isDiscount, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("route_code", routeCode.ToString());
            parameter.Add("is_discount", isDiscount ? "1" : "0");
            SendRequest("api_gem_expand_storedmax", parameter, onResponse, null, true, "GET", errors, false, true);
        }
        #endregion

        #region "GemExpandBreedingmax"
        public void GemExpandBreedingmax(int routeCode, bool isDiscount, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("route_code", routeCode.ToString());
            parameter.Add("is_discount", isDiscount ? "1" : "0");
            SendRequest("api_gem_expand_breedingmax", parameter, onResponse, null, true, "GET", errors, false, true);
        }
        #endregion

        #region "GemPurchaseLp"
        public void GemPurchaseLp(int masterId, int routeCode, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("master_id", masterId.ToString());
            parameter.Add("route_code", routeCode.ToString());
            SendRequest("api_gem_purchase_lp", parameter, onResponse, null, true, "GET", errors, false, true);
        }
        #endregion

        #region "GemPurchasePlant"
        public void GemPurchasePlant(int islandMasterId, int masterId, int x, int y, int routeCode, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("island_master_id", islandMasterId.ToString());
            parameter.Add("shop_master_id", masterId.ToString());
            // Single coordinates are wrapped in one-element lists so they go out as x_list[0] and
            // y_list[0].
            parameter.Add("x_list", new List<string>() { x.ToString() });
            parameter.Add("y_list", new List<string>() { y.ToString() });
            parameter.Add("route_code", routeCode.ToString());
            SendRequest("api_gem_purchase_plant", parameter, onResponse, null, true, "GET", errors, false, true);
        }
        #endregion

        #region "GemPurchaseDecoration"
        public void GemPurchaseDecoration(int islandMasterId, int masterId, int x, int y, int direction, int routeCode, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("island_master_id", islandMasterId.ToString());
            parameter.Add("shop_master_id", masterId.ToString());
            parameter.Add("x_list", new List<string>() { x.ToString() });
            parameter.Add("y_list", new List<string>() { y.ToString() });
            parameter.Add("direction", direction.ToString());
            parameter.Add("route_code", routeCode.ToString());
            SendRequest("api_gem_purchase_decoration", parameter, onResponse, null, true, "GET", errors, false, true);
        }
        #endregion

        #region "GemPurchaseHeart"
        public void GemPurchaseHeart(int routeCode, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("route_code", routeCode.ToString());
            SendRequest("api_gem_purchase_heart", parameter, onResponse, null, true, "GET", errors, false, true);
        }
        #endregion

        #region "GemAnimalGrowth"
        public void GemAnimalGrowth(long baseInstanceId, long useInstanceId, int routeCode, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("base_instance_id", baseInstanceId.ToString());
            parameter.Add("use_instance_id", useInstanceId.ToString());
            parameter.Add("route_code", routeCode.ToString());
            SendRequest("api_gem_animal_growth", parameter, onResponse, null, true, "GET", errors, false, true);
        }
        #endregion

        #region "GemAnimalBreeding"
        public void GemAnimalBreeding(long baseInstanceId, long materialInstanceId, int routeCode, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("base_instance_id", baseInstanceId.ToString());
            parameter.Add("material_instance_id", materialInstanceId.ToString());
            parameter.Add("route_code", routeCode.ToString());
            SendRequest("api_gem_animal_breeding2", parameter, onResponse, null, true, "GET", errors, false, true);
        }
        #endregion

        #region "ConcentrationStart"
        public void ConcentrationStart(int medalMasterId, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("medal_master_id", medalMasterId.ToString());
            SendRequest("api_concentration_start", parameter, onResponse, null, true, "GET", errors, false, true);
        }
        #endregion

        #region "ConcentrationOpen"
        public void ConcentrationOpen(int selectedId, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("selected_id", selectedId.ToString());
            SendRequest("api_concentration_open", parameter, onResponse, null, true, "GET", errors, false, true);
        }
        #endregion

        #region "ConcentrationEnd"
        public void ConcentrationEnd(string concentrationInstanceId, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            // Instance ids here are strings from the server and are passed through unchanged.
            // makeGetUrl escapes them in the query.
            parameter.Add("concentration_instance_id", concentrationInstanceId);
            SendRequest("api_concentration_end", parameter, onResponse, null, true, "GET", errors, false, true);
        }
        #endregion

        #region "ConcentrationGemContinue"
        public void ConcentrationGemContinue(string concentrationInstanceId, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("concentration_instance_id", concentrationInstanceId);
            SendRequest("api_gem_continue_concentration", parameter, onResponse, null, true, "GET", errors, false, true);
        }
        #endregion

        #region "SerialcodeCommit"
        public void SerialcodeCommit(string serialcode, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("code", serialcode);
            SendRequest("api_serialcode_commit", parameter, onResponse, null, true, "GET", errors, false, true);
        }
        #endregion

		#region "NicknamePut"
        public void NicknamePut(string nickname, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("nickname", nickname);
            // The nickname travels in the GET query, where makeGetUrl escapes it with
            // Uri.EscapeDataString.
            SendRequest("api_user_nickname_put", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "GachaLoad"
        public void GachaLoad(int gachaMasterId, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("gacha_master_id", gachaMasterId.ToString());
            SendRequest("api_gacha_load", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "GachaLottery"
        public void GachaLottery(int gachaMasterId, int lotteryType, int lotteryCount, int priceType, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("gacha_master_id", gachaMasterId.ToString());
            parameter.Add("lottery_type", lotteryType.ToString());
            parameter.Add("lottery_count", lotteryCount.ToString());
            // All four gacha values are sent as decimal strings. priceType is also part of
            // GachaValidate, which sends it the same way.
            parameter.Add("price_type", priceType.ToString());
            SendRequest("api_gacha_lottery", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "GachaValidate"
        public void GachaValidate(int gachaMasterId, int priceType, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("gacha_master_id", gachaMasterId.ToString());
            parameter.Add("price_type", priceType.ToString());
            SendRequest("api_gacha_validate", parameter, onResponse, null, true, "GET", errors, false, true);
        }
		#endregion

		#region "DebugReport"
        public void DebugReport(string message)
        {
        }
		#endregion

		#region "CoinBalanceGet"
        public void CoinBalanceGet(Action<Response> onResponse, List<int> errors = null)
        {
            // restartNetworkError is false and there is no onFailure, so a transport failure ends
            // with no callback, popup or exception.
            SendRequest("api_coin_balance", null, onResponse, null, false, "GET", errors, false, false);
        }
		#endregion


        #region "makeCookie"
        /// <summary>
        /// Example: with app type 1 and a stored session "eden_sessid=abc", it returns
        /// "uatype=android-app; appVersion=1.0.2394; appType=1; eden_sessid=abc".
        /// </summary>
        private string makeCookie()
        {
            string httpCookie = string.Empty;

            httpCookie += "uatype=" + androidUaName + "; ";
            httpCookie += "appVersion=1.0.2394; ";

            Platform.AppType appType = Platform.GetAppType();
            // The app type is sent as its enum's integer value.
            httpCookie += "appType=" + (int)appType + "; ";

            // sessionId already contains the "eden_sessid=" prefix. When it is empty, the cookie
            // ends with the trailing "; " of appType.
            httpCookie += sessionId;

            return httpCookie;
        }
        #endregion

		#region "sessionId"
        public static bool HasSessionId()
        {
            // Static, so it reflects the session captured by any instance.
            return !String.IsNullOrEmpty(sessionId);
        }

        public static void ClearSessionId()
        {
            // Calling this twice in a row overwrites the backup with the empty string, and the
            // original session is lost.
            tmpSessionId = sessionId;
            sessionId = string.Empty;
        }

        public static void RestoreSessionId()
        {
            // Without a prior ClearSessionId, this sets sessionId to whatever the backup holds,
            // which starts out empty.
            sessionId = tmpSessionId;
            tmpSessionId = string.Empty;
        }

        /// <summary>
        /// Splits the Set-Cookie value on ";" and keeps the first segment that begins with
        /// "eden_sessid=". Example: "eden_sessid=xyz; path=/" stores "eden_sessid=xyz". If no
        /// segment matches, or there is no Set-Cookie header, the stored session is left unchanged.
        /// </summary>
        private void setSessionId(Hashtable headers)
        {
            if (headers == null)
            {
                return;
            }

            string setCookie = (string)headers["Set-Cookie"];

            if (setCookie != null)
            {
                string[] cookies = setCookie.Split(';');

                foreach (string c in cookies)
                {
                    // Segments after the first keep their leading space, so only a segment that
                    // starts exactly with the key matches.
                    if (c.StartsWith(sessionKeyName + "="))
                    {
                        sessionId = c;
                        break;
                    }
                }
            }
        }

        public static string getSessionId()
        {
            return sessionId;
        }
		#endregion

		#region "for POST"

        /// <summary>
        /// Flattens parameters into string pairs. A non-empty action adds
        /// "action_&lt;action&gt;"="true". Strings are copied as they are, and List&lt;string&gt;,
        /// List&lt;long&gt; and List&lt;int&gt; expand to key[0], key[1], and so on. Any other
        /// type, and any null value, is dropped.
        /// </summary>
        private Dictionary<string, string> getParameters(string action, Dictionary<string, object> parameter)
        {
            Dictionary<string, string> httpParameters = new Dictionary<string, string>();
            if (!String.IsNullOrEmpty(action))
            {
				string key = "action_" + action;
                httpParameters.Add(key, "true");
            }

            if (parameter != null)
            {
                foreach (string key in parameter.Keys)
                {
                    object val = parameter[key];
                    // Types are compared exactly, so a boxed int or an int[] matches no branch and
                    // is skipped. The wrappers call ToString or copy arrays into Lists beforehand.
                    if (val != null && val.GetType() == typeof(string))
                    {
                        httpParameters.Add(key, (string)val);
                    }
                    else if (val != null && val.GetType() == typeof(List<string>))
                    {
                        List<string> list_string = (List<string>)val;
                        int i = 0;
                        foreach (string m in list_string)
                        {
                            // Example: "x_list" holding {"4"} becomes x_list[0]=4. An empty list
                            // adds nothing under its key.
                            httpParameters.Add(key + "[" + i + "]", m);
                            i++;
                        }
                    }
                    else if (val != null && val.GetType() == typeof(List<long>))
                    {
                        List<long> list_long = (List<long>)val;
                        int i = 0;
                        foreach (long n in list_long)
                        {
                            httpParameters.Add(key + "[" + i + "]", n.ToString());
                            i++;
                        }
                    }
                    else if (val != null && val.GetType() == typeof(List<int>))
                    {
                        List<int> list_int = (List<int>)val;
                        int i = 0;
                        foreach (int n in list_int)
                        {
                            httpParameters.Add(key + "[" + i + "]", n.ToString());
                            i++;
                        }
                    }
                }
            }
            return httpParameters;
        }

        /// <summary>
        /// Posted as a form body with skipResponse true, so the reply text is not parsed, though an
        /// empty reply still goes through the 9003 handling.
        /// </summary>
        public void LogClient(int id, int overflow, string json, Action<Response> onResponse, List<int> errors = null)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("id", id.ToString());
            parameter.Add("overflow", overflow.ToString());

            // The json string is sent as a single value. joinParameter does not escape it in the
            // body.
            parameter.Add("entry_array", json);

            SendRequest("api_log_client", parameter, onResponse, null, false, "POST", errors, false, true, true);
        }
        #endregion

        #region "makeGetUrl"
        /// <summary>
        /// Keys are escaped with Uri.EscapeUriString and values with Uri.EscapeDataString. Example:
        /// {"action_login": "true", "q": "a b"} gives "URL?action_login=true&amp;q=a%20b". A null
        /// or empty dictionary returns url unchanged.
        /// </summary>
        private string makeGetUrl(string url, Dictionary<string, string> param)
        {
            if (param == null)
            {
                return url;
            }

            if (param.Count > 0)
            {
                int i = 0;
                string[] str = new string[param.Count];

                foreach (string key in param.Keys)
                {
                    str[i] = Uri.EscapeUriString(key) + "=" + Uri.EscapeDataString(param[key]);
                    i++;
                }

                // The url must not already carry a query, because "?" is always inserted before
                // the joined pairs.
                url += "?" + String.Join("&", str);
            }
            return url;
        }
        #endregion

        #region "joinParameter"

        // パラメータ文字列を作る"a=1&b=2"
        private string joinParameter(Dictionary<string, string> param)
        {
            // Values are not escaped, and every pair ends with "&". Example: {a: 1, b: 2} gives
            // "a=1&b=2&". Callers must pass values that are already encoded, as
            // SendWebContentsRequest does for POST.
            StringBuilder sb = new StringBuilder();
            foreach (string key in param.Keys)
            {
                sb.Append(key).Append("=").Append(param[key]).Append("&");
            }
            // The whole body is logged, parameter values included.
            ErrorEngine.Log("POST BODY : " + sb.ToString());
            return sb.ToString();
        }

        private string getSignatureParameters()
        {
            return string.Empty;
        }
        #endregion
    }

		

}
