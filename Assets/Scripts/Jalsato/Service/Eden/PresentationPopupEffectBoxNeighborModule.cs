/*
 * Init fills the random box popup from the last item's label and count, read from static fields on
 * NeighborMapTap. The count string sets both a digit-count label and a number right-aligned in
 * four digits.
 */
using System;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationPopupEffectBoxNeighborModule : global::Jalsato.Ville.Module
    {
        private const int BOX_NEIGHBOR_EFFECT_MAX_NUMBER_DIGITS = 4;

        /// <summary>
        /// 共同飼育ローカル通知用
        /// </summary>
        public void Init(object obj)
        {
            PresentationPopupEffectBoxNeighborModel tModel = PresentationPopupEffectBoxNeighborModel.Get(true);
            
            tModel.ItemImage = NeighborMapTap.currentRandomBoxItemLabel;  // 取得値(static)
            
            String currentRandomBoxItemCountString = NeighborMapTap.currentRandomBoxItemCount;
            // The label comes from the string length; for example, the count "125" gives D3.
            tModel.ItemCount = "D" + currentRandomBoxItemCountString.Length;  // D + 取得数の桁数
            
            // Int32.Parse throws on text that is not an integer. The number is padded with blanks
            // rather than zeros.
            tModel.Item      = new DigitNum( Int32.Parse(currentRandomBoxItemCountString) , BOX_NEIGHBOR_EFFECT_MAX_NUMBER_DIGITS, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);

            tModel.Save(true);
        }
    }
}
