// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityAction): listeners called in order by Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase<TAction> where TAction : Delegate
    {
        [NonSerialized] List<TAction> _calls; // runtime listeners: not copied by Instantiate, as in Unity
        List<TAction> Calls => _calls ??= new List<TAction>();
        public void AddListener(TAction call) => Calls.Add(call);
        public void RemoveListener(TAction call) { int i = Calls.LastIndexOf(call); if (i >= 0) Calls.RemoveAt(i); }
        public void RemoveAllListeners() => Calls.Clear();
        protected void Raise(Action<TAction> call) { foreach (var c in Calls.ToArray()) call(c); }
    }

    [Serializable] public class UnityEvent : UnityEventBase<UnityAction> { public void Invoke() => Raise(c => c()); }
    [Serializable] public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>> { public void Invoke(T0 a) => Raise(c => c(a)); }
}
