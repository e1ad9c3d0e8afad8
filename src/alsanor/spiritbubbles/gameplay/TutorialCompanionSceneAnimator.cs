/*
 * Plays a tutorial scene: dropping items fill a bar, the bar flashes while the bomb pulses, and
 * then the companion throws the bomb into a large pose with spinning rays. CreateAnimationSequence
 * resets the bar and appends the collecting, full-bar and bomb sub-sequences in that order, so
 * each one starts only when the previous one ends. The two Show methods swap the visible companion
 * image at the start and at the throw.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.gameplay
{
	public class TutorialCompanionSceneAnimator : TutorialSceneAnimator
	{
		[System.Serializable]
		public class DropImageTargetPair
		{
			public Image image;
			public Transform target;
		}

		public Image barFill;
		public Image companionNormal;
		public Image companionThrow;
		public Image bomb;
		public Image barFlash;
		public Image rays;

		public List<DropImageTargetPair> droppingItems;
		public Transform bombBigTarget;

		public override Sequence CreateAnimationSequence()
		{
			// Resetting before building makes each new sequence start with a hidden flash and an
			// empty bar, even after an earlier run filled it.
			barFlash.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			barFill.fillAmount = 0.0f;

			return DOTween.Sequence()
				.AppendCallback(ShowNormalCompanion)
				.Append(CreateCollectingSequence())
				.Append(CreateFullBarSequence())
				.Append(CreateBombSequence());
		}

		private Tween CreateCollectingSequence()
		{
			// fadein bomb by default
			var collectingSequence = DOTween.Sequence().
				Insert(0.0f, bomb.DOFade(1.0f, 0.0f)
			);
			// Item i starts moving at 0.3 + 0.1i s and lands 0.5 s later. Its fill step runs from
			// 0.7 + 0.1i to 0.8 + 0.1i, so the bar rises as the item arrives. With 4 items the
			// fill goes to 0.25, 0.5, 0.75 and then 1.0; with none, the bar stays empty.
			for (int i = 0; i < droppingItems.Count; i++)
			{
				var dropping = droppingItems [i];
				collectingSequence.
					Insert(0.3f + i * 0.1f, dropping.image.transform.DOLocalMove(dropping.target.localPosition, 0.5f)).
					Insert(0.2f + i * 0.1f + 0.5f, barFill.DOFillAmount((i + 1.0f) / droppingItems.Count, 0.1f));
			}
			return collectingSequence;
		}

		/// <summary>
		/// Three 0.4 s flash cycles of the bar, each matched by a 10% bomb swell. The base scale is
		/// read when the sequence is built, not when it plays.
		/// </summary>
		private Tween CreateFullBarSequence()
		{
			return DOTween.Sequence().
				Insert(0.0f, barFlash.DOFade(1.0f, 0.2f).SetEase(Ease.InOutSine)).
				Insert(0.2f, barFlash.DOFade(0.0f, 0.2f).SetEase(Ease.InOutSine)).
				Insert(0.4f, barFlash.DOFade(1.0f, 0.2f).SetEase(Ease.InOutSine)).
				Insert(0.6f, barFlash.DOFade(0.0f, 0.2f).SetEase(Ease.InOutSine)).
				Insert(0.8f, barFlash.DOFade(1.0f, 0.2f).SetEase(Ease.InOutSine)).
				Insert(1.0f, barFlash.DOFade(0.0f, 0.2f).SetEase(Ease.InOutSine)).

				Insert(0.0f, bomb.transform.DOScale(bomb.transform.localScale * 1.1f, 0.2f).SetEase(Ease.InOutSine)).
				Insert(0.2f, bomb.transform.DOScale(bomb.transform.localScale, 0.2f).SetEase(Ease.InOutSine)).
				Insert(0.4f, bomb.transform.DOScale(bomb.transform.localScale * 1.1f, 0.2f).SetEase(Ease.InOutSine)).
				Insert(0.6f, bomb.transform.DOScale(bomb.transform.localScale, 0.2f).SetEase(Ease.InOutSine)).
				Insert(0.8f, bomb.transform.DOScale(bomb.transform.localScale * 1.1f, 0.2f).SetEase(Ease.InOutSine)).
				Insert(1.0f, bomb.transform.DOScale(bomb.transform.localScale, 0.2f).SetEase(Ease.InOutSine));
		}

		private Tween CreateBombSequence()
		{
			// The companion swap fires at time 0 of this sub-sequence. The bomb reaches the target
			// pose by 0.5 s, and the rays fade in from transparent and spin 200 degrees until 3.0
			// s. Rays and bomb then fade out, ending at 3.3 s.
			return DOTween.Sequence()
				.AppendCallback(ShowThrowCompanion)
				.Insert(0.0f, bomb.transform.DOLocalMove(bombBigTarget.localPosition, 0.5f).SetEase(Ease.InOutSine))
				.Insert(0.0f, bomb.transform.DOScale(bombBigTarget.localScale, 0.5f))
				.Insert(0.0f, bomb.transform.DOLocalRotateQuaternion(bombBigTarget.localRotation, 0.5f))
				.Insert(0.3f, bomb.transform.DOScale(bombBigTarget.localScale * 1.1f, 0.2f).SetEase(Ease.InOutSine))
				.Insert(0.5f, bomb.transform.DOScale(bombBigTarget.localScale, 0.2f).SetEase(Ease.InOutSine))

				.Insert(0.5f, rays.DOFade(0.0f, 0.3f).From())
				.Insert(0.5f, rays.transform.DORotate(new Vector3(0, 0, 200), 2.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear))
				.Insert(3.0f, rays.DOFade(0.0f, 0.3f))
				.Insert(3.0f, bomb.DOFade(0.0f, 0.3f));
		}

		/// <summary>
		/// Visibility is toggled through colour alpha rather than by disabling the objects.
		/// </summary>
		private void ShowNormalCompanion()
		{
			companionNormal.color = Color.white;
			companionThrow.color = Color.clear;
		}

		private void ShowThrowCompanion()
		{
			companionNormal.color = Color.clear;
			companionThrow.color = Color.white;
		}
	}
}
