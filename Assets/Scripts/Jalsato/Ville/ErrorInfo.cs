/*
 * Plain holder for one error: an id, a level, an internal message, a user-facing message and a
 * retry URL, all set by the constructor and kept in public fields.
 */
namespace Jalsato.Ville
{
    // エラー情報を保持するクラス。
    // GameErrorHandlerには、Generic_Error以外のエラーを通知する。
    public class ErrorInfo
    {
        public string Id; //エラーハンドル（クライアント例外の場合はClient_Generic_Error、他はそのエラーを表すもの。)
        public LErrorLevel Level; //エラーレベル
        public string Message; //ユーザーには通知しないエラーメッセージ
        public string UserMessage; //ユーザー用メッセージ
        public string Url; //再試行のリトライ先

        public ErrorInfo(string pId, LErrorLevel pLevel, string pMessage, string pUserMessage, string pUrl)
        {
            Id = pId;
            Level = pLevel;
            Message = pMessage;
            UserMessage = pUserMessage;
            Url = pUrl;
        }
    }
}
