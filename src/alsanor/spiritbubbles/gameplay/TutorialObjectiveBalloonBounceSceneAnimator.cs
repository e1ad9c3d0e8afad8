/*
 * Plays a tutorial scene where a shot bubble bounces off a wall onto a balloon, and the balloon is
 * knocked sideways with a wobble. The balloon then rises while two groups of bubbles burst into
 * shards and later reappear. CreateAnimationSequence hides the side flame and appends three phase
 * builders, each starting when the previous one ends. Bubble scales and the side flame's width are
 * read while the sequence is built, so the scene must be in its resting layout at that moment.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.gameplay
{
    public class TutorialObjectiveBalloonBounceSceneAnimator : TutorialSceneAnimator
    {
        public Image balloon;
        public Image balloonTopFlame;
        public Image balloonSideFlame;
        public Image shotBubble;
        public Image aimingLine1;
        public Image aimingLine2;
        public Image secondBounceStar;
        public Image secondBounceText;
        public List<Image> lowerGroupBubbles;
        public List<Image> higherGroupBubbles;
        public List<Image> lowerGroupShards;
        public List<Image> higherGroupShards;

        public Transform shotBubbleWallTarget;
        public Transform shotBubbleBalloonTarget;
        public Transform shotBubbleOutTarget;

        public Transform balloonStartTarget;
        public Transform balloonSideTarget;
        public Transform balloonOutTarget;

        public Transform shardOutTarget;

        public override Sequence CreateAnimationSequence()
        {
            // Only alpha is cleared, so the side flame stays invisible through the entry and
            // bounce phases until it is faded in 1.9 s into the rise.
            balloonSideFlame.color = new Color(1f, 1f, 1f, 0f);
            return DOTween.Sequence().
                        Append(CreateBallonEnterSequence()).
                        Append(CreateBounceSequence()).
                        Append(CreateBalloonMoveUpSequence());
        }
        /// <summary>
        /// Moves the balloon from wherever it currently sits to balloonStartTarget over 2 s, then
        /// hides the top flame, so this phase lasts 2.1 s.
        /// </summary>
        private Tween CreateBallonEnterSequence()
        {
            return DOTween.Sequence().
                    Append(balloon.transform.DOLocalMove(balloonStartTarget.localPosition, 2.0f).SetEase(Ease.OutQuart)).
                    Append(balloonTopFlame.DOFade(0f, 0.1f));
        }

        private Tween CreateBounceSequence()
        {
            // The shot bubble reaches the wall at 0.6 s, waits 0.1 s, and hits the balloon at 1.0
            // s. The star and text then pop with a strong overshoot of 10.5. At 1.4 s everything
            // clears while the balloon slides aside and tilts 30 degrees and back, so the phase
            // ends at 2.4 s.
            return DOTween.Sequence().
                Insert(0.3f, shotBubble.transform.DOLocalMove(shotBubbleWallTarget.localPosition, 0.3f).SetEase(Ease.Linear)).
                Insert(0.7f, shotBubble.transform.DOLocalMove(shotBubbleBalloonTarget.localPosition, 0.3f).SetEase(Ease.Linear)).
                Insert(1f, secondBounceStar.transform.DOScale(0f, 0.3f).From().SetEase(Ease.OutBack, 10.5f)).
                Insert(1f, secondBounceText.transform.DOScale(0f, 0.3f).From().SetEase(Ease.OutBack, 10.5f)).
                Insert(1.4f, secondBounceStar.DOFade(0f, 0.1f)).
                Insert(1.4f, secondBounceText.DOFade(0f, 0.1f)).
                Insert(1.4f, aimingLine1.DOFade(0f, 0.3f)).
                Insert(1.4f, aimingLine2.DOFade(0f, 0.3f)).
                Insert(1.4f, shotBubble.transform.DOLocalMove(shotBubbleOutTarget.localPosition, 0.3f).SetEase(Ease.Linear)).
                Insert(1.4f, balloon.transform.DOLocalMove(balloonSideTarget.localPosition, 1.0f).SetEase(Ease.OutSine)).
                Insert(1.4f, balloon.transform.DOLocalRotate(new Vector3(0f, 0f, 30f), 0.5f, RotateMode.Fast).SetEase(Ease.InOutSine)).
                Insert(1.9f, balloon.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.5f, RotateMode.Fast).SetEase(Ease.InOutSine));
        }

        private Tween CreateBalloonMoveUpSequence()
        {
            //Planned assembly: 
            //- 0f Balloon flame apears
            //- 0f Balloon move up
            //- When wobble ends (X = 1.9x) Balloon flame apears and flicker
            //- X = 2.1 lower group disappears, (lower group shards flying away after this time delay)
            //- X = 2.4 higher group disappears, (higher group shards flying away after this time delay)
            //- X = 3.5 Every bubble appears again
            //- X = 3.5 Flame disappears

            Sequence sequence = DOTween.Sequence()
                                    .Insert(0f, balloonTopFlame.DOFade(1f, 0.1f))
                                    .Insert(0f, balloon.transform.DOLocalMove(balloonOutTarget.localPosition, 3.0f).SetEase(Ease.Linear))
                                    .Insert(1.9f, balloonSideFlame.DOFade(1f, 0.1f))
                                    .Insert(3.5f, balloonSideFlame.DOFade(0f, 0f));

            // Twenty flicker pulses run 0.1 s apart, from 1.9 s to 3.9 s. Both targets come from
            // the scale read once here, so each pulse swings between 1.2 and 0.8 times the resting
            // width instead of compounding.
            for (int i = 0; i < 20; i++)
            {
                sequence.Insert(1.9f + i * 0.1f, balloonSideFlame.transform.DOScaleX(balloonSideFlame.transform.localScale.x * 1.2f, 0.05f));
                sequence.Insert(1.95f + i * 0.1f, balloonSideFlame.transform.DOScaleX(balloonSideFlame.transform.localScale.x * 0.8f, 0.05f));
            }

            foreach (Image bubble in this.lowerGroupBubbles)
            {
                sequence.Insert(2.1f, bubble.transform.DOScale(0f, 0.1f));
                // This zero-length tween snaps the bubble back to the scale captured while
                // building, making it reappear at 3.5 s.
                sequence.Insert(3.5f, bubble.transform.DOScale(bubble.transform.localScale, 0.0f));
            }

            foreach (Image shard in this.lowerGroupShards)
            {
                // From() makes each shard grow out of zero while it flies to shardOutTarget's
                // height in 0.5 to 0.6 s.
                sequence.Insert(2.1f, shard.transform.DOScale(0f, 0.1f).From());
                sequence.Insert(2.1f, shard.transform.DOLocalMoveY(shardOutTarget.localPosition.y, 0.5f + UnityEngine.Random.value * 0.1f).SetEase(Ease.OutCubic));
                // Random.value lies in 0..1, so the sideways drift is a relative offset between
                // -100 and +100; for example, 0.25 gives 100 - 50 = +50.
                sequence.Insert(2.1f, shard.transform.DOLocalMoveX(100f - UnityEngine.Random.value * 200f, 0.5f).SetRelative().SetEase(Ease.OutSine));
            }

            // The higher group repeats the lower group's pattern 0.3 s later, so the upper bubbles
            // burst after the lower ones.
            foreach (Image bubble in this.higherGroupBubbles)
            {
                sequence.Insert(2.4f, bubble.transform.DOScale(0f, 0.1f));
                sequence.Insert(3.5f, bubble.transform.DOScale(bubble.transform.localScale, 0.0f));
            }

            foreach (Image shard in this.higherGroupShards)
            {
                sequence.Insert(2.4f, shard.transform.DOScale(0f, 0.1f).From());
                sequence.Insert(2.4f, shard.transform.DOLocalMoveY(shardOutTarget.localPosition.y, 0.5f + UnityEngine.Random.value * 0.1f).SetEase(Ease.OutCubic));
                sequence.Insert(2.4f, shard.transform.DOLocalMoveX(100f - UnityEngine.Random.value * 200f, 0.5f).SetRelative().SetEase(Ease.OutSine));
            }

            return sequence;
        }
    }
}
