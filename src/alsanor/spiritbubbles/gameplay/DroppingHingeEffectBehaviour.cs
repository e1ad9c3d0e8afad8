/*
 * Animates a hinge falling away and then returns it to its pool. Over 0.8 s it scales up, drifts
 * sideways, drops 20 units with a back ease, spins, and fades out at the end.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
	public class DroppingHingeEffectBehaviour : BaseOverlayEffectBehaviour
	{
		private const float MAX_OFFSET_X = 3f;
		private const float OFFSET_Y = -20;
		
		public SpriteRenderer spriteRenderer;

		public IEnumerator ShowEffect()
		{
			Vector3 position = transform.position;
			// The sideways target is uniform within plus or minus 3 units of the start.
			float targetX = position.x + Random.Range(-MAX_OFFSET_X, MAX_OFFSET_X);
			float targetY = transform.position.y + OFFSET_Y;
			
			// The color, rotation and scale are reset because a reused pooled instance keeps the
			// faded, spun values from its last run.
			spriteRenderer.color = Color.white;
			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one * 0.6f;

			// The fade starts at 0.5 s and lasts 0.3 s, so it ends together with the 0.8 s
			// movement.
			yield return DOTween.Sequence()
				.Insert(0f, transform.DOScale(1f, 0.3f))
				.Insert(0f, transform.DOMoveX(targetX, 0.8f))
				.Insert(0f, transform.DOMoveY(targetY, 0.8f).SetEase(Ease.InBack, 1.5f))
				.Insert(0f, transform.DOLocalRotate(new Vector3(0f, 0f, 600f), 0.8f, RotateMode.FastBeyond360))
				.Insert(0.5f, spriteRenderer.DOFade(0f, 0.3f))
				.SetUpdate(false)
				.SetAutoKill(true)
				.SetRecyclable(true)
				.WaitForCompletion();

			CleanUp();
		}
	}
}
