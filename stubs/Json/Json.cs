// Stands in for the Json library (Json.JsonObject, Json.JsonProperty), handing the work to Newtonsoft.Json.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Json
{
    // A value, or a list when made empty and filled with Add.
    public class JsonProperty
    {
        internal readonly JToken m_Token;

        public JsonProperty() { m_Token = new JArray(); }
        public JsonProperty(object value) { m_Token = JToken.FromObject(value); }
        internal JsonProperty(JToken token) { m_Token = token; }

        public void Add(object value) => ((JArray)m_Token).Add(value is JsonProperty p ? p.m_Token : JToken.FromObject(value));
        public double Number => m_Token.Value<double>();
        public bool IsTrue => m_Token.Type == JTokenType.Boolean && m_Token.Value<bool>();
        public int Count => m_Token is JArray a ? a.Count : 0;
        public JsonProperty this[int index] => new JsonProperty(((JArray)m_Token)[index]);
        public override string ToString() => m_Token.ToString(Formatting.None);
    }

    public class JsonObject
    {
        readonly JObject m_Object;

        public JsonObject() { m_Object = new JObject(); }
        public JsonObject(string json) { m_Object = JObject.Parse(json); }

        // A missing key gives null.
        public JsonProperty this[string key]
        {
            get => m_Object.TryGetValue(key, out JToken t) ? new JsonProperty(t) : null;
            set => m_Object[key] = value.m_Token;
        }

        public override string ToString() => m_Object.ToString(Formatting.None);
    }
}
