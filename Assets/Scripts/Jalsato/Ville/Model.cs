/*
 * Base for models that read and write fields straight through a DatabaseConnector: one row per
 * model, or the whole table when there are no primary values. Primary values are attached only
 * through Create. They decide the row's access keys and which values are written when a missing
 * row is inserted. setData writes each field at once and records it; Save, Remove and Notify go
 * through the connector; and Begin clears the record and reports whether a database is attached.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Jalsato.Ville
{
    /// <summary>
    /// DBの1行(Primary属性無しのModelはテーブル自体が1行)に結び付くModelの基底。
    /// 値はDBConnector経由でDBに直接読み書きし、Saveで確定・通知する。
    /// </summary>
    public abstract class Model
    {
        /// <summary>
        /// Primary属性の値(Primary属性無しのModelはnull)
        /// </summary>
        private object[] mPrimaryValues;

        /// <summary>
        /// このインスタンスで設定した値(Beginで空になる)
        /// </summary>
        private Dictionary<string, object> mValues = new Dictionary<string, object>();

        public Model()
        {
        }

        public abstract string RootIdentifier { get; }

        public virtual string[] PrimaryIdentifier
        {
            get { return null; }
        }

        public abstract Dictionary<string, Type> Fields { get; }

        protected abstract DatabaseConnector DBConnector { get; }

        public virtual Dictionary<string, object> MetaData
        {
            get { return null; }
        }

        /// <summary>
        /// Primary属性の値に結び付いたインスタンスを作る(DBには何も書かない)
        /// </summary>
        public static T Create<T>(object[] pPrimaryValues) where T : Model, new()
        {
            T model = new T();
            model.mPrimaryValues = pPrimaryValues;
            return model;
        }

        public object[] GetPrimaryValue()
        {
            return mPrimaryValues;
        }

        private bool hasPrimaryValue
        {
            // Primary values that are set but come with a null PrimaryIdentifier, or an empty
            // array, count as no primary value.
            get { return (null != mPrimaryValues && 0 < mPrimaryValues.Length && null != PrimaryIdentifier); }
        }

        /// <summary>
        /// DB内の行までのキー(RootIdentifierを'.'で分割 + Primary属性の値のキー)
        /// </summary>
        public string[] AccessKeys
        {
            get
            {
                // With RootIdentifier a.b and primary values, the keys are a, b and the
                // connector's key for those values. Without primary values they are only a and b.
                string[] rootKeys = RootIdentifier.Split('.');
                if (false == hasPrimaryValue)
                {
                    return rootKeys;
                }
                string[] accessKeys = new string[rootKeys.Length + 1];
                rootKeys.CopyTo(accessKeys, 0);
                accessKeys[rootKeys.Length] = DBConnector.GetPrimaryValuesKey(mPrimaryValues);
                return accessKeys;
            }
        }

        /// <summary>
        /// 保存する値(設定した値 + Primary属性の値)
        /// </summary>
        public Dictionary<string, object> Values
        {
            get
            {
                Dictionary<string, object> values = new Dictionary<string, object>(mValues);
                if (true == hasPrimaryValue)
                {
                    string[] primaryIdentifier = PrimaryIdentifier;
                    // Pairs names and values only up to the shorter of the two arrays, and a
                    // primary value overwrites a set field of the same name.
                    for (int i = 0, count = Math.Min(primaryIdentifier.Length, mPrimaryValues.Length); i < count; i++)
                    {
                        values[primaryIdentifier[i]] = mPrimaryValues[i];
                    }
                }
                return values;
            }
        }

        public object GetValueByKey(string pKey)
        {
            return getData<object>(pKey);
        }

        protected T getData<T>(string pField)
        {
            if (null == DBConnector)
            {
                return default(T);
            }
            object value = DBConnector.GetValue(this, pField);
            if (null == value)
            {
                return default(T);
            }
            if (value is T)
            {
                return (T)value;
            }
            // A stored long 5 read as int goes through ChangeType with the invariant culture and
            // becomes 5. A value that is neither T nor convertible falls through to the cast,
            // which throws InvalidCastException.
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(T)))
            {
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            return (T)value;
        }

        /// <summary>
        /// 値をDBに書き込み、Save用に覚える。行が無ければPrimary属性の値も書く。
        /// </summary>
        protected void setData(string pField, object pValue)
        {
            // The row is inserted first, with the keys and values known so far, so that the field
            // write has a row to land in.
            if (true == hasPrimaryValue && false == DBConnector.GetDatabase().IsExists(RootIdentifier, DBConnector.GetPrimaryValuesKey(mPrimaryValues)))
            {
                DBConnector.GetDatabase().InsertOrUpdate(AccessKeys, Values);
            }
            // The value is recorded before the write, so Values includes this field from now on.
            mValues[pField] = pValue;
            DBConnector.SetValue(this, pField, pValue);
        }

        public bool Save(bool isNotify = true)
        {
            return DBConnector.Save(this, isNotify);
        }

        public bool Remove(bool isNotify = true)
        {
            return DBConnector.Remove(this, isNotify);
        }

        public void Notify()
        {
            DBConnector.Notify(this);
        }

        /// <summary>
        /// 値の設定を始める(覚えた値を捨てる)。DBに結び付いていればtrue。
        /// </summary>
        public bool Begin()
        {
            mValues.Clear();
            // The record is cleared even when this then returns false.
            return (null != DBConnector && null != DBConnector.GetDatabase());
        }
    }
}
