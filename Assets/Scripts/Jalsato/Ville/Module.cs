/*
 * Base type whose virtual Init receives the caller's object and does nothing by default, so
 * subclasses override it for setup.
 */
namespace Jalsato.Ville
{
    /// <summary>モジュールの基底クラスです。モジュールは状態を持たず、データはモデルに置きます。</summary>
    public class Module
    {
        /// <summary>モジュールのルートキー</summary>
        protected string mRootKey;

        public Module()
        {
        }

        /// <summary>初期化する。既定では何もしない。</summary>
        /// <param name="obj">初期化データ</param>
        public virtual void Init(object obj)
        {
        }
    }
}
