/*
 * Exception for tutorial errors; its constructor passes a format string and arguments directly to
 * EdenException.
 */
namespace Jalsato.Service.Eden.Tutorial
{
    /// <summary>
    /// チュートリアルのエラーを表す例外
    /// </summary>
    public class TutorialException : EdenException
    {
        #region コンストラク沼
        #region public メソッド
		public TutorialException( string format , params object[] args ) : base( format, args ) {}
        #endregion
                       
        #endregion
                       
    }
}
