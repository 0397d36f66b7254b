using System;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// <para>CLASS</para>
    /// <para>PresentationModelBase</para>
    /// 
    /// <para>DESCRIPTION</para>
    /// <para>Presentationモデル共通の表示状態(名前をLWFのラベルに使う)</para>
    /// </summary>
    public class PresentationModelBase
    {
        /// <summary>
        /// ボタンの表示状態
        /// </summary>
        public enum ButtonEnabledType
        {
            /// <summary>
            /// Renaming a member changes the label it selects. The module also writes these names
            /// as string literals.
            /// </summary>
            ENABLED,
            DISABLED,
            HIDDEN
        }
    }
}
