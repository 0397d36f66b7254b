/*
 * Pushes properties of a presentation model of type T onto named movies and texts of an LWF view.
 * Each Set method reads one property by name through reflection and converts it according to its
 * runtime type. It then hands the result to a protected hook: setMovie, setText, setDigitNum or
 * setThumbnail. Subclasses override these hooks and getValue to retarget output, as the list-cell
 * variant does. All Set methods return this so a view can chain them.
 */
using System;
using System.Reflection;
using Jalsato.Service.Eden;
using LWF;

namespace Jalsato.Ville
{
    /// <summary>
    /// プレゼンテーションモデルの値をLWFのムービーに反映する
    /// 各Set系は(ムービー名, モデルのプロパティ名)を受け取り、プロパティの値でムービーを更新する
    /// </summary>
    public class SetTextMovieData<T> where T : class
    {
        /// <summary>
        /// getValue always calls this with true, so the model is requested with the create flag
        /// set.
        /// </summary>
        public delegate T GetFunc(bool pCreateIfNotExisting);

        protected LwfIntegration mLwf;
        private GetFunc mGet;

        public SetTextMovieData(LwfIntegration pLwf, GetFunc pGet)
        {
            mLwf = pLwf;
            mGet = pGet;
        }

        /// <summary>
        /// For subclasses that supply values through their own getValue; mGet stays null here, so
        /// such a subclass must override getValue.
        /// </summary>
        protected SetTextMovieData(LwfIntegration pLwf)
        {
            mLwf = pLwf;
        }

        /// <summary>
        /// モデルのプロパティ値を取得する (モデルかプロパティがなければnull)
        /// </summary>
        public static object GetValue(T pModel, string pPropertyName)
        {
            if (pModel == null)
            {
                return null;
            }
            // Looks up a public property by name on T, not on the model's runtime type, so a
            // property declared only on a subclass of T is not found.
            PropertyInfo tProperty = typeof(T).GetProperty(pPropertyName);
            if (tProperty == null)
            {
                ErrorEngine.LogWarning("[SetTextMovieData] {0} has no property {1}", typeof(T).Name, pPropertyName);
                return null;
            }
            return tProperty.GetValue(pModel, null);
        }

        /// <summary>
        /// サムネイルを作り直すかどうかを決めるキー (データの公開フィールドの値)
        /// </summary>
        public static string GetThumbnailKey(object pData)
        {
            if (pData == null)
            {
                return null;
            }
            // Key is the type name followed by each public field's value, e.g. a type Item with
            // fields 3 and true gives Item_3_True; properties are not included.
            string tKey = pData.GetType().Name;
            foreach (FieldInfo tField in pData.GetType().GetFields())
            {
                tKey += "_" + tField.GetValue(pData);
            }
            return tKey;
        }

        protected virtual object getValue(string pPropertyName)
        {
            return GetValue(mGet(true), pPropertyName);
        }

        protected virtual void setMovie(string pMovieName, Action<Movie> pAction)
        {
            LwfMovieUtility.SetMovieDelegate(mLwf, pMovieName, pAction);
        }

        protected virtual void setText(string pTextName, string pMovieName, string pText)
        {
            LwfMovieUtility.SetText(mLwf, pMovieName, pTextName, pText);
        }

        protected virtual void setDigitNum(string pMovieName, string pNumString, DigitNum.BlankDigitType pBlankDigit, int pMaxNumberOfDigits, DigitNum.AlignType pAlign)
        {
            LwfMovieUtility.SetDigitNumObject(mLwf, pMovieName, pNumString, pBlankDigit, pMaxNumberOfDigits, pAlign);
        }

        /// <summary>
        /// 毎フレームの更新タスクのキー
        /// </summary>
        protected virtual string getTaskKey(string pMovieName)
        {
            return pMovieName;
        }

        /// <summary>
        /// サムネイルを貼る (pDataがnullなら外す)
        /// </summary>
        protected virtual void setThumbnail(string pMovieName, object pData, Func<LWFObject> pCreate)
        {
            // Passing a key rather than the data lets the view compare keys between updates; null
            // data gives a null key.
            mLwf.SetThumbnail(pMovieName, GetThumbnailKey(pData), pCreate);
        }

        /// <summary>
        /// 文字列ならラベル、数値ならフレームへ移動する
        /// </summary>
        public SetTextMovieData<T> SetFrame(string pMovieName, string pPropertyName)
        {
            object tValue = getValue(pPropertyName);
            // A missing model or property leaves the movie where it is.
            if (tValue == null)
            {
                return this;
            }
            // Only a boxed int selects a frame number; any other type, such as long or an enum,
            // goes to the label string from ToString.
            if (tValue is int)
            {
                // tValue is captured by the closure, so the action uses the value read here even
                // if setMovie runs it later.
                setMovie(pMovieName, pMovie => pMovie.GotoFrame((int)tValue));
            }
            else
            {
                setMovie(pMovieName, pMovie => pMovie.GotoLabel(tValue.ToString()));
            }
            return this;
        }

        public SetTextMovieData<T> SetVisible(string pMovieName, string pPropertyName)
        {
            object tValue = getValue(pPropertyName);
            // Non-bool values, including null, leave visibility unchanged.
            if (tValue is bool)
            {
                setMovie(pMovieName, pMovie => pMovie.SetVisible((bool)tValue));
            }
            return this;
        }

        public SetTextMovieData<T> SetText(string pTextName, string pPropertyName, string pMovieName)
        {
            object tValue = getValue(pPropertyName);
            DigitNum tDigitNum = tValue as DigitNum;
            // A DigitNum shows its DisplayNumber; unlike the other setters, a null value is not
            // skipped but passed on as a null text.
            setText(pTextName, pMovieName, tDigitNum != null ? tDigitNum.DisplayNumber.ToString() : (tValue == null ? null : tValue.ToString()));
            return this;
        }

        public SetTextMovieData<T> SetDigitNum(string pMovieName, string pPropertyName)
        {
            object tValue = getValue(pPropertyName);
            DigitNum tDigitNum = tValue as DigitNum;
            CountUpData tCountUp = tValue as CountUpData;
            if (tDigitNum != null)
            {
                setDigitNum(pMovieName, tDigitNum.DisplayNumber.ToString(), tDigitNum.BlankDigit, tDigitNum.MaxNumberOfDigits, tDigitNum.Align);
            }
            else if (tCountUp != null)
            {
                // 表示中の数値から目標値まで毎フレーム数える
                setDigitNum(pMovieName, tCountUp.From.ToString(), DigitNum.BlankDigitType.Blank, DigitNum.MAX_DIGIT_COL, DigitNum.AlignType.RIGHT);
                // The start value is drawn once, then a per-frame task under getTaskKey advances
                // the counter one step, redraws From and returns what Update returned.
                mLwf.AddTask(getTaskKey(pMovieName), () =>
                {
                    bool tReached = tCountUp.Update(tCountUp.GetNowStep());
                    setDigitNum(pMovieName, tCountUp.From.ToString(), DigitNum.BlankDigitType.Blank, DigitNum.MAX_DIGIT_COL, DigitNum.AlignType.RIGHT);
                    return tReached;
                });
            }
            else if (tValue != null)
            {
                // Any other non-null value, such as an int or a string, is drawn right-aligned
                // with blank padding at the maximum digit width.
                setDigitNum(pMovieName, tValue.ToString(), DigitNum.BlankDigitType.Blank, DigitNum.MAX_DIGIT_COL, DigitNum.AlignType.RIGHT);
            }
            return this;
        }

        public SetTextMovieData<T> SetUIAnimal(string pMovieName, string pPropertyName)
        {
            // A property holding another type becomes null through the as cast, which gives a null
            // thumbnail key.
            UIAnimalData tData = getValue(pPropertyName) as UIAnimalData;
            // The create callback is deferred: setThumbnail decides whether it runs, and it uses
            // the tData read here.
            setThumbnail(pMovieName, tData, () => LwfMovieUtility.SetUIAnimal(tData, mLwf, pMovieName));
            return this;
        }

        public SetTextMovieData<T> SetUIPlant(string pMovieName, string pPropertyName)
        {
            UIPlantData tData = getValue(pPropertyName) as UIPlantData;
            setThumbnail(pMovieName, tData, () => LwfMovieUtility.SetUIPlant(tData, mLwf, pMovieName));
            return this;
        }

        public SetTextMovieData<T> SetUIDecoration(string pMovieName, string pPropertyName)
        {
            UIDecorationData tData = getValue(pPropertyName) as UIDecorationData;
            setThumbnail(pMovieName, tData, () => LwfMovieUtility.SetUIDecoration(tData, mLwf, pMovieName));
            return this;
        }

        public SetTextMovieData<T> SetUIEdenImage(string pMovieName, string pPropertyName)
        {
            UIEdenImageData tData = getValue(pPropertyName) as UIEdenImageData;
            setThumbnail(pMovieName, tData, () => LwfMovieUtility.SetUIEdenImage(tData, mLwf, pMovieName));
            return this;
        }

        public SetTextMovieData<T> SetUIEdenBanner(string pMovieName, string pPropertyName)
        {
            UIEdenBannerData tData = getValue(pPropertyName) as UIEdenBannerData;
            setThumbnail(pMovieName, tData, () => LwfMovieUtility.SetUIEdenBanner(tData, mLwf, pMovieName));
            return this;
        }

        public SetTextMovieData<T> SetUIEdenItem(string pMovieName, string pPropertyName)
        {
            UIEdenItemData tData = getValue(pPropertyName) as UIEdenItemData;
            setThumbnail(pMovieName, tData, () => LwfMovieUtility.SetUIEdenItem(tData, mLwf, pMovieName));
            return this;
        }
    }
}
