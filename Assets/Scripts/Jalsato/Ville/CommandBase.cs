namespace Jalsato.Ville
{
    /// <summary>CommandEngine に登録するコマンドの基底クラスです。</summary>
    public abstract class CommandBase
    {
        /// <summary>コマンドを実行する</summary>
        /// <param name="pData">データ</param>
        /// <returns>結果</returns>
        public abstract object Run(object pData);
    }
}
