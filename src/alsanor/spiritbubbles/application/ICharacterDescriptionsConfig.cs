/*
 * Declares a description lookup keyed by character type, returning one config entry.
 */
namespace alsanor.spiritbubbles.application
{
	public interface ICharacterDescriptionsConfig
	{
		CharacterDescriptionsConfigEntry GetDescriptionForType(CharacterType type);
	}
}
