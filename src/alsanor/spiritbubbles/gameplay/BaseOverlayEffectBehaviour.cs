/*
 * Pooled overlay effects derive from this and hand themselves back to the pool that spawned them.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
	public class BaseOverlayEffectBehaviour : MonoBehaviour
	{
		[HideInInspector]
		public OverlayEffectsPool originatingPool;
		
		protected void CleanUp()
		{
			originatingPool.Despawn (this);
		}
	}
}
