/*
 * Measures elapsed time with one shared stopwatch. Start resets and restarts it, and TimeFromStart
 * formats the milliseconds since then, reading 0ms if Start was never called.
 */
using System.Diagnostics;

namespace Jalsato.Ville
{
    /// <summary>起動処理の経過時間を測るためのタイマーです。</summary>
    public static class DebugTimer
    {
        private static Stopwatch sStopwatch = new Stopwatch();

        /// <summary>計測を開始する（やり直す）</summary>
        public static void Start()
        {
            sStopwatch.Reset();
            sStopwatch.Start();
        }

        /// <summary>開始からの経過時間をメッセージにする</summary>
        /// <param name="pLabel">ラベル</param>
        /// <returns>"[DebugTimer] ラベル: 123ms"</returns>
        public static string TimeFromStart(string pLabel)
        {
            return "[DebugTimer] " + pLabel + ": " + sStopwatch.ElapsedMilliseconds + "ms";
        }
    }
}
