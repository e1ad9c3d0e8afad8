/*
 * Declares a description lookup keyed by building type, returning one config entry.
 */
using alsanor.spiritbubbles.city;

namespace alsanor.spiritbubbles.application
{
	public interface IBuilderDescriptionsConfig
	{
		BuilderDescriptionConfigEntry GetDescriptionForType(BuildingType type);
	}
}
