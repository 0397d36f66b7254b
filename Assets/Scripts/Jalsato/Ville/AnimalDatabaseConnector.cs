/*
 * Connects Model types to a Database engine chosen by name, and keeps per-type metadata in static
 * tables that every connector shares. GetInstance caches one connector per engine string.
 * RegisterModel must run for a type before the typed calls; these look up its root key and primary
 * key names and throw KeyNotFoundException otherwise. Save, Remove and Truncate write to the
 * engine, can notify observers, and then empty that type's sorted index caches so ElementAt
 * rebuilds them. Find keeps a separate list cache for root keys starting with "Master".
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace Jalsato.Ville
{
    public class AnimalDatabaseConnector : DatabaseConnector
    {
        //[Constructor Create Switch DB by String]
        public AnimalDatabaseConnector(string pDBEngine) : base(pDBEngine)
        {
            //Make new DB
            switch (pDBEngine)
            {
                // Only these two engine names are accepted; any other string throws before
                // GetInstance can cache a connector for it.
                case "Hashtable":
                    mDB = new Jalsato.Ville.DB.HashtableDatabase();
                    break;
                case "Dictionary":
                    mDB = new Jalsato.Ville.DB.DictionaryDatabase();
                    break;
                default:
                    throw new Exception("Unknown database engine: " + pDBEngine);
            }
        }

        //[Singleton sDBList]
        /// <summary>
        /// DB engine type備忘録
        /// </summary>
        protected static Dictionary<string, DatabaseConnector> sDBList = new Dictionary<string, DatabaseConnector>();

        //--- STATIC ---
        //[Static Values PrimaryKeyList]
        /// <summary>
        /// Model class type対備忘録(表示index借用)
        /// </summary>
        protected static Dictionary<Type, string[]> sPrimaryKeyList = new Dictionary<Type, string[]>();

        /// <summary>
        /// Model class type対備忘録(表示index借用)
        /// </summary>
        protected static Dictionary<Type, string> sRootKeyList = new Dictionary<Type, string>();

        /// <summary>
        /// Model class type対Cache
        /// </summary>
        protected static Dictionary<Type, Dictionary<string, List<Model>>> sIndexCaches = new Dictionary<Type, Dictionary<string, List<Model>>>();

        /// <summary>
        /// Model class type対Cache
        /// </summary>
        protected static Dictionary<Type, List<Model>> sLocalCaches = new Dictionary<Type, List<Model>>();

        /// <summary>
        /// AnimalDatabaseConnector参照
        /// </summary>
        /// <returns></returns>
        public static AnimalDatabaseConnector GetInstance(string pDBEngine)
        {
            //null check
            if (null == sDBList)
            {
                // After DestroyAll these tables are null; the checks rebuild all of them except
                // sLocalCaches, which Find recreates and ClearLocalCaches tolerates when null.
                sDBList = new Dictionary<string, DatabaseConnector>();
            }
            if (null == sPrimaryKeyList)
            {
                sPrimaryKeyList = new Dictionary<Type, string[]>();
            }
            if (null == sRootKeyList)
            {
                sRootKeyList = new Dictionary<Type, string>();
            }
            if (null == sIndexCaches)
            {
                sIndexCaches = new Dictionary<Type, Dictionary<string, List<Model>>>();
            }

            //insert check
            if (false == sDBList.ContainsKey(pDBEngine))
            {
                //insert new instance
                DatabaseConnector instance = new AnimalDatabaseConnector(pDBEngine);
                // One connector per engine string: later calls with the same string return this
                // object, so its mDB and its data are shared.
                sDBList.Add(pDBEngine, instance);
            }

            //return instance
            return (AnimalDatabaseConnector)sDBList[pDBEngine];
        }

        /// <summary>
        /// sPrimaryKeyList完全破壊
        /// </summary>
        public static void DestroyPrimaryKeyList()
        {
            if (null != sPrimaryKeyList)
            {
                sPrimaryKeyList.Clear();
                sPrimaryKeyList = null;
            }
        }

        /// <summary>
        /// sRootKeyList完全破壊
        /// </summary>
        public static void DestroyRootKeyList()
        {
            if (null != sRootKeyList)
            {
                sRootKeyList.Clear();
                sRootKeyList = null;
            }
        }

        /// <summary>
        /// sIndexCaches完全破壊
        /// </summary>
        public static void DestroyIndexCaches()
        {
            if (null != sIndexCaches)
            {
                sIndexCaches.Clear();
                sIndexCaches = null;
            }
        }

        /// <summary>
        /// sLocalCaches完全破壊
        /// </summary>
        public static void DestroyLocalCaches()
        {
            if (null != sLocalCaches)
            {
                sLocalCaches.Clear();
                sLocalCaches = null;
            }
        }

        /// <summary>
        /// DB完全破壊(全データ消去)
        /// </summary>
        public static void DestroyAll()
        {
            // Leaves every static table null; instance methods that read the type tables need
            // GetInstance to run again first.
            DestroyInstances();
            DestroyPrimaryKeyList();
            DestroyIndexCaches();
            DestroyRootKeyList();
            DestroyLocalCaches();
        }

        /// <summary>
        /// sDBListから完全破壊
        /// </summary>
        public static void DestroyInstances()
        {
            if (null != sDBList)
            {
                foreach (string dbEngine in sDBList.Keys)
                {
                    sDBList[dbEngine].Destroy();
                }
                sDBList.Clear();
                sDBList = null;  //解放
            }
        }

        /// <summary>
        /// Model型の情報を一元管理登録
        /// </summary>
        /// <param name="pRootKey">Root</param>
        /// <param name="pPrimaryKey">Primary(Unique)属性nullable</param>
        public override void RegisterModel<T>(string pRootKey, string[] pPrimaryKey)
        {
            Type type = typeof(T);
            // Registration is keyed on the root key table, so a second call for the same type is
            // ignored and the first root key, primary key names and index cache stay.
            if (false == sRootKeyList.ContainsKey(type))  //未登録だったら
            {
                sRootKeyList.Add(type, pRootKey);
                // A null array is accepted; hasPrimaryKey then reports no primary key, which sends
                // Truncate and NotifyAll to their whole-table branch and makes ElementAt refuse
                // the type.
                sPrimaryKeyList.Add(type, pPrimaryKey);
                sIndexCaches.Add(type, new Dictionary<string, List<Model>>());
            }
        }

        public override void AttachToDatabase(IObserver pObserver)
        {
            mDB.Attach(pObserver);
        }

        public override void DetachFromDatabase(IObserver pObserver)
        {
            mDB.Detach(pObserver);
        }

        public override Jalsato.Ville.Database GetDatabase()
        {
            return mDB;
        }

        public override System.Collections.ICollection GetKeys(string pTableName)
        {
            return mDB.Keys(pTableName);
        }

        public override object GetValue(Model pModel, string pFieldName)
        {
            if (null == pModel)
            {
                ErrorEngine.LogWarning("Warning: null parameter (pModel) passed into AnimalDatabaseConnector.GetValue()");
                return null;
            }

            // Reads the field under the model's access-key path; a missing field and a field
            // stored as null both give null, and ValueExists relies on that.
            return mDB.Fetch(pModel.AccessKeys, pFieldName);
        }

        public override bool ValueExists(Model pModel, string pFieldName)
        {
            return (null != GetValue(pModel, pFieldName));
        }

        public override bool SetValue(Model pModel, string pFieldName, object pValue)
        {
            if (null == pModel)
            {
                ErrorEngine.LogWarning("Warning: null parameter (pModel) passed into AnimalDatabaseConnector.SetValue()");
                return false;
            }

            bool result = true;
            // Only names present in the model's Fields are written; unknown names are logged and
            // rejected without touching the store.
            if (true == pModel.Fields.ContainsKey(pFieldName))
            {
                // For DictionaryDatabase the root, primary values and field become a path such as
                // "Animal.3_cat.name".
                mDB.Set(pModel.RootIdentifier, pModel.PrimaryIdentifier, pModel.GetPrimaryValue(), pFieldName, pValue, pModel.MetaData);
            }
            else
            {
                ErrorEngine.LogError("[AnimalDatabaseConnector.SetValue][" + pModel.GetType().ToString() + "][" + pFieldName + "]Invalid attributes");
                return false;
            }
            return result;
        }

        public override bool Remove(Model pModel, bool pNotify)
        {
            if (null == pModel)
            {
                ErrorEngine.LogWarning("Warning: null parameter (pModel) passed into AnimalDatabaseConnector.Remove()");
                return false;
            }

            // The runtime type is looked up, so a model whose type was never registered throws at
            // sRootKeyList[type].
            Type type = pModel.GetType();
            // A null field makes the engine remove the model's whole row rather than one value.
            mDB.Clear(sRootKeyList[type], pModel.PrimaryIdentifier, pModel.GetPrimaryValue(), null/*pField*/, pModel.MetaData);
            if (pNotify == true)
            {
                // Observers hear about the removal after the row is gone. Index caches are emptied
                // afterwards, so ElementAt cannot serve the removed model from a stale sorted
                // list.
                Notify(pModel);
            }
            clearIndexCaches(type);

            return true;
        }

        public override void Truncate<T>(bool pNotify)
        {
            Type type = typeof(T);
            string pRootKey = sRootKeyList[type];
            if (pNotify == true)
            {
                if (true == hasPrimaryKey(type))
                {
                    // Primary values are read and notifiers built before Clear, because a cleared
                    // table leaves the query nothing to enumerate; datumIndex records each row's
                    // position in that enumeration.
                    List<ModelNotifier> modelNotifiers = new List<ModelNotifier>();
                    int datumIndex = 0;
                    foreach (object[] primaryValues in GetPrimaryValueEnumerable<T>())
                    {
                        ModelNotifier modelNotifier = new ModelNotifier(type, primaryValues, false, true, datumIndex);
                        modelNotifiers.Add(modelNotifier);
                        datumIndex++;
                    }
                    mDB.Clear(pRootKey, null/*pPrimaryIdentifiers*/, null/*pPrimaryValues*/, null/*pField*/, null/*pMetaData*/);
                    foreach (ModelNotifier modelNotifier in modelNotifiers)
                    {
                        mDB.NotifyObservers(modelNotifier);
                    }
                }
                else
                {
                    // Without a primary key the table is handled as a single record, so one model
                    // is fetched before clearing and notified after it.
                    T model = Get<T>();
                    mDB.Clear(pRootKey, null/*pPrimaryIdentifiers*/, null/*pPrimaryValues*/, null/*pField*/, null/*pMetaData*/);
                    Notify(model);
                }
            }
            else
            {
                mDB.Clear(pRootKey, null/*pPrimaryIdentifiers*/, null/*pPrimaryValues*/, null/*pField*/, null/*pMetaData*/);
            }
            // Index caches are emptied whether or not observers were notified.
            clearIndexCaches(typeof(T));
        }

        public override bool Save(Model pModel, bool pNotify)
        {
            //error check
            if (null == mDB)
            {
                ErrorEngine.LogWarning("Warning: mDB is null");
                return false;
            }
            if (null == pModel)
            {
                ErrorEngine.LogWarning("Warning: null parameter (pModel) passed into AnimalDatabaseConnector.Save(true)");
                return false;
            }

            Type type = pModel.GetType();
            // Merges the model's values into the node at its access-key path: listed fields are
            // overwritten and other stored fields stay.
            mDB.InsertOrUpdate(pModel.AccessKeys, pModel.Values);
            if (pNotify == true)
            {
                Notify(pModel);
            }
            clearIndexCaches(type);
            return true;
        }

        public override void Notify(Model pModel)
        {
            if (null == pModel)
            {
                ErrorEngine.LogWarning("Warning: null parameter (pModel) passed into AnimalDatabaseConnector.Notify()");
                return;
            }
            // Observers receive the model's type and primary value, not the model object itself.
            ModelNotifier modelNotifier = new ModelNotifier(pModel.GetType(), pModel.GetPrimaryValue());
            mDB.NotifyObservers(modelNotifier);
        }

        public override void NotifyAll<T>()
        {
            if (true == hasPrimaryKey(typeof(T)))
            {
                int datumIndex = 0;
                // Unlike Truncate, each notifier is sent as soon as it is built, while the query
                // is still being enumerated.
                foreach (object[] primaryValues in GetPrimaryValueEnumerable<T>())
                {
                    ModelNotifier modelNotifier = new ModelNotifier(typeof(T), primaryValues, true, false, datumIndex);
                    datumIndex++;
                    mDB.NotifyObservers(modelNotifier);
                }
            }
            else
            {
                T model = Get<T>();
                Notify(model);
            }
        }

        public override T Create<T>()
        {
            return Model.Create<T>(null);
        }

        public override T Create<T>(object[] pPrimaryValues)
        {
            return Model.Create<T>(pPrimaryValues);
        }

        /// <summary>
        /// Joins the values' string forms with underscores: {3, "cat"} gives "3_cat" and {7} gives
        /// "7". An empty array throws at pPrimaryValues[0], and a null element throws on ToString.
        /// </summary>
        public override string GetPrimaryValuesKey(object[] pPrimaryValues)
        {
            string key = pPrimaryValues[0].ToString();
            for (int pPrimaryValuesIndex = 1, pPrimaryValuesIndexes = pPrimaryValues.Length; pPrimaryValuesIndex < pPrimaryValuesIndexes; pPrimaryValuesIndex++)
            {
                key += "_" + pPrimaryValues[pPrimaryValuesIndex].ToString();
            }
            return key;
        }

        public override T Get<T>(bool pCreateIfNotExisting = true)
        {
            string pRootKey = sRootKeyList[typeof(T)];
            // With pCreateIfNotExisting true, a model is returned even when no table exists. Null
            // comes back only when creation is declined and the root key is absent.
            if (true == pCreateIfNotExisting || mDB.IsExists(pRootKey))
            {
                return Model.Create<T>(null);
            }
            return null;
        }

        public override T Get<T>(object[] pPrimaryValues, bool pCreateIfNotExisting = true)
        {
            Type type = typeof(T);
            string pRootKey = sRootKeyList[type];
            // Creating skips the existence check; otherwise the values are joined into the same
            // key form that IsExists looks up under the root.
            if (true == pCreateIfNotExisting)
            {
                return Model.Create<T>(pPrimaryValues);
            }
            string pPrimaryValuesKey = GetPrimaryValuesKey(pPrimaryValues);
            if (true == mDB.IsExists(pRootKey, pPrimaryValuesKey))
            {
                return Model.Create<T>(pPrimaryValues);
            }
            return null;
        }

        public override IEnumerable<T> Find<T>()
        {
            Type type = typeof(T);
            string pRootKey = sRootKeyList[type];
            // Tables under a root key starting with "Master" are read once into sLocalCaches and
            // served from there. Save, Remove and Truncate leave this cache alone, so only
            // ClearLocalCaches or DestroyLocalCaches make Find read the store again.
            if (true == pRootKey.StartsWith("Master"))
            {
                if (null == sLocalCaches)
                {
                    sLocalCaches = new Dictionary<Type, List<Model>>();
                }
                if (false == sLocalCaches.Keys.Contains(type))
                {
                    sLocalCaches[type] = new List<Model>();
                    Jalsato.Ville.DB.enumerator.PrimaryValueToModelEnumerator<T> primaryValueToModelEnumerator = new Jalsato.Ville.DB.enumerator.PrimaryValueToModelEnumerator<T>(mDB.Query(pRootKey, sPrimaryKeyList[type]).GetEnumerator());
                    foreach (T model in primaryValueToModelEnumerator)
                    {
                        sLocalCaches[type].Add(model);
                    }
                }
                return new Jalsato.Ville.DB.enumerator.ListToModelEnumerator<T>(sLocalCaches[type].GetEnumerator());
            }
            else
            {
                // Other tables are queried afresh on every call.
                return new Jalsato.Ville.DB.enumerator.PrimaryValueToModelEnumerator<T>(mDB.Query(pRootKey, sPrimaryKeyList[type]).GetEnumerator());
            }
        }

        public override IEnumerable<object[]> GetPrimaryValueEnumerable<T>()
        {
            Type type = typeof(T);
            return mDB.Query(sRootKeyList[type], sPrimaryKeyList[type]);
        }

        public override int Count<T>()
        {
            string pRootKey = sRootKeyList[typeof(T)];
            
            if (null == mDB.Keys(pRootKey))
            { 
                return 0;
            }

            // Counts the child keys of the root node, which are the rows of a keyed table; a
            // missing root or a root holding a plain value gives 0.
            return mDB.Keys(pRootKey).Count;
        }

        public override bool IsEmpty<T>()
        {
            return (0 >= this.Count<T>());
        }

        public override bool TableExists<T>()
        {
            string pRootKey = sRootKeyList[typeof(T)];
            return mDB.IsExists(pRootKey);
        }

        public override int UpdateAll<T>(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
        {
            string pRootKey = sRootKeyList[typeof(T)];
            // The single field is wrapped in a one-entry dictionary. With DictionaryDatabase the
            // result is then the number of matching rows, and a null condition field updates every
            // row.
            return mDB.UpdateOnCondition(pRootKey, new Dictionary<string, object>() { { pUpdateField, pUpdateValue } }, pConditionField, pConditionValue, null);
        }

        public override List<T> GetAll<T>(Type tType, string pFieldName)
        {
            string pRootKey = sRootKeyList[tType];
            // Dispatches on the concrete engine class and calls its GetAllColumnValues directly;
            // any other engine throws.
            if (mDB is Jalsato.Ville.DB.DictionaryDatabase)
            {
                return ((Jalsato.Ville.DB.DictionaryDatabase)mDB).GetAllColumnValues<T>(pRootKey, pFieldName);
            }
            if (mDB is Jalsato.Ville.DB.HashtableDatabase)
            {
                return ((Jalsato.Ville.DB.HashtableDatabase)mDB).GetAllColumnValues<T>(pRootKey, pFieldName);
            }
            throw new Exception("Unknown database engine: " + mDB.GetType().Name);
        }

        /// <summary>
        /// Model間比較用
        /// </summary>
        /// <param name="pIndex"></param>
        /// <param name="pOrderByAttr"></param>
        /// <param name="pAscending"></param>
        /// <returns></returns>
        public override T ElementAt<T>(int pIndex, string pOrderByAttr = null, bool pAscending = true)
        {
            Type tType = typeof(T);
            // A type is present here only after RegisterModel. clearIndexCaches empties the entry
            // but keeps it, so this check stays true after writes.
            if (true == sIndexCaches.ContainsKey(tType))
            {
                //Primary属性を識別子とするか
                if (null == pOrderByAttr)
                {
                    // Without an ordering field the single primary key is used; a composite key,
                    // or no key at all, is refused with null.
                    if (true == hasPrimaryKey(tType))
                    {
                        string[] primaryKeys = sPrimaryKeyList[tType];
                        if (primaryKeys.Length > 1)
                        {
                            ErrorEngine.LogError("[AnimalDatabaseConnector.ElementAt][" + tType.ToString() + "]Index caches Unsupported (Hint: Conjugate Primary Key)");
                            return null;
                        }
                        else
                        {
                            pOrderByAttr = primaryKeys[0];
                        }
                    }
                    else
                    {
                        ErrorEngine.LogError("[AnimalDatabaseConnector.ElementAt][" + tType.ToString() + "]Index caches Unsupported (Hint: No Primary Key)");
                        return null;
                    }
                }

                //キャッシュチェック
                List<Model> arIndexCache = null;
                Dictionary<string, List<Model>> indexCache = sIndexCaches[tType];
                if (null == indexCache)
                {
                    arIndexCache = CreateIndexCaches<T>(pOrderByAttr, pAscending);
                }
                else if (null == pOrderByAttr || false == indexCache.ContainsKey(pOrderByAttr + "_" + pAscending.ToString()))
                {
                    arIndexCache = CreateIndexCaches<T>(pOrderByAttr, pAscending);
                }
                else
                {
                    arIndexCache = indexCache[pOrderByAttr + "_" + pAscending.ToString()];
                }

                //範囲指定されているか
                if (null != arIndexCache && 0 <= pIndex && pIndex < arIndexCache.Count)
                {
                    // The cache holds Model, so the element is cast back to T.
                    return (T)arIndexCache[pIndex];
                }
                else
                {
                    ErrorEngine.LogWarning("[AnimalDatabaseConnector.ElementAt][" + tType.ToString() + "][" + pIndex + "]Not Found");
                    return null;
                }
            }
            else
            {
                ErrorEngine.LogError("[AnimalDatabaseConnector.ElementAt][" + tType.ToString() + "] Not Supported type");
                return null;
            }
        }

        private bool hasPrimaryKey(Type pType)
        {
            // Reports false for an unregistered type, a null key array, or an array with any null
            // name; an empty array counts as having a primary key.
            if (false == sPrimaryKeyList.ContainsKey(pType))
            {
                return false;
            }
            if (null == sPrimaryKeyList[pType])
            {
                return false;
            }
            //配列か
            if (sPrimaryKeyList[pType] is object[])
            {
                object[] values = (object[])sPrimaryKeyList[pType];
                for (int i = 0, values_count = values.Length; i < values_count; i++)
                {
                    if (null == values[i])
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// IndexCachesの作成
        /// </summary>
        /// <returns></returns>
        public override List<Model> CreateIndexCaches<T>(string pOrderByAttr = null, bool pAscending = true)
        {
            List<Model> datum = new List<Model>();
            // Without an ordering field nothing is read or cached, and an empty list comes back.
            if (null != pOrderByAttr)
            {
                foreach (T data in Find<T>())
                {
                    datum.Add(data);
                }
                System.Type tType = typeof(T);
                // pA's value decides between int and long handling, and pB's value is read with
                // the same cast.
                datum.Sort(delegate(Model pA, Model pB)
                {
                    object objComparator = pA.GetValueByKey(pOrderByAttr);
                    if (false == objComparator.GetType().Equals(typeof(int)) && false == objComparator.GetType().Equals(typeof(long)))
                    {
                        ErrorEngine.LogError("[AnimalDatabaseConnector.CreateIndexCaches][" + tType.ToString() + "]unsupported type for orderby (Hint: int or long value only)");
                    }
                    if (objComparator.GetType().Equals(typeof(int)))
                    {
                        int compA = (int)objComparator;
                        int compB = (int)pB.GetValueByKey(pOrderByAttr);
                        if (true == pAscending)
                        {
                            // Ascending returns A minus B, e.g. 5 and 2 give 3, so 5 sorts after
                            // 2; descending swaps the operands.
                            return (compA - compB);
                        }
                        else
                        {
                            return (compB - compA);
                        }

                    }
                    else
                    {
                        // Long values are compared rather than subtracted, returning 1, -1 or 0,
                        // with the signs flipped for descending order.
                        long A = (long)objComparator;
                        long B = (long)pB.GetValueByKey(pOrderByAttr);
                        if (A == B)
                        {
                            return 0;
                        }
                        else if (A > B)
                        {
                            return (true == pAscending) ? 1 : -1;

                        }
                        else
                        {
                            return (true == pAscending) ? -1 : 1;
                        }
                    }
                });

                //新Cache作成
                Dictionary<string, List<Model>> indexCache = sIndexCaches[tType];
                if (null == indexCache)
                {
                    indexCache = new Dictionary<string, List<Model>>();
                }
                // Any earlier list under the same field and direction is replaced. The type's
                // dictionary is then written back into sIndexCaches, which also covers the case
                // where it was null.
                if (true == indexCache.ContainsKey(pOrderByAttr + "_" + pAscending.ToString()))
                {
                    indexCache.Remove(pOrderByAttr + "_" + pAscending.ToString());
                }
                indexCache.Add(pOrderByAttr + "_" + pAscending.ToString(), datum);
                if (true == sIndexCaches.ContainsKey(tType))
                {
                    sIndexCaches.Remove(tType);
                }
                sIndexCaches.Add(tType, indexCache);
            }
            return datum;
        }

        private bool clearIndexCaches(Type pType)
        {
            // Empties every cached ordering for the type but keeps its dictionary, so ElementAt
            // rebuilds the list on its next call. Always returns true.
            if (true == sIndexCaches.ContainsKey(pType))
            {
                if (null != sIndexCaches[pType])
                {
                    sIndexCaches[pType].Clear();
                }
            }
            return true;
        }

        public bool ClearLocalCaches(Type pType)
        {
            // Removing the entry makes the next Find for a "Master" table reread it from the
            // store; a null table or an unknown type changes nothing.
            if (null != sLocalCaches && true == sLocalCaches.ContainsKey(pType))
            {
                sLocalCaches.Remove(pType);
            }
            return true;
        }
    }
}
