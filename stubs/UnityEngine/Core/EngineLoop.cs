// Not part of Unity: the handle by which the host (host/) drives this engine stand-in (frame loop, lifecycle messages).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    public static partial class EngineLoop
    {
        /// <summary>Folder holding data/ (Resources/, AssetBundles/, Scenes/ ...).</summary>
        public static string DataPath { get; set; }

        /// <summary>Scene name -> the MonoBehaviour types that scene holds (the host answers).</summary>
        public static Func<string, Type[]> SceneTypes { get; set; }

        /// <summary>Called after a scene's objects are created, before their Awake: the host sets what a scene file would hold.</summary>
        public static Action<Scene> SceneLoaded { get; set; }

        /// <summary>Finds the ScriptableObject asset of a type (field name as a hint) in data/, or null.</summary>
        public static Func<Type, string, ScriptableObject> FindScriptableAsset { get; set; }

        /// <summary>Raised once a frame after every MonoBehaviour's Update (tweens, timers of other stand-ins).</summary>
        public static event Action FrameUpdate;

        /// <summary>Raised each fixed step after every FixedUpdate: the 2D physics stand-in simulates here.</summary>
        public static event Action PhysicsStep;

        public static bool QuitRequested { get; set; }

        internal static List<GameObject> Objects = new List<GameObject>();
        static List<(Object obj, double time)> _pendingDestroy = new List<(Object, double)>();

        public static IEnumerable<GameObject> AllGameObjects() => Objects.Where(g => !g._destroyed).ToList();

        public static void Reset()
        {
            foreach (var g in Objects.ToList()) { g._destroyed = true; foreach (var c in g._comps) c._destroyed = true; }
            Objects = new List<GameObject>();
            _pendingDestroy.Clear(); Coroutines.Clear(); QuitRequested = false;
            ResetScenes();
            Time.Reset();
            AssetFiles.Reset();
            HostPrefs.Reload();
            // Seeds Random with 0 on every reset, so runs repeat, unlike Unity, which starts from
            // a different seed on each launch.
            Random.InitState(0);
        }

        public static void RunFrame()
        {
            Time.BeginFrame();
            RunStarts();
            // Because frames are a fixed 1/60 s and fixedDeltaTime defaults to 0.02, the fixed
            // steps fall in a set pattern rather than following measured frames as in Unity. None
            // runs at 0.0167, then one runs at each frame from 0.0333 (step 0.02) through 0.1
            // (step 0.1), and none at 0.1167: five steps in every six frames. The 1e-9 slack lets
            // the step due exactly at 0.1 run despite float rounding.
            while (Time._fixedTime + Time.fixedDeltaTime <= Time._time + 1e-9)
            {
                Time._fixedTime += Time.fixedDeltaTime;
                Time._inFixed = true;
                try
                {
                    Broadcast(Msg.FixedUpdate);
                    Raise(PhysicsStep);
                    ResumeCoroutines(1);
                }
                finally { Time._inFixed = false; }
            }
            RunStarts();
            Broadcast(Msg.Update);
            ResumeCoroutines(0);
            Raise(FrameUpdate);
            Broadcast(Msg.LateUpdate);
            ResumeCoroutines(2);
            var due = _pendingDestroy.Where(p => p.time <= Time._time).ToList();
            _pendingDestroy.RemoveAll(p => p.time <= Time._time);
            foreach (var p in due) DestroyNow(p.obj);
            RunSceneLoads();
        }

        public static void SetPaused(bool paused)
        {
            foreach (var c in LiveComponents(Msg.OnApplicationPause).ToList())
                if (c.gameObject.activeInHierarchy) Call(c, Msg.OnApplicationPause, paused);
        }

        /// <summary>Calls the game as Unity does (lifecycle, events, input): an exception is logged and the frame goes on.</summary>
        public static void Guard(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }
        static void Raise(Action ev) { if (ev != null) foreach (Action a in ev.GetInvocationList()) Guard(a); }

        // ---- lifecycle messages, found by reflection (private and inherited too) ----
        internal enum Msg { Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy, OnApplicationPause }
        static readonly Dictionary<Type, MethodInfo[]> _msgs = new Dictionary<Type, MethodInfo[]>();

        static MethodInfo Find(Type type, Msg m)
        {
            var args = m == Msg.OnApplicationPause ? new[] { typeof(bool) } : Type.EmptyTypes;
            for (var t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                var mi = t.GetMethod(m.ToString(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
                if (mi != null) return mi;
            }
            return null;
        }

        internal static MethodInfo Method(Type t, Msg m)
        {
            if (!_msgs.TryGetValue(t, out var a))
                _msgs[t] = a = Enum.GetValues(typeof(Msg)).Cast<Msg>().Select(x => t == typeof(Transform) || t == typeof(RectTransform) ? null : Find(t, x)).ToArray();
            return a[(int)m];
        }

        internal static object Call(Component c, Msg m, params object[] args)
        {
            var mi = Method(c.GetType(), m);
            if (mi == null) return null;
            try { return mi.Invoke(c, mi.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        static IEnumerable<Component> LiveComponents(Msg m)
        {
            foreach (var g in Objects)
                if (!g._destroyed)
                    foreach (var c in g._comps)
                        if (!c._destroyed && Method(c.GetType(), m) != null) yield return c;
        }

        static void Broadcast(Msg m)
        {
            foreach (var c in LiveComponents(m).ToList())
                if (c._live && c._started && !c._destroyed) Call(c, m);
        }

        static void RunStarts()
        {
            foreach (var c in Objects.ToList().SelectMany(g => g._comps.ToList()))
                if (c._live && !c._started && !c._destroyed)
                {
                    c._started = true;
                    if (Call(c, Msg.Start) is System.Collections.IEnumerator e && c is MonoBehaviour mb && mb.gameObject.activeInHierarchy)
                        mb.StartCoroutine(e);
                }
        }

        internal static bool IsEnabled(Component c) => !(c is Behaviour b) || b._enabled;

        /// <summary>Awake (once) then OnEnable, for a component whose object is live and active.</summary>
        internal static void Wake(Component c)
        {
            var g = c.gameObject;
            if (c._destroyed || g._asset || !g.activeInHierarchy) return;
            if (!c._awoken) { c._awoken = true; Call(c, Msg.Awake); }
            if (!c._destroyed && !c._live && IsEnabled(c) && g.activeInHierarchy) { c._live = true; Call(c, Msg.OnEnable); }
        }

        internal static void Sleep(Component c)
        {
            if (c is MonoBehaviour mb) StopAll(mb);
            if (c._live) { c._live = false; Call(c, Msg.OnDisable); }
        }

        internal static void ActivateTree(GameObject g)
        {
            if (g._destroyed || !g.activeInHierarchy) return;
            foreach (var c in g._comps.ToList()) Wake(c);
            foreach (var t in g.transform._children.ToList()) ActivateTree(t.gameObject);
        }

        internal static void DeactivateTree(GameObject g)
        {
            foreach (var c in g._comps.ToList()) Sleep(c);
            foreach (var t in g.transform._children.ToList()) DeactivateTree(t.gameObject);
        }

        /// <summary>Makes an asset hierarchy (not yet in any scene) live: registered, in a scene, awake.</summary>
        internal static void Materialize(GameObject root, SceneData scene, bool activate = true)
        {
            root._scene = scene;
            void Reg(GameObject g) { g._asset = false; Objects.Add(g); foreach (var t in g.transform._children) Reg(t.gameObject); }
            Reg(root);
            if (activate) ActivateTree(root);
        }

        internal static void ScheduleDestroy(Object o, float t) => _pendingDestroy.Add((o, Time._time + t));

        internal static void DestroyNow(Object o)
        {
            if (o is null || o._destroyed) return;
            switch (o)
            {
                case Transform _: Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); break;
                case GameObject g:
                    if (!g._asset) DeactivateTree(g);
                    Kill(g);
                    g.transform._parent?._children.Remove(g.transform);
                    g.transform._parent = null;
                    break;
                case Component c:
                    Sleep(c);
                    if (c._awoken) Call(c, Msg.OnDestroy);
                    c._destroyed = true;
                    c.gameObject._comps.Remove(c);
                    break;
                default: o._destroyed = true; break;
            }
        }

        static void Kill(GameObject g)
        {
            foreach (var c in g._comps.ToList()) if (c._awoken && !c._destroyed) Call(c, Msg.OnDestroy);
            g._destroyed = true;
            foreach (var c in g._comps) c._destroyed = true;
            Objects.Remove(g);
            foreach (var t in g.transform._children.ToList()) Kill(t.gameObject);
        }
    }
}
