/*
 * Plays the pop-in of a single reward tile; each From() tween runs from the given value back to
 * the value set in the scene.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
    public class GameplayResultsRewardItem : MonoBehaviour
    {
        public Image greenUnderlay;
        public Image whiteOverlay;
        public CanvasGroup iconWithText;
        public ParticleSystem whiteParticles;
        
        /// <summary>
        /// The underlay and overlay animate over 0.3 s from time 0. The icon and text start at 0.2
        /// s with an OutBack overshoot, and the particles fire at that same moment, so the whole
        /// sequence lasts 0.5 s.
        /// </summary>
        public Sequence CreateShowAnimation()
        {
            return DOTween.Sequence()
                .Insert(0f, greenUnderlay.DOFade(0f, 0.3f).From())
                .Insert(0f, greenUnderlay.transform.DOScale(0.1f, 0.3f).From())
                .Insert(0f, whiteOverlay.DOFade(0f, 0.3f).From())
                .Insert(0f, whiteOverlay.transform.DOScale(2f, 0.3f).From())
                .Insert(0.2f, iconWithText.DOFade(0f, 0.3f).From())
                .Insert(0.2f, iconWithText.transform.DOScale(2f, 0.3f).From().SetEase(Ease.OutBack))
                .InsertCallback(0.2f, () =>
                {
                    whiteParticles.Play(true);
                });
        }
    }
}
