/*
 * Declares a back button callback, which ModalSceneRoot dialogs implement.
 */
namespace alsanor.spiritbubbles.application
{
    public interface IBackButtonHandler
    {
        void OnBackButton();
    }
}
