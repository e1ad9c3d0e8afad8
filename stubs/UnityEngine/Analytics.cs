// Stand-in for Unity's UnityEngine.Analytics namespace: the game imports it and uses nothing from it.
namespace UnityEngine.Analytics
{
    internal static class Marker { }
}
