// Stand-in for org.json (Org.Json) on System.Text.Json, keeping org.json's rules: not the real library.
using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Org.Json
{
    public class JSONException : Exception
    {
        public JSONException(string message) : base(message) { }

        public void PrintStackTrace() => Console.Error.WriteLine(GetType().FullName + ": " + Message + Environment.NewLine + StackTrace);
    }

    public class JSONObject
    {
        readonly JsonObject json;

        public JSONObject() { json = new JsonObject(); }

        /// <summary>Empty or bad text, or text that is no object, throws JSONException.</summary>
        public JSONObject(string json)
        {
            try
            {
                this.json = JsonNode.Parse(json) as JsonObject;
            }
            catch (JsonException)
            {
            }
            if (this.json == null)
                throw new JSONException("A JSONObject text must begin with '{'");
        }

        internal JSONObject(JsonObject json) { this.json = json; }

        public bool Has(string name) => json.ContainsKey(name);

        public JSONObject Put(string name, string value) => Put(name, JsonValue.Create(value));
        public JSONObject Put(string name, int value) => Put(name, JsonValue.Create(value));
        public JSONObject Put(string name, bool value) => Put(name, JsonValue.Create(value));

        JSONObject Put(string name, JsonNode value)
        {
            json[name] = value;
            return this;
        }

        /// <summary>A string as it is; a number, boolean or null as its text.</summary>
        public string GetString(string name)
        {
            JsonNode value = Get(name);
            if (value == null)
                return "null";
            return value.GetValueKind() == JsonValueKind.String ? value.GetValue<string>() : value.ToJsonString();
        }

        /// <summary>A number, or a string that holds one.</summary>
        public int GetInt(string name)
        {
            JsonNode value = Get(name);
            JsonValueKind kind = value?.GetValueKind() ?? JsonValueKind.Null;
            if (kind == JsonValueKind.Number)
                return (int)value.GetValue<double>();
            if (kind == JsonValueKind.String && double.TryParse(value.GetValue<string>(), NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
                return (int)number;
            throw new JSONException("JSONObject[\"" + name + "\"] is not a number.");
        }

        public JSONArray GetJSONArray(string name) =>
            Get(name) is JsonArray array ? new JSONArray(array) : throw new JSONException("JSONObject[\"" + name + "\"] is not a JSONArray.");

        JsonNode Get(string name) =>
            json.TryGetPropertyValue(name, out JsonNode value) ? value : throw new JSONException("JSONObject[\"" + name + "\"] not found.");

        public override string ToString() => json.ToJsonString();
    }

    public class JSONArray
    {
        readonly JsonArray array;

        internal JSONArray(JsonArray array) { this.array = array; }

        public int Length() => array.Count;

        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException here, not JSONException as in
        /// org.json.
        /// </summary>
        public JSONObject GetJSONObject(int index) =>
            array[index] is JsonObject item ? new JSONObject(item) : throw new JSONException("JSONArray[" + index + "] is not a JSONObject.");
    }
}
