/*
 * An empty class with no members, so it holds no state.
 */
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
	public class BlockGameplayInputToken
	{
	}
}
