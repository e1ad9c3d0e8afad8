/*
 * Declares a description lookup keyed by resource type, returning one config entry.
 */
namespace alsanor.spiritbubbles.application
{
	public interface IResourceDescriptionConfig
	{
		ResourceDescriptionConfigEntry GetDescriptionForType(Resource.Type type);
	}
}
