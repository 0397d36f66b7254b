/*
 * Describes which model change to announce: a model type, optionally its primary values, and
 * flags. The three constructors set progressively more fields. Fields left out keep their
 * defaults, so PrimaryValues stays null and IsNotifyAll, IsTruncate and Index are false, false and
 * 0.
 */
using System;

namespace Jalsato.Ville
{
    /// <summary>
    /// ModelChangeNotifierのDelegateを呼び出す時に与える通知すべきModelの情報
    /// </summary>
    public class ModelNotifier
    {
        public Type ModelType;
        public Object[] PrimaryValues;
        public bool IsNotifyAll; //他のPrimaryValuesがあっても、ModelType全体のPrimaryValuesがnull以外に反応するかどうか
        public bool IsTruncate;
        public int Index;

        public ModelNotifier(Type pModelType)
        {
            ModelType = pModelType;
        }
        public ModelNotifier(Type pModelType, object[] pPrimaryValues)
        {
            ModelType = pModelType;
            PrimaryValues = pPrimaryValues;
        }
        public ModelNotifier(Type pModelType, object[] pPrimaryValues, bool pIsNotifyAll, bool pIsTruncate, int pIndex)
        {
            ModelType = pModelType;
            PrimaryValues = pPrimaryValues;
            IsNotifyAll = pIsNotifyAll;
            IsTruncate = pIsTruncate;
            Index = pIndex;
        }
    }
}
