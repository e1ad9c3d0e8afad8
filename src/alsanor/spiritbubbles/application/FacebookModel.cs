/*
 * Holds the player's and friends' Facebook data, which the load commands fill and CleanUp empties
 * on logout. FriendProgressList wraps friendProgressDataList once, in the constructor. Because
 * CleanUp clears the lists instead of replacing them, the read-only view stays attached to the
 * live list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace alsanor.spiritbubbles.application {
    public class FacebookModel : IFacebookReadonlyModel {
        public FacebookUserData playerData;
        public List<FacebookUserData> friendDataList = new List<FacebookUserData>();
        public List<FacebookUserProgressData> friendProgressDataList = new List<FacebookUserProgressData>();

        public FacebookModel() {
            FriendProgressList = friendProgressDataList.AsReadOnly();
        }

        public void CleanUp() {
            playerData = null;
            friendDataList.Clear();
            friendProgressDataList.Clear();
        }

        public ReadOnlyCollection<FacebookUserProgressData> FriendProgressList { get; private set; }

        public FacebookUserData PlayerData {
            get { return playerData; }
        }
    }
}
