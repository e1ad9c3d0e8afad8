/*
 * Scene root for the win ceremony. It hides the objective panel after construction, starts the ray
 * animation on request, and slides the panel in or out with tweens that ignore time scale.
 */
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;
using DG.Tweening;

namespace alsanor.spiritbubbles.gameplay
{
    public class CeremonialYouWonRoot : SceneRoot
    {
        public CeremonialYouWonAnimation ceremonialYouWonAnimation;
        public CanvasGroup objectiveCompletePanel;

        public override void OnPostConstruct ()
        {
            objectiveCompletePanel.gameObject.SetActive(false);
        }

        public void PlayCeremonial ()
        {
            ceremonialYouWonAnimation.Play();
        }

        public void ShowObjectiveComplete()
        {
            objectiveCompletePanel.gameObject.SetActive(true);
            // Starts 100 units below and transparent, then moves to its rest position while fading
            // in, both over 0.3 seconds.
            objectiveCompletePanel.transform.localPosition = Vector3.down * 100f;
            objectiveCompletePanel.alpha = 0f;

            var sequence = DOTween.Sequence();
            sequence.Insert(0, objectiveCompletePanel.transform.DOLocalMove(Vector3.zero, 0.3f));
            sequence.Insert(0, objectiveCompletePanel.DOFade(1.0f, 0.3f));
            // Independent update lets the panel animate even when Time.timeScale is 0.
            sequence.SetUpdate(true);
        }

        public void HideObjectiveComplete()
        {
            var sequence = DOTween.Sequence();
            sequence.Insert(0, objectiveCompletePanel.transform.DOLocalMove(Vector3.down * 100f, 0.3f));
            sequence.Insert(0, objectiveCompletePanel.DOFade(0f, 0.3f));
            // The panel is deactivated only after the slide and fade finish.
            sequence.OnComplete(() => objectiveCompletePanel.gameObject.SetActive(false));
            sequence.SetUpdate(true);
        }
    }
}
