/*
 * An async command compares the running version with the config's forceUpdateTo version. When the
 * running version is older, it tracks the event and loads the ForceUpdate scene.
 */
using System.Collections;
using UnityEngine.SceneManagement;

namespace alsanor.spiritbubbles.application
{
    public class CheckForForceUpdateCommand : foundation.AsyncCommand
    {
        [Inject] public ConfigService _configService { private get; set; }
		[Inject] public ITrackingService _trackingService { private get; set; }

        protected override IEnumerator Run()
        {
            GeneralConfig generalConfig = _configService.GetConfig<GeneralConfig>();
            Versioning.Version forceUpdateVersion = Versioning.Version.GetVersionFromString(generalConfig.forceUpdateTo);
            Versioning.Version version = Versioning.Version.Load();
            if (version.IsLowerThan(forceUpdateVersion))
            {
				SBDebug.AddBreadcrumb("Force Update");
				_trackingService.TrackEvent("force_update", null);

				SceneManager.LoadScene("ForceUpdate");
                // After the scene load the coroutine yields forever, so the command never
                // completes and nothing queued after it runs.
                while (true)
                {
                    yield return null;
                }
            }
            yield break;
        }
    }
}
