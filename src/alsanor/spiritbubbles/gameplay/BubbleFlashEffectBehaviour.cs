/*
 * Flashes a bubble in its color with a half-second punch-scale tween, then returns itself to its
 * pool. The coroutine ends when the tween completes.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class BubbleFlashEffectBehaviour : BaseOverlayEffectBehaviour
	{
		public SpriteCollection explosionSprites;
		public SpriteRenderer spriteRenderer;
		public BubbleAppearanceBehaviour bubbleAppearance;
		public IEnumerator PlayAnimation(BubbleColor color)
		{
			bubbleAppearance.Setup(color);

			// The true in SetUpdate runs the tween on unscaled time, so it still plays while the
			// game is slowed.
			yield return bubbleAppearance.transform.DOPunchScale(new Vector3(1.2f, 1.2f, 1.2f), 0.5f, 10, 1f).SetId("Gameplay").SetUpdate(UpdateType.Normal, true).OnComplete(HandleComplete).WaitForCompletion();
		}

		void HandleComplete()
		{
			CleanUp();
		}
	}
}
