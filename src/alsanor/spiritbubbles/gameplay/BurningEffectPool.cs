/*
 * BehaviourPool of fire bomb burning effects, spawned and despawned by the fire bomb sub-engine.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class BurningEffectPool : BehaviourPool<FireBombBurningEffectBehaviour>
    {
    }
}
