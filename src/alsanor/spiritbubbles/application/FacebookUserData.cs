/*
 * Immutable pair of a Facebook user id and first name, used for the player and for each friend.
 */
namespace alsanor.spiritbubbles.application
{
    public class FacebookUserData
    {
        public FacebookUserData(string userId, string name)
        {
            UserId = userId;
            Name = name;
        }

        public string UserId { get; private set; }
        public string Name { get; private set; }
    }
}
