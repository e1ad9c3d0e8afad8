/*
 * Base for modal scenes animated with DOTween. The sealed open, suspend, resume and close routines
 * each build a sequence through an overridable Create*Sequence method and yield until it
 * completes, so subclasses can change the animation but not the flow. The default sequences run
 * independently of Time.timeScale and animate the canvasGroup's alpha and local Y. The non-generic
 * variant fixes the user action to DefaultModalUserAction and maps dismissal and the back button
 * to Ok.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace alsanor.spiritbubbles.foundation
{
    public abstract class AnimatedModalSceneRoot<TUserAction> : ModalSceneRoot<TUserAction>, IAnimationStatusReporter
    {
        public CanvasGroup canvasGroup;

        public bool DidAppear { get; private set; }

        protected sealed override IEnumerator OpenRoutine()
        {
            // The panel stays hidden during the one-frame delay and is then made visible; the From
            // fade in the open sequence then starts it back at zero.
            canvasGroup.alpha = 0;

            // 1 frame of delay is required to wait for the initialization
            yield return null;

            canvasGroup.alpha = 1;

            yield return CreateOpenSequence()
                .WaitForCompletion();

            // DidAppear becomes true only after the open animation completes, and nothing here
            // resets it.
            DidAppear = true;
        }

        protected sealed override IEnumerator SuspendRoutine()
        {
            yield return CreateSuspendSequence()
                .WaitForCompletion();
        }

        protected sealed override IEnumerator ResumeRoutine()
        {
            yield return CreateResumeSequence()
                .WaitForCompletion();
        }

        protected sealed override IEnumerator CloseRoutine()
        {
            yield return CreateCloseSequence()
                .WaitForCompletion();
        }

        protected virtual Sequence CreateOpenSequence()
        {
            // Fades in from 0 and drops in from local Y 500 to the current position over 0.3
            // seconds with an OutBack overshoot; the menu-open sound plays at time 0.
            return DOTween.Sequence()
                .SetRecyclable(true)
                .SetAutoKill(true)
                .SetUpdate(true)
                .Insert(0, canvasGroup.DOFade(0, 0.3f)
                    .From())
                .Insert(0, canvasGroup.transform.DOLocalMoveY(500, 0.3f).From().SetEase(Ease.OutBack))
                .InsertCallback(0, () => { AudioEngine.Instance.PlaySFX(Sounds.UI.MENU_OPEN); });
        }

        protected virtual Sequence CreateCloseSequence()
        {
            return DOTween.Sequence()
                .SetRecyclable(true)
                .SetAutoKill(true)
                .SetUpdate(true)
                .Insert(0, canvasGroup.DOFade(0, 0.3f))
                .Insert(0, canvasGroup.transform.DOLocalMoveY(500, 0.3f).SetEase(Ease.InBack));
        }

        /// <summary>
        /// Hides the dialog in 0.1 seconds by fading out and moving to local Y -500. Input is
        /// disabled right at the start, so a covered dialog cannot be clicked.
        /// </summary>
        protected virtual Sequence CreateSuspendSequence()
        {
            return DOTween.Sequence()
                .SetRecyclable(true)
                .SetAutoKill(true)
                .SetUpdate(true)
                .Insert(0, canvasGroup.DOFade(0, 0.1f))
                .Insert(0, canvasGroup.transform.DOLocalMoveY(-500, 0.1f))
                .InsertCallback(0, () =>
                {
                    canvasGroup.interactable = false;
                    canvasGroup.blocksRaycasts = false;
                });
        }

        protected virtual Sequence CreateResumeSequence()
        {
            // Waits 0.2 seconds, then returns to alpha 1 and local Y 0 over 0.1 seconds, and
            // re-enables input at 0.3 seconds when both tweens end. This assumes the panel's
            // resting local Y is 0.
            var hiddenAnimationDuration = 0.2f;

            return DOTween.Sequence()
                .SetRecyclable(true)
                .SetAutoKill(true)
                .SetUpdate(true)
                .Insert(hiddenAnimationDuration, canvasGroup.DOFade(1, 0.1f))
                .Insert(hiddenAnimationDuration, canvasGroup.transform.DOLocalMoveY(0, 0.1f))
                .InsertCallback(0.3f, () =>
                {
                    canvasGroup.interactable = true;
                    canvasGroup.blocksRaycasts = true;
                });
        }
    }

    public abstract class AnimatedModalSceneRoot : AnimatedModalSceneRoot<DefaultModalUserAction>
    {
        public void Dismiss()
        {
            Dismiss(DefaultModalUserAction.Ok);
        }

        public void DismissOnResume()
        {
            DismissOnResume(DefaultModalUserAction.Ok);
        }

        /// <summary>
        /// The back button dismisses with Ok and reports true.
        /// </summary>
        protected override bool HandleBackButton()
        {
            Dismiss();
            return true;
        }
    }
}
