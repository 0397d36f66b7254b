// Stands in for the Unity engine (UnityEngine.dll, Unity 4): WWW, which downloads in the background (http, https,
// file) and is done when the bytes or the error are in, and its URL escaping.
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        readonly string mUrl;
        volatile bool mDone;
        byte[] mBytes;
        string mError;

        public WWW(string url)
        {
            mUrl = url;
            ThreadPool.QueueUserWorkItem(_ => Download());
        }

        void Download()
        {
            try
            {
                using (WebClient tClient = new WebClient()) mBytes = tClient.DownloadData(mUrl);
            }
            catch (Exception e)
            {
                mError = e.Message;
                mBytes = new byte[0];
            }
            mDone = true;
        }

        public string url { get { return mUrl; } }
        public bool isDone { get { return mDone; } }

        /// <summary>null until done and when the download went well.</summary>
        public string error { get { return mDone ? mError : null; } }

        public byte[] bytes { get { return mDone ? mBytes : new byte[0]; } }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (mDone && mError == null) tex.LoadImage(mBytes);
        }

        public void Dispose() { }

        /// <summary>As Unity: UTF-8 bytes, space as '+', control, non-ASCII and @&amp;;:&lt;&gt;=?"'/\!#%+$,{}|^[]` as %xx (lower-case hex).</summary>
        public static string EscapeURL(string s)
        {
            if (s == null) return null;
            const string tForbidden = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";
            StringBuilder tResult = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                if (b == ' ') tResult.Append('+');
                else if (b < 32 || b > 126 || tForbidden.IndexOf((char)b) >= 0) tResult.Append('%').Append(b.ToString("x2"));
                else tResult.Append((char)b);
            }
            return tResult.ToString();
        }
    }
}
