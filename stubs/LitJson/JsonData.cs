// Stands in for LitJson's JsonData and JsonType (as the game's Jalsato.Ville.LitJson, with the project's additions:
// public GetString()/GetInt(), Values, new JsonData(Hashtable), a JsonData[] cast, and an absent key reading as null).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Jalsato.Ville.LitJson
{
    public enum JsonType
    {
        None,
        Object,
        Array,
        String,
        Int,
        Long,
        Double,
        Boolean
    }

    public class JsonData : IEnumerable
    {
        JsonType mType;
        object mValue;
        List<JsonData> mList;
        Dictionary<string, JsonData> mObject;
        List<string> mKeys;

        public JsonData() { }
        public JsonData(bool pValue) { mType = JsonType.Boolean; mValue = pValue; }
        public JsonData(int pValue) { mType = JsonType.Int; mValue = pValue; }
        public JsonData(long pValue) { mType = JsonType.Long; mValue = pValue; }
        public JsonData(double pValue) { mType = JsonType.Double; mValue = pValue; }
        public JsonData(string pValue) { mType = JsonType.String; mValue = pValue; }

        /// <summary>Wraps a value, or copies a dictionary (Hashtable) or list into an object or array.</summary>
        public JsonData(object pValue)
        {
            if (pValue is bool) { mType = JsonType.Boolean; mValue = pValue; }
            else if (pValue is int) { mType = JsonType.Int; mValue = pValue; }
            else if (pValue is long) { mType = JsonType.Long; mValue = pValue; }
            else if (pValue is double) { mType = JsonType.Double; mValue = pValue; }
            else if (pValue is string) { mType = JsonType.String; mValue = pValue; }
            else if (pValue is IDictionary)
            {
                foreach (DictionaryEntry tEntry in (IDictionary)pValue)
                {
                    this[Convert.ToString(tEntry.Key)] = Wrap(tEntry.Value);
                }
                ToObjectType();
            }
            else if (pValue is IList)
            {
                ToArrayType();
                foreach (object tItem in (IList)pValue)
                {
                    mList.Add(Wrap(tItem));
                }
            }
            else
            {
                throw new ArgumentException("Unable to wrap the given object with JsonData");
            }
        }

        static JsonData Wrap(object pValue)
        {
            if (pValue == null || pValue is JsonData) return (JsonData)pValue;
            // A float is widened to a double. LitJson's Add hands a float to its object
            // constructor, which throws ArgumentException.
            if (pValue is float) return new JsonData((double)(float)pValue);
            return new JsonData(pValue);
        }

        public bool IsObject { get { return mType == JsonType.Object; } }
        public bool IsArray { get { return mType == JsonType.Array; } }
        public bool IsString { get { return mType == JsonType.String; } }
        public bool IsInt { get { return mType == JsonType.Int; } }
        public bool IsLong { get { return mType == JsonType.Long; } }
        public bool IsDouble { get { return mType == JsonType.Double; } }
        public bool IsBoolean { get { return mType == JsonType.Boolean; } }

        public JsonType GetJsonType() { return mType; }

        public int Count
        {
            get
            {
                if (mType == JsonType.Array) return mList.Count;
                if (mType == JsonType.Object) return mObject.Count;
                throw new InvalidOperationException("Instance of JsonData is not a collection");
            }
        }

        /// <summary>The keys of an object, in the order they were read or set.</summary>
        public ICollection<string> Keys
        {
            get { ToObjectType(); return mKeys; }
        }

        /// <summary>The values of an object, in the order of Keys.</summary>
        public ICollection<JsonData> Values
        {
            get
            {
                ToObjectType();
                List<JsonData> tValues = new List<JsonData>(mKeys.Count);
                foreach (string tKey in mKeys) tValues.Add(mObject[tKey]);
                return tValues;
            }
        }

        /// <summary>An object's member; an absent key reads as null.</summary>
        public JsonData this[string pKey]
        {
            // In LitJson this getter throws KeyNotFoundException for an absent key. This stub
            // returns null instead, so a caller's null check decides what happens next.
            get
            {
                ToObjectType();
                JsonData tValue;
                return mObject.TryGetValue(pKey, out tValue) ? tValue : null;
            }
            set
            {
                ToObjectType();
                if (!mObject.ContainsKey(pKey)) mKeys.Add(pKey);
                mObject[pKey] = value;
            }
        }

        public JsonData this[int pIndex]
        {
            get
            {
                if (mType == JsonType.Object) return mObject[mKeys[pIndex]];
                ToArrayType();
                return mList[pIndex];
            }
            set
            {
                if (mType == JsonType.Object) { mObject[mKeys[pIndex]] = value; return; }
                ToArrayType();
                mList[pIndex] = value;
            }
        }

        public int Add(object pValue)
        {
            ToArrayType();
            mList.Add(Wrap(pValue));
            return mList.Count - 1;
        }

        public string GetString()
        {
            if (mType != JsonType.String) throw new InvalidOperationException("JsonData instance doesn't hold a string");
            return (string)mValue;
        }

        public int GetInt()
        {
            if (mType != JsonType.Int) throw new InvalidOperationException("JsonData instance doesn't hold an int");
            return (int)mValue;
        }

        public long GetLong()
        {
            if (mType != JsonType.Long && mType != JsonType.Int) throw new InvalidOperationException("JsonData instance doesn't hold a long");
            return Convert.ToInt64(mValue);
        }

        public double GetDouble()
        {
            if (mType != JsonType.Double) throw new InvalidOperationException("JsonData instance doesn't hold a double");
            return (double)mValue;
        }

        public bool GetBoolean()
        {
            if (mType != JsonType.Boolean) throw new InvalidOperationException("JsonData instance doesn't hold a boolean");
            return (bool)mValue;
        }

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }

        /// <summary>A scalar as text; "JsonData object" / "JsonData array" for collections.</summary>
        public override string ToString()
        {
            switch (mType)
            {
                case JsonType.Object: return "JsonData object";
                case JsonType.Array: return "JsonData array";
                case JsonType.None: return "Uninitialized JsonData";
                default: return mValue.ToString();
            }
        }

        /// <summary>An array yields its items; an object its KeyValuePair&lt;string, JsonData&gt; members.</summary>
        public IEnumerator GetEnumerator()
        {
            if (mType == JsonType.Object)
            {
                foreach (string tKey in mKeys) yield return new KeyValuePair<string, JsonData>(tKey, mObject[tKey]);
            }
            else
            {
                // An uninitialized instance becomes an empty array here and yields nothing.
                // LitJson's enumerator throws InvalidOperationException for an instance that is
                // neither array nor object.
                ToArrayType();
                foreach (JsonData tItem in mList) yield return tItem;
            }
        }

        internal object ScalarValue { get { return mValue; } }

        internal void ToObjectType()
        {
            if (mType == JsonType.Object) return;
            if (mType != JsonType.None) throw new InvalidOperationException("Instance of JsonData is not a dictionary");
            mType = JsonType.Object;
            mObject = new Dictionary<string, JsonData>();
            mKeys = new List<string>();
        }

        internal void ToArrayType()
        {
            if (mType == JsonType.Array) return;
            if (mType != JsonType.None) throw new InvalidOperationException("Instance of JsonData is not a list");
            mType = JsonType.Array;
            mList = new List<JsonData>();
        }

        public static implicit operator JsonData(bool pValue) { return new JsonData(pValue); }
        public static implicit operator JsonData(int pValue) { return new JsonData(pValue); }
        public static implicit operator JsonData(long pValue) { return new JsonData(pValue); }
        public static implicit operator JsonData(double pValue) { return new JsonData(pValue); }
        public static implicit operator JsonData(string pValue) { return new JsonData(pValue); }

        /// <summary>An array holding the given items.</summary>
        public static explicit operator JsonData(JsonData[] pItems)
        {
            JsonData tArray = new JsonData();
            tArray.ToArrayType();
            tArray.mList.AddRange(pItems);
            return tArray;
        }

        /// <summary>
        /// These casts go through the Get methods, so a wrong type throws
        /// InvalidOperationException. LitJson's explicit conversions throw InvalidCastException.
        /// </summary>
        public static explicit operator bool(JsonData pData) { return pData.GetBoolean(); }
        public static explicit operator int(JsonData pData) { return pData.GetInt(); }
        public static explicit operator long(JsonData pData) { return pData.GetLong(); }
        public static explicit operator double(JsonData pData) { return pData.GetDouble(); }
        public static explicit operator string(JsonData pData) { return pData.GetString(); }
    }
}
