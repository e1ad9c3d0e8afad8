// Stand-in for Unity's UnityEngine.SceneManagement (Scene, SceneManager, LoadSceneMode) and AsyncOperation, with the
// scene loader: a scene holds one GameObject per MonoBehaviour type the host names, plus data/Scenes/NAME.json if present;
// every serialized Unity-object field still null gets a blank placeholder, as a scene file would have filled it.
//
// Scene file data/Scenes/NAME.json: a JSON array of root GameObjects (a prefab for BuildGameObject: one GameObject):
//   { "name": "Root", "active": true, "tag": "Untagged", "layer": 0,
//     "position": [x, y, z], "rotation": [x, y, z] (Euler degrees), "scale": [x, y, z]   (all local),
//     "size": [w, h] (RectTransform sizeDelta), "anchoredPosition": [x, y],
//     "components": [ { "$type": "Full.Type.Name", "fieldOrProperty": value, ... } ],
//     "children": [ ...GameObjects... ] }
// Values convert with Newtonsoft.Json (a Vector3 as {"x":1,"y":2,"z":0}). A field of a Unity object type takes the path of a
// GameObject of the same file ("Root/Child/Leaf"): a GameObject field gets it, a component field its component of the
// field's type; arrays/lists of them take arrays of paths.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public float progress { get; internal set; }
        public event Action<AsyncOperation> completed;
        internal void Done() { isDone = true; progress = 1; completed?.Invoke(this); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData { public int handle; public string name; public bool loaded; }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData _d;
        internal Scene(SceneData d) { _d = d; }
        public string name => _d?.name;
        public int handle => _d?.handle ?? 0;
        public bool isLoaded => _d != null && _d.loaded;
        public bool IsValid() => _d != null;
        public GameObject[] GetRootGameObjects() { var d = _d; return StandIn.EngineLoop.Objects.Where(g => !g._destroyed && g.transform._parent is null && g._scene == d).ToArray(); }
        public bool Equals(Scene o) => _d == o._d;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => handle;
        public static bool operator ==(Scene a, Scene b) => a._d == b._d;
        public static bool operator !=(Scene a, Scene b) => a._d != b._d;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => StandIn.EngineLoop.QueueLoad(sceneName, mode, null, 0);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            // The load is queued one frame ahead, so the operation finishes after a fixed single
            // frame, however large the scene is. In Unity, an async load takes as long as the
            // loading itself needs.
            StandIn.EngineLoop.QueueLoad(sceneName, mode, op, 1);
            return op;
        }
        /// <summary>
        /// Unloads the first scene with this name at once, even when it is the only scene loaded,
        /// and returns true; Unity's UnloadScene does not unload the last loaded scene.
        /// </summary>
        public static bool UnloadScene(string sceneName)
        {
            var s = StandIn.EngineLoop.Scenes.FirstOrDefault(x => x.name == sceneName);
            if (s == null) return false;
            StandIn.EngineLoop.Unload(s);
            return true;
        }
    }
}

namespace UnityEngine.StandIn
{
    public static partial class EngineLoop
    {
        const int MaxDepth = 5;
        internal static readonly List<SceneData> Scenes = new List<SceneData>();
        internal static SceneData _active, _ddol;
        static int _handles;
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op, int frame)> _loads = new List<(string, LoadSceneMode, AsyncOperation, int)>();

        public static IEnumerable<Scene> LoadedScenes()
        {
            var l = Scenes.Where(s => s.loaded).Select(s => new Scene(s)).ToList();
            if (_ddol != null) l.Add(new Scene(_ddol));
            return l;
        }

        internal static SceneData ActiveSceneData()
        {
            if (_active == null) Scenes.Add(_active = new SceneData { handle = ++_handles, name = "", loaded = true });
            return _active;
        }
        internal static SceneData DontDestroyScene() => _ddol ??= new SceneData { handle = ++_handles, name = "DontDestroyOnLoad", loaded = true };
        static void ResetScenes() { Scenes.Clear(); _active = _ddol = null; _loads.Clear(); }

        internal static void QueueLoad(string name, LoadSceneMode mode, AsyncOperation op, int delay)
        {
            _loads.Add((name, mode, op, Time.frameCount + delay));
            // Progress stays at 0.1 from queuing until Done sets it to 1, with no steps between.
            // In Unity, progress climbs while the scene loads and holds at 0.9 while
            // allowSceneActivation is false, a member this stub does not have.
            if (op != null) op.progress = 0.1f;
        }

        static void RunSceneLoads()
        {
            foreach (var l in _loads.Where(x => x.frame <= Time.frameCount).ToList())
            {
                _loads.Remove(l);
                if (l.name != null) LoadNow(l.name, l.mode);
                if (l.op != null) { Guard(l.op.Done); ResumeWaiters(l.op); }
            }
        }

        internal static void Unload(SceneData s)
        {
            foreach (var g in Objects.Where(g => g._scene == s && g.transform._parent is null).ToList()) DestroyNow(g);
            s.loaded = false;
            Scenes.Remove(s);
            if (_active == s) _active = Scenes.FirstOrDefault();
        }

        static void LoadNow(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) foreach (var s in Scenes.ToList()) Unload(s);
            var sd = new SceneData { handle = ++_handles, name = name };
            Scenes.Add(sd);
            if (mode == LoadSceneMode.Single || _active == null) _active = sd;
            var roots = new List<GameObject>();
            var types = SceneTypes?.Invoke(name);
            foreach (var t in types ?? Type.EmptyTypes) { var g = new GameObject(t.Name, true); g.AddComponent(t); roots.Add(g); }
            var file = DataPath == null ? null : Path.Combine(DataPath, "Scenes", name + ".json");
            if (file != null && File.Exists(file)) Guard(() => roots.AddRange(Parse(File.ReadAllText(file))));
            else if (types == null) Debug.LogError($"Scene '{name}' couldn't be loaded: the host names no types for it and there is no scene file.");
            foreach (var r in roots) FillTree(r, 0);
            sd.loaded = true;
            foreach (var r in roots) Materialize(r, sd, false);
            // SceneLoaded handlers get the scene before ActivateTree runs on its roots. In Unity,
            // sceneLoaded fires after the scene's objects have had Awake and OnEnable.
            Guard(() => SceneLoaded?.Invoke(new Scene(sd)));
            foreach (var r in roots) ActivateTree(r);
        }

        /// <summary>Builds a GameObject hierarchy (a prefab asset: not in any scene, not awake) from JSON (format above).</summary>
        public static GameObject BuildGameObject(string json)
        {
            var root = Parse(json).FirstOrDefault();
            if (root is not null) FillTree(root, 0);
            return root;
        }

        // ---- placeholders ----
        static readonly Dictionary<Type, Type> _concrete = new Dictionary<Type, Type>();
        internal static Type Concrete(Type t)
        {
            if (!t.IsAbstract && !t.IsInterface) return t;
            if (_concrete.TryGetValue(t, out var c)) return c;
            IEnumerable<Type> All(Assembly a) { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); } }
            return _concrete[t] = new[] { t.Assembly }.Concat(AppDomain.CurrentDomain.GetAssemblies()).SelectMany(All)
                .FirstOrDefault(x => !x.IsAbstract && t.IsAssignableFrom(x) && x.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null);
        }

        static void FillTree(GameObject g, int depth)
        {
            var children = g.transform._children.ToList();
            foreach (var c in g._comps.ToList()) if (!(c is Transform)) FillFields(c, g, depth);
            foreach (var t in children) FillTree(t.gameObject, depth);
        }

        static void FillFields(object o, GameObject host, int depth)
        {
            foreach (var f in CopiedFields(o.GetType(), true).Where(f => f.DeclaringType.Assembly != Core).ToList())
            {
                var v = f.GetValue(o);
                var ft = f.FieldType;
                if (v != null)
                {
                    if (!(v is Object) && Plain(ft) && depth < MaxDepth) FillFields(v, host, depth + 1);
                    continue;
                }
                try
                {
                    if (ft == typeof(string)) v = "";
                    else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                    else if (typeof(Object).IsAssignableFrom(ft)) v = Placeholder(ft, f.Name, host, depth);
                    else if (Plain(ft) && depth < MaxDepth && !ft.IsAbstract) { v = Activator.CreateInstance(ft, true); FillFields(v, host, depth + 1); }
                    if (v != null) f.SetValue(o, v);
                }
                catch (Exception e) { Debug.LogWarning($"No placeholder for {o.GetType().Name}.{f.Name}: {e.Message}"); }
            }
        }

        static bool Plain(Type t) => t.IsClass && t.Attributes.HasFlag(TypeAttributes.Serializable) && !typeof(Object).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true && !typeof(Delegate).IsAssignableFrom(t);

        static readonly HashSet<Type> _prefabsFilling = new HashSet<Type>();

        /// <summary>For the host, as a scene loads: a blank placeholder component (filled like a serialized field's)
        /// on a new child of parent, part of the parent's scene.</summary>
        public static T Placeholder<T>(string name, GameObject parent) where T : Component
        {
            var c = (T)Placeholder(typeof(T), name, parent, 0);
            if (!parent._asset) Materialize(c.gameObject, parent._scene, false);
            return c;
        }

        static Object Placeholder(Type ft, string name, GameObject host, int depth)
        {
            if (depth >= MaxDepth) return null;
            if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
            {
                var ct = ft == typeof(GameObject) ? null : Concrete(ft);
                if (ct == null && ft != typeof(GameObject)) return null;
                // A prefab is an asset of its own: it is filled from depth 0, once per type on the way down.
                bool prefab = name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
                if (prefab && !_prefabsFilling.Add(ft)) return null;
                var g = new GameObject(name, true);
                if (host is not null && !prefab) g.transform.SetParent(host.transform, false);
                var c = ct == null ? null : g.AddComponent(ct);
                FillTree(g, prefab ? 0 : depth + 1);
                if (prefab) _prefabsFilling.Remove(ft);
                return (Object)c ?? g;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(ft))
            {
                var so = FindScriptableAsset?.Invoke(ft, name);
                if (so is not null) return so;
                var t = Concrete(ft);
                if (t == null) return null;
                so = ScriptableObject.CreateInstance(t);
                so.name = name;
                FillFields(so, null, depth + 1);
                return so;
            }
            var at = Concrete(ft);
            if (at == null) return null;
            var a = (Object)Activator.CreateInstance(at, true);
            a.name = name;
            return a;
        }

        // ---- JSON hierarchies ----
        static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
        static Type FindType(string n)
        {
            if (n == null) return null;
            if (!_types.TryGetValue(n, out var t))
                _types[n] = t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(n)).FirstOrDefault(x => x != null);
            return t;
        }

        static List<GameObject> Parse(string json)
        {
            var tok = JToken.Parse(json);
            var roots = new List<GameObject>();
            var comps = new List<(Component, JObject)>();
            foreach (JObject o in tok as JArray ?? new JArray(tok)) roots.Add(Build(o, null, comps));
            foreach (var (c, j) in comps)
                foreach (var p in j.Properties())
                    if (p.Name != "$type") Guard(() => Set(c, p.Name, p.Value, roots));
            return roots;
        }

        static Vector3? V(JToken t) => t is JArray a ? new Vector3((float)a[0], (float)a[1], a.Count > 2 ? (float)a[2] : 0) : (Vector3?)null;

        static GameObject Build(JObject o, Transform parent, List<(Component, JObject)> comps)
        {
            var g = new GameObject((string)o["name"] ?? "GameObject", true)
            {
                _active = (bool?)o["active"] ?? true, tag = (string)o["tag"] ?? "Untagged", layer = (int?)o["layer"] ?? 0
            };
            var tr = (RectTransform)g.transform;
            if (parent is not null) tr.SetParent(parent, false);
            if (V(o["position"]) is Vector3 p) tr.localPosition = p;
            if (V(o["rotation"]) is Vector3 r) tr.localEulerAngles = r;
            if (V(o["scale"]) is Vector3 s) tr.localScale = s;
            if (V(o["size"]) is Vector3 z) tr.sizeDelta = new Vector2(z.x, z.y);
            if (V(o["anchoredPosition"]) is Vector3 ap) tr.anchoredPosition = new Vector2(ap.x, ap.y);
            foreach (var cj in o["components"] as JArray ?? new JArray())
            {
                var t = FindType((string)cj["$type"]);
                if (t == null) { Debug.LogError($"Unknown component type {(string)cj["$type"]} in {g.name}"); continue; }
                comps.Add((g.AddComponent(t), (JObject)cj));
            }
            foreach (JObject c in o["children"] as JArray ?? new JArray()) Build(c, tr, comps);
            return g;
        }

        static void Set(object target, string name, JToken v, List<GameObject> roots)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags F = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                if (t.GetField(name, F) is FieldInfo f) { f.SetValue(target, FromJson(v, f.FieldType, roots)); return; }
                if (t.GetProperty(name, F) is PropertyInfo p && p.CanWrite) { p.SetValue(target, FromJson(v, p.PropertyType, roots)); return; }
            }
            Debug.LogWarning($"{target.GetType().Name} has no member {name}");
        }

        static object FromJson(JToken v, Type t, List<GameObject> roots)
        {
            if (v.Type == JTokenType.Null) return null;
            if (typeof(Object).IsAssignableFrom(t)) return Resolve((string)v, t, roots);
            var el = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (el != null && typeof(Object).IsAssignableFrom(el))
            {
                var items = v.Select(x => Resolve((string)x, el, roots)).ToList();
                var a = Array.CreateInstance(el, items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                if (t.IsArray) return a;
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in a) l.Add(x);
                return l;
            }
            return v.ToObject(t);
        }

        static Object Resolve(string path, Type t, List<GameObject> roots)
        {
            if (path == null) return null;
            var parts = path.Split(new[] { '/' }, 2);
            var tr = roots.FirstOrDefault(r => r.name == parts[0])?.transform;
            if (tr is not null && parts.Length > 1) tr = tr.Find(parts[1]);
            if (tr is null) { Debug.LogWarning($"No object at path {path}"); return null; }
            return t == typeof(GameObject) ? tr.gameObject : tr.gameObject.GetComponent(t);
        }
    }
}
