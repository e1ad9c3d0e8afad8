// Stand-in for Alsanor.LitJSON: JsonMapper over Newtonsoft.Json with LitJSON's rules: public fields and public
// properties with a getter and a setter, enums as numbers, DateTime round-tripping exactly, empty input giving default.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Alsanor.LitJSON
{
    public class JsonException : Exception { public JsonException(string message, Exception inner) : base(message, inner) { } }

    public static class JsonMapper
    {
        sealed class LitJsonContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type) =>
                type.GetFields(BindingFlags.Instance | BindingFlags.Public).Cast<MemberInfo>()
                    .Concat(type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                        .Where(p => p.GetGetMethod() != null && p.SetMethod != null && p.GetIndexParameters().Length == 0))
                    .ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Ignored = false;
                p.Readable = true;
                p.Writable = !(member is FieldInfo f && f.IsInitOnly);
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var c = base.CreateObjectContract(objectType);
                c.ItemRequired = Required.Default;
                return c;
            }
        }

        /// <summary>The settings: also used by Alsanor.Foundation.Json.</summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new LitJsonContractResolver(),
            DateFormatString = "yyyy'-'MM'-'dd'T'HH':'mm':'ss.FFFFFFFK",
            DateTimeZoneHandling = DateTimeZoneHandling.RoundtripKind,
            DateParseHandling = DateParseHandling.None,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ReferenceLoopHandling = ReferenceLoopHandling.Error,
            Culture = CultureInfo.InvariantCulture,
            FloatParseHandling = FloatParseHandling.Double,
        };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, Settings);

        public static T ToObject<T>(string json) => string.IsNullOrWhiteSpace(json) ? default(T) : (T)ToObject(json, typeof(T));

        public static object ToObject(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            try { return JsonConvert.DeserializeObject(json, type, Settings); }
            catch (JsonReaderException e) { throw new JsonException("Invalid JSON for " + type.Name + ": " + e.Message, e); }
            catch (JsonSerializationException e) { throw new JsonException("Cannot map JSON to " + type.Name + ": " + e.Message, e); }
        }
    }
}
