/*
 * Builds one endlessly looping DOTween sequence in which each arrow rises and falls in turn,
 * offset by ARROW_DELAY. Each arrow's starting height is saved first, so StopAnimation can kill
 * the sequence and put the arrows back.
 */
using DG.Tweening;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
    /// <summary>
    /// Arrows pointing at the bomb rush button, bouncing one after another while the button is shown.
    /// </summary>
    public class BombRushButtonArrowsBehaviour : MonoBehaviour
    {
        private const float BOUNCE_HEIGHT = 0.2f;
        private const float BOUNCE_DURATION = 0.3f;
        private const float ARROW_DELAY = 0.1f;

        public Transform[] arrows;

        private Sequence _sequence;
        private float[] _arrowOriginsY;

        public void StartAnimation()
        {
            // Stopping first puts the arrows back from any earlier run, so the saved origins are
            // resting heights rather than mid-bounce ones.
            StopAnimation();
            _arrowOriginsY = new float[arrows.Length];
            // SetUpdate(true) runs the sequence on unscaled time, so it keeps moving while the
            // time scale is 0, and -1 loops it forever.
            _sequence = DOTween.Sequence().SetUpdate(true).SetLoops(-1);
            for (var i = 0; i < arrows.Length; i++)
            {
                _arrowOriginsY[i] = arrows[i].localPosition.y;
                // For example, arrow 2 rises from 0.2 s to 0.5 s and falls back by 0.8 s. The last
                // arrow sets the loop length.
                _sequence
                    .Insert(i * ARROW_DELAY, arrows[i].DOLocalMoveY(_arrowOriginsY[i] + BOUNCE_HEIGHT, BOUNCE_DURATION).SetEase(Ease.OutSine))
                    .Insert(i * ARROW_DELAY + BOUNCE_DURATION, arrows[i].DOLocalMoveY(_arrowOriginsY[i], BOUNCE_DURATION).SetEase(Ease.InSine));
            }
        }

        public void StopAnimation()
        {
            // With no sequence running, the saved origins may never have been set, so the arrows
            // are left untouched.
            if (_sequence == null)
            {
                return;
            }

            _sequence.Kill();
            _sequence = null;
            for (var i = 0; i < arrows.Length; i++)
            {
                var position = arrows[i].localPosition;
                position.y = _arrowOriginsY[i];
                arrows[i].localPosition = position;
            }
        }
    }
}
