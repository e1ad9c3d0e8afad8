/*
 * Builds a three-stage tutorial clip: a shot bubble hits a row of three bubbles, the burst frees a
 * key from its hinge, and the key then spins away. CreateAnimationSequence appends the shoot,
 * explosion and key-exit sub-sequences, so each starts when the previous one ends. The shoot stage
 * lasts 1 s, the explosion 1 s and the key exit 1.5 s, for 3.5 s in all. Target positions and
 * From() start values are read from the assigned images and transforms when the tweens are
 * created, so those must be set before CreateAnimationSequence runs.
 */
namespace alsanor.spiritbubbles.gameplay
{
	using System.Collections.Generic;
	using DG.Tweening;
	using TMPro;
	using UnityEngine;
	using UnityEngine.UI;

	public class TutorialGoldenHingeSceneAnimator : TutorialSceneAnimator
	{
		public Image topBubbleLeft;

		public Image topBubbleMiddle;

		public Image topBubbleRight;

		public Image screw;

		public Image key;

		public Image keyHinge;

		public Image aimingLine;

		public Image shotBubble;

		public Image explosionStar;

		public Image explosionText;

		/// <summary>
		/// Every shard gets the same burst tweens in the explosion stage and a fade in the key
		/// stage. An empty list just adds no shard tweens.
		/// </summary>
		public List<Image> shards;

		public TextMeshProUGUI label;

		public Transform shotBubbleTarget;

		/// <summary>
		/// Pose the key grows into after the burst. Its local position, scale and rotation are all
		/// copied.
		/// </summary>
		public Transform keyBigTarget;

		/// <summary>
		/// Local position and scale the key moves to while it spins out.
		/// </summary>
		public Transform keyOutTarget;

		public override Sequence CreateAnimationSequence()
		{
			return DOTween.Sequence().Append(this.CreateShootSequence()).Append(this.CreateExplosionSequence())
				.Append(this.CreateKeyMoveUpSequence());
		}

		private Tween CreateShootSequence()
		{
			// The zero-length fade makes the key fully opaque at once. From() fades the aiming
			// line in from transparent to its authored alpha. The bubble then travels from 0.5 s
			// to 1 s.
			return DOTween.Sequence().Insert(0f, (Tween)this.key.DOFade(1f, 0f))
				.Insert(0f, (Tween)this.aimingLine.DOFade(0f, 0.3f).From())
				.Insert(0.5f, (Tween)this.shotBubble.transform.DOLocalMove(this.shotBubbleTarget.localPosition, 0.5f, false)
					.SetEase<Tweener>(Ease.InSine));
		}

		private Tween CreateExplosionSequence()
		{
			// For the first 0.5 s the four bubbles are punched while the aiming line fades. At 0.5
			// s the bubbles shrink to nothing, the screw and hinge vanish, and the star and text
			// pop in from zero scale and alpha.
			Sequence sequence = DOTween.Sequence().Insert(0f, (Tween)this.shotBubble.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f))
				.Insert(0f, (Tween)this.topBubbleLeft.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f))
				.Insert(0f, (Tween)this.topBubbleMiddle.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f))
				.Insert(0f, (Tween)this.topBubbleRight.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f))
				.Insert(0f, (Tween)this.aimingLine.DOFade(0f, 0.3f))
				.Insert(0.5f, (Tween)this.explosionStar.transform.DOScale(0f, 0.3f).From().SetEase<Tweener>(Ease.OutElastic))
				.Insert(0.5f, (Tween)this.explosionStar.DOFade(0f, 0.1f).From())
				.Insert(0.5f, (Tween)this.explosionText.transform.DOScale(0f, 0.3f).From().SetEase<Tweener>(Ease.OutElastic))
				.Insert(0.5f, (Tween)this.explosionText.DOFade(0f, 0.3f).From())
				.Insert(0.5f, (Tween)this.shotBubble.transform.DOScale(0f, 0.1f))
				.Insert(0.5f, (Tween)this.topBubbleLeft.transform.DOScale(0f, 0.1f))
				.Insert(0.5f, (Tween)this.topBubbleMiddle.transform.DOScale(0f, 0.1f))
				.Insert(0.5f, (Tween)this.topBubbleRight.transform.DOScale(0f, 0.1f))
				.Insert(0.5f, (Tween)this.screw.DOFade(0f, 0.1f))
				.Insert(0.5f, (Tween)this.keyHinge.DOFade(0f, 0.1f));
			using (List<Image>.Enumerator enumerator = this.shards.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Image shard = enumerator.Current;
					// Because of From(), each shard starts opaque, at the star's position and at
					// zero scale, then returns to its placed position, scale and authored alpha.
					// This makes the shards burst outward from the star.
					sequence.Insert(0.5f, (Tween)shard.DOFade(1f, 0.05f).From()).Insert(0.5f, (Tween)shard.transform.DOLocalMove(this.explosionStar.transform.localPosition, 0.2f, false).From())
						.Insert(0.5f, (Tween)shard.transform.DOScale(0f, 0.05f).From());
				}
			}
			// The key takes the big-target pose over 0.3 s while the label fades in and scales up
			// elastically from 0.1. The label tween ends at 1 s, which sets this stage's length.
			sequence.Insert(0.5f, (Tween)this.key.transform.DOLocalMove(this.keyBigTarget.localPosition, 0.3f, false))
				.Insert(0.5f, (Tween)this.key.transform.DOScale(this.keyBigTarget.localScale, 0.3f))
				.Insert(0.5f, (Tween)this.key.transform.DOLocalRotateQuaternion(this.keyBigTarget.localRotation, 0.3f))
				.Insert(0.5f, (Tween)DOTween.To(() => this.label.alpha, delegate(float a)
				{
					this.label.alpha = a;
				}, 0f, 0.3f).From())
				.Insert(0.5f, (Tween)this.label.transform.DOScale(0.1f, 0.5f).From().SetEase<Tweener>(Ease.OutElastic));
			return sequence;
		}

		private Tween CreateKeyMoveUpSequence()
		{
			// These tweens start at 1 s, so the key holds its big pose for a second after the
			// explosion. The 1000-degree turn with FastBeyond360 spins it almost three times, and
			// its fade from 1.2 s to 1.5 s ends the stage.
			Sequence sequence = DOTween.Sequence().Insert(1f, (Tween)this.key.transform.DOLocalMove(this.keyOutTarget.localPosition, 0.5f, false))
				.Insert(1f, (Tween)this.key.transform.DOScale(this.keyOutTarget.localScale, 0.5f))
				.Insert(1f, (Tween)this.key.transform.DOLocalRotate(new Vector3(0f, 0f, 1000f), 0.5f, RotateMode.FastBeyond360))
				.Insert(1.2f, (Tween)this.key.DOFade(0f, 0.3f));
			using (List<Image>.Enumerator enumerator = this.shards.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Image image = enumerator.Current;
					// Shards, star, text and label all fade out together over 0.3 s while the key
					// leaves.
					sequence.Insert(1f, (Tween)image.DOFade(0f, 0.3f));
				}
			}
			sequence.Insert(1f, (Tween)this.explosionStar.DOFade(0f, 0.3f))
				.Insert(1f, (Tween)this.explosionText.DOFade(0f, 0.3f))
				.Insert(1f, (Tween)DOTween.To(() => this.label.alpha, delegate(float a)
				{
					this.label.alpha = a;
				}, 0f, 0.3f));
			return sequence;
		}
	}
}
