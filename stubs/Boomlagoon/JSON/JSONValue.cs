// Replacement for the Boomlagoon JSON library (JSONValue, JSONObject, JSONArray): the parsing is
// handed on to System.Text.Json; JSONValueType is the library's own enum in src/Boomlagoon/JSON.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Boomlagoon.JSON
{
    public class JSONValue
    {
        public JSONValueType Type { get; private set; }
        public string Str { get; private set; }
        public double Number { get; private set; }
        public JSONObject Obj { get; private set; }
        public JSONArray Array { get; private set; }

        internal static JSONValue From(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.String: return new JSONValue { Type = JSONValueType.String, Str = element.GetString() };
                case JsonValueKind.Number: return new JSONValue { Type = JSONValueType.Number, Number = element.GetDouble() };
                case JsonValueKind.Object: return new JSONValue { Type = JSONValueType.Object, Obj = new JSONObject(element) };
                case JsonValueKind.Array: return new JSONValue { Type = JSONValueType.Array, Array = new JSONArray(element) };
                case JsonValueKind.True:
                // True and false both become type Boolean here without keeping which one it was,
                // whereas Boomlagoon's JSONValue holds that value in its Boolean property.
                case JsonValueKind.False: return new JSONValue { Type = JSONValueType.Boolean };
                default: return new JSONValue { Type = JSONValueType.Null };
            }
        }
    }

    public class JSONObject
    {
        private readonly Dictionary<string, JSONValue> _values;

        internal JSONObject(JsonElement element)
        {
            _values = element.EnumerateObject().ToDictionary(p => p.Name, p => JSONValue.From(p.Value));
        }

        public JSONValue this[string key]
        {
            get { return _values.TryGetValue(key, out var value) ? value : null; }
        }
    }

    public class JSONArray : IEnumerable<JSONValue>
    {
        private readonly List<JSONValue> _values;

        internal JSONArray(JsonElement element)
        {
            _values = element.EnumerateArray().Select(JSONValue.From).ToList();
        }

        /// <summary>Null when the text is not a JSON array.</summary>
        public static JSONArray Parse(string text)
        {
            try
            {
                using (var document = JsonDocument.Parse(text))
                    return document.RootElement.ValueKind == JsonValueKind.Array ? new JSONArray(document.RootElement) : null;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public int Length { get { return _values.Count; } }
        public JSONValue this[int index] { get { return _values[index]; } }

        public IEnumerator<JSONValue> GetEnumerator() { return _values.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
