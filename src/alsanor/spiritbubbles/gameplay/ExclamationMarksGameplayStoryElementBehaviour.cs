/*
 * Animates a group of exclamation-mark sprites, each with its own shadow, as one story element.
 * Activation shows the object, adds a staggered hop for every mark to one endlessly looping
 * sequence, makes all marks transparent, and waits for a parallel 0.3 second fade-in. Deactivation
 * waits for a parallel fade-out, kills the loop and hides the object. The looping sequence lives
 * in a field shared by both routines, so deactivation expects activation to have run first.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using alsanor.spiritbubbles.foundation;
using Sequence = DG.Tweening.Sequence;

namespace alsanor.spiritbubbles.gameplay
{
    public class ExclamationMarksGameplayStoryElementBehaviour : GameplayStoryElementBehaviour
    {
        private const float JUMP_FX_LOOP_DELAY = 3f;
        private const float JUMP_FX_SPEED = 0.15f;

        public List<SpriteShadowPair> exclamationMarks;

        private Sequence _sequence;

        public override void ApplyTransformConfig(config.TransformConfig transformConfig)
        {
            transformConfig.ApplyTo(transform);

            // Shadows are repositioned here, before activation reads the positions that the jumps
            // return to.
            for (var i = 0; i < exclamationMarks.Count; i++)
            {
                exclamationMarks[i].AdjustShadow();
            }
        }

        public override IEnumerator ActivateRoutine()
        {
            gameObject.SetActive(true);

            var clearColor = new Color(1, 1, 1, 0);

            _sequence = DOTween.Sequence().SetId("Gameplay").SetLoops(-1);
            for (var i = 0; i < exclamationMarks.Count; i++)
            {
                // Each mark starts 0.1 s after the previous one. With three marks, the hops begin
                // at 3.0, 3.1 and 3.2 s in each loop.
                AddJumpToSequence(exclamationMarks[i], i * 0.1f);

                exclamationMarks[i].sprite.color = clearColor;
                exclamationMarks[i].shadow.color = clearColor;
            }

            var fadeSequence = DOTween.Sequence().SetId("Gameplay").SetAutoKill().SetRecyclable();
            for (var i = 0; i < exclamationMarks.Count; i++)
            {
                fadeSequence
                    .Insert(0, exclamationMarks[i].sprite.DOFade(1, 0.3f))
                    .Insert(0, exclamationMarks[i].shadow.DOFade(1, 0.3f));
            }
            yield return fadeSequence.WaitForCompletion();
        }

        public override IEnumerator DeactivateRoutine()
        {
            var fadeSequence = DOTween.Sequence().SetId("Gameplay").SetAutoKill().SetRecyclable();
            for (var i = 0; i < exclamationMarks.Count; i++)
            {
                fadeSequence.Insert(0, exclamationMarks[i].sprite.DOFade(0, 0.3f));
                fadeSequence.Insert(0, exclamationMarks[i].shadow.DOFade(0, 0.3f));
            }
            yield return fadeSequence.WaitForCompletion();

            _sequence.Kill();

            gameObject.SetActive(false);
        }

        /// <summary>
        /// Moves the sprite and its shadow together: a 0.15 s rise of 0.3 units along each one's
        /// rotated up axis, then a 0.3 s bouncing fall back to the captured origin. With a delay of
        /// 0.1, the rise runs from 3.1 to 3.25 s and the fall from 3.25 to 3.55 s.
        /// </summary>
        private void AddJumpToSequence(SpriteShadowPair pair, float delay)
        {
            // Origins are read at each activation, so if an earlier loop was killed mid-hop, the
            // new loop bounces around that shifted position.
            var spriteJumpOrigin = pair.sprite.transform.localPosition;
            var spriteJumpTarget = spriteJumpOrigin + pair.sprite.transform.localRotation * Vector3.up * 0.3f;
            var shadowJumpOrigin = pair.shadow.transform.localPosition;
            var shadowJumpTarget = shadowJumpOrigin + pair.shadow.transform.localRotation * Vector3.up * 0.3f;
            _sequence
                .Insert(JUMP_FX_LOOP_DELAY + delay, pair.sprite.transform.DOLocalMove(spriteJumpTarget, JUMP_FX_SPEED))
                .Insert(JUMP_FX_LOOP_DELAY + delay + JUMP_FX_SPEED, pair.sprite.transform.DOLocalMove(spriteJumpOrigin, 0.3f).SetEase(Ease.OutBounce))
                .Insert(JUMP_FX_LOOP_DELAY + delay, pair.shadow.transform.DOLocalMove(shadowJumpTarget, JUMP_FX_SPEED))
                .Insert(JUMP_FX_LOOP_DELAY + delay + JUMP_FX_SPEED, pair.shadow.transform.DOLocalMove(shadowJumpOrigin, 0.3f).SetEase(Ease.OutBounce));
        }
    }
}
