/*
 * Base for command engines. The default Execute ignores the name and data and returns null, so any
 * dispatch must come from an override.
 */
namespace Jalsato.Ville
{
    /// <summary>コマンドエンジンの基底クラスです。</summary>
    public abstract class CommandEngineBase
    {
        protected CommandEngineBase()
        {
        }

        /// <summary>コマンドを実行する。登録されたコマンドが無い場合は何もせず null を返す。</summary>
        /// <param name="pCommandName">コマンド名</param>
        /// <param name="pData">データ</param>
        /// <returns>コマンドの結果</returns>
        public virtual object Execute(string pCommandName, object pData)
        {
            return null;
        }
    }
}
