/*
 * A pool for overlay effects that stamps each spawned instance with this pool, so the instance can
 * later despawn itself.
 */
using alsanor.spiritbubbles.foundation;

using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
	public class OverlayEffectsPool : BaseBehaviourPool<BaseOverlayEffectBehaviour>
	{
		public BaseOverlayEffectBehaviour Spawn(Transform parent = null)
		{
			BaseOverlayEffectBehaviour result = SpawnInternal(parent);

			result.originatingPool = this;

			return result;
		}
	}
}
