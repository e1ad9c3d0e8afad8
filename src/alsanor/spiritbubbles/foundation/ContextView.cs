/*
 * A MonoBehaviour that dispatches a signal from Unity's OnDestroy, letting plain objects such as
 * contexts tear down with the view.
 */
using UnityEngine;
using Alsanor.Signals;

namespace alsanor.spiritbubbles.foundation {
    public class ContextView : MonoBehaviour {

        private Signal _onDestroySignal = new Signal();

        public Signal OnDestroySignal
        {
            get { return _onDestroySignal;  }
        }

        private void OnDestroy() {
            _onDestroySignal.Dispatch();
        }
    }
}
