/*
 * Plays a removal effect by spawning a pooled element that copies a sprite, waiting for its fade,
 * and then returning the element to the pool.
 */
namespace alsanor.spiritbubbles.gameplay
{
	using System.Collections;
	using UnityEngine;

	public class SpriteRemovalAnimatorBehaviour : MonoBehaviour
	{
		public SpriteRemovalAnimatorElementPool elementPool;

		public void PlayRemovalAnimation(SpriteRenderer spriteRenderer)
		{
			// A coroutine runs up to its first yield at once, so the spawn and the copy happen
			// before this call returns.
			StartCoroutine(CreatePlayAndRemoveElement(spriteRenderer));
		}

		private IEnumerator CreatePlayAndRemoveElement(SpriteRenderer spriteRenderer)
		{
			SpriteRemovalAnimatorElementBehaviour element = elementPool.Spawn(transform);
			element.Setup(spriteRenderer);
			yield return element.PlayRemovalAnimation();
			elementPool.Despawn(element);
		}
	}
}
