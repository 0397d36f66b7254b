/*
 * Stores data as a tree of nested Hashtables addressed by dot-separated paths. createKey turns a
 * root identifier, primary values and a field into a path such as "root.v1_v2.field". The private
 * set walks that path from mData, creating missing levels, and assigns the leaf. Fetch walks the
 * same way but returns null at the first missing level without creating anything. InsertOrUpdate,
 * UpdateOnCondition and GetAllColumnValues treat the children of one table as records, and Query
 * projects those records into arrays through HashtableEnumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Jalsato.Ville.DB;
using Jalsato.Ville.DB.enumerator;

namespace Jalsato.Ville.DB {
	public class HashtableDatabase : Database, IDatabase {
		
		/// <summary>
		/// Root of the tree; every path is resolved from here, and ClearAll empties it.
		/// </summary>
		protected Hashtable mData;
		
		public HashtableDatabase(){
			mData = new Hashtable();
		}
		
		public Hashtable Data{
			get{
				return mData;
			}
		}
		
		/// <summary>
		/// Example: root "user", values {3, "a"}, field "hp" gives "user.3_a.hp". Only whether
		/// pPrimaryIdentifiers is null matters; the key segment comes from pPrimaryValues. Returns
		/// null after logging if the values are missing or a string value contains '.', because a
		/// dot would split that value into two path levels.
		/// </summary>
		private string createKey(string pRootIdentifier = null, string[] pPrimaryIdentifiers = null, Object[] pPrimaryValues = null, string pField = null){
			StringBuilder lStrBuilder = new StringBuilder();
			if(pRootIdentifier != null) lStrBuilder.Append(pRootIdentifier);
			if(pPrimaryIdentifiers != null){
				if(pPrimaryValues != null){
					// The separator is added only after a root, so without one the key starts with
					// the joined values.
					if(pRootIdentifier != null) lStrBuilder.Append('.');
					for(int i=0,iMax=pPrimaryValues.Length; i<iMax;i++){
						if(i!=0){
							lStrBuilder.Append('_');
						}
						if((pPrimaryValues[i] is string && ((string)pPrimaryValues[i]).Contains(".")) ){
							ErrorEngine.LogError("[HashtableDatabase.createKey]["+pRootIdentifier+"]You can not put '.' in primaryValues(Hint: "+pPrimaryValues[i].ToString()+")");
							return null;
						}
						lStrBuilder.Append(pPrimaryValues[i]);
					}
				}else{
					ErrorEngine.LogError("[HashtableDatabase.createKey]["+pRootIdentifier+"]No privary value in save");
					return null;
				}
			}
			if(pField != null)lStrBuilder.Append('.').Append(pField);
			return lStrBuilder.ToString();
		}
		
		/// <summary>
		/// Example: "user" and "3" give "user_3"; a null second argument returns the root alone.
		/// </summary>
		private string createDataRowKey(string pRootIdentifier, string pPrimaryValuesKey){
			if(pPrimaryValuesKey != null) return pRootIdentifier + "_" + pPrimaryValuesKey;
			return pRootIdentifier;
		}
		
		/// <summary>
		/// Reads and writes by a raw dot path, the same as get and set.
		/// </summary>
		public object this[string pKey]{
			get{
				return get(pKey);
			}
			set{
				set(pKey,value);
			}
		}
		
		public override void Set(string pRootIdentifier = null, string[] pPrimaryIdentifiers = null, Object[] pPrimaryValues = null, string pField = null, Object pValue = null, Dictionary<string, object> pMetaData = null){
			set(createKey(pRootIdentifier, pPrimaryIdentifiers, pPrimaryValues, pField), pValue);
			return;
		}
		
		/// <summary>
		/// Walks pAccessKeys from the root and creates empty tables for missing levels. It then
		/// copies each pData entry into the last table, overwriting matching keys and keeping the
		/// others. Any value already on the path must be a Hashtable, or the cast throws.
		/// </summary>
		public override void InsertOrUpdate(string[] pAccessKeys, Dictionary<string, object> pData = null){
			Hashtable lDirectDataTable = mData;
			for(int i=0, iMax=pAccessKeys.Length; i<iMax; i++){
				string lKey = pAccessKeys[i];
				if(!lDirectDataTable.ContainsKey(lKey)){
					lDirectDataTable[lKey] = new Hashtable();
				}
				lDirectDataTable = (Hashtable)lDirectDataTable[lKey];
			}
			if(pData != null) foreach(string lKey in pData.Keys){
				lDirectDataTable[lKey] = pData[lKey];
			}
			return;
		}
		
		/// <summary>
		/// Returns the number of field writes, not the number of records. For example, 2 matching
		/// records and 3 keys in pData give 6. Every child of the resolved table must be a
		/// Hashtable record.
		/// </summary>
		public override int UpdateOnCondition(string pRootIdentifier, Dictionary<string, object> pData, string pConditionField = null, Object pConditionValue = null,  Dictionary<string, object> pMetaData = null){
			int lCount = 0;
			
			string[] lAccessKeys = pRootIdentifier.Split(new char[]{'.'});
			Hashtable lDirectDataTable = mData;
			for(int i=0, iMax=lAccessKeys.Length; i<iMax; i++){
				string lKey = lAccessKeys[i];
				if(!lDirectDataTable.ContainsKey(lKey)){
					lDirectDataTable[lKey] = new Hashtable();
				}
				lDirectDataTable = (Hashtable)lDirectDataTable[lKey];
			}
			bool lIsNoCondition = false;
			if(pConditionField==null){
				lIsNoCondition = true;
			}
			if(lIsNoCondition || pConditionField!=null){
				foreach(string key in lDirectDataTable.Keys){
					Hashtable lRecord = (Hashtable)lDirectDataTable[key];
					// The static Equals treats a missing field as null, so a null pConditionValue
					// matches records that lack the field.
					if(pConditionField != null && !Equals(lRecord[pConditionField], pConditionValue)){
						continue;
					}
					foreach(string lDataKey in pData.Keys){
						lRecord[lDataKey] = pData[lDataKey];
						lCount++;
					}
				}
			}
			return lCount;
		}
		
		/// <summary>
		/// Returns one value per record, in Hashtable enumeration order, which is not insertion
		/// order. A record without the field yields null, so T must accept null unless every record
		/// holds the field.
		/// </summary>
		public List<T> GetAllColumnValues<T>(string pRootIdentifier, string pFieldName){
			List<T> lList = new List<T>();
			
			string[] lAccessKeys = pRootIdentifier.Split(new char[]{'.'});
			Hashtable lDirectDataTable = mData;
			for(int i=0, iMax=lAccessKeys.Length; i<iMax; i++){
				string lKey = lAccessKeys[i];
				if(!lDirectDataTable.ContainsKey(lKey)){
					lDirectDataTable[lKey] = new Hashtable();
				}
				lDirectDataTable = (Hashtable)lDirectDataTable[lKey];
			}
			foreach(string key in lDirectDataTable.Keys){
				Hashtable lRecord = (Hashtable)lDirectDataTable[key];
				lList.Add((T)lRecord[pFieldName]);
			}
			return lList;
		}
		
		/// <summary>
		/// Example: "a.b.c" makes sure mData["a"] and ["a"]["b"] exist, then sets ["a"]["b"]["c"].
		/// A level is created only where the slot is null.
		/// </summary>
		private void set(string pKey, object pValue){
			string[] lAccessKeys = pKey.Split(new char[]{'.'});
			Hashtable lPoint = mData;
			
			for(int i=0, iMax=lAccessKeys.Length-1; i<iMax; i++){
				string lKey = lAccessKeys[i];
				if(lPoint[lKey]==null){
					lPoint[lKey] = new Hashtable();
				}
				lPoint = (Hashtable)lPoint[lKey];
			}
			lPoint[lAccessKeys[lAccessKeys.Length-1]] = pValue;
			return;
		}
		
		public override Object Get(string pRootIdentifier = null, string[] pPrimaryIdentifiers = null, Object[] pPrimaryValues = null, string pField = null, Dictionary<string, object> pMetaData = null){
			return get(createKey(pRootIdentifier, pPrimaryIdentifiers, pPrimaryValues, pField));
		}
		
		/// <summary>
		/// A stored null value counts as absent.
		/// </summary>
		public override bool Exists(string pRootIdentifier = null, string[] pPrimaryIdentifiers = null, Object[] pPrimaryValues = null, string pField = null){
			return get(createKey(pRootIdentifier, pPrimaryIdentifiers, pPrimaryValues, pField)) != null;
		}
		
		/// <summary>
		/// An empty or null root is treated as absent. The root's segments form the path, and
		/// pPrimaryValuesKey, when given, is looked up as the final key inside it.
		/// </summary>
		public override bool IsExists(string pRootIdentifier , string pPrimaryValuesKey = null){
			if(pRootIdentifier == null || pRootIdentifier == string.Empty){
				return false;
			}
			string[] lAccessKeys = pRootIdentifier.Split(new char[]{'.'});
			return (Fetch(lAccessKeys, pPrimaryValuesKey) != null);
		}
		
		
		public Object get(string pKey){
			string[] lAccessKeys = pKey.Split(new char[]{'.'});
			return Fetch(lAccessKeys);
		}
		
		/// <summary>
		/// If pLastKey is null, the last access key is the leaf. Otherwise every access key is
		/// walked first, so {"a","b"} with "c" reads mData["a"]["b"]["c"].
		/// </summary>
		public override Object Fetch(string[] pAccessKeys, string pLastKey = null){
			Hashtable lDirectDataTable = mData;
			
			int lAccessKeyLength = pAccessKeys.Length;
			if(pLastKey == null){
				pLastKey = pAccessKeys[lAccessKeyLength-1];
				lAccessKeyLength--;
			}
			for(int i=0;i<lAccessKeyLength;i++){
				string lKey = pAccessKeys[i];
				if(lDirectDataTable[lKey]==null){
					
					return null;
				}
				
				lDirectDataTable = (Hashtable)lDirectDataTable[lKey];
			}
			return lDirectDataTable[pLastKey];
		}
		
		public override object GetRaw(string pKey, Dictionary<string, object> pMetaData = null){
			return Fetch(pKey.Split(new char[]{'.'}));
		}
		
		/// <summary>
		/// Get with only a root returns that path unchanged. The result is null when the path is
		/// missing or ends in a non-table value.
		/// </summary>
		public override ICollection Keys(string pKey){
			object lData = Get(pKey);
			if(lData == null){
				return null;
			}
			Hashtable lDataTable = lData as Hashtable;
			if(lDataTable == null){
				return null;
			}
			return lDataTable.Keys;
		}

		
		/// <summary>
		/// Missing intermediate levels are created on the way down, so clearing a path that does
		/// not exist can leave empty tables behind. Removing an absent leaf has no effect.
		/// </summary>
		public override void Clear(string pRootIdentifier, string[] pPrimaryIdentifiers, Object[] pPrimaryValues, string pField, Dictionary<string, object> pMetaData){
			string lKey = createKey(pRootIdentifier, pPrimaryIdentifiers, pPrimaryValues, pField);
			string[] lAccessKeys = lKey.Split(new char[]{'.'});
			Hashtable lPoint = mData;
			
			for(int i=0, iMax=lAccessKeys.Length-1; i<iMax; i++){
				string lAccessKey = lAccessKeys[i];
				if(lPoint[lAccessKey]==null){
					lPoint[lAccessKey] = new Hashtable();
				}
				lPoint = (Hashtable)lPoint[lAccessKey];
			}
			lPoint.Remove(lAccessKeys[lAccessKeys.Length-1]);
		}
		
		public override void ClearAll(){
			mData.Clear();
		}
		
		/// <summary>
		/// The root must resolve to a Hashtable whose children are records. If it is missing, an
		/// empty enumerator is returned so callers can still iterate.
		/// </summary>
		public override IEnumerable<Object[]> Query(string pRootIdentifier, string[] pPrimaryIdentifiers){
			Hashtable lRawData = (Hashtable)get(pRootIdentifier);
			if(lRawData!=null){
				return new HashtableEnumerator(lRawData.GetEnumerator(), pPrimaryIdentifiers);
			}
			return new PrimaryValueEnumerator(new Dictionary<string, object>().Values.GetEnumerator(), pPrimaryIdentifiers);
		}
	}
}
