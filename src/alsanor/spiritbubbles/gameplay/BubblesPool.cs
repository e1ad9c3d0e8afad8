/*
 * Binds the generic behaviour pool to BubbleBehaviour, so BubblesEngine can spawn and despawn
 * bubbles from it.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class BubblesPool : BehaviourPool<BubbleBehaviour>
	{
	}
}
