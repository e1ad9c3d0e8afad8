// Stand-in for DOTween (DG.Tweening): tweens, sequences and their settings, run on the engine stand-in's clock.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T x);
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }
    public enum UpdateType { Normal }
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash
    }

    public abstract class Tween
    {
        internal static readonly List<Tween> Live = new List<Tween>();
        internal object id, target;
        internal Sequence parent;
        internal bool unscaled, autoKill = true, active = true, playing = true, started, complete, relative;
        internal int loops = 1, doneLoops;
        internal LoopType loopType;
        internal float duration, position, overshoot = 1.70158f;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete, onKill;

        protected Tween()
        {
            EngineLoop.FrameUpdate -= DOTween.Update; // (re)subscribed on each new tween: survives an engine reset
            EngineLoop.FrameUpdate += DOTween.Update;
            Live.Add(this);
        }

        internal float Full => loops < 0 ? float.PositiveInfinity : duration * loops;
        internal bool TargetGone => target is UnityEngine.Object o && o == null;
        protected virtual void Startup() { }
        protected abstract void Apply(float f);
        protected virtual void NewLoop() { }

        internal void Update(float dt)
        {
            if (!active || !playing || complete) return;
            Goto(position + dt);
        }

        // Renders the tween at p seconds (loops included), raising the callbacks passed on the way.
        internal void Goto(float p)
        {
            if (!active) return;
            if (!started) { started = true; Startup(); }
            float full = Full;
            p = Math.Clamp(p, 0, full);
            if (p < full) complete = false;
            int loop = duration > 0 && !float.IsInfinity(p) ? (int)(p / duration) : loops < 0 ? 0 : loops;
            float local = p - loop * duration;
            if (loops >= 0 && loop >= loops) { loop = loops - 1; local = duration; }
            if (loop < doneLoops) { doneLoops = loop; complete = false; }
            while (doneLoops < loop)
            {
                Render(doneLoops, duration);
                doneLoops++;
                if (!active) return;
                NewLoop();
            }
            position = p;
            Render(loop, local);
            if (!complete && loops >= 0 && p >= full)
            {
                complete = true;
                Call(onComplete);
                if (autoKill && parent == null) Kill();
            }
        }

        void Render(int loop, float local)
        {
            float t = duration > 0 ? local / duration : 1;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
            Apply(Eases.Eval(ease, t, overshoot));
        }

        // As DOTween does, an exception in a callback is logged and the tween goes on.
        internal static void Call(TweenCallback cb) { try { cb?.Invoke(); } catch (Exception e) { Debug.LogException(e); } }

        internal virtual void Rewind() { doneLoops = 0; complete = false; position = 0; }

        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete) Complete();
            if (!active) return;
            active = false;
            Live.Remove(this);
            Call(onKill);
            (this as Sequence)?.KillChildren();
        }

        /// <summary>Jumps to the end; a sequence's own callbacks passed on the way fire only withCallbacks (OnComplete always).</summary>
        public void Complete(bool withCallbacks = false)
        {
            if (!active || loops < 0 || complete) return;
            Sequence.mute = !withCallbacks;
            try { Goto(Full); } finally { Sequence.mute = false; }
        }

        public void Restart()
        {
            if (!active) return;
            Rewind();
            if (started) Goto(0);
            playing = true;
        }
        public bool IsActive() => active;
        public float Duration(bool includeLoops = true) => includeLoops ? Full : duration;
        public CustomYieldInstruction WaitForCompletion() => new WaitForTween(this);
    }

    /// <summary>Keeps a coroutine waiting while its tween is alive and not complete.</summary>
    public sealed class WaitForTween : CustomYieldInstruction
    {
        readonly Tween t;
        public WaitForTween(Tween t) { this.t = t; }
        public override bool keepWaiting => t.active && !t.complete;
    }

    public class Tweener : Tween
    {
        internal Action startup;
        internal Action<float> apply;
        internal Action<bool> from;
        internal Tweener() { }
        protected override void Startup() => startup?.Invoke();
        protected override void Apply(float f) { if (!TargetGone) apply(f); }

        /// <summary>Makes the tween go from the given value (or current + it if relative) to the current one.</summary>
        public Tweener From(bool isRelative = false) { if (!started) from?.Invoke(isRelative); return this; }

        internal static Tweener Make<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            var tw = new Tweener { target = target, duration = duration };
            T start = default, to = end;
            bool fixedStart = false;
            tw.startup = () =>
            {
                if (fixedStart) return;
                start = get();
                if (tw.relative && add != null) to = add(start, end);
            };
            tw.apply = f => set(lerp(start, to, f));
            tw.from = rel =>
            {
                T cur = get();
                start = rel && add != null ? add(cur, end) : end;
                to = cur;
                fixedStart = true;
                set(start);
            };
            return tw;
        }
    }

    public sealed class Sequence : Tween
    {
        sealed class Item { public float at; public Tween t; public TweenCallback cb; public bool fired; }
        readonly List<Item> items = new List<Item>();
        float lastAt, last;
        internal static bool mute;

        internal Sequence() { ease = Ease.Linear; }

        Sequence Add(float at, Tween t, TweenCallback cb)
        {
            if (t != null)
            {
                Live.Remove(t);
                t.parent = this;
                t.playing = true;
                duration = Math.Max(duration, at + (t.loops < 0 ? t.duration : t.Full));
                lastAt = at;
            }
            else duration = Math.Max(duration, at);
            items.Add(new Item { at = at, t = t, cb = cb });
            return this;
        }

        public Sequence Append(Tween t) => Add(duration, t, null);
        public Sequence Join(Tween t) => Add(lastAt, t, null);
        public Sequence Insert(float atPosition, Tween t) => Add(atPosition, t, null);
        public Sequence AppendInterval(float interval) { duration += interval; return this; }
        public Sequence AppendCallback(TweenCallback callback) => Add(duration, null, callback);
        public Sequence InsertCallback(float atPosition, TweenCallback callback) => Add(atPosition, null, callback);

        protected override void Apply(float f)
        {
            // Renders only the children the time passes (forwards: reached and not complete; backwards: ahead of the time).
            float time = f * duration;
            bool back = time < last;
            last = time;
            foreach (var i in items.ToArray())
            {
                if (!active) return;
                if (i.cb != null) { if (!back && !i.fired && time >= i.at) { i.fired = true; if (!mute) Call(i.cb); } }
                else if (back ? i.t.started && i.t.position > time - i.at : time >= i.at && !i.t.complete) i.t.Goto(time - i.at);
            }
        }

        protected override void NewLoop()
        {
            if (loopType == LoopType.Yoyo) return;
            last = 0;
            foreach (var i in items) i.fired = false;
            for (int k = items.Count - 1; k >= 0; k--)
                if (items[k].t is Tween t && t.started) { t.Rewind(); t.Goto(0); }
        }

        internal override void Rewind() { base.Rewind(); NewLoop(); }

        internal void KillChildren() { foreach (var i in items) if (i.t != null) { i.t.active = false; (i.t as Sequence)?.KillChildren(); } }
    }

    public static class DOTween
    {
        internal static void Update()
        {
            float dt = Time.deltaTime, udt = Time.unscaledDeltaTime;
            foreach (var t in Tween.Live.ToArray())
            {
                if (!t.active) continue;
                try
                {
                    if (t.TargetGone) t.Kill();
                    else t.Update(t.unscaled ? udt : dt);
                }
                catch (Exception e) { Debug.LogException(e); t.Kill(); }
            }
        }

        static List<Tween> Find(Func<Tween, bool> match)
        {
            var l = new List<Tween>();
            foreach (var t in Tween.Live) if (t.active && match(t)) l.Add(t);
            return l;
        }

        public static Sequence Sequence() => new Sequence();
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => Tweener.Make(null, () => getter(), v => setter(v), endValue, duration, (a, b, f) => a + (b - a) * f, (a, b) => a + b);
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
            => Tweener.Make(null, () => getter(), v => setter(v), endValue, duration, (a, b, f) => (int)Math.Round(a + (b - a) * f), (a, b) => a + b);

        public static List<Tween> TweensById(object id, bool playingOnly = false)
        {
            var l = Find(t => Equals(t.id, id) && (!playingOnly || t.playing));
            return l.Count == 0 ? null : l;
        }
        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
            => Find(t => (Equals(t.target, targetOrId) || Equals(t.id, targetOrId)) && (!alsoCheckIfIsPlaying || t.playing && !t.complete)).Count > 0;
        public static int Kill(object targetOrId, bool complete = false)
        {
            var l = Find(t => Equals(t.target, targetOrId) || Equals(t.id, targetOrId));
            foreach (var t in l) t.Kill(complete);
            return l.Count;
        }
        public static int KillAll(bool complete = false)
        {
            var l = Find(t => true);
            foreach (var t in l) t.Kill(complete);
            return l.Count;
        }
        public static int Complete(object targetOrId)
        {
            var l = Find(t => Equals(t.target, targetOrId) || Equals(t.id, targetOrId));
            foreach (var t in l) t.Complete();
            return l.Count;
        }
    }

    /// <summary>The settings chained on tweens (SetEase, SetId, OnComplete...).</summary>
    public static class TweenSettingsExtensions
    {
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        /// <summary>
        /// Here the overshoot shapes only the Back eases. DOTween also reads it for the Flash
        /// eases.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween { t.ease = ease; t.overshoot = overshoot; return t; }
        /// <summary>
        /// Amplitude and period are dropped here, unlike DOTween, which uses them to shape the
        /// Elastic eases. Every Elastic curve in this stub has one fixed shape.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween { t.ease = ease; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        /// <summary>
        /// The update type is ignored here, unlike DOTween, which runs the tween in the matching
        /// Unity update loop. Only the independent-update flag is kept.
        /// </summary>
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t.started) return t;
            t.loops = loops == 0 ? 1 : loops < 0 ? -1 : loops;
            t.loopType = loopType;
            return t;
        }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.relative = isRelative; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        /// <summary>
        /// Does nothing here. In DOTween a recyclable tween is pooled and reused after it is
        /// killed, so a reference kept to it may later point to another tween.
        /// </summary>
        public static T SetRecyclable<T>(this T t, bool recyclable = true) where T : Tween => t;
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }
    }

    static class Eases
    {
        public static float Eval(Ease e, float t, float s)
        {
            // Flash, InFlash, OutFlash and InOutFlash fall back to linear here, unlike DOTween,
            // where these eases flash back and forth between the start and end values.
            if (e == Ease.Linear || e >= Ease.Flash) return t;
            if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
            if (e == Ease.Unset) e = Ease.OutQuad;
            int family = (e - Ease.InSine) / 3, kind = (e - Ease.InSine) % 3;
            return kind == 0 ? In(family, t, s) : kind == 1 ? 1 - In(family, 1 - t, s) : t < 0.5f ? In(family, 2 * t, s) / 2 : 1 - In(family, 2 - 2 * t, s) / 2;
        }

        // The "In" curve of each family (Sine, Quad, Cubic, Quart, Quint, Expo, Circ, Elastic, Back, Bounce); Out and InOut mirror it.
        static float In(int family, float t, float s) => family switch
        {
            0 => 1 - MathF.Cos(t * MathF.PI / 2),
            1 or 2 or 3 or 4 => MathF.Pow(t, family + 1),
            5 => t <= 0 ? 0 : MathF.Pow(2, 10 * t - 10),
            6 => 1 - MathF.Sqrt(1 - t * t),
            7 => t <= 0 || t >= 1 ? t : -MathF.Pow(2, 10 * t - 10) * MathF.Sin((10 * t - 10.75f) * (2 * MathF.PI / 3)),
            8 => t * t * ((s + 1) * t - s),
            _ => 1 - OutBounce(1 - t),
        };

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) return n * (t -= 1.5f / d) * t + 0.75f;
            if (t < 2.5f / d) return n * (t -= 2.25f / d) * t + 0.9375f;
            return n * (t -= 2.625f / d) * t + 0.984375f;
        }
    }
}

namespace DG.Tweening.Core.Enums
{
    // Imported by the game's tutorial speech files; none of its types are used, but C# has a namespace only while a type
    // is in it, so it holds this one, empty.
    enum UpdateMode { }
}
