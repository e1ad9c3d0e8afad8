/*
 * Exposes friends' progress as a read-only collection, alongside the player's own data.
 */
using System.Collections.ObjectModel;

namespace alsanor.spiritbubbles.application {
    public interface IFacebookReadonlyModel {
        ReadOnlyCollection<FacebookUserProgressData> FriendProgressList { get; }
        FacebookUserData PlayerData { get; }
    }
}
