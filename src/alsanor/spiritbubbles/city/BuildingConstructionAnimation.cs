/*
 * Plays a one-shot construction effect over a building button and then removes itself. The
 * coroutine lets the button release its site extras, then hides the real site and building and
 * copies their sprites into its own animated renderers at the same positions. It then triggers the
 * Construct animation with a sound and waits for it to end. Next it grows the progress bar back
 * in, waits for the particles to die out, reveals the real building and destroys this object.
 * PlayOnBuilding returns the Coroutine so callers can yield until it ends.
 */
using System.Collections;

using UnityEngine;

using DG.Tweening;

using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
	public class BuildingConstructionAnimation : MonoBehaviour
	{
		public SpriteRenderer animatedBuildingSpriteRenderer;
		public SpriteRenderer animatedConstructionSiteSpriteRenderer;
		public ParticleSystem particles;
		public Animator animator;

		public Coroutine PlayOnBuilding(BaseBuildingNodeButton button)
		{
			return StartCoroutine(PlayOnBuildingRoutine(button));
		}

		private IEnumerator PlayOnBuildingRoutine(BaseBuildingNodeButton button)
		{
			var buildingSpriteRenderer = button.buildingRenderer;
			var constructionSiteRenderer = button.GetConstructionSiteOrCrimeSceneSpriteRenderer();
			button.BeforeDeactivatingConstructionSite();
			constructionSiteRenderer.gameObject.SetActive(false);

			var resourceProgressBar = button.GetResourceProgressBar();
			if (resourceProgressBar != null)
			{
				resourceProgressBar.transform.localScale = Vector3.zero;
			}

			transform.SetParent(buildingSpriteRenderer.transform.parent);
			transform.position = buildingSpriteRenderer.transform.position;

			animatedConstructionSiteSpriteRenderer.transform.position = constructionSiteRenderer.transform.position;
			animatedConstructionSiteSpriteRenderer.sprite = constructionSiteRenderer.sprite;

			animatedBuildingSpriteRenderer.sprite = buildingSpriteRenderer.sprite;
			buildingSpriteRenderer.gameObject.SetActive(false);

			animator.SetTrigger("Construct");

			AudioEngine.Instance.PlaySFX(Sounds.City.BUILDING_BUILT);

			// The first yield lets the animator take the Construct trigger; before that, the state
			// info can still describe the previous state.
			yield return null;
			while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
			{
				yield return null;
			}

			if (resourceProgressBar != null)
			{
				float t = 0;
				const float SCALE_AUX_ELEMENTS_DURATION = 0.3f;
				// Grows the bar from zero to full over 0.3 s; for example, 0.15 s in, the scale is
				// 0.5.
				while (t < SCALE_AUX_ELEMENTS_DURATION)
				{
					t += Time.deltaTime;
					float targetScale = Mathf.Clamp01(t / SCALE_AUX_ELEMENTS_DURATION);
					// Change from Tween to coroutine is needed because DoTween seems to not tick unscaledDeltaTime correctly only on Android.
					resourceProgressBar.transform.localScale = targetScale * Vector3.one;
					yield return null;
				}
			}

			while (particles.particleCount > 0)
			{
				yield return null;
			}

			buildingSpriteRenderer.gameObject.SetActive(true);

			Destroy(gameObject);
		}
	}
}
