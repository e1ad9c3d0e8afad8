/*
 * Builds one DOTween timeline for a tutorial scene in four phases: a yellow and a pink bubble pair
 * pulse together with their ropes, a yellow shot pops the yellow pair, a pink shot pops the pink
 * pair, and then the pigeon house crossfades into its destroyed picture. CreateAnimationSequence
 * appends the four sub-sequences, so each phase starts only after the previous one ends. Inside a
 * phase, Insert places tweens at absolute times, so they overlap. Each phase lasts until its
 * latest tween or callback ends. Everything is driven by the Image and Transform fields wired on
 * the component.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.gameplay
{
    public class TutorialPigeonHouseDestructionSceneAnimator : TutorialSceneAnimator
    {
        /// <summary>
        /// Yellow cluster parts; the shot, both bubbles and the rope scale or fade in place, and
        /// their current scale and alpha are the end values of the tweens below.
        /// </summary>
        public Image yellowBubbleShot;
        public Image yellowBubble1;
        public Image yellowBubble2;
        public Image yellowExplosion;
        /// <summary>
        /// Shards are placed at their final scattered positions in the scene; the shot sequences
        /// fly them outward from the explosion's position to these positions.
        /// </summary>
        public Image yellowShard1;
        public Image yellowShard2;
        public Image yellowShard3;
        public Image yellowShard4;
        public Image yellowRope;

        /// <summary>
        /// Pink cluster parts, animated exactly like the yellow ones.
        /// </summary>
        [Space] public Image pinkBubbleShot;
        public Image pinkBubble1;
        public Image pinkBubble2;

        public Image pinkExplosion;
        public Image pinkShard1;

        public Image pinkShard2;

        public Image pinkShard3;

        public Image pinkShard4;

        public Image pinkRope;

        /// <summary>
        /// The intact house fades out while the destroyed version fades in at the same spot.
        /// </summary>
        [Space] public Image pigeonHouse;
        public Image pigeonHouseDestroyed;

        [Space] 
        public Transform yellowBubbleShotTarget;
        public Transform pinkBubbleShotTarget;

        public override Sequence CreateAnimationSequence()
        {
            // Phase lengths are 3.1 s (rope), 1.9 s (yellow), 1.8 s (pink) and 2.5 s (house), so
            // the whole sequence lasts 9.3 s.
            return DOTween.Sequence()
                .Append(CreateRopeSequence())
                .Append(CreateYellowShotSequence())
                .Append(CreatePinkShotSequence())
                .Append(CreatePigeonHouseSequence());
        }

        /// <summary>
        /// Each object gets three pulses, alternating 0.3 s grow and shrink tweens, and the pink
        /// pair runs 0.3 s behind the yellow one. At 1.3 s yellow starts shrinking just as pink
        /// starts growing, so the two clusters alternate. The last pink tween starts at 2.8 and
        /// ends at 3.1 s. The absolute targets of 1.5 and 1.0 assume a rest scale of 1.
        /// </summary>
        private Tween CreateRopeSequence()
        {
            return DOTween.Sequence()
                .Insert(1.0F, yellowBubble2.transform.DOScale(1.5F, 0.3F).SetEase(Ease.InOutSine))
                .Insert(1.3F, yellowBubble2.transform.DOScale(1.0f, 0.3F).SetEase(Ease.InOutSine))
                .Insert(1.6F, yellowBubble2.transform.DOScale(1.5F, 0.3F).SetEase(Ease.InOutSine))
                .Insert(1.9F, yellowBubble2.transform.DOScale(1.0F, 0.3F).SetEase(Ease.InOutSine))
                .Insert(2.2F, yellowBubble2.transform.DOScale(1.5F, 0.3F).SetEase(Ease.InOutSine))
                .Insert(2.5F, yellowBubble2.transform.DOScale(1.0f, 0.3F).SetEase(Ease.InOutSine))
                .Insert(1.0F, yellowRope.transform.DOScale(1.5F, 0.3F).SetEase(Ease.InOutSine))
                .Insert(1.3F, yellowRope.transform.DOScale(1.0f, 0.3F).SetEase(Ease.InOutSine))
                .Insert(1.6F, yellowRope.transform.DOScale(1.5F, 0.3F).SetEase(Ease.InOutSine))
                .Insert(1.9F, yellowRope.transform.DOScale(1.0F, 0.3F).SetEase(Ease.InOutSine))
                .Insert(2.2F, yellowRope.transform.DOScale(1.5F, 0.3F).SetEase(Ease.InOutSine))
                .Insert(2.5F, yellowRope.transform.DOScale(1.0f, 0.3F).SetEase(Ease.InOutSine))
                .Insert(1.3F, pinkBubble2.transform.DOScale(1.5F, 0.3F).SetEase(Ease.InOutSine))
                .Insert(1.6F, pinkBubble2.transform.DOScale(1.0f, 0.3F).SetEase(Ease.InOutSine))
                .Insert(1.9F, pinkBubble2.transform.DOScale(1.5F, 0.3F).SetEase(Ease.InOutSine))
                .Insert(2.2F, pinkBubble2.transform.DOScale(1.0F, 0.3F).SetEase(Ease.InOutSine))
                .Insert(2.5F, pinkBubble2.transform.DOScale(1.5F, 0.3F).SetEase(Ease.InOutSine))
                .Insert(2.8F, pinkBubble2.transform.DOScale(1.0f, 0.3F).SetEase(Ease.InOutSine))
                .Insert(1.3F, pinkRope.transform.DOScale(1.5F, 0.3F).SetEase(Ease.InOutSine))
                .Insert(1.6F, pinkRope.transform.DOScale(1.0f, 0.3F).SetEase(Ease.InOutSine))
                .Insert(1.9F, pinkRope.transform.DOScale(1.5F, 0.3F).SetEase(Ease.InOutSine))
                .Insert(2.2F, pinkRope.transform.DOScale(1.0F, 0.3F).SetEase(Ease.InOutSine))
                .Insert(2.5F, pinkRope.transform.DOScale(1.5F, 0.3F).SetEase(Ease.InOutSine))
                .Insert(2.8F, pinkRope.transform.DOScale(1.0f, 0.3F).SetEase(Ease.InOutSine));
        }

        /// <summary>
        /// The shot flies to its target from 0.5 to 0.8 s. On impact the rope fades in 0.1 s and
        /// all three bubbles punch-wobble until 1.3 s. At 1.3 s the bubbles shrink to zero, the
        /// explosion pops in from zero scale and alpha with an elastic ease, and each shard grows
        /// from zero while moving out from the explosion's position (From starts a tween at the
        /// given value and ends at the current one). Shards and explosion fade over 1.6–1.8 s. The
        /// empty callback at 1.9 s adds a 0.1 s pause before the pink phase.
        /// </summary>
        private Tween CreateYellowShotSequence()
        {
            return DOTween.Sequence()
                .Insert(0.5F, yellowBubbleShot.transform
                    .DOLocalMove(yellowBubbleShotTarget.transform.localPosition, 0.3F).SetEase(Ease.Linear))
                .Insert(0.8F, yellowBubbleShot.transform.DOPunchScale(new Vector3(1.01F, 1.01F, 1.01F), 0.5F, 8, 0.1F))
                .Insert(0.8F, yellowBubble1.transform.DOPunchScale(new Vector3(1.01F, 1.01F, 1.01F), 0.5F, 8, 0.1F))
                .Insert(0.8F, yellowBubble2.transform.DOPunchScale(new Vector3(1.01F, 1.01F, 1.01F), 0.5F, 8, 0.1F))
                .Insert(1.3f, yellowShard1.transform.DOScale(0, 0.1F).From())
                .Insert(1.3f, yellowShard1.transform
                    .DOLocalMove(yellowExplosion.transform.localPosition, 0.5F).From())
                .Insert(1.6F, yellowShard1.DOFade(0F, 0.2F))
                .Insert(1.3f, yellowShard2.transform.DOScale(0, 0.1F).From())
                .Insert(1.3f, yellowShard2.transform
                    .DOLocalMove(yellowExplosion.transform.localPosition, 0.5F).From())
                .Insert(1.6F, yellowShard2.DOFade(0F, 0.2F))
                .Insert(1.3f, yellowShard3.transform.DOScale(0, 0.1F).From())
                .Insert(1.3f, yellowShard3.transform
                    .DOLocalMove(yellowExplosion.transform.localPosition, 0.5F).From())
                .Insert(1.6F, yellowShard3.DOFade(0F, 0.2F))
                .Insert(1.3f, yellowShard4.transform.DOScale(0, 0.1F).From())
                .Insert(1.3f, yellowShard4.transform
                    .DOLocalMove(yellowExplosion.transform.localPosition, 0.5F).From())
                .Insert(1.6F, yellowShard4.DOFade(0F, 0.2F))
                .Insert(1.3F, yellowExplosion.transform.DOScale(0F, 0.3f).From().SetEase(Ease.OutElastic))
                .Insert(1.3f, yellowExplosion.DOFade(0F, 0.1F).From())
                .Insert(1.6F, yellowExplosion.DOFade(0F, 0.2F))
                .Insert(1.3f, yellowBubbleShot.transform.DOScale(0, 0.1F))
                .Insert(1.3f, yellowBubble1.transform.DOScale(0, 0.1F))
                .Insert(1.3f, yellowBubble2.transform.DOScale(0, 0.1F))
                .Insert(0.8f, yellowRope.DOFade(0F, 0.1F))
                .InsertCallback(1.9F, () => { });
        }

        /// <summary>
        /// Same timings as the yellow shot but with no padding callback, so this phase ends at 1.8
        /// s, when the shard moves and the fades finish, and the house phase follows at once.
        /// </summary>
        private Tween CreatePinkShotSequence()
        {
            return DOTween.Sequence()
                .Insert(0.5F, pinkBubbleShot.transform
                    .DOLocalMove(pinkBubbleShotTarget.transform.localPosition, 0.3F).SetEase(Ease.Linear))
                .Insert(0.8F, pinkBubbleShot.transform.DOPunchScale(new Vector3(1.01F, 1.01F, 1.01F), 0.5F, 8, 0.1F))
                .Insert(0.8F, pinkBubble1.transform.DOPunchScale(new Vector3(1.01F, 1.01F, 1.01F), 0.5F, 8, 0.1F))
                .Insert(0.8F, pinkBubble2.transform.DOPunchScale(new Vector3(1.01F, 1.01F, 1.01F), 0.5F, 8, 0.1F))
                .Insert(1.3f, pinkShard1.transform.DOScale(0, 0.1F).From())
                .Insert(1.3f, pinkShard1.transform
                    .DOLocalMove(pinkExplosion.transform.localPosition, 0.5F).From())
                .Insert(1.6F, pinkShard1.DOFade(0F, 0.2F))
                .Insert(1.3f, pinkShard2.transform.DOScale(0, 0.1F).From())
                .Insert(1.3f, pinkShard2.transform
                    .DOLocalMove(pinkExplosion.transform.localPosition, 0.5F).From())
                .Insert(1.6F, pinkShard2.DOFade(0F, 0.2F))
                .Insert(1.3f, pinkShard3.transform.DOScale(0, 0.1F).From())
                .Insert(1.3f, pinkShard3.transform
                    .DOLocalMove(pinkExplosion.transform.localPosition, 0.5F).From())
                .Insert(1.6F, pinkShard3.DOFade(0F, 0.2F))
                .Insert(1.3f, pinkShard4.transform.DOScale(0, 0.1F).From())
                .Insert(1.3f, pinkShard4.transform
                    .DOLocalMove(pinkExplosion.transform.localPosition, 0.5F).From())
                .Insert(1.6F, pinkShard4.DOFade(0F, 0.2F))
                .Insert(1.3F, pinkExplosion.transform.DOScale(0F, 0.3f).From().SetEase(Ease.OutElastic))
                .Insert(1.3f, pinkExplosion.DOFade(0F, 0.1F).From())
                .Insert(1.6F, pinkExplosion.DOFade(0F, 0.2F))
                .Insert(1.3f, pinkBubbleShot.transform.DOScale(0, 0.1F))
                .Insert(1.3f, pinkBubble1.transform.DOScale(0, 0.1F))
                .Insert(1.3f, pinkBubble2.transform.DOScale(0, 0.1F))
                .Insert(0.8f, pinkRope.DOFade(0F, 0.1F));
        }

        /// <summary>
        /// Over the first 0.3 s the intact house fades out while growing to 1.1. At the same time
        /// the destroyed house fades in from zero alpha and grows from 0.9 to its scene scale. The
        /// empty callback at 2.5 s holds the final picture, so the full sequence does not complete
        /// until then.
        /// </summary>
        private Tween CreatePigeonHouseSequence()
        {
            return DOTween.Sequence()
                .Insert(0.0F, pigeonHouse.DOFade(0F, 0.3f))
                .Insert(0.0F, pigeonHouse.transform.DOScale(1.1f, 0.3f))
                .Insert(0.0F, pigeonHouseDestroyed.DOFade(0F, 0.3f).From())
                .Insert(0.0F, pigeonHouseDestroyed.transform.DOScale(0.9f, 0.3f).From())
                .InsertCallback(2.5f, () => { });
        }
    }
}
