/*
 * Wraps a Signal so that dispatches are silently dropped while any BlockInputEngine is blocked.
 * Listener calls pass straight through to the wrapped signal.
 */
using System;
using UnityEngine.UI;
using Alsanor.Signals;

namespace alsanor.spiritbubbles
{
    public class ButtonSignal
    {
        private Signal _signal = new Signal();

        public void Dispatch()
        {
            if (BlockInputEngine.IsAnyBlockInputEngineLocked())
            {
                return;
            }

            _signal.Dispatch();
        }

        public void AddListener(Action callback)
        {
            _signal.AddListener(callback);
        }

        public void RemoveListener(Action callback)
        {
            _signal.RemoveListener(callback);
        }

        public void BindToButton(Button button)
        {
            // Routes clicks through Dispatch, so they obey the block check.
            button.onClick.AddListener(Dispatch);
        }
    }

    /// <summary>
    /// Carries a value to listeners but has no button binding.
    /// </summary>
    public class ButtonSignal<T>
    {
        private Signal<T> _signal = new Signal<T>();

        public void Dispatch(T value)
        {
            if (BlockInputEngine.IsAnyBlockInputEngineLocked())
            {
                return;
            }

            _signal.Dispatch(value);
        }

        public void AddListener(Action<T> callback)
        {
            _signal.AddListener(callback);
        }

        public void RemoveListener(Action<T> callback)
        {
            _signal.RemoveListener(callback);
        }
    }
}
