/*
 * Loads the ListOfScreens scene behind the loading screen and starts its root;
 * ApplicationController reaches this command only in builds with SPIRIT_BUBBLES_CI defined.
 */
using System.Collections;
using UnityEngine.SceneManagement;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.listofscreens;

namespace alsanor.spiritbubbles.application
{
    public class LoadListOfScreensCommand : AsyncCommand
    {
        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        protected override IEnumerator Run()
        {
            SBDebug.AddBreadcrumb("Load ListOfScreensRoot");
            ApplicationController.SetTimeScaleToOne();
            yield return _commandFactory.Get<ShowLoadingScreenCommand>().ExecuteAsync();

            yield return SceneManager.LoadSceneAsync("ListOfScreens");
            // Startup is awaited, so the command completes only once the root has finished
            // starting.
            yield return SceneRoot.GetInstance<ListOfScreensRoot>().Startup();
        }
    }
}
