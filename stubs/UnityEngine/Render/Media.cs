// Stand-in for Unity's ParticleSystem, audio (AudioSource, AudioClip, UnityEngine.Audio's mixer) and Animator: inert data
// on the engine clock, except that what the game waits on ends (see DESIGN.md).
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    /// <summary>
    /// Runs on scaled time. A blank placeholder is a one-shot effect: not looping, 1 s of emission, particles living 1 s,
    /// so IsAlive turns false 2 s after Play. Stop ends emission (the particles live on); Clear removes them.
    /// With children (the default) the calls reach every ParticleSystem below, as in Unity.
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        public float duration = 1f, startLifetime = 1f, startRotation;
        public bool loop;
        public Color startColor = Color.white;
        bool _started, _paused, _emitting, _cleared;
        float _timeBase, _since, _emitEnd;

        /// <summary>Seconds since Play.</summary>
        public float time => _timeBase + (_started && !_paused ? Time.time - _since : 0f);
        bool Alive => _started && !_cleared && time < (_emitting ? (loop ? float.PositiveInfinity : duration) : _emitEnd) + startLifetime;
        public bool IsAlive(bool withChildren = true) => Array.Exists(Systems(withChildren), p => p.Alive);
        public bool isPlaying => Alive && !_paused && _emitting;
        public bool isStopped => !Alive;
        public int particleCount => Alive ? 1 : 0;

        public void Play(bool withChildren = true)
        {
            foreach (var p in Systems(withChildren))
                if (p._paused && p.Alive) { p._paused = false; p._since = Time.time; }
                else if (!p.isPlaying) p.Restart();
        }
        public void Stop(bool withChildren = true)
        {
            foreach (var p in Systems(withChildren))
                if (p._emitting) { float t = p.time; p._emitEnd = p.loop ? t : Mathf.Min(t, p.duration); p._emitting = false; }
        }
        public void Clear(bool withChildren = true) { foreach (var p in Systems(withChildren)) if (!p._emitting) p._cleared = true; }
        /// <summary>Advances by t seconds (from the start when restart), then holds paused, as Unity does.</summary>
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            foreach (var p in Systems(withChildren)) { if (restart || !p._started) p.Restart(); p._timeBase = p.time + t; p._paused = true; }
        }
        void Restart() { _started = _emitting = true; _paused = _cleared = false; _timeBase = 0f; _since = Time.time; }
        ParticleSystem[] Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
    }

    /// <summary>A blank clip lasts 1 s.</summary>
    public sealed class AudioClip : Object
    {
        public int frequency = 44100, samples = 44100;
        public float length => frequency > 0 ? (float)samples / frequency : 0f;
    }

    /// <summary>Plays on unscaled time, as Unity's audio does; stops being isPlaying once the clip has played through
    /// (length / |pitch|) unless looping, or when its object is deactivated.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public AudioMixerGroup outputAudioMixerGroup;
        public float volume = 1f, pitch = 1f;
        public bool loop;
        bool _playing;
        float _since;

        public bool isPlaying => _playing && isActiveAndEnabled && clip != null && clip.length > 0f
            && (loop || (Time.unscaledTime - _since) * Mathf.Abs(pitch) < clip.length);
        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            _playing = true; _since = Time.unscaledTime;
        }
        public void Stop() => _playing = false;
    }

    public struct AnimatorStateInfo
    {
        internal int hash;
        public float normalizedTime { get; internal set; }
        public float length => 1f;
        public bool IsName(string name) => Animator.StringToHash(name) == hash;
    }

    /// <summary>
    /// No state machine data: a state entered by Play, or by SetTrigger (a trigger enters the state of its name), lasts
    /// 1 s: its normalizedTime reaches 1 one second (scaled time, times speed) after it began.
    /// </summary>
    public sealed class Animator : Behaviour
    {
        public float speed = 1f;
        int _state;
        float _base, _since;

        public static int StringToHash(string name) => NameHash.Of(name);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { hash = _state, normalizedTime = _base + (Time.time - _since) * speed };
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { _state = StringToHash(stateName); _base = normalizedTime; _since = Time.time; }
        public void SetTrigger(string name) => Play(name);
        public void Update(float deltaTime) => _base += deltaTime * speed;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    /// <summary>
    /// Holds its groups (a blank mixer has only "Master"; data or the host may give more) and exposed parameters; a
    /// parameter never set reads 0 (dB: a group's volume unchanged).
    /// </summary>
    public class AudioMixer : Object
    {
        public List<AudioMixerGroup> groups;
        Dictionary<string, float> _values = new Dictionary<string, float>();

        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            groups ??= new List<AudioMixerGroup> { new AudioMixerGroup { name = "Master" } };
            return groups.FindAll(g => g != null && (subPath == "/" || subPath == "" || g.name.Contains(subPath))).ToArray();
        }
        public bool SetFloat(string name, float value) { _values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { if (!_values.TryGetValue(name, out value)) value = 0f; return true; }
        public bool ClearFloat(string name) { return _values.Remove(name); }
    }
}
