// Stands in for the game's server: the Eden API (one endpoint, the action named by a query flag
// "action_<name>=true", replies {"code":..., "data":{"response":...}}, the session in the eden_sessid
// cookie), the web pages the game shows in its web view (Data/pages/<action>.html for "action_<action>=true") and the
// host the asset files are downloaded from. One player's state is kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace EdenServer
{
    /// <summary>The game's server on 127.0.0.1: answers each action from the request and the player's state.</summary>
    public partial class GameServer
    {
        /// <summary>Answers one action: the value put under data.response.</summary>
        public delegate JToken ActionHandler(ServerRequest pRequest);

        public const string SESSION_COOKIE = "eden_sessid";
        public const string ASSET_ROOT = "assets/";

        public const int CODE_OK = 200;
        public const int CODE_INVALID_ARGUMENT = 10002;
        public const int CODE_AUTHORIZE_FAILED = 10006;
        public const int CODE_REQUIRE_VERSION = 10008;
        public const int CODE_MAINTENANCE = 10009;
        public const int CODE_LOGGER_WRITE_ARRAY_EMPTY = 12001;
        public const int CODE_LOGGER_INVALID_DATA = 12002;
        public const int CODE_NOT_FOUND_MASTER_DATA = 15001;

        private readonly Dictionary<string, ActionHandler> mActions = new Dictionary<string, ActionHandler>();
        /// <summary>Actions answered without a session (before login, and the client's logs, sent from the title on).</summary>
        private readonly HashSet<string> mOpenActions = new HashSet<string>();
        private readonly Dictionary<string, int> mErrors = new Dictionary<string, int>();
        private readonly List<ServerRequest> mRequests = new List<ServerRequest>();
        private readonly List<JArray> mClientLogs = new List<JArray>();
        private readonly object mLock = new object();

        private HttpListener mListener;
        private Thread mThread;

        public GameServer(string pDataDirectory = null)
        {
            DataDirectory = pDataDirectory ?? Path.Combine(Path.GetDirectoryName(typeof(GameServer).Assembly.Location), "Data");
            Masters = new MasterStore(Path.Combine(DataDirectory, "master"));
            Player = Player.Load(Path.Combine(DataDirectory, "player.json"));
            Config = JObject.Parse(File.ReadAllText(Path.Combine(DataDirectory, "config.json")));
            addStartActions();
            addGardenActions();
            addAnimalActions();
            addShopsActions();
            addTutorialActions();
            addFriendsActions();
            addRewardsActions();
            addMinigameActions();
        }

        public string DataDirectory { get; private set; }
        public MasterStore Masters { get; private set; }
        public Player Player { get; private set; }
        /// <summary>login's config (asset_download_url is added from this server's address).</summary>
        public JObject Config { get; private set; }
        /// <summary>The entry lists api_log_client delivered, oldest first.</summary>
        public List<JArray> ClientLogs
        {
            get { lock (mLock) { return new List<JArray>(mClientLogs); } }
        }
        public int Port { get; private set; }
        /// <summary>The API endpoint, e.g. http://127.0.0.1:8080/ .</summary>
        public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }
        /// <summary>Where the store page of a newer app is (given with 10008).</summary>
        public string AppUpdateUrl { get { return BaseUrl + "?action_appupdate=true"; } }

        /// <summary>Adds or replaces the handler of an action.</summary>
        public void AddAction(string pAction, ActionHandler pHandler, bool pNeedsSession = true)
        {
            mActions[pAction] = pHandler;
            if (pNeedsSession) {
                mOpenActions.Remove(pAction);
            } else {
                mOpenActions.Add(pAction);
            }
        }

        /// <summary>From now on answers the action (every action when null) with the error code, e.g. 10009 maintenance, 10008 forced update.</summary>
        public void SetError(string pAction, int pCode)
        {
            lock (mLock) {
                mErrors[pAction ?? "*"] = pCode;
            }
        }

        public void ClearError(string pAction = null)
        {
            lock (mLock) {
                mErrors.Remove(pAction ?? "*");
            }
        }

        /// <summary>Every request received so far, oldest first.</summary>
        public List<ServerRequest> Requests
        {
            get { lock (mLock) { return new List<ServerRequest>(mRequests); } }
        }

        /// <summary>The requests received for one action, oldest first.</summary>
        public List<ServerRequest> RequestsOf(string pAction)
        {
            return Requests.FindAll(r => r.Action == pAction);
        }

        /// <summary>Listens on 127.0.0.1; port 0 takes a free one.</summary>
        public void Start(int pPort = 0)
        {
            Port = pPort != 0 ? pPort : freePort();
            mListener = new HttpListener();
            mListener.Prefixes.Add(BaseUrl);
            mListener.Start();
            mThread = new Thread(listen) { IsBackground = true, Name = "GameServer" };
            mThread.Start();
        }

        public void Stop()
        {
            if (mListener == null) {
                return;
            }
            mListener.Close();
            mThread.Join(5000);
            mListener = null;
        }

        private static int freePort()
        {
            var tListener = new TcpListener(IPAddress.Loopback, 0);
            tListener.Start();
            int tPort = ((IPEndPoint)tListener.LocalEndpoint).Port;
            tListener.Stop();
            return tPort;
        }

        private void listen()
        {
            while (true) {
                HttpListenerContext tContext;
                try {
                    tContext = mListener.GetContext();
                } catch (Exception) {
                    return; // stopped
                }
                ThreadPool.QueueUserWorkItem(_ => serve(tContext));
            }
        }

        private void serve(HttpListenerContext pContext)
        {
            var tResponse = pContext.Response;
            try {
                string tRaw = pContext.Request.RawUrl;
                int tQuery = tRaw.IndexOf('?');
                string tPath = (tQuery < 0 ? tRaw : tRaw.Substring(0, tQuery)).TrimStart('/');
                if (tPath.StartsWith(ASSET_ROOT)) {
                    serveAsset(tPath.Substring(ASSET_ROOT.Length), tResponse);
                    return;
                }
                string tBody = string.Empty;
                if (pContext.Request.HasEntityBody) {
                    using (var tReader = new StreamReader(pContext.Request.InputStream, Encoding.UTF8)) {
                        tBody = tReader.ReadToEnd();
                    }
                }
                var tRequest = ServerRequest.Parse(pContext.Request.HttpMethod, tQuery < 0 ? string.Empty : tRaw.Substring(tQuery + 1), tBody, pContext.Request.Headers["Cookie"]);
                string tPage = Path.Combine(DataDirectory, "pages", (tRequest.Action ?? string.Empty) + ".html");
                if (tRequest.Action != null && File.Exists(tPage)) {
                    lock (mLock) {
                        mRequests.Add(tRequest);
                    }
                    write(tResponse, "text/html; charset=utf-8", File.ReadAllBytes(tPage));
                    return;
                }
                JObject tReply;
                lock (mLock) {
                    mRequests.Add(tRequest);
                    tReply = answer(tRequest, tResponse);
                }
                write(tResponse, "application/json", Encoding.UTF8.GetBytes(tReply.ToString(Newtonsoft.Json.Formatting.None)));
            } catch (Exception e) {
                Console.Error.WriteLine("[GameServer] " + e);
                try {
                    tResponse.StatusCode = 500;
                    tResponse.Close();
                } catch (ObjectDisposedException) {
                    // the server was stopped while it served this request
                }
            }
        }

        /// <summary>The envelope: the injected error, a session check, then the action's handler.</summary>
        private JObject answer(ServerRequest pRequest, HttpListenerResponse pResponse)
        {
            int tCode;
            if (mErrors.TryGetValue(pRequest.Action ?? string.Empty, out tCode) || mErrors.TryGetValue("*", out tCode)) {
                return error(tCode);
            }
            ActionHandler tHandler;
            if (pRequest.Action == null || !mActions.TryGetValue(pRequest.Action, out tHandler)) {
                return error(CODE_INVALID_ARGUMENT);
            }
            if (!mOpenActions.Contains(pRequest.Action) && (Player.SessionId == null || pRequest.SessionId != Player.SessionId)) {
                return error(CODE_AUTHORIZE_FAILED);
            }
            JToken tData;
            try {
                tData = tHandler(pRequest);
            } catch (ActionException e) {
                return error(e.Code);
            }
            if (Player.SessionId != null && pRequest.SessionId != Player.SessionId) {
                // the session cookie goes first: the client keeps the first segment starting with eden_sessid=
                pResponse.AppendHeader("Set-Cookie", SESSION_COOKIE + "=" + Player.SessionId + "; path=/");
            }
            var tReply = new JObject {
                { "code", CODE_OK },
                { "data", new JObject {
                    { "response", tData },
                    { "server_time", (long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds },
                } },
            };
            if (pRequest.Action == "login") {
                // the tutorial the player is to play is told at the session's start only: a later reply (one to a
                // request sent before a part's api_tutorial_end) would hand the client a part it has already ended
                tReply["data"]["next_tutorial"] = Player.NextTutorial;
            }
            return tReply;
        }

        private JObject error(int pCode)
        {
            var tReply = new JObject { { "code", pCode } };
            if (pCode == CODE_REQUIRE_VERSION) {
                tReply["data"] = new JObject { { "app_version", new JObject { { "url", AppUpdateUrl } } } };
            }
            return tReply;
        }

        /// <summary>GET assets/&lt;asset_version&gt;/&lt;lang&gt;/&lt;path&gt;: the file of a master AssetBundle row.</summary>
        private void serveAsset(string pPath, HttpListenerResponse pResponse)
        {
            string[] tParts = Uri.UnescapeDataString(pPath).Split(new[] { '/' }, 3);
            byte[] tBytes = null;
            if (tParts.Length == 3 && tParts[0] == Config.Value<string>("asset_version")) {
                tBytes = Masters.GetAsset(Path.Combine(DataDirectory, "assets"), tParts[2]);
            }
            if (tBytes == null) {
                pResponse.StatusCode = 404;
                pResponse.Close();
                return;
            }
            write(pResponse, "application/octet-stream", tBytes);
        }

        private static void write(HttpListenerResponse pResponse, string pType, byte[] pBytes)
        {
            pResponse.ContentType = pType;
            pResponse.ContentLength64 = pBytes.Length;
            pResponse.OutputStream.Write(pBytes, 0, pBytes.Length);
            pResponse.Close();
        }
    }

    /// <summary>Thrown by a handler to answer its action with an error code.</summary>
    public class ActionException : Exception
    {
        public ActionException(int pCode, string pMessage) : base(pMessage)
        {
            Code = pCode;
        }

        public int Code { get; private set; }
    }
}
