/*
 * Dispatches the current UTC time on perSecondUpdateSignal about once per second, from a coroutine
 * that Start launches and that loops without end.
 */
using System;
using Alsanor.Signals;
using Alsanor.Coroutines;
using alsanor.spiritbubbles.foundation;
using System.Collections;

namespace alsanor.spiritbubbles.application {
    public class TimerServiceEngine : BaseEngine, ITimerServiceEngine {
        public Signal<DateTime> perSecondUpdateSignal { get; private set; }

        public TimerServiceEngine() {
            perSecondUpdateSignal = new Signal<DateTime>();
        }

        private void Start() {
            StartCoroutine(PerSecondUpdate());
        }

        private IEnumerator PerSecondUpdate() {
            while(true) {
                // Listener exceptions are logged and swallowed, so one failing listener can't stop
                // the timer.
                try {
                    perSecondUpdateSignal.Dispatch(DateTime.UtcNow);
                }
                catch (Exception e) {
                    SBDebug.LogError(e);
                }

                // The wait starts after the dispatch, so the time listeners take adds to each
                // interval.
                yield return StartCoroutine(CoroutineUtils.WaitForSecondsRealtime(1.0f));
            }
        }
    }
}
