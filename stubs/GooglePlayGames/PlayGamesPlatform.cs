// Stand-in for Google Play Games (GooglePlayGames): never signed in.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public bool IsAuthenticated() => false;
        public void SignOut() { }
    }
}
