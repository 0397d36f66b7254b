/*
 * Base for event handlers that holds the command engine events are passed to. Both handler methods
 * do nothing until overridden.
 */
namespace Jalsato.Ville
{
    /// <summary>Eventを処理するクラスの基底クラスです。</summary>
    public abstract class EventHandlerBase
    {
        /// <summary>イベントを渡す先のコマンドエンジン</summary>
        protected CommandEngineBase mCommand;

        /// <summary>イベントを渡す先のコマンドエンジンを設定する</summary>
        /// <param name="pCommand">コマンドエンジン</param>
        public void SetCommandEngine(CommandEngineBase pCommand)
        {
            // Replaces any engine set earlier; mCommand stays null until this is called.
            mCommand = pCommand;
        }

        /// <summary>受信したEventを処理します。既定では何もしない。</summary>
        /// <param name="pEvent">イベント</param>
        public virtual void HandleEvent(EventInfo pEvent)
        {
        }

        /// <summary>エラーのEventを処理します。既定では何もしない。</summary>
        /// <param name="pEvent">イベント</param>
        public virtual void HandleError(EventInfo pEvent)
        {
        }
    }
}
