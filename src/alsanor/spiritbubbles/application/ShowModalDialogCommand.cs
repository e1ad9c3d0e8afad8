/*
 * Shows a modal dialog scene as a coroutine and waits until the user dismisses it, keeping the
 * open dialogs as a stack in ModalDialogModel. It loads the shared background scene the first
 * time, then loads the dialog additively and pushes it onto the stack, suspending the dialog
 * below. It opens the dialog and waits for input, then pops it, resumes or dismisses the new top,
 * and closes and destroys it. Input is blocked while loading, opening and closing, and free while
 * the dialog waits. The user's choice is in UserAction once the coroutine ends.
 */
using System;
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public class ShowModalDialogCommand<TDialogRoot, TUserAction> : BaseAsyncCommand
        where TDialogRoot : ModalSceneRoot<TUserAction>
    {

        [Inject]
        public IBlockInputEngine _blockInputEngine { private get; set; }
        [Inject]
        public ModalDialogModel _modalDialogModel { private get; set; }
        [Inject]
        public ContextModel _contextModel { private get; set; }
        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        public TUserAction UserAction { get; private set; }

        /// <summary>
        /// Returns null and shows nothing when the current context is invalid.
        /// </summary>
        public Coroutine ExecuteAsync(Action<TDialogRoot> beforeShowCallback = null)
        {
            if (!_contextModel.IsCurrentContextValid())
            {
                SBDebug.LogError("ShowModalDialogCommand when Context is invalid: " + GetType().Name);
                return null;
            }
            return StartCoroutine(WaitForDismissRoutine(beforeShowCallback));
        }

        IEnumerator WaitForDismissRoutine(Action<TDialogRoot> beforeShowCallback = null)
        {
            Type rootType = typeof(TDialogRoot);
            string openMessage = "Show Modal: " + rootType.Name;
            SBDebug.AddBreadcrumb(openMessage);
            BlockInputToken blockToken = _blockInputEngine.LockInput(openMessage);
            // first time we show a dialog we need to create the modal scene
            if(!_modalDialogModel.backgroundRoot) {
                var loadCommand = _commandFactory.Get<LoadSceneAdditiveCommand<ModalDialogBackgroundRoot>>();
                yield return loadCommand.ExecuteAsync();
                _modalDialogModel.backgroundRoot = loadCommand.LoadedSceneRoot;
                _modalDialogModel.backgroundRoot.Initialize();
            }
            // load and add the scene
            var command = _commandFactory.Get<LoadSceneAdditiveCommand<TDialogRoot>>();
            yield return command.ExecuteAsync();
            TDialogRoot dialogRoot = command.LoadedSceneRoot;
            // The dialog is pushed before the callback and Open, so its z-index and background are
            // already set when it is prepared.
            ModalDialogItem item = AddDialogToStack(dialogRoot);
            // chance to initialize the dialogs before they
            // are shown
            if(beforeShowCallback != null) {
                beforeShowCallback(dialogRoot);
            }
            yield return dialogRoot.Open();
            _blockInputEngine.UnlockInput(blockToken);
            // wait for dismissal by user input
            if(!dialogRoot.IsDismissed()) {
                yield return dialogRoot.WaitForInput();
            }
            BlockInputToken closeBlockToken = _blockInputEngine.LockInput("close " + openMessage);
            // The dialog leaves the stack before Close runs, so the dialog below is resumed or
            // dismissed first.
            RemoveDialogFromStack(item);
            // A dialog flagged ShouldDismissOnResume skips Close and is destroyed directly.
            if (!dialogRoot.ShouldDismissOnResume)
            {
                yield return dialogRoot.Close();
            }
            // unload the scene
            UnityEngine.Object.Destroy(dialogRoot.gameObject);
            _blockInputEngine.UnlockInput(closeBlockToken);
            UserAction = dialogRoot.userAction;
        }

        ModalDialogItem AddDialogToStack(TDialogRoot root) {
            // The dialog currently on top is suspended before the new one is pushed.
            if(_modalDialogModel.dialogStack.Count > 0) {
                _modalDialogModel.dialogStack[_modalDialogModel.dialogStack.Count - 1].root.Suspend();
            }
            var modalDialog = new ModalDialogItem() { 
                root = root,
                zIndex = _modalDialogModel.TopDialog != null ? _modalDialogModel.TopDialog.zIndex + 1 : 0,
                name = root.GetType().Name
            }; 
            _modalDialogModel.dialogStack.Add(modalDialog);
            root.SetZIndex(modalDialog.zIndex);
            _modalDialogModel.backgroundRoot.SetVisible(root.RequiresDarkBackground);
            return modalDialog;
        }

        void RemoveDialogFromStack(ModalDialogItem item) {
            _modalDialogModel.dialogStack.Remove(item);
            // The new top either dismisses itself on resume, or resumes and sets the background.
            // An empty stack hides the background.
            if(_modalDialogModel.dialogStack.Count > 0) {
                var bottom = _modalDialogModel.dialogStack[_modalDialogModel.dialogStack.Count - 1];
                if(bottom.root.ShouldDismissOnResume) {
                    bottom.root.ResumeAndDismiss();
                } else {
                    _modalDialogModel.backgroundRoot.SetVisible(bottom.root.RequiresDarkBackground);
                    bottom.root.Resume();
                }
            } else {
                _modalDialogModel.backgroundRoot.SetVisible(false);
            }
        }

    }

    /// <summary>
    /// Shorthand for dialogs that use DefaultModalUserAction.
    /// </summary>
    public class ShowModalDialogCommand<TDialogRoot> : ShowModalDialogCommand<TDialogRoot, DefaultModalUserAction>
        where TDialogRoot : ModalSceneRoot<DefaultModalUserAction>
    {


    }
}
