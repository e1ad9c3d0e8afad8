/*
 * Shows and hides an out-of-shots message by fading its canvas group over 0.3 seconds. Both calls
 * return the started coroutine, so a caller can yield until the fade ends.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class GameplayOutOfShotsRoot : SceneRoot {
        public CanvasGroup outOfShotsMessage;

        public override void OnPostConstruct() {
            outOfShotsMessage.gameObject.SetActive(false);
        }

        public Coroutine Show() {
            return StartCoroutine(ShowRoutine());
        }

        public Coroutine Hide() {
            return StartCoroutine(HideRoutine());
        }

        private IEnumerator ShowRoutine() {
            // DOKill(true) completes any running fade and fires its callbacks, so an interrupted
            // hide deactivates the message before it is reactivated here.
            outOfShotsMessage.DOKill(true);
            outOfShotsMessage.gameObject.SetActive(true);
            outOfShotsMessage.alpha = 0;

            yield return outOfShotsMessage.DOFade(1f, 0.3f).WaitForCompletion();
        }

        private IEnumerator HideRoutine() {
            outOfShotsMessage.DOKill(true);

            yield return outOfShotsMessage.DOFade(0f, 0.3f).OnComplete(()=>outOfShotsMessage.gameObject.SetActive(false)).WaitForCompletion();
        }
    }
}
