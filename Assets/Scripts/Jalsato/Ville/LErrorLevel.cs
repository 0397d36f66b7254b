namespace Jalsato.Ville
{
    // エラーレベル（ErrorInfo.Level）
    public enum LErrorLevel
    {
    }
}
