/*
 * Drives the shared dim background behind modal dialogs. Initialize hides it and sets its camera
 * depth, and SetVisible fades it in or out over 0.3 seconds, deactivating the object once a
 * fade-out completes.
 */
using DG.Tweening;
using UnityEngine;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public class ModalDialogBackgroundRoot : SceneRoot
    {
        public CanvasGroup canvasGroup;
    
        public Camera uiCamera;

        public void Initialize()
        {
            canvasGroup.alpha = 0;
            uiCamera.depth = UICameraDepthHelper.GetUICameraDepthViaSceneRoot(this);
            
            gameObject.SetActive(false);
        }

        public void SetVisible(bool isVisible)
        {
            // Killing running tweens first stops a pending fade-out's OnComplete from deactivating
            // the object after a later show.
            canvasGroup.DOKill();

            if (isVisible)
            {
                gameObject.SetActive(true);
                // SetUpdate(true) runs the fade independently of Time.timeScale, so it still plays
                // while game time is paused.
                canvasGroup.DOFade(1, 0.3f).SetUpdate(true);
            }
            else
            {
                canvasGroup.DOFade(0, 0.3f)
                    .OnComplete(() =>
                    {
                        gameObject.SetActive(false);
                    })
                    .SetUpdate(true);
            }
        }
    }
}
