/*
 * Init fetches the gacha window popup model and saves it unchanged; obj is not read and no field
 * is set.
 */
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// PopupWindowGacha用モジュール
    /// </summary>
    public class PresentationPopupWindowGachaModule : Module
    {
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="obj">null</param>
        public override void Init(object obj)
        {
            var presentationPopupGacha = PresentationPopupWindowGachaModel.Get(true);
            // 保存
            presentationPopupGacha.Save(true);
        }
    }
}
