/*
 * Builds the looping pigeon-house tutorial clip as one DOTween sequence of tweens placed at
 * absolute times. A bubble is shot three times while a yellow bubble group sways. Then a wing
 * swings in, a screw flies off into an explosion, the bubbles shake, and the hinge pulses.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.gameplay
{
	public class TutorialPigeonHouseHingeSceneAnimator : TutorialSceneAnimator
	{
		public Image hinge;
		public Image flyingScrew;
		public Image wing;
		public Image explosion;
		public Image yellowBubble1;
		public Image yellowBubble2;
		public Image yellowBubble3;
		public Transform wingContainer;
		public Transform wingContainerTarget;
		public Transform shotBubble;
		public Transform shotBubbleTarget;
		public Transform yellowContainer;

		public override Sequence CreateAnimationSequence()
		{

			// Origin and scale are read before building, so every snap-back and pulse returns to
			// these values on each loop.
			Vector3 shotBubbleOrigin = shotBubble.localPosition;
			Vector3 hingeScale = hinge.transform.localScale;
			// Timeline: shots at 1, 2.5 and 4 s, each 0.5 s then snapped back; the container
			// rotates to +10, -10 and 0 degrees over 0 to 6 s. From() tweens fade the wing in at
			// 5.5 s and the screw at 5.7 s, and the screw flies to the explosion by 6 s. The
			// explosion pops in at 6 s and fades out by 6.5 s. The hinge appears at 6 s and grows
			// to 1.5 times its size three times between 6.5 and 8.3 s. The empty callback at 9 s
			// makes the loop 9 s long, adding a pause.
			return DOTween.Sequence()
				.Insert(1f, shotBubble.DOLocalMove(shotBubbleTarget.localPosition, 0.5f).SetEase(Ease.Linear))
				.InsertCallback(1.5f, () => shotBubble.localPosition = shotBubbleOrigin)
				.Insert(2.5f, shotBubble.DOLocalMove(shotBubbleTarget.localPosition, 0.5f).SetEase(Ease.Linear))
				.InsertCallback(3f, () => shotBubble.localPosition = shotBubbleOrigin)
				.Insert(4f, shotBubble.DOLocalMove(shotBubbleTarget.localPosition, 0.5f).SetEase(Ease.Linear))
				.InsertCallback(4.5f, () => shotBubble.localPosition = shotBubbleOrigin)
				.Insert(0, yellowContainer.DOLocalRotate(new Vector3(0, 0, 10), 1.5f).SetEase(Ease.OutSine))
				.Insert(1.5f, yellowContainer.DOLocalRotate(new Vector3(0, 0, -10), 3f).SetEase(Ease.InOutSine))
				.Insert(4.5f, yellowContainer.DOLocalRotate(new Vector3(0, 0, 0), 1.5f).SetEase(Ease.InSine))
				.Insert(5.5f, wing.DOFade(0, .1f).From())
				.Insert(5.5f, wingContainer.DOLocalRotate(wingContainerTarget.localEulerAngles, .3f))
				.Insert(5.7f, flyingScrew.DOFade(0, .05f).From())
				.Insert(5.7f, flyingScrew.transform.DOLocalRotate(new Vector3(0, 0, 1000f), .3f, RotateMode.FastBeyond360))
				.Insert(5.7f, flyingScrew.transform.DOLocalMove(explosion.transform.localPosition, .3f))
				.Insert(6f, explosion.transform.DOScale(0, .3f).From().SetEase(Ease.OutElastic))
				.Insert(6f, explosion.DOFade(0, .1f).From())
				.Insert(6.3f, explosion.DOFade(0, .2f))
				.Insert(5.9f, flyingScrew.DOFade(0, .1f))
				.Insert(6f, hinge.DOFade(0, .1f).From())
				.Insert(6f, yellowBubble1.transform.DOPunchPosition(Vector3.left * 10, .5f, 10, 1f))
				.Insert(6f, yellowBubble2.transform.DOPunchPosition(Vector3.right * 10, .5f, 10, 1f))
				.Insert(6f, yellowBubble3.transform.DOPunchPosition(Vector3.left * 10, .5f, 10, 1f))
				.Insert(6.5f, hinge.transform.DOScale(hingeScale * 1.5f, .3f).SetEase(Ease.InOutSine))
				.Insert(6.8f, hinge.transform.DOScale(hingeScale, .3f).SetEase(Ease.InOutSine))
				.Insert(7.1f, hinge.transform.DOScale(hingeScale * 1.5f, .3f).SetEase(Ease.InOutSine))
				.Insert(7.4f, hinge.transform.DOScale(hingeScale, .3f).SetEase(Ease.InOutSine))
				.Insert(7.7f, hinge.transform.DOScale(hingeScale * 1.5f, .3f).SetEase(Ease.InOutSine))
				.Insert(8f, hinge.transform.DOScale(hingeScale, .3f).SetEase(Ease.InOutSine))
				.InsertCallback(9f, () => { });
		}
	}
}
