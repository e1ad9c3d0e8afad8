// Stand-in for Alsanor's Facebook analytics (Alsanor.FBAnalytics): the game imports the namespace but calls nothing; nothing is sent.
namespace Alsanor.FBAnalytics
{
    public static class FBAnalytics { }
}
