/*
 * Base for tutorial clips: subclasses build a sequence, which is paused, looped forever and played
 * once the canvas has faded in.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.gameplay
{
	public abstract class TutorialSceneAnimator : MonoBehaviour
	{
		private const float FADE_DURATION = .3f;
		public CanvasGroup canvasGroup;
		public Image frameGuide;

		private Sequence _animationSequence;

		public float StartAnimationAndGetDuration()
		{
			frameGuide.gameObject.SetActive(false);
			// SetUpdate(true) runs on unscaled time, so the clip also plays while the game's time
			// scale is 0.
			_animationSequence = CreateAnimationSequence()
				.SetUpdate(true)
				.SetLoops(-1)
				.Pause();

			canvasGroup.DOFade(0f, FADE_DURATION)
				.SetUpdate(true)
				.From()
				.OnComplete(() => _animationSequence.Play());

			// One loop plus the fade, for example a 9 s clip returns 9.3 s.
			return _animationSequence.Duration(false) + FADE_DURATION;
		}

		public void StopAnimation()
		{
			_animationSequence.Kill();
		}

		public abstract Sequence CreateAnimationSequence();
	}
}
