/*
 * Declares the base for hinge components, which attach a bubble to hinge physics and later release
 * it.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public abstract class BaseHingeBehaviour : DataBehaviour<HingeData> 
	{
		public abstract void ConnectBubble(BubbleBehaviour bubble);
		public abstract void Disconnect();
	}

}
