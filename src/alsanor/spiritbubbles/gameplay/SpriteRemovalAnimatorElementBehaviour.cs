/*
 * Sprite copy that takes a source renderer's position, rotation, scale, sprite, tint and sorting,
 * then fades out.
 */
namespace alsanor.spiritbubbles.gameplay
{
	using System.Collections;
	using UnityEngine;
	using DG.Tweening;

	public class SpriteRemovalAnimatorElementBehaviour : MonoBehaviour
	{
		public SpriteRenderer spriteRenderer;

		public void Setup(SpriteRenderer sourceRenderer)
		{
			Transform sourceTransform = sourceRenderer.transform;
			transform.position = sourceTransform.position;
			transform.localScale = sourceTransform.localScale;
			transform.rotation = sourceTransform.rotation;

			spriteRenderer.sprite = sourceRenderer.sprite;
			spriteRenderer.color = sourceRenderer.color;
			spriteRenderer.sortingOrder = sourceRenderer.sortingOrder;
			spriteRenderer.sortingLayerID = sourceRenderer.sortingLayerID;
		}

		public Coroutine PlayRemovalAnimation()
		{
			return StartCoroutine(CreateAndPlayTween());
		}

		private IEnumerator CreateAndPlayTween()
		{
			// The tween waits 0.2 s and then fades alpha to 0 over 0.3 s, ending at 0.5 s. The
			// coroutine resumes when the tween completes. The Gameplay id groups this tween with
			// others that use the same id.
			yield return DOTween
				.Sequence()
				.SetId("Gameplay")
				.SetAutoKill(true)
				.SetRecyclable(true)
				.Insert(0.2f, spriteRenderer.DOFade(0.0f, 0.3f))
				.WaitForCompletion()
				;
		}
	}
}
