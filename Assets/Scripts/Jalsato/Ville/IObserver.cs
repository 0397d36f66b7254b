using System;

namespace Jalsato.Ville
{
    /// <summary>
    /// Databaseの変更通知を受け取る
    /// </summary>
    public interface IObserver
    {
        /// <summary>
        /// 変更通知(pObjは通常ModelNotifier)
        /// </summary>
        void Notify(object pObj);
    }
}
