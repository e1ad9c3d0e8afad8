// Stand-in for Alsanor.Foundation.Json: JSON.Serialize / JSON.Parse and the JSONNode tree, over Newtonsoft.Json
// with the same rules as Alsanor.LitJSON (public fields and get+set properties, enums as numbers, exact DateTime).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Alsanor.LitJSON;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Alsanor.Foundation.Json
{
    public static class JSON
    {
        public static string Serialize(object obj, bool prettyPrint = false, int indentSize = 1, char indentChar = ' ')
        {
            var sw = new StringWriter(CultureInfo.InvariantCulture);
            using (var w = new JsonTextWriter(sw) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = indentSize, IndentChar = indentChar })
            {
                if (obj is JSONNode n) n.Token.WriteTo(w);
                else JsonSerializer.Create(JsonMapper.Settings).Serialize(w, obj);
            }
            return sw.ToString();
        }

        public static JSONNode Parse(string json) => JSONNode.Parse(json);
    }

    public class JSONNode
    {
        public JToken Token { get; }
        public JSONNode(JToken token) { Token = token; }

        public static JSONNode Parse(string json) =>
            string.IsNullOrWhiteSpace(json) ? null : new JSONNode(JToken.Parse(json, new JsonLoadSettings()));

        static JSONNode Wrap(JToken t) => t == null ? null : new JSONNode(t);

        public JSONNode this[string key] => Token is JObject o ? Wrap(o[key]) : null;
        public JSONNode this[int index] => Token is JArray a && index >= 0 && index < a.Count ? Wrap(a[index]) : null;
        public bool HasKey(string key) => Token is JObject o && o.ContainsKey(key);
        public int Count => Token is JContainer c ? c.Count : 0;
        public IEnumerable<string> Keys => Token is JObject o ? o.Properties().Select(p => p.Name) : Enumerable.Empty<string>();
        public IEnumerable<JSONNode> Children =>
            Token is JObject o ? o.Properties().Select(p => Wrap(p.Value)) : Token is JArray a ? a.Select(Wrap) : Enumerable.Empty<JSONNode>();
        public bool IsNull => Token.Type == JTokenType.Null;

        public string Value => Token is JValue v ? (v.Value == null ? null : System.Convert.ToString(v.Value, CultureInfo.InvariantCulture)) : ToString();
        public int AsInt => (int)AsDouble;
        public long AsLong => long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var l) ? l : (long)AsDouble;
        public float AsFloat => (float)AsDouble;
        public double AsDouble => double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;
        public bool AsBool => Token.Type == JTokenType.Boolean ? (bool)Token : bool.TryParse(Value, out var b) ? b : AsDouble != 0;

        public T ToObject<T>() => JsonMapper.ToObject<T>(ToString());
        public override string ToString() => Token.ToString(Formatting.None);
        public static implicit operator string(JSONNode n) => n?.Value;
    }
}
