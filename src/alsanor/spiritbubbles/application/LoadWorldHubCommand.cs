/*
 * Resets the time scale, loads the WorldHub scene behind the loading screen, and waits for
 * WorldHubRoot.Startup. Unlike the City load, it runs no config fetch or data sync.
 */
using System.Collections;
using UnityEngine.SceneManagement;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.worldhub;

namespace alsanor.spiritbubbles.application
{
    public class LoadWorldHubCommand : AsyncCommand
    {
        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        protected override IEnumerator Run()
        {
            SBDebug.AddBreadcrumb("Load WorldHub");
            ApplicationController.SetTimeScaleToOne();
            yield return _commandFactory.Get<ShowLoadingScreenCommand>().ExecuteAsync();

            yield return SceneManager.LoadSceneAsync("WorldHub");
            yield return SceneRoot.GetInstance<WorldHubRoot>().Startup();
        }
    }
}
