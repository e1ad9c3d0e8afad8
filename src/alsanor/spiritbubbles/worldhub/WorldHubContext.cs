/*
 * A controller context for the world hub that adds nothing to its base.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.worldhub
{
	public class WorldHubContext : BaseControllerContext
	{
		public WorldHubContext(ContextView contextView) : base(contextView)
		{
		}
	}
}
