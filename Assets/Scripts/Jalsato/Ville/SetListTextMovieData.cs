/*
 * Cell-scoped variant of SetTextMovieData: it overrides the lookup and output hooks so values come
 * from the list item at a fixed index and movie and text names resolve inside one cell movie. The
 * base class's Set methods drive it unchanged. SetListInitTextMovieData creates one per visible
 * cell, and list views create one per row they fill.
 */
using System;
using LWF;

namespace Jalsato.Ville
{
    /// <summary>
    /// リストの1セルにリストモデルの値を反映する (ムービーとテキストはセルの中のもの)
    /// </summary>
    public class SetListTextMovieData<T> : SetTextMovieData<T> where T : class
    {
        /// <summary>
        /// Hides the base delegate, which takes a create flag, with one taking the item index.
        /// </summary>
        public new delegate T GetFunc(int pIndex);

        private Movie mCell;
        private int mIndex;
        private GetFunc mGet;

        public SetListTextMovieData(LwfIntegration pLwf, Movie pCellMovie, int pIndex, GetFunc pGet) : base(pLwf)
        {
            mCell = pCellMovie;
            mIndex = pIndex;
            mGet = pGet;
        }

        protected override object getValue(string pPropertyName)
        {
            // The item is fetched again on every read, so a changed list shows its current element
            // at this index.
            return GetValue(mGet(mIndex), pPropertyName);
        }

        protected override void setMovie(string pMovieName, Action<Movie> pAction)
        {
            LwfMovieUtility.SetMovieDelegate(mLwf, mCell, pMovieName, pAction);
        }

        protected override void setText(string pTextName, string pMovieName, string pText)
        {
            // Texts are addressed under the cell's full path; pMovieName is ignored here.
            LwfMovieUtility.SetText(mLwf, mCell.GetFullName(), pTextName, pText);
        }

        protected override void setDigitNum(string pMovieName, string pNumString, DigitNum.BlankDigitType pBlankDigit, int pMaxNumberOfDigits, DigitNum.AlignType pAlign)
        {
            setMovie(pMovieName, pMovie => LwfMovieUtility.SetDigitNumObject(mLwf, pMovie, pNumString, pBlankDigit, pMaxNumberOfDigits, pAlign));
        }

        protected override string getTaskKey(string pMovieName)
        {
            // Prefixing the cell's full path keeps count-up task keys distinct per cell, so two
            // cells with the same movie name get different keys.
            return mCell.GetFullName() + "." + pMovieName;
        }

        /// <summary>
        /// セルのサムネイルはLwfListが貼り替える (SetListInitTextMovieData)。ここでは表示/非表示だけ
        /// </summary>
        protected override void setThumbnail(string pMovieName, object pData, Func<LWFObject> pCreate)
        {
            // Null or non-matching data hides the slot, any data shows it; pCreate is never called
            // here.
            setMovie(pMovieName, pMovie => pMovie.SetVisible(pData != null));
        }
    }
}
