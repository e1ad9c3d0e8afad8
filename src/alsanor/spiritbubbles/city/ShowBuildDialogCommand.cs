using System.Collections;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.gameplay;

namespace alsanor.spiritbubbles.city
{
    //MAP ====================================================================
    //This command is used to show a dialog where the player can select themselves and build something
    //This command does the following things:
    //    1. Shows the dialog
    //    2. Evaluates the build outcome from the dialog result
    //    3. Starts the build animation
    //    4. Resumes with showing a tutorial, if any
    public class ShowBuildDialogCommand<TDialogRoot> : BaseAsyncCommand 
        where TDialogRoot : BaseBuildDialogRoot
    {
        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        public UnityEngine.Coroutine ExecuteAsync(NodePath nodePath)
        {
            return StartCoroutine(Run(nodePath));
        }

        IEnumerator Run(NodePath nodePath)
        {
            // Labels stay frozen through the dialog and the build animation, and are unfrozen
            // before tutorials run.
            _commandFactory.Get<FreezeResourceBarLabelsCommand>().Execute();

            ShowModalDialogCommand<TDialogRoot, BaseBuildDialogRoot.BuildResult> showDialogCommand = 
                _commandFactory.Get<ShowModalDialogCommand<TDialogRoot, BaseBuildDialogRoot.BuildResult>>();
            yield return showDialogCommand.ExecuteAsync(dialogRoot => dialogRoot.Configure(nodePath));

            BaseBuildDialogRoot.BuildResult buildResult = showDialogCommand.UserAction;
            // The dialog result is passed on whatever the player chose. No branching happens here.
            yield return _commandFactory.Get<ShowBuildingBuiltAnimationCommand>().ExecuteAsync(buildResult, nodePath);

            _commandFactory.Get<UnfreezeResourceBarLabelsCommand>().Execute();

            // Runs last, after the animation and the unfreeze, so a tutorial triggered by the new
            // building can show.
            yield return _commandFactory.Get<TryShowingCityTutorialsCommand>().ExecuteAsync();
        }
    }
}
