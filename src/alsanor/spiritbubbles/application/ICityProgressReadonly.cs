/*
 * Declares read-only access to the city's resource collection.
 */
namespace alsanor.spiritbubbles.application
{
    public interface ICityProgressReadonly
    {
        ResourceCollection GetResources();
    }
}
