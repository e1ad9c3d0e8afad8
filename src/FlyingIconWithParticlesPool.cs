/*
 * Second FlyingIcon pool; the overlay casts what it spawns here to FlyingParticleSystem.
 */
using alsanor.spiritbubbles.foundation;

public class FlyingIconWithParticlesPool : BehaviourPool<FlyingIcon>
{
}
