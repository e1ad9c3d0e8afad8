// Stand-in for Unity's MonoBehaviour and coroutines (Coroutine, YieldInstruction, WaitForSeconds, WaitForFixedUpdate,
// WaitForEndOfFrame, CustomYieldInstruction), run by the engine loop on the simulated clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (_destroyed || gameObject is null || !gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine { _owner = this, _root = routine };
            co._stack.Push(routine);
            EngineLoop.Coroutines.Add(co);
            EngineLoop.Step(co);
            return co;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine._owner == this) EngineLoop.Finish(routine); }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in EngineLoop.Coroutines.Where(c => c._owner == this && c._root == routine).ToList()) EngineLoop.Finish(c); }
        public void StopAllCoroutines() => EngineLoop.StopAll(this);
    }

    public class YieldInstruction { }

    /// <summary>
    /// Unlike Unity's Coroutine, whose constructor is private, this one can be made with new;
    /// StartCoroutine is what adds one to EngineLoop.Coroutines for the loop to step.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour _owner;
        internal IEnumerator _root;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal object _wait;
        internal int _frame;
        internal double _until;
        internal bool _done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
}

namespace UnityEngine.StandIn
{
    public static partial class EngineLoop
    {
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();

        internal static void Finish(Coroutine co) { co._done = true; Coroutines.Remove(co); }
        internal static void StopAll(MonoBehaviour mb) { foreach (var c in Coroutines.Where(c => c._owner == mb).ToList()) Finish(c); }

        /// <summary>Runs a coroutine to its next yield; nested IEnumerators run as sub-coroutines.</summary>
        internal static void Step(Coroutine co)
        {
            var fresh = new HashSet<IEnumerator>();
            while (!co._done)
            {
                var top = co._stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Finish(co); Debug.LogException(e); return; }
                if (co._done) return;
                if (!more)
                {
                    co._stack.Pop();
                    if (co._stack.Count == 0) { Finish(co); ResumeWaiters(co); return; }
                    if (fresh.Contains(top)) { co._wait = null; co._frame = Time.frameCount; return; } // a sub-routine ended at once: go on next frame
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator ie && !(y is CustomYieldInstruction)) { co._stack.Push(ie); fresh.Add(ie); continue; }
                co._wait = y; co._frame = Time.frameCount;
                co._until = y is WaitForSeconds w ? Time._time + w._seconds : 0;
                return;
            }
        }

        /// <summary>As in Unity, a coroutine waiting on a coroutine or an async operation goes on as soon as that ends.</summary>
        internal static void ResumeWaiters(object w) { foreach (var c in Coroutines.Where(c => !c._done && c._wait == w).ToList()) Step(c); }

        /// <summary>phase 0: after Update; 1: after a fixed step; 2: end of frame.</summary>
        static void ResumeCoroutines(int phase)
        {
            foreach (var co in Coroutines.ToList())
            {
                if (co._done) continue;
                var w = co._wait;
                bool ready = phase == 1 ? w is WaitForFixedUpdate : phase == 2 ? w is WaitForEndOfFrame :
                    !(w is WaitForFixedUpdate || w is WaitForEndOfFrame) && Time.frameCount > co._frame && w switch
                    {
                        WaitForSeconds _ => Time._time >= co._until - 1e-9,
                        Coroutine c => c._done,
                        AsyncOperation a => a.isDone,
                        CustomYieldInstruction c => !Keep(c),
                        _ => true
                    };
                if (ready) Step(co);
            }
        }

        static bool Keep(CustomYieldInstruction c) { try { return c.keepWaiting; } catch (Exception e) { Debug.LogException(e); return false; } }
    }
}
