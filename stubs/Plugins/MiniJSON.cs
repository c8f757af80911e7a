// Stand-in for the MiniJSON library (MiniJSON.Json): real JSON, handed on to System.Text.Json.
// Deserialize gives objects as Dictionary<string, object>, arrays as List<object>, integers as long,
// reals as double, then bool, string or null; bad input gives null. Serialize writes IDictionary,
// IList, string, bool, numbers (culture-invariant, floats round-trippable) and null; any other value
// is written as its ToString().
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
                return null;

            try
            {
                // By default, JsonDocument.Parse throws JsonException past 64 levels of nesting,
                // so deeper input gives null here, where MiniJSON reads any depth.
                using (JsonDocument document = JsonDocument.Parse(json))
                {
                    return ReadValue(document.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object ReadValue(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                        dict[property.Name] = ReadValue(property.Value);
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                        list.Add(ReadValue(item));
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long integer;
                    if (element.TryGetInt64(out integer))
                        return integer;
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        public static string Serialize(object obj)
        {
            var stream = new MemoryStream();
            var options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var writer = new Utf8JsonWriter(stream, options))
            {
                WriteValue(writer, obj);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        static void WriteValue(Utf8JsonWriter writer, object value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
            }
            else if (value is string)
            {
                writer.WriteStringValue((string)value);
            }
            else if (value is bool)
            {
                writer.WriteBooleanValue((bool)value);
            }
            else if (value is IDictionary)
            {
                writer.WriteStartObject();
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    writer.WritePropertyName(entry.Key.ToString());
                    WriteValue(writer, entry.Value);
                }
                writer.WriteEndObject();
            }
            else if (value is IList)
            {
                writer.WriteStartArray();
                foreach (object item in (IList)value)
                    WriteValue(writer, item);
                writer.WriteEndArray();
            }
            else if (value is float)
            {
                // Utf8JsonWriter throws ArgumentException for a float or double that is NaN or
                // infinity, which MiniJSON writes out as its round-trip text.
                writer.WriteNumberValue((float)value);
            }
            else if (value is double)
            {
                writer.WriteNumberValue((double)value);
            }
            else if (value is decimal)
            {
                writer.WriteNumberValue((decimal)value);
            }
            else if (value is ulong)
            {
                writer.WriteNumberValue((ulong)value);
            }
            else if (value is int || value is long || value is uint || value is short || value is ushort || value is byte || value is sbyte)
            {
                writer.WriteNumberValue(Convert.ToInt64(value));
            }
            else
            {
                writer.WriteStringValue(value.ToString());
            }
        }
    }
}
