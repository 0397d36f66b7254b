/*
 * Declares the storage operations a database engine provides: writing a single field or a whole
 * row, conditional bulk updates, reads, existence checks, key listing, clearing and row
 * enumeration. Rows are located either by a root identifier plus primary identifier names and
 * values, or by an array of access keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Jalsato.Ville.DB
{
    /// <summary>
    /// DB engineの保存領域の約束事
    /// </summary>
    public interface IDatabase
    {
        void Set(string pRootIdentifier, string[] pPrimaryIdentifiers, object[] pPrimaryValues, string pField, object pValue, Dictionary<string, object> pMetaData);
        void InsertOrUpdate(string[] pAccessKeys, Dictionary<string, object> pData);
        int UpdateOnCondition(string pRootIdentifier, Dictionary<string, object> pData, string pConditionField, object pConditionValue, Dictionary<string, object> pMetaData);
        object Get(string pRootIdentifier, string[] pPrimaryIdentifiers, object[] pPrimaryValues, string pField, Dictionary<string, object> pMetaData);
        bool Exists(string pRootIdentifier, string[] pPrimaryIdentifiers, object[] pPrimaryValues, string pField);
        /// <summary>
        /// Unlike Exists, this takes the primary values already reduced to a single key string.
        /// </summary>
        bool IsExists(string pRootIdentifier, string pPrimaryValuesKey);
        object Fetch(string[] pAccessKeys, string pLastKey);
        object GetRaw(string pKey, Dictionary<string, object> pMetaData);
        ICollection Keys(string pKey);
        void Clear(string pRootIdentifier, string[] pPrimaryIdentifiers, object[] pPrimaryValues, string pField, Dictionary<string, object> pMetaData);
        void ClearAll();
        IEnumerable<object[]> Query(string pRootIdentifier, string[] pPrimaryIdentifiers);
    }
}
