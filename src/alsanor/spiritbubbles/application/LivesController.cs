/*
 * Keeps lives refilling over time. It subscribes to the timer's per-second signal after
 * construction, runs UpdateLivesCommand with the current time on each tick, and unsubscribes on
 * teardown. _commandFactory comes from BaseCommandController.
 */
using System;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public class LivesController : BaseCommandController
    {
        [Inject]
        public ITimerServiceEngine _timerServiceEngine { private get; set; }

        protected override void OnPostConstruct() {
            _timerServiceEngine.perSecondUpdateSignal.AddListener(HandlePerSecondUpdate);
        }

        protected override void OnDeconstruct() {
            _timerServiceEngine.perSecondUpdateSignal.RemoveListener(HandlePerSecondUpdate);
        }

        private void HandlePerSecondUpdate(DateTime now) {
            _commandFactory.Get<UpdateLivesCommand>().Execute(now);
        }
    }
}
