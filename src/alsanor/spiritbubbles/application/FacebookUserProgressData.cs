/*
 * Links one friend's Facebook identity to the progress parsed from that friend's stored key-value
 * data.
 */
namespace alsanor.spiritbubbles.application {
    public class FacebookUserProgressData {
        public FacebookUserProgressData(FacebookUserData userData, UserProgress progress) {
            FacebookUserData = userData;
            Progress = progress;
        }

        public FacebookUserData FacebookUserData { get; private set; }

        public UserProgress Progress { get; private set; }
    }
}
