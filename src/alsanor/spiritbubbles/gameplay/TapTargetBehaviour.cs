/*
 * Animates a tap target marker on unscaled time. StartAnimation resets the marker, plays a
 * half-second spin-in from double size with a fade-in, and starts an endless ten-second inner
 * rotation that is kept in a field. EndAnimation runs a coroutine that spins the marker out and
 * fades it. It scales to zero for the selected target and back to double size otherwise, then
 * kills the inner rotation.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using alsanor.spiritbubbles.foundation;
using Sequence = DG.Tweening.Sequence;

namespace alsanor.spiritbubbles.gameplay
{
    public class TapTargetBehaviour : DataBehaviour<TapTargetData>
    {
        public SpriteRenderer spriteRenderer;
        public Transform rotationContainer;

        private Tween _rotationTween;

        public void StartAnimation()
        {
            spriteRenderer.color = new Color(1, 1, 1, 0);
            transform.localScale = Vector3.one * 2;
            transform.localRotation = Quaternion.identity;
            rotationContainer.localRotation = Quaternion.identity;
            // SetUpdate(true) makes these tweens ignore Time.timeScale, so they keep running while
            // the game is paused or slowed.
            DOTween.Sequence().SetUpdate(true).SetAutoKill().SetRecyclable()
                .Insert(0, transform.DOLocalRotate(new Vector3(0, 0, 180), 0.5f))
                .Insert(0, transform.DOScale(1, 0.5f))
                .Insert(0, spriteRenderer.DOFade(1, 0.3f));
            // The inner container turns once every 10 s at a linear pace, independent of the outer
            // spin on this transform.
            _rotationTween = rotationContainer.DOLocalRotate(new Vector3(0, 0, 360), 10, RotateMode.FastBeyond360)
                .SetLoops(-1).SetEase(Ease.Linear).SetRecyclable().SetUpdate(true);
        }

        public Coroutine EndAnimation(bool isSelectedTarget)
        {
            return StartCoroutine(EndAnimationRoutine(isSelectedTarget));
        }

        private IEnumerator EndAnimationRoutine(bool isSelectedTarget)
        {
            yield return DOTween.Sequence().SetAutoKill().SetUpdate(true).SetRecyclable()
                .Insert(0, transform.DOLocalRotate(new Vector3(0, 0, 360), 0.5f))
                .Insert(0, transform.DOScale(isSelectedTarget ? 0 : 2, 0.5f))
                .Insert(0, spriteRenderer.DOFade(0, 0.3f))
                .WaitForCompletion();

            // The field stays null until StartAnimation has run.
            if (_rotationTween != null)
                _rotationTween.Kill(true);
        }
    }
}
