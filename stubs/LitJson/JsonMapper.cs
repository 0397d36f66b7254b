// Stands in for LitJson's JsonMapper and JsonException (as the game's Jalsato.Ville.LitJson): reading, writing and
// object mapping are handed on to Newtonsoft.Json.
using System;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Jalsato.Ville.LitJson.Extension;

namespace Jalsato.Ville.LitJson
{
    public class JsonException : ApplicationException
    {
        public JsonException(string pMessage) : base(pMessage) { }
        public JsonException(string pMessage, Exception pInner) : base(pMessage, pInner) { }
    }

    public class JsonMapper
    {
        /// <summary>Reads JSON text into a JsonData tree; text that is not JSON throws JsonException.</summary>
        public static JsonData ToObject(string pJson)
        {
            try
            {
                using (JsonTextReader tReader = NewReader(pJson))
                {
                    if (!tReader.Read()) throw new JsonException("Input doesn't evaluate to proper JSON text");
                    JsonData tData = JsonDataConverter.ReadValue(tReader);
                    if (tReader.Read()) throw new JsonException("Unexpected text after the JSON value at " + tReader.Path);
                    return tData;
                }
            }
            catch (JsonReaderException e)
            {
                throw new JsonException(e.Message, e);
            }
        }

        public static T ToObject<T>(string pJson)
        {
            try
            {
                // Mapping follows Newtonsoft.Json's rules. For example, a JSON key that differs
                // from a member's name only in case still fills that member, where LitJson's
                // mapper matches names exactly.
                return JsonConvert.DeserializeObject<T>(pJson);
            }
            catch (Newtonsoft.Json.JsonException e)
            {
                throw new JsonException(e.Message, e);
            }
        }

        public static string ToJson(object pObject)
        {
            JsonData tData = pObject as JsonData;
            if (tData == null && pObject != null)
            {
                return JsonConvert.SerializeObject(pObject, new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeNonAscii });
            }
            using (StringWriter tText = new StringWriter(CultureInfo.InvariantCulture))
            using (JsonTextWriter tWriter = new JsonTextWriter(tText))
            {
                tWriter.StringEscapeHandling = StringEscapeHandling.EscapeNonAscii;
                JsonDataConverter.WriteValue(tWriter, tData);
                tWriter.Flush();
                return tText.ToString();
            }
        }

        static JsonTextReader NewReader(string pJson)
        {
            JsonTextReader tReader = new JsonTextReader(new StringReader(pJson ?? string.Empty));
            tReader.DateParseHandling = DateParseHandling.None;
            tReader.FloatParseHandling = FloatParseHandling.Double;
            return tReader;
        }
    }
}

namespace Jalsato.Ville.LitJson.Extension
{
    /// <summary>Moves JsonData trees in and out of Newtonsoft.Json's reader and writer.</summary>
    internal static class JsonDataConverter
    {
        internal static JsonData ReadValue(JsonTextReader pReader)
        {
            switch (pReader.TokenType)
            {
                case JsonToken.StartObject:
                    JsonData tObject = new JsonData();
                    tObject.ToObjectType();
                    while (Next(pReader) && pReader.TokenType != JsonToken.EndObject)
                    {
                        string tKey = (string)pReader.Value;
                        Next(pReader);
                        tObject[tKey] = ReadValue(pReader);
                    }
                    return tObject;
                case JsonToken.StartArray:
                    JsonData tArray = new JsonData();
                    tArray.ToArrayType();
                    while (Next(pReader) && pReader.TokenType != JsonToken.EndArray)
                    {
                        tArray.Add(ReadValue(pReader));
                    }
                    return tArray;
                case JsonToken.Integer:
                    long tLong = Convert.ToInt64(pReader.Value, CultureInfo.InvariantCulture);
                    if (tLong >= int.MinValue && tLong <= int.MaxValue) return new JsonData((int)tLong);
                    return new JsonData(tLong);
                case JsonToken.Float:
                    return new JsonData(Convert.ToDouble(pReader.Value, CultureInfo.InvariantCulture));
                case JsonToken.String:
                    return new JsonData((string)pReader.Value);
                case JsonToken.Boolean:
                    return new JsonData((bool)pReader.Value);
                case JsonToken.Null:
                case JsonToken.Undefined:
                    return null;
                default:
                    throw new JsonException("Unexpected token " + pReader.TokenType + " at " + pReader.Path);
            }
        }

        static bool Next(JsonTextReader pReader)
        {
            if (!pReader.Read()) throw new JsonException("Unexpected end of JSON text");
            return true;
        }

        internal static void WriteValue(JsonTextWriter pWriter, JsonData pData)
        {
            if (pData == null)
            {
                pWriter.WriteNull();
                return;
            }
            switch (pData.GetJsonType())
            {
                case JsonType.Object:
                    pWriter.WriteStartObject();
                    foreach (string tKey in pData.Keys)
                    {
                        pWriter.WritePropertyName(tKey);
                        WriteValue(pWriter, pData[tKey]);
                    }
                    pWriter.WriteEndObject();
                    break;
                case JsonType.Array:
                    pWriter.WriteStartArray();
                    foreach (JsonData tItem in pData)
                    {
                        WriteValue(pWriter, tItem);
                    }
                    pWriter.WriteEndArray();
                    break;
                case JsonType.None:
                    pWriter.WriteNull();
                    break;
                default:
                    pWriter.WriteValue(pData.ScalarValue);
                    break;
            }
        }
    }
}
