/*
 * Plays a tutorial clip in which a bubble is shot to match two others, the three burst, and a
 * bubble left hanging drops away. CreateAnimationSequence appends the shoot stage (2.3 s) and the
 * explode stage (2 s). As a result, the burst starts exactly when the impact punch finishes.
 */
namespace alsanor.spiritbubbles.gameplay
{
	using System.Collections.Generic;
	using DG.Tweening;
	using UnityEngine;
	using UnityEngine.UI;

	public class TutorialMatchThreeSceneAnimator : TutorialSceneAnimator
	{
		public Image shotBubble;

		public Image explodeBubbleTop;

		public Image explodeBubbleBottom;

		public Image droppedBubble;

		public Image aimingLine;

		public Image explosionStar;

		public Image explosionText;

		public List<Image> shards;

		public Transform shotBubbleTarget;

		public Transform explosionCenter;

		public Transform dropBubbleTarget;

		public override Sequence CreateAnimationSequence()
		{
			return DOTween.Sequence().Append(this.CreateShootSequence()).Append(this.CreateExplodeSequence());
		}

		private Sequence CreateShootSequence()
		{
			// The aiming line is made transparent directly when the sequence is built, not when it
			// plays. It stays hidden until the fade-in at 1 s.
			this.aimingLine.color = new Color(1f, 1f, 1f, 0f);
			// The dropped bubble is forced opaque at the start. The shot travels linearly from 1.3
			// s to 1.8 s, then it and its two neighbours get a 0.5 s punch while the line fades
			// out.
			return DOTween.Sequence().Insert(0f, (Tween)this.droppedBubble.DOFade(1f, 0f))
				.Insert(1f, (Tween)this.aimingLine.DOFade(1f, 0.3f))
				.Insert(1.3f, (Tween)this.shotBubble.transform.DOLocalMove(this.shotBubbleTarget.transform.localPosition, 0.5f, false).SetEase<Tweener>(Ease.Linear))
				.Insert(1.8f, (Tween)this.shotBubble.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f))
				.Insert(1.8f, (Tween)this.explodeBubbleTop.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f))
				.Insert(1.8f, (Tween)this.explodeBubbleBottom.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f))
				.Insert(1.8f, (Tween)this.aimingLine.DOFade(0f, 0.3f));
		}

		private Sequence CreateExplodeSequence()
		{
			// Star and text pop in from zero scale and alpha while the three matched bubbles
			// shrink to nothing in 0.1 s.
			Sequence sequence = DOTween.Sequence().Insert(0f, (Tween)this.explosionStar.transform.DOScale(0f, 0.3f).From().SetEase<Tweener>(Ease.OutElastic))
				.Insert(0f, (Tween)this.explosionStar.DOFade(0f, 0.1f).From())
				.Insert(0f, (Tween)this.explosionText.transform.DOScale(0f, 0.3f).From().SetEase<Tweener>(Ease.OutElastic))
				.Insert(0f, (Tween)this.explosionText.DOFade(0f, 0.3f).From())
				.Insert(0f, (Tween)this.shotBubble.transform.DOScale(0f, 0.1f))
				.Insert(0f, (Tween)this.explodeBubbleTop.transform.DOScale(0f, 0.1f))
				.Insert(0f, (Tween)this.explodeBubbleBottom.transform.DOScale(0f, 0.1f));
			using (List<Image>.Enumerator enumerator = this.shards.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Image shard = enumerator.Current;
					// Shards begin opaque, at the explosion centre and at zero scale, then return
					// to their placed position, scale and authored alpha. This makes them burst
					// outward.
					sequence.Insert(0f, (Tween)shard.DOFade(1f, 0.05f).From()).Insert(0f, (Tween)shard.transform.DOLocalMove(this.explosionCenter.localPosition, 0.2f, false).From())
						.Insert(0f, (Tween)shard.transform.DOScale(0f, 0.05f).From());
				}
			}
			// X moves linearly while Y uses InBack with overshoot 2.5, so the bubble first pulls
			// back away from the target height before moving to it. Together with the quarter
			// turn, this traces an arc, and the bubble fades out between 0.3 s and 0.4 s.
			sequence.Insert(0f, (Tween)this.droppedBubble.transform.DOLocalRotate(new Vector3(0f, 0f, -90f), 0.4f, RotateMode.Fast).SetEase<Tweener>(Ease.Linear))
				.Insert(0f, (Tween)this.droppedBubble.transform.DOLocalMoveX(this.dropBubbleTarget.localPosition.x, 0.4f, false).SetEase<Tweener>(Ease.Linear))
				.Insert(0f, (Tween)this.droppedBubble.transform.DOLocalMoveY(this.dropBubbleTarget.localPosition.y, 0.4f, false).SetEase<Tweener>(Ease.InBack, 2.5f))
				.Insert(0.3f, (Tween)this.droppedBubble.DOFade(0f, 0.1f))
				.InsertCallback(2f, delegate
				{
				});
			return sequence;
		}
	}
}
