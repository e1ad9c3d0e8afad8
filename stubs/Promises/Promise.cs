// Stand-in for the Promises library: Promise<T> settled once by Resolve / Reject, with OnFulfilled / OnFailed
// (a handler added after settling runs at once) and QueueOnMainThread (handlers run on the engine's frame loop
// when settled on another thread, at once otherwise).
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine.StandIn;

namespace Promises
{
    public enum PromiseState { Pending, Fulfilled, Failed }

    public class Promise<T>
    {
        public delegate void Fulfilled(T result);
        public delegate void Failed(Exception error);

        readonly object _lock = new object();
        Fulfilled _onFulfilled;
        Failed _onFailed;

        public PromiseState state { get; private set; }
        public T result { get; private set; }
        public Exception error { get; private set; }

        public Promise() { }
        public Promise(T value) { Resolve(value); }
        public Promise(Exception e) { Reject(e); }

        public event Fulfilled OnFulfilled
        {
            add { lock (_lock) { if (state == PromiseState.Pending) { _onFulfilled += value; return; } } if (state == PromiseState.Fulfilled) value(result); }
            remove { lock (_lock) _onFulfilled -= value; }
        }

        public event Failed OnFailed
        {
            add { lock (_lock) { if (state == PromiseState.Pending) { _onFailed += value; return; } } if (state == PromiseState.Failed) value(error); }
            remove { lock (_lock) _onFailed -= value; }
        }

        public void Resolve(T value)
        {
            Fulfilled f;
            lock (_lock) { if (state != PromiseState.Pending) return; result = value; state = PromiseState.Fulfilled; f = _onFulfilled; _onFulfilled = null; _onFailed = null; }
            f?.Invoke(value);
        }

        public void Reject(Exception e)
        {
            Failed f;
            lock (_lock) { if (state != PromiseState.Pending) return; error = e ?? new Exception("promise rejected"); state = PromiseState.Failed; f = _onFailed; _onFulfilled = null; _onFailed = null; }
            f?.Invoke(error);
        }

        /// <summary>A promise settled like this one, after the given handlers ran on the main thread.</summary>
        public Promise<T> QueueOnMainThread(Fulfilled onFulfilled, Failed onFailed = null)
        {
            var next = new Promise<T>();
            int caller = Environment.CurrentManagedThreadId;
            OnFulfilled += r => MainThread.Run(caller, () => { onFulfilled?.Invoke(r); next.Resolve(r); });
            OnFailed += e => MainThread.Run(caller, () => { onFailed?.Invoke(e); next.Reject(e); });
            return next;
        }
    }

    static class MainThread
    {
        static readonly ConcurrentQueue<Action> _queue = new ConcurrentQueue<Action>();
        static int _hooked;

        public static void Run(int mainThreadId, Action a)
        {
            if (Environment.CurrentManagedThreadId == mainThreadId) { a(); return; }
            if (Interlocked.Exchange(ref _hooked, 1) == 0) EngineLoop.FrameUpdate += Drain;
            _queue.Enqueue(a);
        }

        static void Drain() { while (_queue.TryDequeue(out var a)) a(); }
    }
}
