// Stand-in for Unity's UnityEngine.Object (fake null, Instantiate, Destroy, FindObjectOfType) and ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Object
    {
        static int _ids;
        readonly int _id = ++_ids;
        internal bool _destroyed;
        string _name;
        public virtual string name { get => _name; set => _name = value; }
        public int GetInstanceID() => _id;
        public override string ToString() => $"{name} ({GetType().FullName})";
        public override int GetHashCode() => _id;
        public override bool Equals(object o) => o is Object x ? this == x : o is null && _destroyed;
        static bool Alive(Object o) => o is not null && !o._destroyed;
        public static bool operator ==(Object a, Object b) => b is null ? !Alive(a) : a is null ? !Alive(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original, null, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays = false) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
        public static Object Instantiate(Object original) => Instantiate(original, null, false);
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays = false)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component)) return EngineLoop.CloneAsset(original);
            var src = original is Component c ? c.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            var root = EngineLoop.CloneTree(src, map);
            var t = root.transform;
            root.name = src.name + "(Clone)";
            if (parent is not null) t.SetParent(parent, false);
            if (parent is null || worldPositionStays) { t.position = src.transform.position; t.rotation = src.transform.rotation; }
            EngineLoop.Materialize(root, EngineLoop.ActiveSceneData());
            return map[original];
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (obj is not null) EngineLoop.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) => EngineLoop.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            if (g is null) return;
            var root = g.transform.root.gameObject;
            if (!root._asset) root._scene = EngineLoop.DontDestroyScene();
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type)
        {
            var r = new List<Object>();
            foreach (var g in EngineLoop.Objects)
                if (!g._destroyed && g.activeInHierarchy)
                {
                    if (type.IsInstanceOfType(g)) r.Add(g);
                    r.AddRange(g._comps.Where(c => !c._destroyed && type.IsInstanceOfType(c)));
                }
            return r.ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            // Creates the instance without calling Awake or OnEnable on it, both of which Unity's
            // CreateInstance does.
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            return so;
        }
    }
}

namespace UnityEngine.StandIn
{
    public static partial class EngineLoop
    {
        static readonly Assembly Core = typeof(Object).Assembly;
        static readonly HashSet<Type> CoreTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform), typeof(ScriptableObject), typeof(GameObject) };

        /// <summary>Fields Unity's serializer would copy: for the game's own types the serialized ones; for stand-in types every
        /// field but [NonSerialized] ones and events (their state is their data).</summary>
        internal static IEnumerable<FieldInfo> CopiedFields(Type type, bool serializedOnly = false)
        {
            for (var t = type; t != null && !CoreTypes.Contains(t) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Attributes.HasFlag(FieldAttributes.NotSerialized) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if ((serializedOnly || t.Assembly != Core) && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))))) continue;
                    yield return f;
                }
        }

        internal static Object CloneAsset(Object o)
        {
            // The clone gets no Awake or OnEnable, which Unity sends to an instantiated
            // ScriptableObject.
            var c = (Object)Activator.CreateInstance(o.GetType(), true);
            CopyFields(o, c, new Dictionary<Object, Object>());
            c.name = o.name + "(Clone)";
            return c;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in CopiedFields(src.GetType())) f.SetValue(dst, Conv(f.GetValue(src), f.GetValue(dst), map, 0));
        }

        static object Conv(object v, object own, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Conv(a.GetValue(i), null, map, depth + 1), i);
                    return na;
            }
            var t = v.GetType();
            if (t.IsValueType || depth > 8) return v;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) nl.Add(Conv(x, null, map, depth + 1));
                return nl;
            }
            if (t.Attributes.HasFlag(TypeAttributes.Serializable) && t.Namespace?.StartsWith("System") != true)
            {
                object n;
                try { n = Activator.CreateInstance(t, true); } catch { n = RuntimeHelpers.GetUninitializedObject(t); }
                for (var b = t; b != null && b != typeof(object); b = b.BaseType)
                    foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.Attributes.HasFlag(FieldAttributes.NotSerialized) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(n, Conv(f.GetValue(v), f.GetValue(n), map, depth + 1));
                return n;
            }
            return own ?? v;
        }

        /// <summary>Clones a GameObject hierarchy as a not-yet-live asset; references inside it are remapped.</summary>
        internal static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var pairs = new List<(Component, Component)>();
            GameObject Make(GameObject s, Transform parent)
            {
                var g = new GameObject(s.name, true) { tag = s.tag, layer = s.layer, _active = s._active };
                map[s] = g; map[s.transform] = g.transform;
                s.transform.CopyTo(g.transform);
                if (parent is not null) g.transform.SetParent(parent, false);
                foreach (var c in s._comps)
                    if (!(c is Transform) && !c._destroyed)
                    {
                        var n = (Component)Activator.CreateInstance(c.GetType(), true);
                        n.gameObject = g; g._comps.Add(n); map[c] = n; pairs.Add((c, n));
                        if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
                    }
                foreach (var t in s.transform._children) Make(t.gameObject, g.transform);
                return g;
            }
            var root = Make(src, null);
            foreach (var (s, d) in pairs) CopyFields(s, d, map);
            return root;
        }
    }
}
