/*
 * Plays a tutorial scene as one DOTween sequence. A balloon glides in and two aiming lines appear.
 * A shot bubble then flies to a target and bursts together with the listed bubbles, while shards
 * scatter and a star with text pops. Finally the balloon flies off. CreateAnimationSequence chains
 * four private builders with Append, so each phase starts only after the previous one ends. The
 * builders read the serialized Image and Transform fields. Marker transforms are read by
 * localPosition, so they line up only when they share a parent with the object being moved.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.gameplay
{
    public class TutorialObjectiveBalloonBlockSceneAnimator : TutorialSceneAnimator
    {
        public Image balloon;
        public Image shotBubble;
        public Image aimingLine1;
        public Image aimingLine2;
        public Image explosionStar;
        public Image explosionText;
        public Image balloonTopFlame;
        public List<Image> bubbles;
        public List<Image> shards;

        public Transform balloonStart;
        public Transform balloonEnd;
        public Transform shotBubbleTarget;

        public override Sequence CreateAnimationSequence()
        {

            return DOTween.Sequence().
                        Append(CreateBalloonApproachBlockSequence()).
                        Append(CreateAimAndShootSequence()).
                        Append(CreateExplosionSequence()).
                        Append(CreateBalloonContinueSequence());
        }

        /// <summary>
        /// From() makes the balloon jump to balloonStart and then slide back to where it sits in
        /// the scene over 2 s, slowing at the end. The top flame is then hidden for the later
        /// phases, which is why it is faded back in when the balloon leaves.
        /// </summary>
        private Tween CreateBalloonApproachBlockSequence()
        {
            return DOTween.Sequence().
                    Append(balloon.transform.DOLocalMove(balloonStart.localPosition, 2.0f).From().SetEase(Ease.OutQuart)).
                    //Balloon flame
                    Append(balloonTopFlame.DOFade(0f, 0.1f));
        }

        /// <summary>
        /// The aiming lines fade in from transparent over 0.3 s. The shot starts exactly as they
        /// finish and reaches its target at 0.8 s, which is when this phase ends.
        /// </summary>
        private Tween CreateAimAndShootSequence()
        {
            //Aiming line
            return DOTween.Sequence()
                .Insert(0f, aimingLine1.DOFade(0f, 0.3f).From())
                .Insert(0f, aimingLine2.DOFade(0f, 0.3f).From())
                //Shot bubble
                .Insert(0.3f, shotBubble.transform.DOLocalMove(shotBubbleTarget.localPosition, 0.5f).SetEase(Ease.InSine));
        }

        /// <summary>
        /// All inserts share one 1.0 s timeline. The burst pulses until 0.5 s, the bubbles vanish
        /// and the star, text and shards pop at 0.5 s, and everything fades out between 0.8 s and
        /// 1.0 s.
        /// </summary>
        private Tween CreateExplosionSequence()
        {
            Sequence sequence = DOTween.Sequence();

            //Fade out shot bubble:
            sequence.Insert(0f, shotBubble.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f)).
                     Insert(0.5f, shotBubble.transform.DOScale(0f, 0.1f));

            //Fade out bubbles:
            foreach (Image bubble in bubbles)
            {
                sequence.Insert(0f, bubble.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f)).
                     Insert(0.5f, bubble.transform.DOScale(0f, 0.1f));
            }

            foreach (Image shard in shards)
            {
                // Shards start at scale zero at the explosion star's position, then grow and fly
                // out to their placed positions, so their scene layout is the layout they end in.
                sequence.Insert(0.5f, shard.transform.DOScale(0f, 0.1f).From()).
                         Insert(0.5f, shard.transform.DOLocalMove(explosionStar.transform.localPosition, 0.5f).From()).
                         Insert(0.8f, shard.DOFade(0f, 0.2f));
            }

            //Clean up:
            sequence.Insert(0f, aimingLine1.DOFade(0f, 0.3f)).
                     Insert(0f, aimingLine2.DOFade(0f, 0.3f)).
                     Insert(0.5f, explosionStar.transform.DOScale(0.0f, 0.3f).From().SetEase(Ease.OutBack)).
                     Insert(0.5f, explosionStar.DOFade(0f, 0.1f).From()).
                     Insert(0.5f, explosionText.transform.DOScale(0f, 0.3f).From().SetEase(Ease.OutBack)).
                     Insert(0.5f, explosionText.DOFade(0f, 0.3f).From()).
                     Insert(0.8f, explosionStar.DOFade(0f, 0.2f)).
                     Insert(0.8f, explosionText.DOFade(0f, 0.2f));

            return sequence;
        }

        /// <summary>
        /// Mirrors the approach: the flame returns in 0.1 s, then the balloon speeds up toward
        /// balloonEnd over 2 s.
        /// </summary>
        private Tween CreateBalloonContinueSequence()
        {
            return DOTween.Sequence()
                //Balloon flame
                .Append(balloonTopFlame.DOFade(1f, 0.1f))
                //Balloon
                .Append(balloon.transform.DOLocalMove(balloonEnd.localPosition, 2.0f).SetEase(Ease.InQuart));
        }
    }
}
