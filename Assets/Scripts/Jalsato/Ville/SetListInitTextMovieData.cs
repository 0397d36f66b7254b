/*
 * Applies list-model values to the grid cells already on screen right after a list is built, and
 * registers per-movie thumbnail constructors with the LwfList so cells can get their attached LWF
 * later by index. Each Set call walks the visible cells row by row and wraps each cell in a
 * SetListTextMovieData bound to that cell and its item index. It then forwards the same call to
 * that wrapper. Items come from the GetFunc given at construction, keyed by flat index, and every
 * Set method returns this so calls can be chained.
 */
using System;
using Jalsato.Service.Eden;

namespace Jalsato.Ville
{
    /// <summary>
    /// リスト生成直後の設定: 見えているセルへの最初の反映と、セルに貼るサムネイルの生成関数の登録
    /// </summary>
    public class SetListInitTextMovieData<T> where T : class
    {
        /// <summary>
        /// Returns the model for a flat item index; a null result is tolerated, since GetValue
        /// turns a null model into a null value.
        /// </summary>
        public delegate T GetFunc(int pIndex);

        private LwfList mLwf;
        private GetFunc mGet;

        public SetListInitTextMovieData(LwfList pLwf, GetFunc pGet)
        {
            mLwf = pLwf;
            mGet = pGet;
        }

        /// <summary>
        /// 見えているセル(Row×Column)のうちアイテムのあるものに反映する
        /// </summary>
        private void eachCell(Action<SetListTextMovieData<T>> pAction)
        {
            int tItemCount = mLwf.ItemCount();
            for (int tRow = 0; tRow < mLwf.Row; tRow++)
            {
                for (int tColumn = 0; tColumn < mLwf.Column; tColumn++)
                {
                    // Flat index in row-major order: with 3 columns, row 1 column 2 gives 1*3+2 =
                    // 5.
                    int tIndex = tRow * mLwf.Column + tColumn;
                    // Indices only grow, so the first index past the item count ends the whole
                    // walk, not just the row; e.g. 5 items in a 2x3 grid stop at row 1 column 2
                    // (index 5).
                    if (tIndex >= tItemCount)
                    {
                        return;
                    }
                    // Cells are found by the path _root.Pane.List.Row{r}.Column{c}; a missing cell
                    // is skipped and the walk goes on.
                    LWF.Movie tCell = mLwf.lwf["_root.Pane.List.Row" + tRow + ".Column" + tColumn];
                    if (tCell != null)
                    {
                        // The cell setter takes its own delegate type, which mGet cannot be
                        // converted to, so mGet is wrapped in a lambda.
                        pAction(new SetListTextMovieData<T>(mLwf, tCell, tIndex, pIndex => mGet(pIndex)));
                    }
                }
            }
        }

        /// <summary>
        /// Reads a property of the item at pIndex through the shared reflection lookup; null when
        /// the item or the property is missing.
        /// </summary>
        private object getValue(int pIndex, string pPropertyName)
        {
            return SetTextMovieData<T>.GetValue(mGet(pIndex), pPropertyName);
        }

        public SetListInitTextMovieData<T> SetFrame(string pMovieName, string pPropertyName)
        {
            eachCell(tSet => tSet.SetFrame(pMovieName, pPropertyName));
            return this;
        }

        public SetListInitTextMovieData<T> SetVisible(string pMovieName, string pPropertyName)
        {
            eachCell(tSet => tSet.SetVisible(pMovieName, pPropertyName));
            return this;
        }

        public SetListInitTextMovieData<T> SetText(string pTextName, string pPropertyName, string pMovieName)
        {
            eachCell(tSet => tSet.SetText(pTextName, pPropertyName, pMovieName));
            return this;
        }

        public SetListInitTextMovieData<T> SetDigitNum(string pMovieName, string pPropertyName)
        {
            eachCell(tSet => tSet.SetDigitNum(pMovieName, pPropertyName));
            return this;
        }

        public SetListInitTextMovieData<T> SetUIAnimal(string pMovieName, string pPropertyName)
        {
            // The constructor is registered first, keyed by movie name, so the list can build this
            // thumbnail for any index it fills later; the per-cell pass afterwards only shows or
            // hides the slot, because the cell variant's setThumbnail does nothing more.
            mLwf.AddAttachLWFConstructor(pMovieName, pIndex => LwfMovieUtility.SetUIAnimalList(getValue(pIndex, pPropertyName) as UIAnimalData, pIndex, mLwf, pMovieName));
            eachCell(tSet => tSet.SetUIAnimal(pMovieName, pPropertyName));
            return this;
        }

        public SetListInitTextMovieData<T> SetUIPlant(string pMovieName, string pPropertyName)
        {
            // Same two-step pattern as SetUIAnimal; a property of another type reaches the utility
            // as null through the as cast.
            mLwf.AddAttachLWFConstructor(pMovieName, pIndex => LwfMovieUtility.SetUIPlantList(getValue(pIndex, pPropertyName) as UIPlantData, pIndex, mLwf, pMovieName));
            eachCell(tSet => tSet.SetUIPlant(pMovieName, pPropertyName));
            return this;
        }

        public SetListInitTextMovieData<T> SetUIDecoration(string pMovieName, string pPropertyName)
        {
            mLwf.AddAttachLWFConstructor(pMovieName, pIndex => LwfMovieUtility.SetUIDecorationList(getValue(pIndex, pPropertyName) as UIDecorationData, pIndex, mLwf, pMovieName));
            eachCell(tSet => tSet.SetUIDecoration(pMovieName, pPropertyName));
            return this;
        }

        public SetListInitTextMovieData<T> SetUIEdenImage(string pMovieName, string pPropertyName)
        {
            // As above, the registration must come before the cell pass so it is in place when the
            // list next asks for this movie.
            mLwf.AddAttachLWFConstructor(pMovieName, pIndex => LwfMovieUtility.SetUIEdenImageList(getValue(pIndex, pPropertyName) as UIEdenImageData, pIndex, mLwf, pMovieName));
            eachCell(tSet => tSet.SetUIEdenImage(pMovieName, pPropertyName));
            return this;
        }

        public SetListInitTextMovieData<T> SetUIEdenBanner(string pMovieName, string pPropertyName)
        {
            mLwf.AddAttachLWFConstructor(pMovieName, pIndex => LwfMovieUtility.SetUIEdenBannerList(getValue(pIndex, pPropertyName) as UIEdenBannerData, pIndex, mLwf, pMovieName));
            eachCell(tSet => tSet.SetUIEdenBanner(pMovieName, pPropertyName));
            return this;
        }

        public SetListInitTextMovieData<T> SetUIEdenItem(string pMovieName, string pPropertyName)
        {
            mLwf.AddAttachLWFConstructor(pMovieName, pIndex => LwfMovieUtility.SetUIEdenItemList(getValue(pIndex, pPropertyName) as UIEdenItemData, pIndex, mLwf, pMovieName));
            eachCell(tSet => tSet.SetUIEdenItem(pMovieName, pPropertyName));
            return this;
        }
    }
}
