// Stand-in for Alsanor.Utils: the game imports the namespace but uses nothing from it.
namespace Alsanor.Utils
{
    public static class UtilsNamespace { }
}
