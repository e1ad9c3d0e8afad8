// Stand-in for Alsanor.Coroutines: the game imports the namespace but uses nothing from it (its CoroutineUtils is its own).
namespace Alsanor.Coroutines
{
    public static class CoroutinesNamespace { }
}
