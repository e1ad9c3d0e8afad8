// Stand-in for the Spine runtime (Spine, Spine.Unity): animation state only, on the engine clock; no skeleton data.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class ExposedList<T> : List<T> { }

    public class Animation
    {
        public Animation(string name) { Name = name; }
        public string Name { get; }
        public float Duration { get; set; } = 1;
    }

    public class EventData
    {
        public EventData(string name) { Name = name; }
        public string Name { get; }
    }

    public class Event
    {
        public Event(EventData data) { Data = data; }
        public EventData Data { get; }
    }

    /// <summary>No skeleton file here: an animation is known once it is played; each lasts 1 second.</summary>
    public class SkeletonData
    {
        public ExposedList<Animation> Animations { get; } = new ExposedList<Animation>();
        internal Animation Find(string name)
        {
            var a = Animations.Find(x => x.Name == name);
            if (a == null) Animations.Add(a = new Animation(name));
            return a;
        }
    }

    public class Skeleton
    {
        public SkeletonData Data { get; } = new SkeletonData();
    }

    public class TrackEntry
    {
        internal TrackEntry next;
        internal bool loop;
        internal float delay, time, lastTime, elapsed;
        public Animation Animation { get; internal set; }
    }

    public class AnimationState
    {
        public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);

        // The events the game waits for, raised when an animation whose name holds the key plays, at that fraction of each cycle:
        // the pigeon's "throwScrew" throws, the raccoon's "raccoon_loading_01" grabs then releases the next bubble.
        static readonly (string key, string evt, float at)[] Carried = { ("throw", "throw", 0.5f), ("loading", "bubble_grab", 0.3f), ("loading", "bubble_release", 0.7f) };

        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        readonly SkeletonData data;
        internal AnimationState(SkeletonData data) { this.data = data; }
        public event EventDelegate Event;

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var e = new TrackEntry { Animation = data.Find(animationName), loop = loop };
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = e;
            return e;
        }

        /// <summary>Queues after the last entry; a delay &lt;= 0 counts from the end of the entry before (one cycle if it loops).</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var last = GetCurrent(trackIndex);
            if (last == null) return SetAnimation(trackIndex, animationName, loop);
            while (last.next != null) last = last.next;
            var e = last.next = new TrackEntry { Animation = data.Find(animationName), loop = loop };
            e.delay = delay <= 0 ? Math.Max(0, last.Animation.Duration + delay) : delay;
            return e;
        }

        // Advances each track: raises the carried events passed, loops, moves on to the queued entry when due,
        // and clears a track whose non-looping animation has ended with nothing queued.
        internal void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                var e = tracks[i];
                if (e == null) continue;
                float d = e.Animation.Duration, from = e.lastTime;
                e.time += delta; e.elapsed += delta;
                while (true)
                {
                    float end = Math.Min(e.time, d);
                    foreach (var (key, evt, at) in Carried)
                        if (tracks[i] == e && e.Animation.Name.Contains(key, StringComparison.OrdinalIgnoreCase) && from <= at * d && at * d < end)
                            Event?.Invoke(this, i, new Event(new EventData(evt)));
                    if (!e.loop || e.time < d || d <= 0 || tracks[i] != e) break;
                    e.time -= d; from = 0;
                }
                if (tracks[i] != e) continue;
                e.lastTime = Math.Min(e.time, d);
                if (e.next != null) { if (e.elapsed >= e.next.delay) tracks[i] = e.next; }
                else if (!e.loop && e.time >= d) tracks[i] = null;
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        Skeleton _skeleton;
        Spine.AnimationState _state;
        object _owner;

        // Built on first use by each component (a clone made by Instantiate builds its own).
        void Own() { if (_owner != this) { _owner = this; _skeleton = new Skeleton(); _state = new Spine.AnimationState(_skeleton.Data); } }
        public Spine.AnimationState state { get { Own(); return _state; } }
        public Skeleton Skeleton { get { Own(); return _skeleton; } }

        void Update() => state.Update(Time.deltaTime);
    }

    public class BoneFollower : MonoBehaviour { }
}
