/*
 * Builds the looping tutorial clip for the remove-hinge boost: a hand moves to the boost icon,
 * taps it to show a spinning crosshair, then taps the hinge. The hinge vanishes, its screw falls,
 * the bubbles drop and the count goes from 3 to 2. Three sub-sequences run one after another, and
 * a coroutine spins the crosshair while a flag shared with two callbacks stays set. At 3 s into
 * the last part, the hinge and bubbles are reset for the next loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.gameplay
{
	public class TutorialRemoveHingeBoostSceneAnimator : TutorialSceneAnimator
	{
		/// <summary>
		/// One bubble and the point it falls to when the hinge is removed.
		/// </summary>
		[Serializable]
		public class BubbleTargetPair {
			public Image bubble;
			public Transform target;
		}

		public Image magnetIconActive;
		public Image magnetIconNotActive;
		public Image hinge;
		public Image screwSide;
		public Image target;
		public Image hand;

		public Image tap;

		public TextMeshProUGUI amount;

		public List<BubbleTargetPair> bubbletTargetPairList;

		public Transform handContainer;
		public Transform handTargetIcon;
		public Transform handTargetHinge;

		public Transform crosshairContainer;

		public Transform screwSideTarget;

		/// <summary>
		/// Keeps RotateTargetRoutine looping; set by StartTargetRotation and cleared by
		/// EndTargetRotation.
		/// </summary>
		private bool _isTargetVisible;

		public override Sequence CreateAnimationSequence()
		{

			// Hidden and scaled states are set directly when the sequence is built, before any
			// tween runs.
			Color hideColor = new Color(1, 1, 1, 0);
			magnetIconActive.color = hideColor;
			target.color = hideColor;
			target.transform.localScale = Vector3.one * 2f;
			target.transform.localRotation = Quaternion.Euler(0, 0, -300);
			tap.transform.localScale = Vector3.zero;
			hand.color = hideColor;
			screwSide.color = hideColor;

			// Append places each part after the previous one ends: hand move 2.0 s, icon tap 1.1 s
			// and drop 3.0 s, about 6.1 s in all. The zero-length icon fades at 0 restore the
			// inactive icon at the start of every loop.
			var sequence = DOTween.Sequence()
				.AppendCallback(SetInitialAmount)
				.Insert(0f, magnetIconNotActive.DOFade(1, 0))
				.Insert(0f, magnetIconActive.DOFade(0, 0))
				.Append(CreateMoveHandToIconSequence())
				.Append(CreateTapAndActivateIconSequence())
				.Append(CreateTapAndDropBubblesSequence());

			return sequence;
		}

		/// <summary>
		/// The hand fades in at 1 s while rising 10 units, then moves onto the boost icon, arriving
		/// at 2 s.
		/// </summary>
		private Tween CreateMoveHandToIconSequence()
		{
			return DOTween.Sequence()
				.Insert(1f, hand.DOFade(1, .3f))
				.Insert(1f, handContainer.DOLocalMove(handContainer.localPosition + Vector3.up * 10, .3f))
				.Insert(1.5f, handContainer.DOLocalMove(handTargetIcon.localPosition, .5f));
		}

		/// <summary>
		/// The hand presses at 0.5 s and releases at 0.7 s as the tap ring flashes. The icon
		/// switches to active, the crosshair turns and scales into place, and the spin coroutine
		/// starts.
		/// </summary>
		private Tween CreateTapAndActivateIconSequence()
		{
			return DOTween.Sequence()
				.Insert(.5f, hand.transform.DOScale(.9f, .2f).SetEase(Ease.InSine))
				.Insert(.7f, hand.transform.DOScale(1f, .2f).SetEase(Ease.OutSine))
				.Insert(.7f, tap.transform.DOScale(1.5f, .2f).SetEase(Ease.OutSine))
				.Insert(.9f, tap.transform.DOScale(0, .2f).SetEase(Ease.OutSine))
				.Insert(.7f, magnetIconActive.DOFade(1, 0))
				.Insert(.7f, magnetIconNotActive.DOFade(0, 0))
				.Insert(.7f, target.DOFade(1, .3f))
				.Insert(.7f, target.transform.DORotate(Vector3.zero, .3f))
				.Insert(.7f, target.transform.DOScale(Vector3.one, .3f))
				.InsertCallback(.7f, StartTargetRotation);
		}

		/// <summary>
		/// The hand moves to the hinge and taps at 1.7 s. The icon reverts, the crosshair shrinks,
		/// and the hinge is swapped for the screw side. The screw falls in a curve, since X moves
		/// linearly while Y eases in cubically, and turns 180 degrees, because PI times Rad2Deg is
		/// 180.
		/// </summary>
		private Tween CreateTapAndDropBubblesSequence()
		{
			var sequence = DOTween.Sequence()
				.Insert(1f, handContainer.DOLocalMove(handTargetHinge.localPosition, .5f))
				.Insert(1.5f, hand.transform.DOScale(.9f, .2f).SetEase(Ease.OutQuad))
				.Insert(1.7f, hand.transform.DOScale(1f, .2f).SetEase(Ease.InQuint))
				.Insert(1.7f, tap.transform.DOScale(1.5f, .2f).SetEase(Ease.InQuint))
				.Insert(1.9f, tap.transform.DOScale(0, .2f).SetEase(Ease.InQuint))
				.Insert(1.7f, magnetIconNotActive.DOFade(1, 0))
				.Insert(1.7f, magnetIconActive.DOFade(0, 0))
				.Insert(1.7f, target.DOFade(0, .3f))
				.Insert(1.7f, target.transform.DORotate(Vector3.forward * 360f, .3f))
				.Insert(1.7f, target.transform.DOScale(Vector3.zero, .3f))
				.Insert(1.7f, hinge.DOFade(0, 0))
				.Insert(1.7f, screwSide.DOFade(1, 0))
				.Insert(1.7f, screwSide.transform.DOLocalMoveX(screwSideTarget.localPosition.x, .5f))
				.Insert(1.7f, screwSide.transform.DOLocalMoveY(screwSideTarget.localPosition.y, .5f).SetEase(Ease.InCubic))
				.Insert(1.7f, screwSide.transform.DOLocalRotate(new Vector3(0, 0, Mathf.PI * Mathf.Rad2Deg), 0.5f, RotateMode.LocalAxisAdd))
				.Insert(2.1f, screwSide.DOFade(0f, 0.1f))
				.InsertCallback(1.7f, SetDecreasedAmount)

				.Insert(3f, hinge.DOFade(1, 0))
				.InsertCallback(2f, EndTargetRotation);

			// Each bubble's current position is read at build time, and the zero-length move at 3
			// s puts it back there for the next loop.
			foreach (var bubbleTargetPair in bubbletTargetPairList) {

				sequence
					.Insert(1.7f, bubbleTargetPair.bubble.transform.DOLocalMoveX(bubbleTargetPair.target.localPosition.x, .5f))
					.Insert(1.7f, bubbleTargetPair.bubble.transform.DOLocalMoveY(bubbleTargetPair.target.localPosition.y, .5f).SetEase(Ease.InCubic))
					.Insert(3, bubbleTargetPair.bubble.transform.DOLocalMove(bubbleTargetPair.bubble.transform.localPosition, 0));
			}

			return sequence;
		}

		private void SetInitialAmount()
		{
			amount.text = "3";
		}

		private void SetDecreasedAmount()
		{
			amount.text = "2";
		}

		/// <summary>
		/// Run as a sequence callback; the coroutine keeps spinning until EndTargetRotation, called
		/// at 2 s into the drop part, clears the flag.
		/// </summary>
		private void StartTargetRotation()
		{
			_isTargetVisible = true;
			StartCoroutine(RotateTargetRoutine());
		}

		private void EndTargetRotation()
		{
			_isTargetVisible = false;
		}

		private float _currentRotation = 0;
		/// <summary>
		/// Turns the crosshair 0.5 degrees per frame, so its speed depends on frame rate. The
		/// modulo keeps the angle within 360 degrees, for example -360.5 becomes -0.5. The field is
		/// kept across loops, so each spin resumes where the last one stopped.
		/// </summary>
		private IEnumerator RotateTargetRoutine()
		{
			while (_isTargetVisible) {
				crosshairContainer.localRotation = Quaternion.Euler(0, 0, _currentRotation);
				_currentRotation -= .5f;
				_currentRotation %= 360;

				yield return null;
			}
		}
	}
}
