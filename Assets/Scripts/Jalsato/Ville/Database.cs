/*
 * Base for database engines. It keeps the observer list here and leaves every storage operation
 * abstract for each engine. Observers are added once, can be removed from any thread, and are
 * notified from a snapshot, so Attach or Detach during a notification does not disturb the loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Jalsato.Ville
{
    /// <summary>
    /// DB engineの基底。保存領域はengine毎、Observerの管理はここ。
    /// </summary>
    public abstract class Database
    {
        /// <summary>
        /// 変更通知先(Detachはfinalizerからも呼ばれるためlockする)
        /// </summary>
        private List<IObserver> mObservers = new List<IObserver>();

        protected Database()
        {
        }

        public void Attach(IObserver pObserver)
        {
            lock (mObservers)
            {
                // Null observers and observers already attached are ignored, so each observer is
                // notified at most once per call.
                if (null != pObserver && false == mObservers.Contains(pObserver))
                {
                    mObservers.Add(pObserver);
                }
            }
        }

        public void Detach(IObserver pObserver)
        {
            lock (mObservers)
            {
                // Removing an observer that is not attached does nothing.
                mObservers.Remove(pObserver);
            }
        }

        /// <summary>
        /// 全Observerに通知する(通知中のAttach/Detachに備えて複製を回す)
        /// </summary>
        public void NotifyObservers(object pObj)
        {
            IObserver[] observers;
            lock (mObservers)
            {
                // Copying under the lock lets Notify run outside it, so observers and other
                // threads can attach or detach in the meantime.
                observers = mObservers.ToArray();
            }
            foreach (IObserver observer in observers)
            {
                lock (mObservers)
                {
                    // An observer detached by an earlier observer during this round is skipped.
                    // One attached during the round is not notified until the next call.
                    if (false == mObservers.Contains(observer))
                    {
                        continue;
                    }
                }
                observer.Notify(pObj);
            }
        }

        /// <summary>
        /// These parameters default to null, so callers working through this type may omit them.
        /// Clear has no defaults and needs every argument.
        /// </summary>
        public abstract void Set(string pRootIdentifier = null, string[] pPrimaryIdentifiers = null, object[] pPrimaryValues = null, string pField = null, object pValue = null, Dictionary<string, object> pMetaData = null);

        public abstract void InsertOrUpdate(string[] pAccessKeys, Dictionary<string, object> pData);

        public abstract int UpdateOnCondition(string pRootIdentifier, Dictionary<string, object> pData, string pConditionField = null, object pConditionValue = null, Dictionary<string, object> pMetaData = null);

        public abstract object Get(string pRootIdentifier = null, string[] pPrimaryIdentifiers = null, object[] pPrimaryValues = null, string pField = null, Dictionary<string, object> pMetaData = null);

        public abstract bool Exists(string pRootIdentifier = null, string[] pPrimaryIdentifiers = null, object[] pPrimaryValues = null, string pField = null);

        public abstract bool IsExists(string pRootIdentifier, string pPrimaryValuesKey = null);

        public abstract object Fetch(string[] pAccessKeys, string pLastKey = null);

        public abstract object GetRaw(string pKey, Dictionary<string, object> pMetaData = null);

        public abstract ICollection Keys(string pKey);

        public abstract void Clear(string pRootIdentifier, string[] pPrimaryIdentifiers, object[] pPrimaryValues, string pField, Dictionary<string, object> pMetaData);

        public abstract void ClearAll();

        public abstract IEnumerable<object[]> Query(string pRootIdentifier, string[] pPrimaryIdentifiers);
    }
}
