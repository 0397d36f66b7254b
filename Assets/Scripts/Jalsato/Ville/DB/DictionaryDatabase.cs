/*
 * Stores all data in one tree of nested Dictionary<string, object> nodes addressed by
 * dot-separated paths: each segment selects a child node, and the last segment names a value.
 * createKey turns a root, primary values and a field into such a path; for example "Animal", {3,
 * "cat"} and "name" give "Animal.3_cat.name". set, InsertOrUpdate, Clear, UpdateOnCondition and
 * GetAllColumnValues create missing nodes as they walk, while Fetch returns null at the first
 * missing segment. Query exposes the rows under a root node as primary-value arrays through
 * DictionaryEnumerator.
 */
using System;
using System.Text;
using System.Linq;
using System.Collections.Generic;

namespace Jalsato.Ville.DB
{
    public class DictionaryDatabase : Database, IDatabase
    {
        protected Dictionary<string, object> mData;

        public DictionaryDatabase() : base()
        {
            mData = new Dictionary<string, object>();
        }

        /// <summary>
        /// Exposes the live root node; assigning it replaces the whole store.
        /// </summary>
        public Dictionary<string, object> Data
        {
            get { return mData; }
            set { mData = value; }
        }

        private string createKey(string pRootIdentifier = null, string[] pPrimaryIdentifiers = null, object[] pPrimaryValues = null, string pField = null)
        {
            StringBuilder result = new StringBuilder();
            if (null != pRootIdentifier)
            {
                result.Append(pRootIdentifier);
            }
            // Primary identifiers only act as a switch: their names never enter the key. When they
            // are given, the values must be given too, or the call logs and returns null.
            if (null != pPrimaryIdentifiers)
            {
                if (null != pPrimaryValues)
                {
                    if (null != pRootIdentifier)
                    {
                        result.Append('.');
                    }
                    for (int primaryValuesIndex = 0, primaryValuesLength = pPrimaryValues.Length; primaryValuesIndex < primaryValuesLength; primaryValuesIndex++)
                    {
                        if (0 != primaryValuesIndex)
                        {
                            result.Append('_');
                        }
                        // A '.' inside a string value would split the row key into extra path
                        // segments, so such values are refused with null.
                        if ((true == (pPrimaryValues[primaryValuesIndex] is string))
                            && (true == ((string)pPrimaryValues[primaryValuesIndex]).Contains("."))
                        )
                        {
                            ErrorEngine.LogError("[" + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + "][" + pRootIdentifier + "]You can not put '.' in primaryValues(Hint: " + pPrimaryValues[primaryValuesIndex].ToString() + ")");
                            return null;
                        }
                        // Values are appended through their string forms, so 3 and "3" address the
                        // same row.
                        result.Append(pPrimaryValues[primaryValuesIndex]);
                    }
                }
                else
                {
                    ErrorEngine.LogError("[" + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + "][" + pRootIdentifier + "]No privary value in save");
                    return null;
                }
            }
            if (null != pField)
            {
                result.Append('.').Append(pField);
            }
            return result.ToString();
        }

        /// <summary>
        /// Joins root and primary-values key with an underscore, e.g. "Animal" and "3" give
        /// "Animal_3"; a null key returns the root alone.
        /// </summary>
        private string createDataRowKey(string pRootIdentifier, string pPrimaryValuesKey)
        {
            if (null != pPrimaryValuesKey)
            {
                return pRootIdentifier + "_" + pPrimaryValuesKey;
            }
            return pRootIdentifier;
        }

        public object this[string pKey]
        {
            get
            {
                return get(pKey);
            }
            set
            {
                set(pKey, value);
            }
        }

        public override void Set(string pRootIdentifier = null, string[] pPrimaryIdentifiers = null, object[] pPrimaryValues = null, string pField = null, object pValue = null, Dictionary<string, object> pMetaData = null)
        {
			set(createKey(pRootIdentifier, pPrimaryIdentifiers, pPrimaryValues, pField), pValue);
        }

		public override void InsertOrUpdate(string[] pAccessKeys, Dictionary<string, object> pData)
		{
			// Each access key selects or creates a nested node. The final node receives every
			// entry of pData, overwriting matching fields and leaving the others. An intermediate
			// key holding a plain value makes the cast throw.
			var mDataTargeted = this.mData;
			for (int accessKeysIndex = 0, accessKeysIndexes = pAccessKeys.Length; accessKeysIndex < accessKeysIndexes; accessKeysIndex++) {
				var accessKey = pAccessKeys [accessKeysIndex];
				if (!mDataTargeted.ContainsKey (accessKey)) {
					mDataTargeted [accessKey] = new Dictionary<string, object> ();
				}
				mDataTargeted = (Dictionary<string, object>)mDataTargeted [accessKey];
			}
			{
				foreach (var keyDatum in pData.Keys) {
					mDataTargeted [keyDatum] = pData [keyDatum];
				}
			}
		}


        public override int UpdateOnCondition(string pRootIdentifier, Dictionary<string, object> pData, string pConditionField = null, object pConditionValue = null, Dictionary<string, object> pMetaData = null)
        {
            int updatedCount = 0;
            // The root path is walked creating missing nodes, so updating an absent table leaves
            // an empty node behind and returns 0.
            string[] pRootIdentifierAccessKeys = pRootIdentifier.Split(new char[]{ '.' });
            Dictionary<string, object> pRootIdentifierAccessKeysMatched = this.mData;
            for (int accessKeysIndex = 0, accessKeysIndexes = pRootIdentifierAccessKeys.Length; accessKeysIndex < accessKeysIndexes; accessKeysIndex++)
            {
                string accessKey = pRootIdentifierAccessKeys[accessKeysIndex];
                if (false == pRootIdentifierAccessKeysMatched.ContainsKey(accessKey))
                {
                    pRootIdentifierAccessKeysMatched[accessKey] = new Dictionary<string, object>();
                }
                pRootIdentifierAccessKeysMatched = (Dictionary<string, object>)pRootIdentifierAccessKeysMatched[accessKey];
            }

            bool isAll = false;
            if (null == pConditionField)
            {
                isAll = true;
            }
            if (isAll
                || null != pConditionField)
            {
                // Every child of the root node must be a row dictionary. A row passes when no
                // condition field is given, or when its stored value equals pConditionValue by
                // object.Equals, so a boxed int 1 does not match a long 1.
                foreach (string key in pRootIdentifierAccessKeysMatched.Keys)
                {
                    Dictionary<string, object> data = (Dictionary<string, object>)pRootIdentifierAccessKeysMatched[key];
                    if (null != pConditionField
                        && (
                            false == data.ContainsKey(pConditionField)
                            || false == object.Equals(data[pConditionField], pConditionValue)
                        )
                    )
                    {
                        continue;
                    }
                    foreach (string updateKey in pData.Keys)
                    {
                        data[updateKey] = pData[updateKey];
                        // The count grows once per field written, so two fields on three matching
                        // rows give 6.
                        updatedCount++;
                    }
                }
            }
            return updatedCount;
        }

        public List<T> GetAllColumnValues<T>(string pRootIdentifier, string pFieldName)
        {
            List<T> columnValues = new List<T>();

            string[] pRootIdentifierAccessKeys = pRootIdentifier.Split(new char[]{ '.' });
            Dictionary<string, object> pRootIdentifierAccessKeysMatched = this.mData;
            for (int accessKeysIndex = 0, accessKeysIndexes = pRootIdentifierAccessKeys.Length; accessKeysIndex < accessKeysIndexes; accessKeysIndex++)
            {
                string accessKey = pRootIdentifierAccessKeys[accessKeysIndex];
                if (false == pRootIdentifierAccessKeysMatched.ContainsKey(accessKey))
                {
                    pRootIdentifierAccessKeysMatched[accessKey] = new Dictionary<string, object>();
                }
                pRootIdentifierAccessKeysMatched = (Dictionary<string, object>)pRootIdentifierAccessKeysMatched[accessKey];
            }

            {
                // Rows without the field are skipped; each found value is cast to T, so a value of
                // another type throws InvalidCastException.
                foreach (string key in pRootIdentifierAccessKeysMatched.Keys)
                {
                    Dictionary<string, object> data = (Dictionary<string, object>)pRootIdentifierAccessKeysMatched[key];
                    object val = null;
                    if (data.TryGetValue(pFieldName, out val) )
                    {
                        columnValues.Add((T)val);
                    }
                }
            }
            return columnValues;
        }
        //目当てのものに値をセットする
        private void set(string pKey, object pValue)
        {
            //keyからnestのキー配列を返す
            string[] keys = pKey.Split(new char[]{ '.' });
			Dictionary<string, object> mDataTargeted = this.mData;
            //ここではネストの物を除いてる
            for (int keysIndex = 0, keysIndexes = keys.Length - 1; keysIndex < keysIndexes; keysIndex++)
            {
                string key = keys[keysIndex];
				if (! mDataTargeted.ContainsKey(key))
                {
					mDataTargeted[key] = new Dictionary<string, object>();
                }
				mDataTargeted = (Dictionary<string, object>)mDataTargeted[key];
            }
			mDataTargeted[keys[keys.Length - 1]] = pValue;
		}

        public override object Get(string pRootIdentifier = null, string[] pPrimaryIdentifiers = null, object[] pPrimaryValues = null, string pField = null, Dictionary<string, object> pMetaData = null)
        {
			// When createKey refuses its arguments it returns null, which get logs and answers
			// with null; Exists then gives false.
			return get(createKey(pRootIdentifier, pPrimaryIdentifiers, pPrimaryValues, pField));
        }


        public override bool Exists(string pRootIdentifier = null, string[] pPrimaryIdentifiers = null, object[] pPrimaryValues = null, string pField = null)
        {
			return (null != get(createKey(pRootIdentifier, pPrimaryIdentifiers, pPrimaryValues, pField)));
        }

        public override bool IsExists(string pRootIdentifier, string pPrimaryValuesKey = null)
        {
            if (null == pRootIdentifier || string.Empty == pRootIdentifier)
            {
                return false;
            }

            // A primary-values key becomes the leaf under the root path, e.g. "Master.Animal" and
            // "3" look for "3" inside Master then Animal. Without one, the last root segment is
            // the leaf.
            string[] pAccessKeys = pRootIdentifier.Split(new char[]{ '.' });
            return (null != Fetch(pAccessKeys, pPrimaryValuesKey));
        }

		public object get(string pKey)
		{
            if (null == pKey)
            {
                ErrorEngine.LogWarning("Warning: null parameter (pKey) passed into DictionaryDatabase.get()");
                return null;
            }
			string[] pAccessKeys = pKey.Split(new char[]{'.'});
			return Fetch (pAccessKeys);
		}
       
		public override object Fetch(string[] pAccessKeys, string pLastKey = null)
        {
            // With no leaf key, the last access key becomes the leaf and is not walked as a node,
            // so Fetch(["A","B"]) reads mData["A"]["B"].
            int pAccessKeysIndex = pAccessKeys.Length;
            if (pLastKey == null)
            {
                pLastKey = pAccessKeys[pAccessKeysIndex - 1];
                pAccessKeysIndex--;
            }

            //Access to internal?
            Dictionary<string, object> current = this.mData;
            for (int pAccessKeyIndex = 0; pAccessKeyIndex < pAccessKeysIndex; pAccessKeyIndex++)
            {
                string accessKey = pAccessKeys[pAccessKeyIndex];
                if (false == current.ContainsKey(accessKey))
                {
                    return null;
                }
                // A plain value met before the leaf makes this cast throw InvalidCastException.
                current = (Dictionary<string, object>)current[accessKey];
            }

            //Exist Key?
            if (current.ContainsKey(pLastKey))
            {
                return current[pLastKey];
            }
            // A missing leaf and a leaf stored as null both give null.
            return null;
        }

        public override object GetRaw(string pKey, Dictionary<string, object> pMetaData = null)
        {
            return Fetch(pKey.Split(new char[]{ '.' }));
        }

        public override System.Collections.ICollection Keys(string pKey)
        {
            object target = (object)Fetch(pKey.Split(new char[]{ '.' }));
            if (null == target)
            {
                return null;
            }
            Dictionary<string, object> mData = target as Dictionary<string, object>;
            if (null == mData)
            {
                return null;
            }
            // Returns the node's live key collection; a missing path or a leaf value gives null,
            // which Count turns into 0.
            return mData.Keys;
        }

        public override void Clear(string pRootIdentifier, string[] pPrimaryIdentifiers, object[] pPrimaryValues, string pField, Dictionary<string, object> pMetaData)
        {
            string pKey = createKey(pRootIdentifier, pPrimaryIdentifiers, pPrimaryValues, pField);
            string[] keys = pKey.Split('.');
            Dictionary<string, object> target = this.mData;
            // Missing nodes on the way are created, so clearing an absent path leaves empty nodes.
            // The last segment is then removed from its parent, whether it names a field, a row or
            // a whole table.
            for (int keysIndex = 0, keysIndexes = keys.Length - 1; keysIndex < keysIndexes; keysIndex++)
            {
                string key = keys[keysIndex];
                if (!target.ContainsKey(key))
                {
                    target[key] = new Dictionary<string, object>();
                }
                target = (Dictionary<string, object>)target[key];
            }
            target.Remove(keys[keys.Length - 1]);
        }

        public override void ClearAll()
        {
            mData.Clear();
        }

        public override System.Collections.Generic.IEnumerable<object[]> Query(string pRootIdentifier, string[] pPrimaryIdentifiers)
        {
            // Rows are the children of the root node; an absent root yields an enumerator over an
            // empty collection, so callers can iterate either way.
            Dictionary<string, object> pRootIdentifierAccessKeysMatched = (Dictionary<string, object>)get(pRootIdentifier);
            System.Collections.IDictionary pRootIdentifierAccessKeysMatchedCast = pRootIdentifierAccessKeysMatched;
            if (null != pRootIdentifierAccessKeysMatched)
            {
                return new enumerator.DictionaryEnumerator(pRootIdentifierAccessKeysMatchedCast.GetEnumerator(), pPrimaryIdentifiers);
            }
            return new enumerator.PrimaryValueEnumerator(new Dictionary<string, object>().Values.GetEnumerator(), pPrimaryIdentifiers);
        }

    }
}
