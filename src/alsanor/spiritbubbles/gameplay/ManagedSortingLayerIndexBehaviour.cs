/*
 * On Awake, gives its SpriteRenderer the next shared sorting order, so later-awakened sprites draw
 * in front.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
	public class ManagedSortingLayerIndexBehaviour : MonoBehaviour
	{
		public SpriteRenderer spriteRenderer;

		public void Awake()
		{
			SortingLayerIndexProvider.ApplyNextIndexToSpriteRenderer(spriteRenderer);
		}
	}
}
