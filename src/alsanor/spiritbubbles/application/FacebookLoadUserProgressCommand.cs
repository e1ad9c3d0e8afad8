/*
 * Loads the stored progress of each Facebook friend from the user_progress key-value bucket and
 * adds it to FacebookModel as FacebookUserProgressData. It reads the friend ids that
 * FacebookLoadUserDataCommand filled, so it must run after that command. With no friends or no
 * authenticated SBS session, Run ends at once and nothing is read.
 */
using System.Collections;
using System.Collections.Generic;
using Promises;
using Alsanor.Services.KeyValueStore;
using static Alsanor.Services.SBS;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application {
    public class FacebookLoadUserProgressCommand : AsyncCommand {
        [Inject]
        public FacebookModel _facebookModel { private get; set; }

        protected override IEnumerator Run() {
            if (_facebookModel.friendDataList.Count > 0) {
                var friendIds =
                    _facebookModel.friendDataList.ConvertAll((FacebookUserData f) => f.UserId);

                if (SbsService.IsAuthenticated()) {
                    var readRoutine = KeyValueStore.ReadFromBucketWithFacebookIdsAsync("user_progress", friendIds)
                                                   .QueueOnMainThread(HandleSuccess, HandleError);
                    // Polls the promise once per frame, so a caller yielding on this command waits
                    // until the success or error handler has run.
                    while (readRoutine.state == PromiseState.Pending) {
                        yield return null;
                    }
                }
            }
        }

        private void HandleSuccess(List<SbsKeyValueStoreFbData> result) {
            for (int i = 0; i < result.Count; i++) {
                SbsKeyValueStoreFbData userData = result[i];
                // Each entry is parsed inside its own try, so one malformed record is logged and
                // skipped while the rest still load.
                try {
                    SbsKeyValueStoreData sbsData = userData.data;
                    UserProgress userProgress = UserProgress.FromSbsData(sbsData);
                    // Progress is matched to a friend by fb_id. A record with no matching friend
                    // is logged and dropped.
                    FacebookUserData facebookUserData = _facebookModel.friendDataList.Find(f => f.UserId == userData.fb_id);
                    if (facebookUserData != null) {
                        _facebookModel.friendProgressDataList.Add(new FacebookUserProgressData(facebookUserData,
                                                                                                userProgress));
                    }
                    else {
                        SBDebug.LogError("Unable to find friend data for progress of user", userData.fb_id);
                    }
                }
                catch (System.Exception e) {
                    if (userData.data != null)
                        SBDebug.AddBreadcrumb("FACEBOOK: Exception when parsing friends progress data = " + userData.data.Data);
                    SBDebug.AddBreadcrumb("FACEBOOK: Failed to parse friends progress data " + e);
                }
            }
        }

        private static void HandleError(System.Exception error) {
            SBDebug.LogError("Unable to load Score for Facebook friends", error.Message);
        }
    }
}
