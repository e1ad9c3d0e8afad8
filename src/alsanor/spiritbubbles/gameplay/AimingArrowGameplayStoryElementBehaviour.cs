/*
 * Animates an arrow story element. Activation shows the object, builds an endlessly looping
 * sequence in which the arrow makes two quick hops along its local up direction after a three
 * second pause, and fades sprite and shadow in from transparent. Deactivation fades both out,
 * kills the looping sequence, then hides the object. The looping sequence is kept in a field so
 * deactivation can kill it, so DeactivateRoutine expects ActivateRoutine to have run first.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using alsanor.spiritbubbles.foundation;
using Sequence = DG.Tweening.Sequence;

namespace alsanor.spiritbubbles.gameplay
{
    public class AimingArrowGameplayStoryElementBehaviour : GameplayStoryElementBehaviour
    {
        private const float JUMP_FX_LOOP_DELAY = 3f;
        private const float JUMP_FX_SPEED = 0.1f;
        private const int JUMP_FX_REPEAT_COUNT = 2;

        public SpriteShadowPair arrow;

        private Sequence _sequence;

        public override void ApplyTransformConfig(config.TransformConfig transformConfig)
        {
            transformConfig.ApplyTo(transform);
            arrow.AdjustShadow();
        }

        public override IEnumerator ActivateRoutine()
        {
            gameObject.SetActive(true);

            var jumpOrigin = transform.localPosition;
            // The target is 0.3 units along the element's own rotated up axis, so a rotated arrow
            // hops in that rotated direction.
            var jumpTarget = jumpOrigin + transform.localRotation * Vector3.up * 0.3f;

            _sequence = DOTween.Sequence().SetId("Gameplay").SetLoops(-1);
            for (var i = 0; i < JUMP_FX_REPEAT_COUNT; i++)
            {
                // With a delay of 3 and a speed of 0.1, the hops start at 3.0 and 3.2 s and the
                // returns at 3.1 and 3.3 s, so each loop lasts 3.4 s.
                _sequence
                    .Insert(JUMP_FX_LOOP_DELAY + (i * JUMP_FX_SPEED * 2), transform.DOLocalMove(jumpTarget, JUMP_FX_SPEED))
                    .Insert(JUMP_FX_LOOP_DELAY + 0.1f + (i * JUMP_FX_SPEED * 2), transform.DOLocalMove(jumpOrigin, JUMP_FX_SPEED));
            }

            // Both renderers start fully transparent so that the 0.3 s fade below rises from zero.
            var clearColor = new Color(1, 1, 1, 0);
            arrow.sprite.color = clearColor;
            arrow.shadow.color = clearColor;

            yield return DOTween.Sequence().SetId("Gameplay").SetAutoKill().SetRecyclable()
                .Insert(0, arrow.sprite.DOFade(1, 0.3f))
                .Insert(0, arrow.shadow.DOFade(1, 0.3f))
                .WaitForCompletion();
        }

        public override IEnumerator DeactivateRoutine()
        {
            yield return DOTween.Sequence().SetId("Gameplay").SetAutoKill().SetRecyclable()
                .Insert(0, arrow.sprite.DOFade(0, 0.3f))
                .Insert(0, arrow.shadow.DOFade(0, 0.3f))
                .WaitForCompletion();

            _sequence.Kill();

            gameObject.SetActive(false);
        }
    }
}
