/*
 * Per-flammable state linked to its behaviour: lit and destroyed flags.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class FireObjectiveFlammableData : BehaviourData<FireObjectiveFlammableBehaviour>
	{
		public bool isLit;
		public bool isDestroyed;
	}
}
