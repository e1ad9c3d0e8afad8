/*
 * Open, Suspend, Resume and Close each return a Coroutine to yield on, and z-index,
 * dark-background and dismissal members sit beside them; DefaultModalUserAction is Ok or Cancel.
 */
namespace alsanor.spiritbubbles.foundation
{
    using UnityEngine;

    public enum DefaultModalUserAction
    {
        Ok,
        Cancel
    }

    public interface IModalSceneRoot
    {
        void SetZIndex(int index);

        bool RequiresDarkBackground { get; }

        Coroutine Open();
        Coroutine Suspend();
        Coroutine Resume();
        Coroutine Close();

        bool ShouldDismissOnResume { get; }

        void ResumeAndDismiss();
        void CI_Dismiss();
    }
}
