namespace Jalsato.Service.Eden
{
    /// <summary>
    /// Unity のログを集める EdenLogMessage の種類（マスタ LogClient の ID、Logger.FATAL_2_ID など）と、
    /// 起動時に送るログの件数です。
    /// </summary>
    public static class EdenLogType
    {
        /// <summary>
        /// These must match master LogClient IDs; renumbering breaks that link.
        /// </summary>
        public const int Fatal = 12;
        public const int Error = 13;
        public const int Warning = 14;

        /// <summary>起動時（ログイン前）に送るログの件数</summary>
        public const int Startup = 3;
    }
}
