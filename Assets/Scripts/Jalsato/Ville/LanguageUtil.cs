namespace Jalsato.Ville
{
    /// <summary>言語のユーティリティです。</summary>
    public static class LanguageUtil
    {
        /// <summary>
        /// 現在の言語コード（"ja-Jpan-JP" の形式。先頭2文字がアセットのフォルダ名、全体がマスタ Text の lang_code）。
        /// このクライアントのアセットとマスタは既定の言語のものだけなので、既定の言語を返す。
        /// </summary>
        public static string CurrentCode
        {
            // Callers take the first two characters as a folder name, so the constant needs at
            // least two.
            get { return Constants.DEFAULT_LANGUAGE_CODE; }
        }
    }
}
