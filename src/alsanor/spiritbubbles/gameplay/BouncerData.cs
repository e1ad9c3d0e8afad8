/*
 * Data side of a plain bouncer, paired with its BouncerBehaviour through the base class.
 */
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class BouncerData : BehaviourData<BouncerBehaviour>
    {
    }
}
