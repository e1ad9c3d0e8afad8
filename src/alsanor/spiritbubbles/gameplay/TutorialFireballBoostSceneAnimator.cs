/*
 * Plays a tutorial scene in which a hand taps a boost button, the bottom UI slides away, and a
 * cannon moves in and fires a fireball along a fixed path. Meanwhile bubbles burst one after
 * another and a few loose bubbles fall. TutorialFireballBoostBubbleBehaviour supplies each
 * bubble's burst as its own sequence, and the scene animator nests these into one absolute
 * timeline at staggered start times.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.gameplay
{
	public class TutorialFireballBoostBubbleBehaviour : MonoBehaviour
	{
		public Image bubble;
		public List<Image> shards;

		/// <summary>
		/// The bubble fades and grows to 1.5 over 0.3 s. Each shard flies to twice its local
		/// offset, fading in over the first 0.2 s and out over the last 0.1 s.
		/// </summary>
		public Sequence GetExplosionSequence()
		{
			var s = DOTween.Sequence().
				Insert(0.0f, bubble.DOFade(0.0f, 0.3f)).
				Insert(0.0f, bubble.transform.DOScale(1.5f, 0.3f));

			foreach (var shard in shards)
			{
				s.
					Insert(0.0f, shard.transform.DOLocalMove(shard.transform.localPosition * 2, 0.3f)).
					Insert(0.0f, shard.DOFade(0.0f, 0.2f).From()).
					Insert(0.2f, shard.DOFade(0.0f, 0.1f));
			}

			return s;
		}
	}

	public class TutorialFireballBoostSceneAnimator : TutorialSceneAnimator
	{
		/// <summary>
		/// White at zero alpha, so fading the hand and fireball to 1 shows them untinted.
		/// </summary>
		private readonly Color CLEAR_COLOR = new Color(1.0f, 1.0f, 1.0f, 0.0f);

		public Image hand;
		public Image cannon;
		public Image bottomBar;
		public Image inactiveButton;
		public Image activeButton;
		public Image fireball;
		public TextMeshProUGUI amount;
		public Transform buttonContainer;

		[Space]
		public Transform handTarget;
		public Transform cannonTarget;
		public Transform cannonRotationTarget;
		public Transform cannonPunchTarget;
		public Transform buttonOutTarget;
		public Transform bottomBarOutTarget;
		public List<Transform> fireballTargets;

		[Space]
		public List<TutorialFireballBoostBubbleBehaviour> bubbles;
		public List<Image> droppingBubbles;

		/// <summary>
		/// Every step uses Insert with an absolute time, so steps overlap freely. The lists need at
		/// least 4 fireball targets, 17 bubbles and 5 dropping bubbles, or indexing throws while
		/// the sequence is built.
		/// </summary>
		public override Sequence CreateAnimationSequence()
		{
			var sequence = DOTween.Sequence();
			hand.color = CLEAR_COLOR;
			fireball.color = CLEAR_COLOR;

			// The hand taps from 1.0 to 1.4 s, hiding the inactive button. From 1.5 s the UI
			// slides out and the cannon arrives, then it turns at 2.0 s. At 3.0 s the cannon
			// recoils along the punch-minus-rotation offset with no vibrato, and the fireball
			// visits each target in 0.5 s legs and vanishes at 5.0 s. The empty callback at 7.0 s
			// stretches the sequence to 7 s.
			sequence
				.Insert(0.0f, hand.DOFade(1.0f, 0.3f))
				.Insert(0.3f, hand.transform.DOLocalMove(handTarget.transform.localPosition, 0.5f))
				.Insert(1.0f, hand.transform.DOScale(0.9f, 0.2f).SetEase(Ease.InSine))
				.Insert(1.2f, hand.transform.DOScale(1.0f, 0.2f).SetEase(Ease.OutSine))
				.Insert(1.2f, inactiveButton.DOFade(0.0f, 0.1f))
				.Insert(1.5f, hand.transform.DOLocalMoveY(-100.0f, 0.3f).SetRelative(true))
				.Insert(1.5f, hand.DOFade(0.0f, 0.3f))
				.Insert(1.5f, bottomBar.transform.DOLocalMove(bottomBarOutTarget.localPosition, 0.5f))
				.Insert(1.5f, buttonContainer.DOLocalMove(buttonOutTarget.localPosition, 0.5f))
				.Insert(1.5f, cannon.transform.DOLocalMove(cannonTarget.localPosition, 0.5f))
				.Insert(2.0f, cannon.transform.DOLocalMove(cannonRotationTarget.localPosition, 0.5f))
				.Insert(2.0f, cannon.transform.DOLocalRotateQuaternion(cannonRotationTarget.localRotation, 0.5f))
				.Insert(3.0f, cannon.transform.DOPunchPosition(cannonPunchTarget.localPosition - cannonRotationTarget.localPosition, 0.3f, 0, 0.0f))
				.Insert(3.0f, fireball.DOFade(1.0f, 0.1f))
				.Insert(3.0f, fireball.transform.DOLocalRotate(fireballTargets[0].localRotation.eulerAngles, 0.1f, RotateMode.Fast))
				.Insert(3.0f, fireball.transform.DOLocalMove(fireballTargets[0].localPosition, 0.5f).SetEase(Ease.Linear))
				.Insert(3.5f, fireball.transform.DOLocalRotate(fireballTargets[1].localRotation.eulerAngles, 0.1f, RotateMode.Fast))
				.Insert(3.5f, fireball.transform.DOLocalMove(fireballTargets[1].localPosition, 0.5f).SetEase(Ease.Linear))
				.Insert(4.0f, fireball.transform.DOLocalRotate(fireballTargets[2].localRotation.eulerAngles, 0.1f, RotateMode.Fast))
				.Insert(4.0f, fireball.transform.DOLocalMove(fireballTargets[2].localPosition, 0.5f).SetEase(Ease.Linear))
				.Insert(4.5f, fireball.transform.DOLocalRotate(fireballTargets[3].localRotation.eulerAngles, 0.1f, RotateMode.Fast))
				.Insert(4.5f, fireball.transform.DOLocalMove(fireballTargets[3].localPosition, 0.5f).SetEase(Ease.Linear))
				.Insert(5.0f, fireball.DOFade(0.0f, 0.1f))
				.InsertCallback(7.0f, () =>
				{
				})
				;

			// Bursts follow list order, one every 0.1 s from 3.1 to 4.7 s, so reordering the list
			// changes the order of the sweep.
			sequence
				.Insert(3.1f, bubbles[0].GetExplosionSequence())
				.Insert(3.2f, bubbles[1].GetExplosionSequence())
				.Insert(3.3f, bubbles[2].GetExplosionSequence())
				.Insert(3.4f, bubbles[3].GetExplosionSequence())
				.Insert(3.5f, bubbles[4].GetExplosionSequence())
				.Insert(3.6f, bubbles[5].GetExplosionSequence())
				.Insert(3.7f, bubbles[6].GetExplosionSequence())
				.Insert(3.8f, bubbles[7].GetExplosionSequence())
				.Insert(3.9f, bubbles[8].GetExplosionSequence())
				.Insert(4.0f, bubbles[9].GetExplosionSequence())
				.Insert(4.1f, bubbles[10].GetExplosionSequence())
				.Insert(4.2f, bubbles[11].GetExplosionSequence())
				.Insert(4.3f, bubbles[12].GetExplosionSequence())
				.Insert(4.4f, bubbles[13].GetExplosionSequence())
				.Insert(4.5f, bubbles[14].GetExplosionSequence())
				.Insert(4.6f, bubbles[15].GetExplosionSequence())
				.Insert(4.7f, bubbles[16].GetExplosionSequence())
				;

			// Each target is an offset from the bubble's position at build time. InSine makes the
			// bubbles speed up as they fall; the first two land at 4.4 s and the rest at 5.2 s.
			sequence
				.Insert(3.9f, droppingBubbles[0].transform.DOLocalMove(droppingBubbles[0].transform.localPosition + new Vector3(100.0f, -900.0f), 0.5f).SetEase(Ease.InSine))
				.Insert(3.9f, droppingBubbles[1].transform.DOLocalMove(droppingBubbles[1].transform.localPosition + new Vector3(-200.0f, -1000.0f), 0.5f).SetEase(Ease.InSine))
				.Insert(4.7f, droppingBubbles[2].transform.DOLocalMove(droppingBubbles[2].transform.localPosition + new Vector3(-50.0f, -900.0f), 0.5f).SetEase(Ease.InSine))
				.Insert(4.7f, droppingBubbles[3].transform.DOLocalMove(droppingBubbles[3].transform.localPosition + new Vector3(100.0f, -1200.0f), 0.5f).SetEase(Ease.InSine))
				.Insert(4.7f, droppingBubbles[4].transform.DOLocalMove(droppingBubbles[4].transform.localPosition + new Vector3(-200.0f, -1000.0f), 0.5f).SetEase(Ease.InSine))
				;

			return sequence;
		}
	}
}
