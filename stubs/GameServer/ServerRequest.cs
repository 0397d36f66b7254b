// Stands in for the game's server: one request as it received it (part of the record tests read).
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace EdenServer
{
    /// <summary>A request the server received: its action, its parameters and its session.</summary>
    public class ServerRequest
    {
        private static readonly Regex sKey = new Regex(@"^[A-Za-z0-9_\[\]]+$");

        public string Method { get; private set; }
        /// <summary>The name of the action_&lt;name&gt;=true flag, or null.</summary>
        public string Action { get; private set; }
        public Dictionary<string, string> Parameters { get; private set; }
        public string SessionId { get; private set; }

        /// <summary>A parameter, or null.</summary>
        public string this[string pKey]
        {
            get
            {
                string tValue;
                return Parameters.TryGetValue(pKey, out tValue) ? tValue : null;
            }
        }

        /// <summary>The values of key[0], key[1], ... (the client's list parameters).</summary>
        public List<string> List(string pKey)
        {
            var tList = new List<string>();
            for (string tValue; (tValue = this[pKey + "[" + tList.Count + "]"]) != null;) {
                tList.Add(tValue);
            }
            return tList;
        }

        /// <summary>Whether a value is JSON cut inside a string or a list/object (the '&amp;' belonged to it).</summary>
        private static bool isOpenJson(string pValue)
        {
            int tDepth = 0;
            bool tInString = false;
            for (int i = 0; i < pValue.Length; i++) {
                char c = pValue[i];
                if (tInString) {
                    if (c == '\\') {
                        i++;
                    } else if (c == '"') {
                        tInString = false;
                    }
                } else if (c == '"') {
                    tInString = true;
                } else if (c == '[' || c == '{') {
                    tDepth++;
                } else if (c == ']' || c == '}') {
                    tDepth--;
                }
            }
            return tInString || tDepth > 0;
        }

        /// <summary>
        /// The client joins k=v with '&amp;' without escaping the values (a POST body as is, a GET query through
        /// Uri.EscapeUriString), so a piece that does not start with a key, or that follows unfinished JSON, belongs to the value before it.
        /// </summary>
        public static ServerRequest Parse(string pMethod, string pQuery, string pBody, string pCookie)
        {
            var tRequest = new ServerRequest { Method = pMethod, Parameters = new Dictionary<string, string>() };
            bool tGet = pMethod == "GET";
            string tLast = null;
            string tJoined = tGet ? pQuery : pBody;
            if (tJoined.EndsWith("&")) {
                tJoined = tJoined.Substring(0, tJoined.Length - 1); // the POST body ends with '&'
            }
            foreach (string tPiece in tJoined.Split('&')) {
                string tText = tGet ? Uri.UnescapeDataString(tPiece) : tPiece;
                int tEqual = tText.IndexOf('=');
                if (tEqual > 0 && sKey.IsMatch(tText.Substring(0, tEqual)) && (tLast == null || !isOpenJson(tRequest.Parameters[tLast]))) {
                    tLast = tText.Substring(0, tEqual);
                    tRequest.Parameters[tLast] = tText.Substring(tEqual + 1);
                } else if (tLast != null) {
                    tRequest.Parameters[tLast] += "&" + tText;
                }
            }
            foreach (var tPair in tRequest.Parameters) {
                if (tPair.Key.StartsWith("action_") && tPair.Value == "true") {
                    tRequest.Action = tPair.Key.Substring("action_".Length);
                }
            }
            foreach (string tCookie in (pCookie ?? string.Empty).Split(';')) {
                string tTrimmed = tCookie.Trim();
                if (tTrimmed.StartsWith(GameServer.SESSION_COOKIE + "=")) {
                    tRequest.SessionId = tTrimmed.Substring(GameServer.SESSION_COOKIE.Length + 1);
                }
            }
            return tRequest;
        }

        public override string ToString()
        {
            return Method + " " + Action + " " + string.Join("&", Parameters);
        }
    }
}
