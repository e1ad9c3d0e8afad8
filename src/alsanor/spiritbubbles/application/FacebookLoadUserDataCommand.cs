/*
 * Fetches the player's first name and the friend list from the Graph API and writes them into
 * FacebookModel. Run starts the request and yields each frame until the callback clears
 * _isLoading, so a caller that yields on the command resumes only after the model is filled.
 */
using System.Collections;
using Facebook.Unity;
using alsanor.spiritbubbles;
using alsanor.spiritbubbles.foundation;
using System.Collections.Generic;

namespace alsanor.spiritbubbles.application {
    public class FacebookLoadUserDataCommand : AsyncCommand {
        [Inject]
        public FacebookModel _facebookModel { private get; set; }

        [Inject]
        public IFacebookService _facebookService { private get; set; }

        private bool _isLoading;

        protected override IEnumerator Run() {
            if (_facebookService.LoginState == LoginState.LoggedIn) {
                _isLoading = true;
                FB.API("/me?fields=id,first_name,devices,friends.fields(first_name,id,devices)", HttpMethod.GET, OnLoadDataComplete);
            }
            else {
                SBDebug.LogWarning("Try to get facebook data when not logged in", "LoginState = " + _facebookService.LoginState);
            }

            while (_isLoading) {
                yield return null;
            }
        }

        private void OnLoadDataComplete(IGraphResult result) {
            _isLoading = false;
            // An error is only logged, and parsing still goes on with whatever ResultDictionary
            // holds.
            if (result.Error != null) {
                SBDebug.AddBreadcrumb("FACEBOOK SERVICE: Failed to retrieve basic Facebook data: " + result.Error);
            }
            var dict = result.ResultDictionary;

            if (dict != null) {
                object firstName;
                if (dict.TryGetValue("first_name", out firstName)) {
                    // The player's id comes from the service's access token, not from the
                    // response.
                    _facebookModel.playerData = new FacebookUserData(_facebookService.UserId, firstName.ToString());
                }

                object friendsObject;
                if (dict.TryGetValue("friends", out friendsObject)) {
                    var friendsDict = (IDictionary<string, object>)friendsObject;

                    object friendData;
                    if (friendsDict.TryGetValue("data", out friendData)) {
                        // The friends node is read as a dictionary whose data entry is a list of
                        // per-friend dictionaries.
                        var friends = (IList<object>)friendData;

                        for (int i = 0; i < friends.Count; i++) {
                            var friendDict = (IDictionary<string, object>)friends[i];
                            object id;
                            // Friends missing either id or first_name are skipped. firstName is
                            // reused here, so it no longer holds the player's name. Entries are
                            // appended, so friends already in the list stay.
                            if (friendDict.TryGetValue("id", out id) && friendDict.TryGetValue("first_name", out firstName)) {
                                string friendId = (string) id;
                                string friendName = (string) firstName;
                                _facebookModel.friendDataList.Add(new FacebookUserData(friendId, friendName));
                            }
                        }
                    }
                }
            }
            else {
                SBDebug.AddBreadcrumb("FACEBOOK SERVICE: Failed to retrieve basic Facebook data: No result dictionary.");
            }
        }
    }
}
