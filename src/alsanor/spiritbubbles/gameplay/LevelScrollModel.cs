/*
 * Scroll state that the controller reads and writes, starting as NotTriggered.
 */
namespace alsanor.spiritbubbles.gameplay
{
	public class LevelScrollModel
	{
		public LevelScrollState state = LevelScrollState.NotTriggered;
		public float notTriggeredTime;

		public float currentScreenTopY;
		public float currentCullingTopY;
	}
}
