/*
 * Pool that holds the fade elements the removal animator spawns and despawns.
 */
namespace alsanor.spiritbubbles.gameplay
{
	using alsanor.spiritbubbles.foundation;
	
	public class SpriteRemovalAnimatorElementPool : BehaviourPool<SpriteRemovalAnimatorElementBehaviour>
	{
	}
}
