/*
 * Flies a hinge sprite onto a target bubble. It reparents itself to the bubble keeping its world
 * position, then moves to the bubble's center while spinning for 0.5 s. It then hides the sprite,
 * plays spawn particles and returns to its pool.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
	public class ThrowHingeEffectBehaviour : BaseOverlayEffectBehaviour
	{
		public ParticleSystem spawnHingeParticleSystem;
		public SpriteRenderer spriteRenderer;

		public IEnumerator ShowEffect(BubbleBehaviour target)
		{
			spriteRenderer.color = Color.white;
			transform.SetParent(target.transform, true);

			yield return DOTween.Sequence()
				.Insert(0f, transform.DOLocalMove(Vector3.zero, 0.5f))
				.Insert(0f, transform.DOLocalRotate(Vector3.back * 500, 0.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear))
				.WaitForCompletion();
			
			spriteRenderer.color = Color.clear;

			// StartCoroutine fails on an inactive object. If the target bubble was deactivated in
			// the meantime, the particles are skipped and the effect returns to the pool at once.
			if (gameObject.activeInHierarchy)
			{
				StartCoroutine(ParticleRoutine());
			}
			else
			{
				CleanUp();
			}
		}
		
		IEnumerator ParticleRoutine()
		{
			spawnHingeParticleSystem.Play(true);
			yield return new WaitForParticleSystem(spawnHingeParticleSystem, true);

			CleanUp();
		}
	}
}
