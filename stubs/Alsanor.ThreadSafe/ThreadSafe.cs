// Stand-in for Alsanor.ThreadSafe: Time (the system's UTC clock), Unity3D (Init on the main thread, Paths
// readable from any thread) and Async (work run synchronously, on the main thread's frame loop when asked).
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine.StandIn;

namespace Alsanor.ThreadSafe
{
    public static class Time
    {
        public static DateTime UtcNow() => DateTime.UtcNow;
        public static int EpochTime() => (int)(UtcNow() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }

    public static class Unity3D
    {
        static readonly ConcurrentQueue<Action> _queue = new ConcurrentQueue<Action>();
        static int _mainThread = -1;

        public static bool IsInitialized => _mainThread >= 0;
        public static bool IsMainThread => _mainThread < 0 || Environment.CurrentManagedThreadId == _mainThread;

        /// <summary>Called on the main thread: remembers it and starts running queued work on each frame.</summary>
        public static void Init()
        {
            if (Interlocked.CompareExchange(ref _mainThread, Environment.CurrentManagedThreadId, -1) == -1)
                EngineLoop.FrameUpdate += () => { while (_queue.TryDequeue(out var a)) a(); };
        }

        public static void RunOnMainThread(Action action)
        {
            if (IsMainThread) action(); else _queue.Enqueue(action);
        }

        public static class Paths
        {
            public static string PersistentDataPath => UnityEngine.Application.persistentDataPath;
            public static string ApplicationDataPath => UnityEngine.Application.dataPath;
        }
    }
}

namespace Alsanor.ThreadSafe.Async
{
    public class Async<T>
    {
        internal readonly Func<T> Work;
        internal bool MainThread;
        public Async(Func<T> work) { Work = work; }
        public Async<T> OnMainThread() { MainThread = true; return this; }
    }

    public static class Async
    {
        /// <summary>Runs the work and returns its result; work marked OnMainThread waits for the main thread's next frame.</summary>
        public static T RunSynchronously<T>(Async<T> async)
        {
            if (!async.MainThread || Unity3D.IsMainThread) return async.Work();
            T result = default(T); Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Unity3D.RunOnMainThread(() => { try { result = async.Work(); } catch (Exception e) { error = e; } finally { done.Set(); } });
                done.Wait();
            }
            if (error != null) throw error;
            return result;
        }
    }
}
