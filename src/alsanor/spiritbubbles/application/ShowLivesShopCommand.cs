/*
 * Refreshes video ads, then shows the out-of-lives dialog and waits on it, passing the tracking
 * location and level id to the dialog through the configure callback.
 */
using System.Collections;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public class ShowLivesShopCommand : BaseAsyncCommand
    {
        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        public UnityEngine.Coroutine ExecuteAsync(string locationForTracking, int levelId)
        {
            return StartCoroutine(Run(locationForTracking, levelId));
        }

        private IEnumerator Run(string locationForTracking, int levelId)
        {
            _commandFactory.Get<RefreshVideoAdsCommand>().Execute();
            yield return _commandFactory.Get<ShowModalDialogCommand<OutOfLivesRoot>>().ExecuteAsync(
                (OutOfLivesRoot root) => {
                    root.ConfigureLocationForTracking(locationForTracking, levelId);
            });
        }
    }
}
