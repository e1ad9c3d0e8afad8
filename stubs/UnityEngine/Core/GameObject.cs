// Stand-in for Unity's GameObject, Component and Behaviour: components, activation, tags, layers, lookups, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _comps = new List<Component>();
        internal bool _active = true, _asset;
        internal SceneData _scene;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false) { foreach (var t in components) AddComponent(t); }
        internal GameObject(string name, bool asset)
        {
            this.name = name; _asset = asset;
            // Every GameObject gets a RectTransform here, where Unity gives a plain Transform to
            // objects outside a UI.
            transform = new RectTransform { gameObject = this };
            _comps.Add(transform);
            if (!asset) { _scene = EngineLoop.ActiveSceneData(); EngineLoop.Objects.Add(this); }
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag, while Unity throws for a tag not defined in the
        /// project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept, while Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool CompareTag(string t) => tag == t;
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform._parent is null || transform._parent.gameObject.activeInHierarchy);
        public Scene scene => new Scene(transform.root.gameObject._scene);

        public void SetActive(bool value)
        {
            if (_active == value || _destroyed) return;
            var was = activeInHierarchy;
            _active = value;
            if (_asset) return;
            if (!was && activeInHierarchy) EngineLoop.ActivateTree(this);
            else if (was && !activeInHierarchy) EngineLoop.DeactivateTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (t != null && GetComponent(t) is null) AddComponent(EngineLoop.Concrete(t) ?? t);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            _comps.Add(c);
            EngineLoop.Wake(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => _comps.FirstOrDefault(c => !c._destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => _comps.Where(c => !c._destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var r = new List<T>();
            void Walk(GameObject g)
            {
                if (!includeInactive && !g.activeInHierarchy) return;
                r.AddRange(g.GetComponents<T>());
                foreach (var t in g.transform._children) Walk(t.gameObject);
            }
            Walk(this);
            return r.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t is not null; t = t._parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent(typeof(T)) is Component c) return (T)(object)c;
            return default;
        }

        public static GameObject Find(string name)
        {
            foreach (var g in EngineLoop.Objects)
                if (!g._destroyed && g.activeInHierarchy && (g.name == name || name.Contains('/') && g.transform.Path().EndsWith("/" + name.TrimStart('/')) || g.transform.Path() == name.TrimStart('/')))
                    return g;
            return null;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (var c in _comps.ToList())
            {
                if (c._destroyed || !(c is MonoBehaviour)) continue;
                var m = Receivers(c.GetType(), methodName).FirstOrDefault(x => x.GetParameters().Length == 0 || value == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(value));
                if (m == null) continue;
                found = true;
                try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value }); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        static readonly Dictionary<(Type, string), MethodInfo[]> _receivers = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>The methods named so, with no or one parameter, of a MonoBehaviour type: the most derived first.</summary>
        static MethodInfo[] Receivers(Type type, string methodName)
        {
            if (!_receivers.TryGetValue((type, methodName), out var found))
            {
                var list = new List<MethodInfo>();
                for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == methodName && x.GetParameters().Length <= 1));
                _receivers[(type, methodName)] = found = list.ToArray();
            }
            return found;
        }
    }

    public class Component : Object
    {
        internal bool _awoken, _started, _live;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject?.transform;
        public override string name { get => gameObject?.name; set { if (gameObject is not null) gameObject.name = value; } }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (_destroyed || gameObject is null || gameObject._asset) return;
                if (value) EngineLoop.Wake(this);
                else if (_live) { _live = false; EngineLoop.Call(this, EngineLoop.Msg.OnDisable); }
            }
        }
        public bool isActiveAndEnabled => _enabled && gameObject is not null && gameObject.activeInHierarchy;
    }
}
