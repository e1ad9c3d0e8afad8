/*
 * Builds the tutorial clip for a collectible: a bubble is shot into three top bubbles, they
 * explode, and a cupcake with a label appears, then spins away and fades. Three sub-sequences are
 * chained with Append, so each one starts when the one before it ends, and times inside each are
 * local to it. The shoot part ends at 1s, the explosion part lasts 1s, and the cake part begins
 * with a 1s pause, so the whole clip is about 3.5s long.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.gameplay
{
    public class TutorialCollectibleSceneAnimator : TutorialSceneAnimator
    {
        public Image topBubbleLeft;
        public Image topBubbleMiddle;
        public Image topBubbleRight;
        public Image aimingLine;
        public Image shotBubble;
        public Image explosionStar;
        public Image explosionText;
        public Image cupcake;
        /// <summary>
        /// Shards pop out of the explosion and are faded out again in the last sub-sequence.
        /// </summary>
        public List<Image> shards;
        /// <summary>
        /// TextMeshProUGUI alpha is driven by a getter/setter DOTween.To, both to fade it in and to
        /// fade it out.
        /// </summary>
        public TextMeshProUGUI label;
        
        public Transform shotBubbleTarget;
        /// <summary>
        /// The cake copies this target's local position, scale and rotation; from cakeOutTarget
        /// only the position and scale are used.
        /// </summary>
        public Transform cakeBigTarget;
        public Transform cakeOutTarget;
        
        public override Sequence CreateAnimationSequence()
        {
            return DOTween.Sequence()
                .Append(CreateShootSequence())
                .Append(CreateExplosionSequence())
                .Append(CreateCakeMoveUpSequence());
        }

        private Tween CreateShootSequence()
        {
            return DOTween.Sequence()
                // Make cake opaque
                .Insert(0f, cupcake.DOFade(1f, 0f))
                // Fade in aiming line
                .Insert(0f, aimingLine.DOFade(0f, 0.3f).From())
                // Shooting bubble
                .Insert(0.5f, shotBubble.transform.DOLocalMove(shotBubbleTarget.localPosition, 0.5f).SetEase(Ease.InSine));
        }

        private Tween CreateExplosionSequence()
        {
            var sequence = DOTween.Sequence()
                // Collision punch bubbles
                .Insert(0f, shotBubble.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f))
                .Insert(0f, topBubbleLeft.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f))
                .Insert(0f, topBubbleMiddle.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f))
                .Insert(0f, topBubbleRight.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f))
                .Insert(0f, aimingLine.DOFade(0f, 0.3f))
                // Yellow explosion get big
                .Insert(0.5f, explosionStar.transform.DOScale(0f, 0.3f).From().SetEase(Ease.OutElastic))
                .Insert(0.5f, explosionStar.DOFade(0f, 0.1f).From())
                .Insert(0.5f, explosionText.transform.DOScale(0f, 0.3f).From().SetEase(Ease.OutElastic))
                .Insert(0.5f, explosionText.DOFade(0f, 0.3f).From())
                // Hide bubbles
                .Insert(0.5f, shotBubble.transform.DOScale(0f, 0.1f))
                .Insert(0.5f, topBubbleLeft.transform.DOScale(0f, 0.1f))
                .Insert(0.5f, topBubbleMiddle.transform.DOScale(0f, 0.1f))
                .Insert(0.5f, topBubbleRight.transform.DOScale(0f, 0.1f));
            
            foreach (Image shard in shards)
            {
                // Shards fly 0.2s from the star's local position to their placed positions, fading
                // from alpha 1 and scaling up from 0.
                sequence
                    .Insert(0.5f, shard.DOFade(1f, 0.05f).From())
                    .Insert(0.5f, shard.transform.DOLocalMove(explosionStar.transform.localPosition, 0.2f).From())
                    .Insert(0.5f, shard.transform.DOScale(0f, 0.05f).From());
            }
            
            sequence
                // Show cake
                .Insert(0.5f, cupcake.transform.DOLocalMove(cakeBigTarget.localPosition, 0.3f))
                .Insert(0.5f, cupcake.transform.DOScale(cakeBigTarget.localScale, 0.3f))
                .Insert(0.5f, cupcake.transform.DOLocalRotateQuaternion(cakeBigTarget.localRotation, 0.3f))
                .Insert(0.5f, DOTween.To(() => label.alpha, (a) => label.alpha = a, 0f, 0.3f).From())
                .Insert(0.5f, label.transform.DOScale(0.1f, 0.5f).From().SetEase(Ease.OutElastic));

            return sequence;
        }

        private Tween CreateCakeMoveUpSequence()
        {
            var sequence = DOTween.Sequence()
                .Insert(1f, cupcake.transform.DOLocalMove(cakeOutTarget.localPosition, 0.5f))
                .Insert(1f, cupcake.transform.DOScale(cakeOutTarget.localScale, 0.5f))
                .Insert( 1f, cupcake.transform.DOLocalRotate(new Vector3(0f, 0f, 300f), 0.5f, RotateMode.FastBeyond360))
                .Insert(1.2f, cupcake.DOFade(0f, 0.3f));
                
            foreach (Image shard in shards)
            {
                sequence.Insert(1f, shard.DOFade(0f, 0.3f));
            }
            
            sequence
                .Insert(1f, explosionStar.DOFade(0f, 0.3f))
                .Insert(1f, explosionText.DOFade(0f, 0.3f))
                .Insert(1f, DOTween.To(() => label.alpha, (a) => label.alpha = a, 0f, 0.3f));

            return sequence;
        }
    }
}
