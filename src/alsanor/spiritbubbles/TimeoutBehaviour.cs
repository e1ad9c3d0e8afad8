/*
 * Runs timeoutAction once after a real-time delay unless it is stopped first; starting again
 * cancels any pending timeout, so each component has at most one running.
 */
using System;
using System.Collections;
using UnityEngine;

namespace alsanor.spiritbubbles {
    public class TimeoutBehaviour : MonoBehaviour {

        public Action timeoutAction;

        private Coroutine _timeoutRoutine;

        public void StartTimeoutRoutine(float timeoutInSeconds) {
            StopTimeoutRoutine();
            _timeoutRoutine = StartCoroutine(TimeoutRoutine(timeoutInSeconds));
        }

        public void StopTimeoutRoutine() {
            if (_timeoutRoutine != null) {
                StopCoroutine(_timeoutRoutine);
                _timeoutRoutine = null;
            }
        }

        private IEnumerator TimeoutRoutine(float timeoutInSeconds) {
            // real time: the game pauses with timeScale 0, a stuck lock must still be reported
            yield return new WaitForSecondsRealtime(timeoutInSeconds);
            // Cleared before the callback, so a timeoutAction that restarts the timer keeps its
            // new routine instead of having it nulled afterwards.
            _timeoutRoutine = null;
            if (timeoutAction != null) {
                timeoutAction();
            }
        }
    }
}
