/*
 * Animates a magnet's shutters, shutter lights, base sprite and area particles. SetActive acts
 * only when the requested state differs from the last one. Opening slides each shutter 0.25 units
 * outward, relative to where it is, and fades its light in over 0.3 s; closing reverses both.
 * Before starting, any running sequence in the other direction is completed, so the shutters start
 * from their resting positions. SetAlwaysOn hides shutters and lights and swaps in another sprite.
 * FadeOut stops everything and fades all renderers to transparent, returning a coroutine that ends
 * when the fade is done.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class IronMagnetBehaviour : DataBehaviour<IronMagnetData>
    {
        public Sprite alwaysOnSprite;
        public SpriteRenderer spriteRenderer;

        public SpriteRenderer topShutterRenderer;
        public SpriteRenderer leftShutterRenderer;
        public SpriteRenderer rightShutterRenderer;
        public SpriteRenderer bottomShutterRenderer;

        public SpriteRenderer topShutterLightRenderer;
        public SpriteRenderer leftShutterLightRenderer;
        public SpriteRenderer rightShutterLightRenderer;
        public SpriteRenderer bottomShutterLightRenderer;

        public ParticleSystem areaParticleSystem;
        public Collider2D levelScrollCollider;

        /// <summary>
        /// Auto-kill is off for both sequences, so these references stay valid after the tweens
        /// finish and can still be killed later.
        /// </summary>
        Sequence _openSequence;
        Sequence _closeSequence;

        /// <summary>
        /// Starts false, so a first SetActive(false) does nothing and a first SetActive(true)
        /// opens.
        /// </summary>
        bool _isActive;

        public void SetAlwaysOn()
        {
            topShutterRenderer.enabled = false;
            leftShutterRenderer.enabled = false;
            rightShutterRenderer.enabled = false;
            bottomShutterRenderer.enabled = false;

            topShutterLightRenderer.enabled = false;
            leftShutterLightRenderer.enabled = false;
            rightShutterLightRenderer.enabled = false;
            bottomShutterLightRenderer.enabled = false;

            spriteRenderer.sprite = alwaysOnSprite;
        }

        public void SetActive(bool isActive)
        {
            var topShutterTransform = topShutterRenderer.transform;
            var leftShutterTransform = leftShutterRenderer.transform;
            var rightShutterTransform = rightShutterRenderer.transform;
            var bottomShutterTransform = bottomShutterRenderer.transform;

            if (isActive != _isActive)
            {
                if (isActive)
                {
                    // Passing true also plays the child particle systems.
                    areaParticleSystem.Play(true);

                    if (_closeSequence != null)
                    {
                        // Killing with completion first jumps the shutters to the end of the
                        // close. Otherwise the relative moves would stack. Example: open takes a
                        // shutter from 0 to 0.25 and a half-done close leaves it at 0.125; without
                        // completion the next open would end at 0.375 instead of 0.25.
                        _closeSequence.Kill(true);
                    }

                    // Every tween here is tagged with the "Gameplay" id, so it can be addressed
                    // together with other gameplay tweens by id.
                    _openSequence = DOTween.Sequence()
                        .SetId("Gameplay")
                        .SetAutoKill(false)
                        .Insert(0f, topShutterTransform.DOLocalMoveY(0.25f, 0.3f).SetRelative())
                        .Insert(0f, leftShutterTransform.DOLocalMoveX(-0.25f, 0.3f).SetRelative())
                        .Insert(0f, rightShutterTransform.DOLocalMoveX(0.25f, 0.3f).SetRelative())
                        .Insert(0f, bottomShutterTransform.DOLocalMoveY(-0.25f, 0.3f).SetRelative())
                        .Insert(0f, topShutterLightRenderer.DOFade(1.0f, 0.3f))
                        .Insert(0f, leftShutterLightRenderer.DOFade(1.0f, 0.3f))
                        .Insert(0f, rightShutterLightRenderer.DOFade(1.0f, 0.3f))
                        .Insert(0f, bottomShutterLightRenderer.DOFade(1.0f, 0.3f)
                    );
                }
                else
                {
                    areaParticleSystem.Stop(true);

                    if (_openSequence != null)
                    {
                        _openSequence.Kill(true);
                    }

                    _closeSequence = DOTween.Sequence()
                        .SetId("Gameplay")
                        .SetAutoKill(false)
                        .Insert(0f, topShutterTransform.DOLocalMoveY(-0.25f, 0.3f).SetRelative())
                        .Insert(0f, leftShutterTransform.DOLocalMoveX(0.25f, 0.3f).SetRelative())
                        .Insert(0f, rightShutterTransform.DOLocalMoveX(-0.25f, 0.3f).SetRelative())
                        .Insert(0f, bottomShutterTransform.DOLocalMoveY(0.25f, 0.3f).SetRelative())
                        .Insert(0f, topShutterLightRenderer.DOFade(0.0f, 0.3f))
                        .Insert(0f, leftShutterLightRenderer.DOFade(0.0f, 0.3f))
                        .Insert(0f, rightShutterLightRenderer.DOFade(0.0f, 0.3f))
                        .Insert(0f, bottomShutterLightRenderer.DOFade(0.0f, 0.3f)
                    );
                }
            }

            // Stored even when unchanged, so repeated calls with the same value are no-ops.
            _isActive = isActive;
        }

        public Coroutine FadeOut()
        {
            return StartCoroutine(FadeOutRoutine());
        }

        IEnumerator FadeOutRoutine()
        {
            // Both sequences are completed first, so the fade starts from final shutter positions
            // and no tween keeps moving during it.
            if (_openSequence != null)
            {
                _openSequence.Kill(true);
            }

            if (_closeSequence != null)
            {
                _closeSequence.Kill(true);
            }

            areaParticleSystem.Stop(true);

            // WaitForCompletion makes the coroutine end only when every renderer has finished
            // fading, which lets callers wait on the returned Coroutine.
            yield return DOTween.Sequence()
                .SetId("Gameplay")
                .Insert(0f, spriteRenderer.DOFade(0.0f, 0.3f))
                .Insert(0f, topShutterRenderer.DOFade(0.0f, 0.3f))
                .Insert(0f, leftShutterRenderer.DOFade(0.0f, 0.3f))
                .Insert(0f, rightShutterRenderer.DOFade(0.0f, 0.3f))
                .Insert(0f, bottomShutterRenderer.DOFade(0.0f, 0.3f))
                .Insert(0f, topShutterLightRenderer.DOFade(0.0f, 0.3f))
                .Insert(0f, leftShutterLightRenderer.DOFade(0.0f, 0.3f))
                .Insert(0f, rightShutterLightRenderer.DOFade(0.0f, 0.3f))
                .Insert(0f, bottomShutterLightRenderer.DOFade(0.0f, 0.3f)
                ).WaitForCompletion();
        }

    }
}
