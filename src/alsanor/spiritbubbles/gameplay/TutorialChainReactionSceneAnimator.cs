/*
 * Builds one scripted DOTween timeline for a tutorial scene: a yellow bubble is shot into two
 * yellow bubbles and explodes, then two rotating groups of pink bubbles collide and explode. Every
 * tween goes in with Insert at an absolute time in seconds, so steps overlap by design and their
 * order in the code does not matter. The overridden CreateAnimationSequence only builds and
 * returns the Sequence and does not play it. Tweens marked From() run from the given value to the
 * value the object holds when the tween is built.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace alsanor.spiritbubbles.gameplay
{
    public class TutorialChainReactionSceneAnimator : TutorialSceneAnimator
    {
        public Image pinkBubbleLeft1;
        public Image pinkBubbleLeft2;
        public Image pinkBubbleLeft3;

        public Image pinkBubbleRight1;
        public Image pinkBubbleRight2;
        public Image pinkBubbleRight3;

        public Image yellowBubbleShot;
        public Image yellowBubbleTopLeft;
        public Image yellowBubbleTopRight;
        public Image leftScrew;
        public Image rightScrew;

        public Image yellowExplosionStar;
        public Image yellowExplosionText;

        public Image pinkExplosionStar;
        public Image pinkExplosionText;

        public Image aimingLine1;
        public Image aimingLine2;

        /// <summary>
        /// Each shard gets its own set of tweens in the loops below, so the number of shards sets
        /// the number of tweens; an empty list means no shards animate.
        /// </summary>
        public List<Image> yellowShardList;
        public List<Image> pinkShardList;

        /// <summary>
        /// These containers turn 120° one way and the other around z from 2.5s to 4.5s, so that
        /// turn ends just as the pink collision punch starts.
        /// </summary>
        public Transform pinkBubbleLeftRotationContainer;
        public Transform pinkBubbleRightRotationContainer;

        /// <summary>
        /// Only its localPosition is read, as the end point of the shot, so it must share a parent
        /// space with yellowBubbleShot or the bubble lands in the wrong place.
        /// </summary>
        public Transform yellowBubbleTarget;
        /// <summary>
        /// Its localPosition is the point that the shards of both lists fly out from.
        /// </summary>
        public Transform explosionYellowCenter;
        public Transform explosionPinkCenter;

        public override Sequence CreateAnimationSequence()
        {
            // Timeline: aiming lines fade in over 0–0.3s, the shot flies from 1s to 1.5s, the
            // yellow hit and explosion run from 1.5s to 2.4s, the screws turn from 2.5s to 4.5s,
            // and the pink hit and explosion run from 4.5s to about 5.3s.
            var animationSequence = DOTween.Sequence()
                // Fade in aiming line
                .Insert(0f, aimingLine1.DOFade(0f, 0.3f).From())
                .Insert(0f, aimingLine2.DOFade(0f, 0.3f).From())
                // Shoot tutorial bubble
                .Insert(1f, yellowBubbleShot.transform.DOLocalMove(yellowBubbleTarget.transform.localPosition, 0.5f).SetEase(Ease.InSine))
                .Insert(1.5f, aimingLine1.DOFade(0f, 0.3f))
                .Insert(1.5f, aimingLine2.DOFade(0f, 0.3f))
                // Collision punch bubbles
                .Insert(1.5f, yellowBubbleShot.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f))
                .Insert(1.5f, yellowBubbleTopLeft.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f))
                .Insert(1.5f, yellowBubbleTopRight.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f))
                // Yellow explosion get big
                .Insert(2f, yellowExplosionStar.transform.DOScale(0f, 0.3f).From().SetEase(Ease.OutElastic))
                .Insert(2f, yellowExplosionStar.DOFade(0f, 0.1f).From())
                .Insert(2f, yellowExplosionText.transform.DOScale(0f, 0.3f).From().SetEase(Ease.OutElastic))
                .Insert(2f, yellowExplosionText.DOFade(0f, 0.3f).From())
                // Hide yellow bubble
                .Insert(2f, yellowBubbleShot.transform.DOScale(0f, 0.1f))
                .Insert(2f, yellowBubbleTopLeft.transform.DOScale(0f, 0.1f))
                .Insert(2f, yellowBubbleTopRight.transform.DOScale(0f, 0.1f));

            // Each shard fades from alpha 1 to its set alpha, flies 0.4s from the explosion centre
            // to its placed position while scaling up from 0, then fades out at 2.3s, so it is
            // gone by 2.4s.
            foreach (Image yellowShard in yellowShardList)
            {
                animationSequence
                    .Insert(2f, yellowShard.DOFade(1f, 0.05f).From())
                    .Insert(2f, yellowShard.transform.DOLocalMove(explosionYellowCenter.localPosition, 0.4f).From())
                    .Insert(2f, yellowShard.transform.DOScale(0f, 0.05f).From())
                    .Insert(2.3f, yellowShard.DOFade(0f, 0.1f));
            }
            
            animationSequence
                .Insert(2.5f, yellowExplosionStar.DOFade(0f, 0.1f).From())
                .Insert(2.5f, yellowExplosionText.DOFade(0f, 0.3f).From());
            
            // Tutorial screws rotate
            animationSequence
                .Insert(2.5f, pinkBubbleLeftRotationContainer.DOLocalRotate(new Vector3(0f, 0f, 120f), 2f).SetEase(Ease.InCubic))
                .Insert(2.5f, pinkBubbleRightRotationContainer.DOLocalRotate(new Vector3(0f, 0f, -120f), 2f).SetEase(Ease.InCubic))
                .Insert(2.5f, pinkBubbleLeft1.transform.DOLocalRotate(new Vector3(0f, 0f, 120f), 2f).SetEase(Ease.InCubic))
                .Insert(2.5f, pinkBubbleRight1.transform.DOLocalRotate(new Vector3(0f, 0f, -120f), 2f).SetEase(Ease.InCubic));
            
            // Pink collision punch
            animationSequence
                .Insert(4.5f, pinkBubbleLeft1.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f))
                .Insert(4.5f, pinkBubbleLeft2.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f))
                .Insert(4.5f, pinkBubbleLeft3.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f))
                .Insert(4.5f, pinkBubbleRight1.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f))
                .Insert(4.5f, pinkBubbleRight2.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f))
                .Insert(4.5f, pinkBubbleRight3.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f));
            
            // Pink Explosion get big
            animationSequence
                .Insert(5f, pinkExplosionStar.transform.DOScale(0f, 0.3f).From().SetEase(Ease.OutElastic))
                .Insert(5f, pinkExplosionStar.DOFade(0f, 0.1f).From())
                .Insert(5f, pinkExplosionText.transform.DOScale(0f, 0.3f).From().SetEase(Ease.OutElastic))
                .Insert(5f, pinkExplosionText.DOFade(0f, 0.3f).From());
            
            // Hide pink bubbles and tutorial screws
            animationSequence
                .Insert(5f, pinkBubbleLeft1.transform.DOScale(0f, 0.1f))
                .Insert(5f, pinkBubbleLeft2.transform.DOScale(0f, 0.1f))
                .Insert(5f, pinkBubbleLeft3.transform.DOScale(0f, 0.1f))
                .Insert(5f, pinkBubbleRight1.transform.DOScale(0f, 0.1f))
                .Insert(5f, pinkBubbleRight2.transform.DOScale(0f, 0.1f))
                .Insert(5f, pinkBubbleRight3.transform.DOScale(0f, 0.1f))
                .Insert(5f, leftScrew.transform.DOScale(0f, 0.1f))
                .Insert(5f, rightScrew.transform.DOScale(0f, 0.1f));
            
            // Pink shards use the same pop-out as the yellow ones but fly for 0.2s and have no
            // fade-out step, so they stay visible once placed.
            foreach (Image pinkShard in pinkShardList)
            {
                animationSequence
                    .Insert(5f, pinkShard.DOFade(1f, 0.05f).From())
                    .Insert(5f, pinkShard.transform.DOLocalMove(explosionYellowCenter.localPosition, 0.2f).From())
                    .Insert(5f, pinkShard.transform.DOScale(0f, 0.05f).From());
            }
            
            // The empty callback stretches the sequence to 6.5s, so the last frame holds for about
            // 1.2s after the final tweens end near 5.3s before the sequence counts as complete.
            animationSequence.InsertCallback(6.5f, () => { });
            return animationSequence;
        }
    }
}
