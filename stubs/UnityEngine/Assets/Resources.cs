// Stand-in for Unity's Resources and TextAsset, and the asset reader behind them and asset bundles.
// data/ layout (EngineLoop.DataPath):
//   Resources/<path>.json | .txt | .bytes   Resources.Load("<path>"), Resources.LoadAll("<folder>") (subfolders too)
//   AssetBundles/<bundle>/<asset>.json ...  one file per asset of bundle <bundle> (see AssetBundle.cs)
// .txt/.bytes files are TextAssets; a .json file is a TextAsset when one is asked for, else an object asset:
//   { "$type": "Full.Type.Name" (optional; else the type asked for), "field": value, ... }
// filled as Unity's serializer does: public and [SerializeField] instance fields, nested [Serializable] classes, lists,
// arrays, enums as numbers; serialized fields absent from the file keep their initializer, and a null list, array, string
// or [Serializable] class field is made empty. A field holding a Unity object is a string (the Resources path or the name
// of an asset of the same bundle) or an inline object asset; art left out (Sprite, AudioClip...) is a blank placeholder.
// A GameObject asset is built by EngineLoop.BuildGameObject. EngineLoop.FindScriptableAsset(type) answers with the first
// asset (Resources, then AssetBundles) whose $type fits, or, without $type, whose file is named as the type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] _bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes, string name) { _bytes = bytes; this.name = name; }
        public string text => Encoding.UTF8.GetString(_bytes);
        public byte[] bytes => _bytes;
        public override string ToString() => text;
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            var dir = AssetFiles.Dir("Resources");
            foreach (var ext in AssetFiles.Exts)
            {
                var f = Path.Combine(dir, path + ext);
                if (File.Exists(f) && AssetFiles.Load(f, type, null) is Object o && type.IsInstanceOfType(o)) return o;
            }
            return null;
        }
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static Object[] LoadAll(string path, Type type)
        {
            var dir = Path.Combine(AssetFiles.Dir("Resources"), path ?? "");
            if (!Directory.Exists(dir)) return new Object[0];
            return AssetFiles.List(dir, SearchOption.AllDirectories).Select(f => AssetFiles.Load(f, type, null)).Where(type.IsInstanceOfType).ToArray();
        }
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Done(); return op; }
    }
}

namespace UnityEngine.StandIn
{
    /// <summary>Not part of Unity: reads assets from data/ (layout in the comment above).</summary>
    public static class AssetFiles
    {
        internal static readonly string[] Exts = { ".json", ".txt", ".bytes" };
        static readonly Dictionary<(string, Type), Object> _cache = new Dictionary<(string, Type), Object>();
        static readonly Dictionary<Type, ScriptableObject> _byType = new Dictionary<Type, ScriptableObject>();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init() => EngineLoop.FindScriptableAsset ??= FindScriptable;

        /// <summary>Forgets every loaded asset and bundle (a test starting anew).</summary>
        public static void Reset() { _cache.Clear(); _byType.Clear(); AssetBundle._loaded.Clear(); }

        internal static string Dir(string sub) => Path.Combine(EngineLoop.DataPath ?? AppContext.BaseDirectory, sub);
        internal static IEnumerable<string> List(string dir, SearchOption o) =>
            Directory.EnumerateFiles(dir, "*", o).Where(f => Exts.Contains(Path.GetExtension(f))).OrderBy(f => f, StringComparer.Ordinal);

        /// <summary>The asset in file f as type (TextAsset for text, else the JSON's $type or type); bundle = the asset's bundle folder.</summary>
        internal static Object Load(string f, Type type, string bundle)
        {
            bool json = Path.GetExtension(f) == ".json";
            if (!json || type == typeof(TextAsset) || type == typeof(Object) && !HasType(f))
                return Cached(f, typeof(TextAsset), () => new TextAsset(File.ReadAllBytes(f), Path.GetFileNameWithoutExtension(f)));
            var jo = JObject.Parse(File.ReadAllText(f));
            var t = TypeOf(jo, type);
            if (t == null || !type.IsAssignableFrom(t)) return null;
            return Cached(f, t, () => FromJson(jo, t, Path.GetFileNameWithoutExtension(f), bundle ?? Path.GetDirectoryName(f)));
        }

        static Object Cached(string f, Type t, Func<Object> make)
        {
            if (!_cache.TryGetValue((f, t), out var o)) _cache[(f, t)] = o = make();
            return o;
        }

        static bool HasType(string f) => File.ReadAllText(f).Contains("\"$type\"");

        static Type TypeOf(JObject jo, Type asked)
        {
            var n = (string)jo["$type"];
            if (n == null) return asked.IsAbstract || asked == typeof(Object) ? null : asked;
            var t = Type.GetType(n) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(n)).FirstOrDefault(x => x != null);
            if (t == null) Debug.LogError("Asset type not found: " + n);
            return t;
        }

        static Object FromJson(JObject jo, Type t, string name, string dir)
        {
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                var g = EngineLoop.BuildGameObject(jo.ToString());
                if (g != null && string.IsNullOrEmpty(g.name)) g.name = name;
                return t == typeof(GameObject) || g == null ? g : g.GetComponent(t);
            }
            var o = (Object)Serial.Create(t);
            o.name = name;
            jo.Remove("$type");
            Serializer(dir).Populate(jo.CreateReader(), o);
            return o;
        }

        static ScriptableObject FindScriptable(Type t, string field)
        {
            if (_byType.TryGetValue(t, out var s)) return s;
            foreach (var sub in new[] { "Resources", "AssetBundles" })
            {
                var dir = Dir(sub);
                if (!Directory.Exists(dir)) continue;
                foreach (var f in List(dir, SearchOption.AllDirectories).Where(f => f.EndsWith(".json")))
                {
                    if (HasType(f) ? TypeOf(JObject.Parse(File.ReadAllText(f)), t) is Type x && t.IsAssignableFrom(x) : Path.GetFileNameWithoutExtension(f) == t.Name)
                        if (Load(f, t, null) is ScriptableObject so) return _byType[t] = so;
                }
            }
            return _byType[t] = null;
        }

        static JsonSerializer Serializer(string dir) => JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = Serial.Instance, Converters = { new RefConverter(dir) },
            ObjectCreationHandling = ObjectCreationHandling.Replace, MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
        });

        /// <summary>Unity object references inside an asset: a path / asset name, or an inline asset.</summary>
        class RefConverter : JsonConverter
        {
            readonly string _dir;
            public RefConverter(string dir) { _dir = dir; }
            public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t);
            public override bool CanWrite => false;
            public override void WriteJson(JsonWriter w, object v, JsonSerializer s) => throw new NotSupportedException();
            public override object ReadJson(JsonReader r, Type t, object existing, JsonSerializer s)
            {
                var tok = JToken.Load(r);
                if (tok.Type == JTokenType.String)
                {
                    var p = (string)tok;
                    foreach (var ext in Exts)
                        if (_dir != null && File.Exists(Path.Combine(_dir, p + ext)) && Load(Path.Combine(_dir, p + ext), t, _dir) is Object o) return o;
                    return Resources.Load(p, t);
                }
                if (tok is JObject jo) { var x = TypeOf(jo, t); return x == null ? null : FromJson(jo, x, t.Name, _dir); }
                return null;
            }
        }
    }

    /// <summary>Not part of Unity: the fields Unity serializes (public or [SerializeField], not static/readonly/[NonSerialized]).</summary>
    public class Serial : DefaultContractResolver
    {
        public static readonly Serial Instance = new Serial();

        public static IEnumerable<FieldInfo> Fields(Type t)
        {
            var seen = new HashSet<string>();
            for (; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.GetCustomAttributes().Any(a => a.GetType().Name.StartsWith("SerializeField"))) && seen.Add(f.Name))
                        yield return f;
        }

        static bool Plain(Type t) => t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsArray && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;

        // Art (Sprite, AudioClip, Material...): a blank placeholder, as DESIGN.md asks.
        static bool Art(Type t) => typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && !t.IsAbstract && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject) && !typeof(ScriptableObject).IsAssignableFrom(t) && t != typeof(AssetBundle);

        /// <summary>A new instance whose null serialized strings, lists, arrays and [Serializable] class fields are made empty, as Unity does.</summary>
        public static object Create(Type t, int depth = 0)
        {
            var o = Activator.CreateInstance(t, true);
            if (depth > 7) return o;
            foreach (var f in Fields(t))
            {
                if (f.GetValue(o) != null) continue;
                var ft = f.FieldType;
                if (ft == typeof(string)) f.SetValue(o, "");
                else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                else if (Plain(ft) && !ft.IsGenericType) f.SetValue(o, Create(ft, depth + 1));
                else if (Art(ft)) { var a = (Object)Activator.CreateInstance(ft, true); a.name = f.Name; f.SetValue(o, a); }
            }
            return o;
        }

        protected override List<MemberInfo> GetSerializableMembers(Type t) =>
            t.IsPrimitive || t == typeof(string) || t.IsEnum ? base.GetSerializableMembers(t) : Fields(t).Cast<MemberInfo>().ToList();

        protected override JsonProperty CreateProperty(MemberInfo m, MemberSerialization ms)
        {
            var p = base.CreateProperty(m, ms);
            p.Readable = p.Writable = true;
            return p;
        }

        protected override JsonObjectContract CreateObjectContract(Type t)
        {
            var c = base.CreateObjectContract(t);
            if (Plain(t)) c.DefaultCreator = () => Create(t);
            return c;
        }
    }
}
