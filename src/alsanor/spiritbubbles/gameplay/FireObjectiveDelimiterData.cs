/*
 * Per-delimiter state linked to its behaviour: open flag and vertical position.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class FireObjectiveDelimiterData : BehaviourData<FireObjectiveDelimiterBehaviour>
	{
		public bool isOpen;
		public float yPosition;
	}
}
