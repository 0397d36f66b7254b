/*
 * Generic singleton base for log collectors keyed by level. The instance property creates T on
 * first access and starts collection. Init and Destroy turn mIsCollecting on and off, and derived
 * classes fill mLimits with a count per level.
 */
using System.Collections.Generic;

namespace Jalsato.Sentry
{
    /// <summary>
    /// エンジンのログをレベル（"fatal", "error", "warning"）ごとに集めるシングルトンの基底クラスです。
    /// Init() で集め始め、Destroy() で止めます（アプリの一時停止中は止める）。
    /// 各レベルで保持する件数は SetLimit() で決めます。
    /// </summary>
    /// <typeparam name="T">派生クラス</typeparam>
    public abstract class LogMessage<T> where T : LogMessage<T>, new()
    {
        private static T sInstance = null;

        protected bool mIsCollecting = false;
        protected Dictionary<string, int> mLimits = new Dictionary<string, int>();

        /// <summary>インスタンス（最初に使われたときに作られ、集め始める）</summary>
        public static T instance
        {
            get
            {
                if (sInstance == null)
                {
                    // Init runs here only on creation, so reading instance later does not undo a
                    // Destroy.
                    sInstance = new T();
                    sInstance.Init();
                }
                return sInstance;
            }
        }

        /// <summary>ログを集め始める</summary>
        public void Init()
        {
            mIsCollecting = true;
        }

        /// <summary>ログを集めるのを止める</summary>
        public void Destroy()
        {
            mIsCollecting = false;
        }

        /// <summary>改行を "\n" の2文字にして1行にする</summary>
        /// <param name="pText">文字列</param>
        /// <returns>1行の文字列</returns>
        public static string EscapeNewLine(string pText)
        {
            if (pText == null)
            {
                return null;
            }
            // CRLF is replaced before lone CR and LF so a Windows line break becomes a single
            // backslash-n pair; "a", CRLF, "b", CR, "c" yields the literal text a\nb\nc.
            return pText.Replace("\r\n", "\\n").Replace("\r", "\\n").Replace("\n", "\\n");
        }
    }
}
