/*
 * Pool from which the rope engine spawns and despawns rope behaviours.
 */
using strange.extensions.pool.api;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class RopePool : BehaviourPool<RopeBehaviour> { }
}
