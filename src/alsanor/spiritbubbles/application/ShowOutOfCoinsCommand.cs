/*
 * Shows the out-of-coins dialog for a failed spend and passes it the spend's tracking data, which
 * the dialog uses to build shop tracking; the returned coroutine waits on the dialog command.
 */
using System.Collections;
using alsanor.spiritbubbles.foundation;
using UnityEngine;

namespace alsanor.spiritbubbles.application
{
    public class ShowOutOfCoinsCommand : BaseAsyncCommand
    {
        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        public Coroutine ExecuteAsync(SpendHardCurrencyTrackingData trackingData)
        {
            return StartCoroutine(Run(trackingData));
        }

        protected IEnumerator Run(SpendHardCurrencyTrackingData trackingData)
        {
            ShowModalDialogCommand<OutOfCoinsRoot> command = _commandFactory.Get<ShowModalDialogCommand<OutOfCoinsRoot>>();
            yield return command.ExecuteAsync((OutOfCoinsRoot outOfCoinsRoot) => {
                outOfCoinsRoot.Configure(trackingData);
            });
        }
    }
}
