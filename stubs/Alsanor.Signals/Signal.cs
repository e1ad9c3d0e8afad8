// Stand-in for Alsanor.Signals: Signal and Signal<T...> with AddListener / RemoveListener / RemoveAllListeners /
// Dispatch; a dispatch calls the listeners present when it starts, so listeners may add or remove listeners.
using System;
using System.Collections.Generic;

namespace Alsanor.Signals
{
    public abstract class BaseSignal<TDelegate> where TDelegate : Delegate
    {
        readonly List<TDelegate> _listeners = new List<TDelegate>();
        public int listenerCount => _listeners.Count;
        public void AddListener(TDelegate listener) { if (listener != null && !_listeners.Contains(listener)) _listeners.Add(listener); }
        public void RemoveListener(TDelegate listener) => _listeners.Remove(listener);
        public void RemoveAllListeners() => _listeners.Clear();
        protected void Raise(Action<TDelegate> call) { foreach (var l in _listeners.ToArray()) call(l); }
    }

    public class Signal : BaseSignal<Action> { public void Dispatch() => Raise(l => l()); }
    public class Signal<T> : BaseSignal<Action<T>> { public void Dispatch(T a) => Raise(l => l(a)); }
    public class Signal<T, U> : BaseSignal<Action<T, U>> { public void Dispatch(T a, U b) => Raise(l => l(a, b)); }
    public class Signal<T, U, V> : BaseSignal<Action<T, U, V>> { public void Dispatch(T a, U b, V c) => Raise(l => l(a, b, c)); }
}
