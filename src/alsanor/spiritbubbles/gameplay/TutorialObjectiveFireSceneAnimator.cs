/*
 * Builds a scripted tutorial animation with DOTween in which an image is moved through a chain of
 * target points twice, with flashes, pop-ups and lamp-image swaps along the way. The second run
 * also hides a group of images behind an expanding burst of shards. CreateAnimationSequence plays
 * the two runs one after the other. Each run is a Sequence of tweens placed at absolute times with
 * Insert, so the order of the Insert calls does not matter. Target values read from transforms,
 * such as localScale and localPosition, are taken when the sequences are built, so later tweens
 * reset objects to their build-time state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace alsanor.spiritbubbles.gameplay
{
	/// <summary>
	/// Every serialized reference must be assigned, since each is dereferenced while the sequences
	/// are built.
	/// </summary>
	public class TutorialObjectiveFireSceneAnimator: TutorialSceneAnimator
	{
		public Image shotBubble;
		public Image lampCenterOn;
		public Image lampLeftOff;
		public Image lampRightOff;
		public Image lampLeftOn;
		public Image lampRightOn;
		public Image firstAimingLine1;
		public Image firstAimingLine2;
		public Image secondAimingLine1;
		public Image secondAimingLine2;
		public Image shotBubbleFire;
		public Image firstPuffStar;
		public Image firstPuffText;
		public Image secondPuffStar;
		public Image secondPuffText;
		public Image explosionStar;
		public Image explosionText;


		/// <summary>
		/// Every image here is shrunk away at the explosion and restored at 4s of the second run.
		/// </summary>
		public List<Image> groupBubbles;
		/// <summary>
		/// Each shard flies out from the explosion point and is hidden again at 4s.
		/// </summary>
		public List<Image> shards;

		public Transform shotBubbleFirstShotFirstBounceTarget;
		public Transform shotBubbleFirstShotFirstLampTarget;
		public Transform shotBubbleFirstShotSecondBounceTarget;
		public Transform shotBubbleFirstShotSecondLampTarget;
		public Transform shotBubbleFirstShotThirdBounceTarget;
		public Transform shotBubbleFirstShotOutTarget;
		public Transform shotBubbleSecondShotFirstBounceTarget;
		public Transform shotBubbleSecondShotFirstLampTarget;
		public Transform shotBubbleSecondShotSecondBounceTarget;
		public Transform shotBubbleSecondShotSecondLampTarget;

		/// <summary>
		/// Append starts the second run only when the first run's longest tween ends. The lamp
		/// swing that starts at 2.2s and lasts 1.5s makes that 3.7s.
		/// </summary>
		public override Sequence CreateAnimationSequence()
		{
			return DOTween.Sequence().
				Append(CreateFirstShotSequence()).
				Append(CreateSecondShotSequence());
		}

		Tween CreateFirstShotSequence()
		{
			// The bubble moves are chained end to end. They run .3+.3 to 0.6s, +.3 to 0.9s, +.6 to
			// 1.5s, +.6 to 2.1s and +.1 to 2.2s, then pause until the exit move at 2.3–2.6s.
			// From() tweens start at the given value and animate back to the image's current
			// value, so the aiming lines fade in.
			return DOTween.Sequence().
				Insert(0f, shotBubbleFire.DOFade(0f, 0f)).
				Insert(0f, firstAimingLine1.DOFade(0f, .3f).From()).
				Insert(0f, firstAimingLine2.DOFade(0f, .3f).From()).
				Insert(.3f,	shotBubble.transform.DOLocalMove(shotBubbleFirstShotFirstBounceTarget.localPosition, .3f).SetEase(Ease.Linear)).
				Insert(.6f, shotBubble.transform.DOLocalMove(shotBubbleFirstShotFirstLampTarget.localPosition, .3f).SetEase(Ease.Linear)).
				Insert(.9f, shotBubble.transform.DOLocalMove(shotBubbleFirstShotSecondBounceTarget.localPosition, .6f).SetEase(Ease.Linear)).
				Insert(1.5f, shotBubble.transform.DOLocalMove(shotBubbleFirstShotSecondLampTarget.localPosition, .6f).SetEase(Ease.Linear)).
				Insert(2.1f, shotBubble.transform.DOLocalMove(shotBubbleFirstShotThirdBounceTarget.localPosition, .1f).SetEase(Ease.Linear)).
				Insert(2.3f, shotBubble.transform.DOLocalMove(shotBubbleFirstShotOutTarget.localPosition, .3f).SetEase(Ease.Linear)).
				Insert(.9f, firstAimingLine1.DOFade(0f, .3f)).
				Insert(.9f, firstAimingLine2.DOFade(0f, .3f)).
				Insert(.9f, shotBubbleFire.DOFade(1f, .1f)).
				Insert(.9f, shotBubbleFire.transform.DOScale(shotBubbleFire.transform.localScale * 2f, .0f)).
				Insert(.9f, shotBubbleFire.transform.DOScale(shotBubbleFire.transform.localScale, .2f)).
				Insert(2.1f, firstPuffStar.transform.DOScale(0f, .3f).From().SetEase(Ease.OutElastic)).
				Insert(2.1f, firstPuffStar.DOFade(0f, .1f).From()).
				Insert(2.1f, firstPuffText.transform.DOScale(0f, .3f).From().SetEase(Ease.OutElastic)).
				Insert(2.1f, firstPuffText.DOFade(0f, .3f).From()).
				Insert(2.1f, lampLeftOn.DOFade(0f, .1f).From()).
				Insert(2.1f, lampLeftOff.DOFade(0f, .1f)).
				Insert(2.1f, lampLeftOn.transform.DOLocalRotate(new Vector3(0f, 0f, -20f), .1f, RotateMode.Fast)).
				Insert(2.2f, lampLeftOn.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 1.5f, RotateMode.Fast).SetEase(Ease.OutElastic)).
				Insert(2.5f, firstPuffStar.DOFade(0f, .1f)).
				Insert(2.5f, firstPuffStar.transform.DOScale(1.5f, .3f)).
				Insert(2.5f, firstPuffText.DOFade(0f, .1f)).
				Insert(2.6f, shotBubbleFire.DOFade(0f, .1f));
		}

		/// <summary>
		/// The last hit at 2.1s shrinks the bubble instead of sending it out. The explosion and
		/// shards at 2.3s follow it.
		/// </summary>
		Tween CreateSecondShotSequence()
		{
			// This zero-length move targets the bubble's localPosition read at build time, before
			// the first run has played. It snaps the bubble back to its start point, which the
			// first run left at the exit target. The fire flash at 0.9s sets the scale to double
			// at once and shrinks it back over .2s. Both scales are computed from the build-time
			// localScale.
			var sequence = DOTween.Sequence().
				Insert(0f, shotBubble.transform.DOLocalMove(shotBubble.transform.localPosition, 0f)).
				Insert(0f, shotBubbleFire.DOFade(0f, 0f)).
				Insert(0f, secondAimingLine1.DOFade(0f, .3f).From()).
				Insert(0f, secondAimingLine2.DOFade(0f, .3f).From()).
				Insert(.3f,	shotBubble.transform.DOLocalMove(shotBubbleSecondShotFirstBounceTarget.localPosition, .3f).SetEase(Ease.Linear)).
				Insert(.6f, shotBubble.transform.DOLocalMove(shotBubbleSecondShotFirstLampTarget.localPosition, .3f).SetEase(Ease.Linear)).
				Insert(.9f, shotBubble.transform.DOLocalMove(shotBubbleSecondShotSecondBounceTarget.localPosition, .6f).SetEase(Ease.Linear)).
				Insert(1.5f, shotBubble.transform.DOLocalMove(shotBubbleSecondShotSecondLampTarget.localPosition, .6f).SetEase(Ease.Linear)).
				Insert(.9f, secondAimingLine1.DOFade(0f, .3f)).
				Insert(.9f, secondAimingLine2.DOFade(0f, .3f)).
				Insert(.9f, shotBubbleFire.DOFade(1f, .1f)).
				Insert(.9f, shotBubbleFire.transform.DOScale(shotBubbleFire.transform.localScale * 2f, .0f)).
				Insert(.9f, shotBubbleFire.transform.DOScale(shotBubbleFire.transform.localScale, .2f)).
				Insert(2.1f, secondPuffStar.transform.DOScale(0f, .3f).From().SetEase(Ease.OutElastic)).
				Insert(2.1f, secondPuffStar.DOFade(0f, .1f).From()).
				Insert(2.1f, secondPuffText.transform.DOScale(0f, .3f).From().SetEase(Ease.OutElastic)).
				Insert(2.1f, secondPuffText.DOFade(0f, .3f).From()).
				Insert(2.1f, lampRightOn.DOFade(0f, .1f).From()).
				Insert(2.1f, lampRightOff.DOFade(0f, .1f)).
				Insert(2.1f, lampRightOn.transform.DOLocalRotate(new Vector3(0f, 0f, -20f), .1f, RotateMode.Fast)).
				Insert(2.2f, lampRightOn.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 1.5f, RotateMode.Fast).SetEase(Ease.OutElastic)).
				Insert(2.5f, secondPuffStar.DOFade(0f, .1f)).
				Insert(2.5f, secondPuffStar.transform.DOScale(1.5f, .3f)).
				Insert(2.5f, secondPuffText.DOFade(0f, .1f)).
				Insert(2.1f, shotBubble.transform.DOScale(0f, .1f)).
				Insert(2.3f, explosionStar.transform.DOScale(0f, .3f).From().SetEase(Ease.OutElastic)).
				Insert(2.3f, explosionStar.DOFade(0f, .1f).From()).
				Insert(2.3f, explosionText.transform.DOScale(0f, .3f).From().SetEase(Ease.OutElastic)).
				Insert(2.3f, explosionText.DOFade(0f, .3f).From());
			// Each bubble vanishes over .1s at 2.3s and is snapped back to its build-time scale at
			// 4s.
			foreach (var image in groupBubbles) {
				sequence.
					Insert(2.3f, image.transform.DOScale(0f, .1f)).
					Insert(4f, image.transform.DOScale(image.transform.localScale, 0f));
			}
			// Because these are From() tweens, each shard starts at full alpha, zero scale and the
			// explosion star's local position, then animates to its own values. At 4s the fade
			// sets its alpha to 0.
			foreach (var image in shards) {
				sequence.
					Insert(2.3f, image.DOFade(1f, .05f).From()).
					Insert(2.3f, image.transform.DOLocalMove(explosionStar.transform.localPosition, .2f).From()).
					Insert(2.3f, image.transform.DOScale(0f, .05f).From()).
					Insert(4f, image.DOFade(0f, 0f));
			}
			// At 4s both lamps return to their off images and the explosion pop-up fades out. The
			// bubble's build-time scale is restored at 4.1s, after the other resets have begun.
			sequence.
				Insert(4f, lampRightOn.DOFade(0f, .1f)).
				Insert(4f, lampRightOff.DOFade(1f, .1f)).
				Insert(4f, lampLeftOn.DOFade(0f, .1f)).
				Insert(4f, lampLeftOff.DOFade(1f, .1f)).
				Insert(4f, explosionStar.DOFade(0f, .1f)).
				Insert(4f, explosionText.DOFade(0f, .1f)).
				Insert(4.1f, shotBubble.transform.DOScale(shotBubble.transform.localScale, 0f));
			return sequence;
		}
	}
}
