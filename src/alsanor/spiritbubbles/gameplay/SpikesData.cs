/*
 * Data type with no fields of its own that pairs with a spikes view.
 */
namespace alsanor.spiritbubbles.gameplay
{
	using alsanor.spiritbubbles.foundation;

	public class SpikesData : BehaviourData<SpikesBehaviour>
	{
	}
}
