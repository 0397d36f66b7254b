/*
 * Immutable pairing of an event name with optional data, both fixed at construction; the data
 * defaults to null when omitted.
 */
namespace Jalsato.Ville
{
    /// <summary>イベントの名前とデータの組です。</summary>
    public class EventInfo
    {
        private readonly string mName;
        private readonly object mData;

        /// <summary>コンストラクタ</summary>
        /// <param name="pName">イベント名</param>
        /// <param name="pData">イベントのデータ</param>
        public EventInfo(string pName, object pData = null)
        {
            // Name and data are stored exactly as given, including null.
            mName = pName;
            mData = pData;
        }

        /// <summary>イベント名</summary>
        public string Name
        {
            get { return mName; }
        }

        /// <summary>イベントのデータ</summary>
        public object Data
        {
            get { return mData; }
        }
    }
}
