/*
 * Plays a tutorial clip in which a rocking bubble chain receives a plus sign and a screw. The
 * screw then flies into the hinge slot and the neighbouring bubbles shake on impact. Every tween
 * is inserted at a fixed time on one sequence, so listing order does not change timing, and the
 * clip runs about 5.5 s.
 */
namespace alsanor.spiritbubbles.gameplay
{
	using DG.Tweening;
	using UnityEngine;
	using UnityEngine.UI;

	public class TutorialHingeSceneAnimator : TutorialSceneAnimator
	{
		public Image bubbleTop;

		public Image bubbleMiddle;

		public Image bubbleBottom;

		public Image plusSign;

		public Image screwSide;

		public Image screwHinge;

		public Image explosion;

		[Space]
		public Transform bubbleChain;

		public Transform plusTarget;

		public Transform screwTarget;

		public override Sequence CreateAnimationSequence()
		{
			// The chain's current z angle is mirrored to rock it. For example, with z = 10 the
			// tweens swing it to -10 by 1 s, back to 10 by 2 s, and repeat until 4 s.
			Vector3 eulerAngles = this.bubbleChain.rotation.eulerAngles;
			return DOTween.Sequence().Insert(0f, (Tween)this.bubbleChain.DOLocalRotate(new Vector3(eulerAngles.x, eulerAngles.y, -eulerAngles.z), 1f, RotateMode.Fast).SetEase<Tweener>(Ease.InOutSine)).Insert(1f, (Tween)this.bubbleChain.DOLocalRotate(new Vector3(eulerAngles.x, eulerAngles.y, eulerAngles.z), 1f, RotateMode.Fast).SetEase<Tweener>(Ease.InOutSine))
				.Insert(2f, (Tween)this.bubbleChain.DOLocalRotate(new Vector3(eulerAngles.x, eulerAngles.y, -eulerAngles.z), 1f, RotateMode.Fast).SetEase<Tweener>(Ease.InOutSine))
				.Insert(3f, (Tween)this.bubbleChain.DOLocalRotate(new Vector3(eulerAngles.x, eulerAngles.y, eulerAngles.z), 1f, RotateMode.Fast).SetEase<Tweener>(Ease.InOutSine))
				.Insert(1.5f, (Tween)this.plusSign.transform.DOScale(0f, 0.5f).From().SetEase<Tweener>(Ease.OutBack))
				.Insert(2f, (Tween)this.screwSide.transform.DOScale(0f, 0.3f).From())
				.Insert(2f, (Tween)this.screwSide.transform.DORotate(new Vector3(0f, 0f, 1000f), 0.3f, RotateMode.Fast).From())
				.Insert(3.5f, (Tween)this.plusSign.transform.DOLocalMove(this.plusTarget.localPosition, 0.5f, false).SetEase<Tweener>(Ease.InSine))
				.Insert(3.5f, (Tween)this.plusSign.DOFade(0f, 0.5f))
				.Insert(3.5f, (Tween)this.screwSide.transform.DOLocalMove(this.screwTarget.localPosition, 0.5f, false).SetEase<Tweener>(Ease.InSine))
				.Insert(3.5f, (Tween)this.screwSide.transform.DOLocalRotate(this.screwTarget.localRotation.eulerAngles, 0.5f, RotateMode.Fast).SetEase<Tweener>(Ease.InSine))
				.Insert(4f, (Tween)this.screwSide.DOFade(0f, 0.01f))
				.Insert(4f, (Tween)this.screwHinge.DOFade(0f, 0.01f).From())
				.Insert(3.9f, (Tween)this.explosion.transform.DOScale(0f, 0.1f).From())
				.Insert(4f, (Tween)this.explosion.transform.DOScale(0f, 0.1f))
				.Insert(4f, (Tween)this.bubbleTop.transform.DOShakePosition(0.5f, new Vector3(30f, 0f, 0f), 10, 90f, false))
				.Insert(4f, (Tween)this.bubbleBottom.transform.DOShakePosition(0.5f, new Vector3(30f, 0f, 0f), 10, 90f, false))
				.Insert(4.5f, (Tween)this.screwHinge.transform.DOScale(1.3f, 0.5f).SetEase<Tweener>(Ease.Flash, 2f))
				.Insert(5.5f, (Tween)this.screwHinge.DOFade(0f, 0.01f));
		}
	}
}
