/*
 * Drives the look of a pigeon house built from separate sprite parts and five ropes. PlayShake and
 * PlayDestruction each build a DOTween sequence over the part transforms, and the two share state.
 * Each new shake completes and replaces a running shake, and once destruction has created its
 * sequence no further shake starts. The rope methods map a bubble position to its rope renderer
 * and show, fade or reparent it. All ropes start hidden in Awake.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
    public class PigeonHouseVisualBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Body parts that both the shake and the destruction animate; the two back parts are only
        /// moved by destruction.
        /// </summary>
        [SerializeField] public SpriteRenderer bottomPart = null;
        [SerializeField] public SpriteRenderer leftPart = null;
        [SerializeField] public SpriteRenderer middlePart = null;
        [SerializeField] public SpriteRenderer rightPart = null;
        [SerializeField] public SpriteRenderer roofLeftPart = null;
        [SerializeField] public SpriteRenderer roofRightPart = null;
        [SerializeField] public SpriteRenderer nailLeftPart = null;
        [SerializeField] public SpriteRenderer nailRightPart = null;
        [SerializeField] public SpriteRenderer backLeftPart = null;
        [SerializeField] public SpriteRenderer backRightPart = null;
        
        /// <summary>
        /// One rope per bubble position, chosen by GetRope.
        /// </summary>
        [SerializeField, Space] public SpriteRenderer topLeftRope = null;
        [SerializeField] public SpriteRenderer topRightRope = null;
        [SerializeField] public SpriteRenderer bottomLeftRope = null;
        [SerializeField] public SpriteRenderer bottomRightRope = null;
        [SerializeField] public SpriteRenderer bottomRope = null;
        
        [SerializeField, Space] public ParticleSystem explosionParticleSystem = null;

        /// <summary>
        /// Null until the first shake; PlayDestruction completes it first, so destruction starts
        /// from the finished shake pose.
        /// </summary>
        private Sequence _shakeSequence;
        /// <summary>
        /// Stays set once destruction starts and is never cleared, which blocks new shakes from
        /// then on.
        /// </summary>
        private Sequence _destroySequence;

        public void PlayShake()
        {
            if (_shakeSequence != null)
            {
                // Kill(true) jumps the old shake to its end before killing it, so overlapping
                // shakes don't stack offsets on the parts.
                _shakeSequence.Kill(true);
            }
            if (_destroySequence == null)
            {
                _shakeSequence = CreateShakeSequence();
            }
        }

        public Coroutine PlayDestruction()
        {
            // Callers can yield on the returned coroutine to wait until both the part animation
            // and the explosion particles have finished.
            return StartCoroutine(DestructionRoutine());
        }

        public void SetRopeVisible(PigeonHouseBubblePosition position, bool isVisible)
        {
            var rope = this.GetRope(position);
            // Toggles the renderer only; an alpha left by an earlier fade stays as it is.
            rope.enabled = isVisible;
        }
        
        public void PlayFadeOutRope(PigeonHouseBubblePosition position)
        {
            var rope = this.GetRope(position);
            // Fades the rope's alpha to zero over 0.1 seconds; the renderer stays enabled.
            rope.DOFade(0, 0.1f);
        }
        
        public void ParentRopeTo(PigeonHouseBubblePosition position, Transform parent)
        {
            var rope = this.GetRope(position);
            // Only the rope transform moves to the new parent; the renderer's visibility is left
            // as is.
            rope.transform.parent = parent;
        }

        private IEnumerator DestructionRoutine()
        {
            if (_shakeSequence != null)
            {
                _shakeSequence.Kill(true);
            }
            // Play(true) also starts child particle systems.
            explosionParticleSystem.Play(true);
            this._destroySequence = CreateDestructionSequence();
            AudioEngine.Instance.PlaySFX(Sounds.Gameplay.PIGEON_HOUSE_EXPLOSION);
            // Waits for the 0.5 second part animation first, then for the particles, which may run
            // longer.
            yield return this._destroySequence.WaitForCompletion();
            yield return new WaitForParticleSystem(explosionParticleSystem, true);
        }

        private void Awake()
        {
            // Ropes stay hidden until SetRopeVisible turns them on.
            topLeftRope.enabled = false;
            topRightRope.enabled = false;
            bottomLeftRope.enabled = false;
            bottomRightRope.enabled = false;
            bottomRope.enabled = false;
        }

        private SpriteRenderer GetRope(PigeonHouseBubblePosition position)
        {
            switch (position)
            {
                case PigeonHouseBubblePosition.TopLeft:
                    return topLeftRope;
                case PigeonHouseBubblePosition.TopRight:
                    return topRightRope;
                case PigeonHouseBubblePosition.BottomLeft:
                    return bottomLeftRope;
                case PigeonHouseBubblePosition.BottomRight:
                    return bottomRightRope;
                case PigeonHouseBubblePosition.Bottom:
                    return bottomRope;
            }
            // Any position outside the five listed falls back to the top-left rope.
            return topLeftRope;
        }
        
        private Sequence CreateShakeSequence()
        {
            // Every tween starts at time zero, so all parts shake at once and the sequence lasts
            // 0.6 seconds, the length of its longest tween. The arguments are duration, strength,
            // vibrato 10 and randomness 90, and the nails only rotate. The Gameplay id lets the
            // tween be addressed by id, SetUpdate(false) makes it follow scaled time, and
            // auto-kill frees it on completion.
            return DOTween.Sequence()
                .SetId("Gameplay")
                .SetUpdate(false)
                .SetAutoKill(true)
                .Insert(0.0f, bottomPart.transform.DOShakePosition(0.6f, 0.2f, 10, 90f))
                .Insert(0.0f, bottomPart.transform.DOShakeRotation(0.6f, 15f, 10, 90f))
                .Insert(0.0f, leftPart.transform.DOShakePosition(0.6f, 0.1f, 10, 90f))
                .Insert(0.0f, leftPart.transform.DOShakeRotation(0.6f, 10f, 10, 90f))
                .Insert(0.0f, middlePart.transform.DOShakePosition(0.6f, 0.2f, 10, 90f))
                .Insert(0.0f, middlePart.transform.DOShakeRotation(0.6f, 16f, 10, 90f))
                .Insert(0.0f, rightPart.transform.DOShakePosition(0.5f, 0.2f, 10, 90f))
                .Insert(0.0f, rightPart.transform.DOShakeRotation(0.5f, 10f, 10, 90f))
                .Insert(0.0f, roofLeftPart.transform.DOShakePosition(0.6f, 0.1f, 10, 90f))
                .Insert(0.0f, roofLeftPart.transform.DOShakeRotation(0.6f, 12f, 10, 90f))
                .Insert(0.0f, roofRightPart.transform.DOShakePosition(0.5f, 0.1f, 10, 90f))
                .Insert(0.0f, roofRightPart.transform.DOShakeRotation(0.5f, 15f, 10, 90f))
                .Insert(0.0f, nailLeftPart.transform.DOShakeRotation(0.5f, 20f, 10, 90f))
                .Insert(0.0f, nailRightPart.transform.DOShakeRotation(0.5f, 20f, 10, 90f));
        }

        private Sequence CreateDestructionSequence()
        {
            // Each part rotates and moves relative to its place over 0.5 seconds with an OutSine
            // ease, and fades out from 0.2 to 0.5 seconds, so the whole sequence ends at 0.5
            // seconds. For example, the left part drifts 3 units left and 0.1 down while turning
            // to 45 degrees. The back parts first tint to white over 0.2 seconds before fading.
            // The nails spin to plus or minus 2000 degrees with FastBeyond360, so they turn
            // several full circles instead of taking the shortest path.
            return DOTween.Sequence()
                .SetId("Gameplay")
                .SetUpdate(false)
                .SetAutoKill(true)
                .Insert(0.2f, bottomPart.DOFade(0.0f, 0.3f))
                .Insert(0.0f, bottomPart.transform.DOLocalRotate(new Vector3(0.0f, 0.0f, -45.0f), 0.5f).SetEase(Ease.OutSine))
                .Insert(0.0f, bottomPart.transform.DOLocalMoveY(-2.0f, 0.5f).SetEase(Ease.OutSine).SetRelative(true))
                .Insert(0.2f, leftPart.DOFade(0.0f, 0.3f))
                .Insert(0.0f, leftPart.transform.DOLocalRotate(new Vector3(0.0f, 0.0f, 45.0f), 0.5f).SetEase(Ease.OutSine))
                .Insert(0.0f, leftPart.transform.DOLocalMove(new Vector3(-3, -0.1f), 0.5f).SetEase(Ease.OutSine).SetRelative(true))
                .Insert(0.2f, middlePart.DOFade(0.0f, 0.3f))
                .Insert(0.0f, middlePart.transform.DOLocalRotate(new Vector3(0.0f, 0.0f, 20.0f), 0.5f).SetEase(Ease.OutSine))
                .Insert(0.0f, middlePart.transform.DOLocalMove(new Vector3(-2, -1.0f), 0.5f).SetEase(Ease.OutSine).SetRelative(true))
                .Insert(0.2f, rightPart.DOFade(0.0f, 0.3f))
                .Insert(0.0f, rightPart.transform.DOLocalRotate(new Vector3(0.0f, 0.0f, -30.0f), 0.5f).SetEase(Ease.OutSine))
                .Insert(0.0f, rightPart.transform.DOLocalMove(new Vector3(3, -0.1f), 0.5f).SetEase(Ease.OutSine).SetRelative(true))
                .Insert(0.0f, backLeftPart.DOColor(Color.white, 0.2f))
                .Insert(0.2f, backLeftPart.DOFade(0.0f, 0.3f))
                .Insert(0.0f, backLeftPart.transform.DOLocalRotate(new Vector3(0.0f, 0.0f, 45.0f), 0.5f).SetEase(Ease.OutSine))
                .Insert(0.0f, backLeftPart.transform.DOLocalMove(new Vector3(-2, -0.2f), 0.5f).SetEase(Ease.OutSine).SetRelative(true))
                .Insert(0.0f, backRightPart.DOColor(Color.white, 0.2f))
                .Insert(0.2f, backRightPart.DOFade(0.0f, 0.3f))
                .Insert(0.0f, backRightPart.transform.DOLocalRotate(new Vector3(0.0f, 0.0f, -30.0f), 0.5f).SetEase(Ease.OutSine))
                .Insert(0.0f, backRightPart.transform.DOLocalMove(new Vector3(2, -0.2f), 0.5f).SetEase(Ease.OutSine).SetRelative(true))
                .Insert(0.2f, roofLeftPart.DOFade(0.0f, 0.3f))
                .Insert(0.0f, roofLeftPart.transform.DOLocalRotate(new Vector3(0.0f, 0.0f, 40.0f), 0.5f).SetEase(Ease.OutSine))
                .Insert(0.0f, roofLeftPart.transform.DOLocalMove(new Vector3(-1, 2.0f), 0.5f).SetEase(Ease.OutSine).SetRelative(true))
                .Insert(0.2f, roofRightPart.DOFade(0.0f, 0.3f))
                .Insert(0.0f, roofRightPart.transform.DOLocalRotate(new Vector3(0.0f, 0.0f, -20.0f), 0.5f).SetEase(Ease.OutSine))
                .Insert(0.0f, roofRightPart.transform.DOLocalMove(new Vector3(1, 1.0f), 0.5f).SetEase(Ease.OutSine).SetRelative(true))
                .Insert(0.2f, nailLeftPart.DOFade(0.0f, 0.3f))
                .Insert(0.0f, nailLeftPart.transform.DOLocalRotate(new Vector3(0.0f, 0.0f, 2000f), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.OutSine))
                .Insert(0.0f, nailLeftPart.transform.DOLocalMove(new Vector3(-5, 5.0f), 0.5f).SetEase(Ease.OutSine).SetRelative(true))
                .Insert(0.2f, nailRightPart.DOFade(0.0f, 0.3f))
                .Insert(0.0f, nailRightPart.transform.DOLocalRotate(new Vector3(0.0f, 0.0f, -2000f), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.OutSine))
                .Insert(0.0f, nailRightPart.transform.DOLocalMove(new Vector3(4, 3.0f), 0.5f).SetEase(Ease.OutSine).SetRelative(true));
        }
    }
}
