// Stands in for MiniJSON (the old Procurios-derived global class: JsonDecode/JsonEncode over Hashtable, ArrayList,
// double, string, bool and null), handing reading and writing on to Newtonsoft.Json.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

public class MiniJSON
{
    /// <summary>Decodes JSON text into Hashtable, ArrayList, double, string, bool or null; null when it is not JSON.</summary>
    public static object JsonDecode(string json)
    {
        if (json == null) return null;
        try
        {
            using (JsonTextReader tReader = new JsonTextReader(new StringReader(json)))
            {
                tReader.DateParseHandling = DateParseHandling.None;
                tReader.FloatParseHandling = FloatParseHandling.Double;
                if (!tReader.Read()) return null;
                object tValue = ReadValue(tReader);
                // Text after the first value makes the whole result null. The Procurios-derived
                // decoder parses the first value and ignores whatever follows it.
                return tReader.Read() ? null : tValue;
            }
        }
        catch (JsonReaderException)
        {
            return null;
        }
    }

    /// <summary>Encodes Hashtable/IDictionary, ArrayList/IList, strings, numbers, bools and null as JSON text.</summary>
    public static string JsonEncode(object json)
    {
        using (StringWriter tText = new StringWriter(CultureInfo.InvariantCulture))
        using (JsonTextWriter tWriter = new JsonTextWriter(tText))
        {
            WriteValue(tWriter, json);
            tWriter.Flush();
            return tText.ToString();
        }
    }

    static object ReadValue(JsonTextReader pReader)
    {
        switch (pReader.TokenType)
        {
            case JsonToken.StartObject:
                Hashtable tTable = new Hashtable();
                while (Next(pReader) && pReader.TokenType != JsonToken.EndObject)
                {
                    string tKey = (string)pReader.Value;
                    Next(pReader);
                    tTable[tKey] = ReadValue(pReader);
                }
                return tTable;
            case JsonToken.StartArray:
                ArrayList tList = new ArrayList();
                while (Next(pReader) && pReader.TokenType != JsonToken.EndArray)
                {
                    tList.Add(ReadValue(pReader));
                }
                return tList;
            case JsonToken.Integer:
            case JsonToken.Float:
                return Convert.ToDouble(pReader.Value, CultureInfo.InvariantCulture);
            case JsonToken.String:
            case JsonToken.Boolean:
                return pReader.Value;
            default:
                return null;
        }
    }

    static bool Next(JsonTextReader pReader)
    {
        if (!pReader.Read()) throw new JsonReaderException("Unexpected end of JSON text");
        return true;
    }

    static void WriteValue(JsonTextWriter pWriter, object pValue)
    {
        if (pValue == null || pValue is string || pValue is bool)
        {
            pWriter.WriteValue(pValue);
        }
        else if (pValue is IDictionary)
        {
            pWriter.WriteStartObject();
            foreach (DictionaryEntry tEntry in (IDictionary)pValue)
            {
                pWriter.WritePropertyName(Convert.ToString(tEntry.Key, CultureInfo.InvariantCulture));
                WriteValue(pWriter, tEntry.Value);
            }
            pWriter.WriteEndObject();
        }
        else if (pValue is IEnumerable)
        {
            pWriter.WriteStartArray();
            foreach (object tItem in (IEnumerable)pValue) WriteValue(pWriter, tItem);
            pWriter.WriteEndArray();
        }
        else if (pValue is IConvertible && !(pValue is char) && !(pValue is DateTime) && !(pValue is Enum))
        {
            pWriter.WriteValue(pValue);
        }
        else
        {
            // A value of any other type is written as its string text. The Procurios-derived
            // encoder returns null for the whole call instead.
            pWriter.WriteValue(Convert.ToString(pValue, CultureInfo.InvariantCulture));
        }
    }
}
