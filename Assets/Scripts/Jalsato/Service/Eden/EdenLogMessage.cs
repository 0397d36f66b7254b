using Jalsato.Sentry;

namespace Jalsato.Service.Eden
{
    /// <summary>Eden のエンジンログの収集です。保持件数はマスタ LogClient（EdenLogType）から設定されます。</summary>
    public class EdenLogMessage : LogMessage<EdenLogMessage>
    {
        /// <summary>レベルごとに保持する件数を設定する</summary>
        /// <param name="pLevel">"fatal", "error", "warning"</param>
        /// <param name="pMax">件数</param>
        public void SetLimit(string pLevel, int pMax)
        {
            // Assigning by key replaces any limit set earlier for the same level.
            mLimits[pLevel] = pMax;
        }
    }
}
