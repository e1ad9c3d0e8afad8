/*
 * Declares a description lookup keyed by boost type, returning one config entry.
 */
using alsanor.spiritbubbles.gameplay;

namespace alsanor.spiritbubbles.application
{
    public interface IBoostDescriptionConfig
    {
        BoostDescriptionConfigEntry GetDescriptionForType(BoostType boostType);
    }
}
