/*
 * One client log entry: a timestamp plus string key-value pairs, with a value-length limit shared
 * by all entries. The limit is set through SetMaxDataSize and applied as each value is added, so
 * values added before a change keep their length.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Jalsato.Ville
{
    /// <summary>
    /// クライアントログの1件です。記録した時刻と、キーと値の組を持ちます。
    /// Logger が JSON にしてファイルに保存し、api_log_client でサーバーに送ります。
    /// </summary>
    [Serializable]
    public class Log
    {
        /// <summary>値1つあたりの最大文字数（0 は無制限）。ログイン時に config.log_send_capacity で設定される</summary>
        private static int sMaxDataSize = 0;

        /// <summary>記録した時刻 "yyyy/MM/dd HH:mm:ss"</summary>
        public string Time;

        /// <summary>キーと値</summary>
        public Dictionary<string, string> KeyValue;

        /// <summary>JSON から読み込むためのコンストラクタ</summary>
        public Log()
        {
            KeyValue = new Dictionary<string, string>();
        }

        /// <summary>コンストラクタ。現在時刻で記録する</summary>
        /// <param name="pLoggerId">ログの種類のID（Logger の *_ID）</param>
        public Log(int pLoggerId) : this()
        {
            Time = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
        }

        /// <summary>サーバーに送る値1つあたりの最大文字数を設定する</summary>
        /// <param name="pSize">最大文字数（0 以下は無制限）</param>
        public static void SetMaxDataSize(int pSize)
        {
            sMaxDataSize = pSize;
        }

        /// <summary>キーと値を追加する。長すぎる値は最大文字数で切る</summary>
        public void Add(string pKey, string pValue)
        {
            // With a limit of 5, abcdefgh is stored as abcde. A limit of 0 or below, and null
            // values, pass through unchanged.
            if (pValue != null && sMaxDataSize > 0 && pValue.Length > sMaxDataSize)
            {
                pValue = pValue.Substring(0, sMaxDataSize);
            }
            // Indexer assignment replaces the value of a key that was added before.
            KeyValue[pKey] = pValue;
        }

        /// <summary>キーと値を追加する</summary>
        public void Add(string pKey, int pValue)
        {
            Add(pKey, pValue.ToString());
        }

        public override string ToString()
        {
            // The result is the time followed by " key=value" for each pair, in dictionary order;
            // a null Time makes it start empty.
            StringBuilder tBuilder = new StringBuilder(Time);
            foreach (KeyValuePair<string, string> tPair in KeyValue)
            {
                tBuilder.Append(' ').Append(tPair.Key).Append('=').Append(tPair.Value);
            }
            return tBuilder.ToString();
        }
    }
}
