/*
 * Declares a description lookup keyed by resource type, returning one factory entry.
 */
namespace alsanor.spiritbubbles.application
{
    public interface IFactoryDescriptionConfig
    {
        FactoryDescriptionConfigEntry GetDescriptionForType(Resource.Type type);
    }
}
