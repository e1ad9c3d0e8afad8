/*
 * A pool of hinge behaviours with no members of its own.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class HingesPool : BehaviourPool<BaseHingeBehaviour> {}
}
