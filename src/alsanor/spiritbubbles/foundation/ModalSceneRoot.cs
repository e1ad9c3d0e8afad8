/*
 * Gives modal dialogs a lifecycle and an answer. Open registers the dialog with BackButtonHandler
 * and runs OpenRoutine. WaitForInput yields until Dismiss records userAction, and Close
 * unregisters the dialog and runs CloseRoutine. By default Suspend and Resume only hide and show
 * the canvas, and subclasses may override every routine. The non-generic ModalSceneRoot fixes the
 * answer type to DefaultModalUserAction and dismisses with Ok, also on the back button.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.foundation
{
    // A dialog shown by ShowModalDialogCommand: opened, suspended under another dialog, resumed, and closed
    // once the user's answer (userAction) is given with Dismiss.
    public abstract class ModalSceneRoot<TUserAction> : SceneRoot, IModalSceneRoot, IBackButtonHandler
    {
        // dialog cameras and canvases go above the modal background (camera depth 99)
        public const int CANVAS_Z_INDEX_OFFSET = 100;

        public Canvas canvas;

        public TUserAction userAction;

        [Inject]
        public IBlockInputEngine _blockInputEngine { protected get; set; }

        private bool _isDismissed;
        private bool _shouldDismissOnResume;

        public virtual bool RequiresDarkBackground => true;

        public bool ShouldDismissOnResume => _shouldDismissOnResume;

        /// <summary>
        /// For example, index 2 gives sorting order 102. Without a canvas nothing changes.
        /// </summary>
        public virtual void SetZIndex(int index)
        {
            if (canvas != null)
            {
                canvas.sortingOrder = CANVAS_Z_INDEX_OFFSET + index;
            }
        }

        public Coroutine Open()
        {
            // The dialog is registered before its open routine starts, so back presses during
            // opening already reach it.
            BackButtonHandler.PushBackButtonHandler(this);
            return StartCoroutine(OpenRoutine());
        }

        public Coroutine Suspend()
        {
            return StartCoroutine(SuspendRoutine());
        }

        public Coroutine Resume()
        {
            return StartCoroutine(ResumeRoutine());
        }

        public Coroutine Close()
        {
            BackButtonHandler.PopBackButtonHandler(this);
            return StartCoroutine(CloseRoutine());
        }

        protected virtual IEnumerator OpenRoutine()
        {
            yield break;
        }

        /// <summary>
        /// Only the canvas is hidden; the GameObject stays active, so this behaviour's coroutines
        /// keep running.
        /// </summary>
        protected virtual IEnumerator SuspendRoutine()
        {
            if (canvas != null)
            {
                canvas.enabled = false;
            }
            yield break;
        }

        protected virtual IEnumerator ResumeRoutine()
        {
            if (canvas != null)
            {
                canvas.enabled = true;
            }
            yield break;
        }

        protected virtual IEnumerator CloseRoutine()
        {
            yield break;
        }

        public bool IsDismissed()
        {
            return _isDismissed;
        }

        /// <summary>
        /// Yields each frame until Dismiss is called, and finishes at once if the dialog is already
        /// dismissed.
        /// </summary>
        public Coroutine WaitForInput()
        {
            return StartCoroutine(WaitForInputRoutine());
        }

        private IEnumerator WaitForInputRoutine()
        {
            while (!_isDismissed)
            {
                yield return null;
            }
        }

        public void Dismiss(TUserAction action)
        {
            // Later calls are ignored, so the first answer wins.
            if (_isDismissed)
            {
                return;
            }
            userAction = action;
            _isDismissed = true;
            BackButtonHandler.PopBackButtonHandler(this);
        }

        // the answer is given now, the dialog leaves once the dialog shown over it closes
        public void DismissOnResume(TUserAction action)
        {
            // Neither sets _isDismissed nor pops the back handler, so WaitForInput keeps waiting
            // until ResumeAndDismiss is called.
            userAction = action;
            _shouldDismissOnResume = true;
        }

        public void ResumeAndDismiss()
        {
            // Dismisses with the answer stored by DismissOnResume, or with whatever userAction
            // currently holds.
            Dismiss(userAction);
        }

        public void CI_Dismiss()
        {
            // Dismisses with default(TUserAction), which is null for reference types and zero for
            // enums.
            Dismiss(default(TUserAction));
        }

        // returns whether the back button was handled
        protected virtual bool HandleBackButton()
        {
            // The generic dialog ignores the back button.
            return false;
        }

        public void OnBackButton()
        {
            // Back presses after Dismiss do nothing, and the handled flag returned by
            // HandleBackButton is not used here.
            if (!_isDismissed)
            {
                HandleBackButton();
            }
        }
    }

    public abstract class ModalSceneRoot : ModalSceneRoot<DefaultModalUserAction>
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
        /// The back button answers Ok and reports that it was handled.
        /// </summary>
        protected override bool HandleBackButton()
        {
            Dismiss();
            return true;
        }
    }
}
