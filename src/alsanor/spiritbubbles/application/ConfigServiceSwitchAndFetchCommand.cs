/*
 * At a loading step, applies any staged configs, starts a new fetch, and waits for it only when
 * the last successful fetch is more than a day old or the game is in safe mode after an error. The
 * wait is bounded by a timeout and ends once the config service stops fetching, after which any
 * freshly staged configs are applied.
 */
using System;
using System.Collections;
using alsanor.spiritbubbles.foundation;


namespace alsanor.spiritbubbles.application
{
    public class ConfigServiceSwitchAndFetchCommand : BaseAsyncCommand
    {
        const int WAIT_IF_CONFIG_OLDER_THAN_DAYS = 1;
        const float WAIT_FOR_CONFIGS_TIMEOUT = 3f;

        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public ConfigService _configService { private get; set; }


        public UnityEngine.Coroutine ExecuteAsync()
        {
            return StartCoroutine(Run());
        }

        IEnumerator Run()
        {
            _configService.SwitchToPendingConfigs();
            _configService.FetchConfigs();

            DateTime timeStampOfLastSuccessfulFetch = _configService.TimeOfLastSuccessfulFetch();
            TimeSpan sinceLastFetchTimeStamp = DateTime.UtcNow.Subtract(timeStampOfLastSuccessfulFetch);
            TimeSpan intermediateShutdownAllowedTimeSpan = TimeSpan.FromDays(WAIT_IF_CONFIG_OLDER_THAN_DAYS);

            // For example a last success 30 hours ago gives 30h > 24h, so it waits; with no
            // recorded fetch the timestamp is MinValue and the span is always long enough to wait.
            bool wasLongAgoSinceLastSuccessfulFetch = sinceLastFetchTimeStamp > intermediateShutdownAllowedTimeSpan;
            if (wasLongAgoSinceLastSuccessfulFetch || LocalHistory.Instance.isInSafeModeAfterError)
            {
                yield return StartCoroutine(WaitForConfigsRoutine());
            }
        }

        IEnumerator WaitForConfigsRoutine()
        {
            // The progress callback reports 0 while a fetch runs and 1 after it ends, with
            // WAIT_FOR_CONFIGS_TIMEOUT passed as the time limit.
            yield return
                _commandFactory
                    .Get<WaitWhileLoadingCommand>()
                    .ExecuteAsync(WAIT_FOR_CONFIGS_TIMEOUT
                        , L.Format(LocaKeys.LOADING_waiting_for_configs)
                        , () => _configService.IsFetching() ? 0f : 1f);

            // Applies a config staged by the fetch that just ended; if nothing new was staged this
            // does nothing.
            _configService.SwitchToPendingConfigs();
        }
    }
}
