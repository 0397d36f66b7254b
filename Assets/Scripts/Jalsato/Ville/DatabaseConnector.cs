/*
 * Base for the layer between Model and a database engine, identified by an engine name. It holds
 * the database reference, which subclasses assign, and declares the operations Model relies on:
 * reading and writing fields, building row keys, and saving, removing and notifying. It also
 * declares table-wide queries and counts.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Jalsato.Ville
{
    /// <summary>
    /// ModelとDB engineの仲介。engine名毎に1つ(AnimalDatabaseConnector.GetInstance)。
    /// </summary>
    public abstract class DatabaseConnector
    {
        /// <summary>
        /// 接続先DB
        /// </summary>
        protected Database mDB;

        /// <summary>
        /// DB engine名
        /// </summary>
        protected string mDBEngine;

        protected DatabaseConnector(string pDBEngine)
        {
            mDBEngine = pDBEngine;
        }

        /// <summary>
        /// DBの全データを消去して切り離す
        /// </summary>
        public virtual void Destroy()
        {
            // Data is wiped through ClearAll before the reference is dropped. Once mDB is null, a
            // second Destroy does nothing.
            if (null != mDB)
            {
                mDB.ClearAll();
                mDB = null;
            }
        }

        public abstract void RegisterModel<T>(string pRootKey, params string[] pPrimaryKey) where T : Model, new();

        public abstract void AttachToDatabase(IObserver pObserver);

        public abstract void DetachFromDatabase(IObserver pObserver);

        public abstract Database GetDatabase();

        public abstract ICollection GetKeys(string pTableName);

        /// <summary>
        /// Model.getData reads through this, and Model.setData writes through SetValue after
        /// recording the value.
        /// </summary>
        public abstract object GetValue(Model pModel, string pFieldName);

        public abstract bool ValueExists(Model pModel, string pFieldName);

        public abstract bool SetValue(Model pModel, string pFieldName, object pValue);

        /// <summary>
        /// Model.Remove, Save and Notify delegate straight to these members, passing the notify
        /// flag through.
        /// </summary>
        public abstract bool Remove(Model pModel, bool pNotify);

        public abstract void Truncate<T>(bool pNotify) where T : Model, new();

        public abstract bool Save(Model pModel, bool pNotify);

        public abstract void Notify(Model pModel);

        public abstract void NotifyAll<T>() where T : Model, new();

        public abstract T Create<T>() where T : Model, new();

        public abstract T Create<T>(object[] pPrimaryValues) where T : Model, new();

        /// <summary>
        /// Model.AccessKeys appends this key after the root identifier parts, and Model.setData
        /// passes it to IsExists to test whether the row exists.
        /// </summary>
        public abstract string GetPrimaryValuesKey(object[] pPrimaryValues);

        public abstract T Get<T>(bool pCreateIfNotExisting = true) where T : Model, new();

        /// <summary>
        /// pCreateIfNotExisting defaults to true for both overloads.
        /// </summary>
        public abstract T Get<T>(object[] pPrimaryValues, bool pCreateIfNotExisting = true) where T : Model, new();

        public abstract IEnumerable<T> Find<T>() where T : Model, new();

        public abstract IEnumerable<object[]> GetPrimaryValueEnumerable<T>() where T : Model, new();

        public abstract int Count<T>() where T : Model, new();

        public abstract bool IsEmpty<T>() where T : Model, new();

        public abstract bool TableExists<T>() where T : Model, new();

        public abstract int UpdateAll<T>(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null) where T : Model, new();

        public abstract List<T> GetAll<T>(Type pType, string pFieldName);

        public abstract T ElementAt<T>(int pIndex, string pOrderByAttr = null, bool pAscending = true) where T : Model, new();

        public abstract List<Model> CreateIndexCaches<T>(string pOrderByAttr = null, bool pAscending = true) where T : Model, new();
    }
}
