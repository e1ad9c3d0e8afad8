/*
 * Shows a floating score label that can keep growing while it is on screen. StartEffect resets the
 * total and runs a coroutine that waits out a delay, shows the label with a punch-scale tween,
 * waits again and then hides it. Each UpdateScore adds to the total and recolours the label from a
 * curve keyed by points. It also restarts both delays, so repeated updates keep the label visible
 * longer.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class ScoreEffect : MonoBehaviour
    {
        private const float ANIMATION_DURATION = 0.5f;

        public TextMeshPro label;
        public Gradient pointsToColor;
        public AnimationCurve pointsToSize;

        private float _animationDelay;
        private float _animationCompleteDelay;

        public int TotalScore { get; private set; }

        private void Awake()
        {
            label.gameObject.SetActive(false);
        }

        public Coroutine StartEffect(ScoreEffectsEngine.EarnedScoreVO score)
        {
            TotalScore = 0;

            _animationDelay = 0f;
            _animationCompleteDelay = 0f;

            UpdateScore(score);

            return StartCoroutine(DelayedAnimation());
        }

        private IEnumerator DelayedAnimation()
        {
            // UpdateScore resets this delay, so the label first appears half a second after the
            // most recent update.
            while (_animationDelay > 0f)
            {
                _animationDelay -= Time.deltaTime;
                yield return null;
            }

            label.gameObject.SetActive(true);
            PlayAnimation();

            while (_animationCompleteDelay > 0f)
            {
                _animationCompleteDelay -= Time.deltaTime;
                yield return null;
            }

            label.gameObject.SetActive(false);
        }

        public void UpdateScore(ScoreEffectsEngine.EarnedScoreVO scoreVO)
        {
            TotalScore += scoreVO.score;

            label.text = TotalScore.ToString();
            label.color = GetColor();

            _animationDelay = ANIMATION_DURATION;
            _animationCompleteDelay = ANIMATION_DURATION;

            // While a punch is still running, it is completed at once and replayed at the new
            // size. Before the label shows, no tween exists, and the coroutine plays the animation
            // later.
            if (DOTween.IsTweening(label.transform))
            {
                DOTween.Kill(label.transform, true);
                PlayAnimation();
            }
        }

        private void PlayAnimation()
        {
            label.transform.localScale = Vector3.one * GetScoreScale(TotalScore);
            // Vibrations grow by one for each full hundred points, capped at ten. For example, 350
            // points gives 3.
            label.transform.DOPunchScale(Vector3.one * 0.5f, ANIMATION_DURATION, Mathf.Min(Mathf.FloorToInt(TotalScore / 100f), 10), 0.5f);
        }

        public Vector3 GetCurrentScoreExtent()
        {
            float scoreScale = GetScoreScale(TotalScore);
            // This is the label's on-screen size at the current total, which the engine uses to
            // test popups for overlap.
            return new Vector3(scoreScale * label.textContainer.width, scoreScale * label.textContainer.height);
        }

        public float GetScoreScale(int points)
        {
            // Points are read on the curve in thousands, so 1000 points evaluates the curve at 1.
            return pointsToSize.Evaluate(points / 1000f);
        }

        private Color GetColor()
        {
            return pointsToColor.Evaluate(TotalScore / 1000f);
        }
    }
}
