/*
 * Carries the settings for drawing an integer as digits: the value, a maximum digit count, what
 * fills unused digit slots and the alignment. All four are set in the constructor. Only
 * DisplayNumber can change afterward; the rest are read-only properties.
 */
namespace Jalsato.Ville
{
    /// <summary>
    /// 表示する数値のパラメータ
    /// </summary>
    public class DigitNum
    {
        /// <summary>
        /// This is ten, the same figure the constructor uses as its default maximum digit count.
        /// </summary>
        public const int MAX_DIGIT_COL= 10;

        /// <summary>
        /// 何桁の配置方法を取るかのタイプ
        /// </summary>
        public enum AlignType
        {
            RIGHT,  // 右
            LEFT,   // 左
        }

        /// <summary>
        /// 空き桁に表示するもののタイプ
        /// </summary>
        public enum BlankDigitType
        {
            Blank = -1, // 空白
            Zero = 0,   // ０
        }
        /// <summary>
        /// 表示される数値
        /// </summary>
        private int mDisplayNumber;
        /// <summary>
        /// 最大桁数  
        /// </summary>
		private int mMaxNumberOfDigits;
        /// <summary>
        /// 空き桁に表示する値。数値があるの
        /// </summary>
        private BlankDigitType mBlankDigit;
        /// <summary>
        /// BlankDigitTypeがZeroであったときに、数値の表示方法。
        /// </summary>
        private AlignType mAlign;

        /// <summary>
        /// コンストラクタ
        /// </summary>
		public DigitNum(int displayNumber, int maxNumberOfDigits = 10, BlankDigitType blankDigit = BlankDigitType.Blank, AlignType align = AlignType.RIGHT) {
            // Omitted arguments give ten digits, blank fill and right alignment, so new
            // DigitNum(42) holds 42 with 10 digits, Blank and RIGHT.
            mDisplayNumber = displayNumber;
            mMaxNumberOfDigits = maxNumberOfDigits;
            mBlankDigit = blankDigit;
            mAlign = align;
        }

        /// <summary>
        /// 表示される数値
        /// </summary>
        public int DisplayNumber
        {
            get { return mDisplayNumber; }
            set { mDisplayNumber = value; }
        }

        /// <summary>
        /// 最大表示する桁数
        /// </summary>
        public int MaxNumberOfDigits
        {
            get { return mMaxNumberOfDigits; }
        }

        public BlankDigitType BlankDigit
        {
            get { return mBlankDigit; }
        }

        public AlignType Align
        {
            get { return mAlign; }
        }
    }
}
