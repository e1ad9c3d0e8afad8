/*
 * Reconciles local user data and the command bucket with their server copies. It may force a
 * refetch, then waits under a loading screen while user data is fetched. It switches to any
 * pending server data and saves it locally, then writes both sets back to the server.
 */
using System.Collections;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public class SyncUserDataCommand : AsyncCommand
    {
        private const float WAIT_IF_UNMERGED_BUCKET_TIMEOUT = 3.0f;
        private const float WAIT_IF_IDENTITY_CHANGED_TIMEOUT = 15.0f;

        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public RemoteUserDataService _userDataService { private get; set; }

        [Inject]
        public RemoteCommandBucketService _commandBucketService { private get; set; }

        [Inject]
        public ISocialIdentityService _socialIdentityService { private get; set; }

        protected override IEnumerator Run() {

            // After a social identity change, both services are marked unfetched, so the checks
            // below fetch again.
            bool startDueToIdentitityChange = _socialIdentityService.ShouldTrySyncUserData;
            if (startDueToIdentitityChange) {
                _userDataService.MarkDataAsUnfetched();
                _commandBucketService.MarkDataAsUnfetched();
            }

            bool startDueToUnmergedProgress = _userDataService.FetchIfServerHasUnmergedData();
            bool startDueToUnmergedCommands = _commandBucketService.FetchIfServerHasUnmergedData();

            float waitTimeout = 0f;
            string waitDisplayText = L.Format( LocaKeys.LOADING_syncing_progress );

            // The timeout is 15 s after an identity change, 3 s when either service has unmerged
            // server data, and 0 otherwise.
            if (startDueToIdentitityChange) {
                waitTimeout = WAIT_IF_IDENTITY_CHANGED_TIMEOUT;
            } else if (startDueToUnmergedProgress || startDueToUnmergedCommands) {
                waitTimeout = WAIT_IF_UNMERGED_BUCKET_TIMEOUT;
            }

            // The progress callback reports 1 once the user data service stops fetching. The
            // command bucket's fetch is not part of this condition.
            yield return _commandFactory.Get<WaitWhileLoadingCommand>().ExecuteAsync(waitTimeout, waitDisplayText,
                () => { return !_userDataService.IsFetching() ? 1 : 0; });

            // The identity flag is cleared only when pending data was actually switched in, so a
            // run that switches nothing leaves it set for the next run.
            bool didSwitchProgress = _userDataService.SwitchToPendingData();
            if (didSwitchProgress) {
                _socialIdentityService.ShouldTrySyncUserData = false;
                _commandFactory.Get<SaveUserDataCommand>().Execute();
            }

            bool didSwitchCommandBucket = _commandBucketService.SwitchToPendingData();
            if (didSwitchCommandBucket) {
                _socialIdentityService.ShouldTrySyncUserData = false;
                _commandFactory.Get<SaveCommandBucketCommand>().Execute();
            }

            _userDataService.WriteDataToServer();
            _commandBucketService.WriteDataToServer();

            yield return null;
        }
    }
}
