/*
 * Shows a soft-update dialog when the running build is older than the latest version named in the
 * general config. The config string is parsed into a version and compared with the locally loaded
 * one. Only when ours is lower does it add a breadcrumb, track an event and show the modal, and
 * the coroutine waits until the modal command finishes.
 */
using System.Collections;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
    public class CheckSoftUpdateCommand : AsyncCommand
    {
        protected override IEnumerator Run()
        {
            GeneralConfig generalConfig = _configService.GetConfig<GeneralConfig>();
            Versioning.Version latestVersion = Versioning.Version.GetVersionFromString(generalConfig.latestVersion);
            Versioning.Version ourVersion = Versioning.Version.Load();
            if (ourVersion.IsLowerThan(latestVersion))
            {
                SBDebug.AddBreadcrumb("Soft update");
                _trackingService.TrackEvent("soft_update_after_error");
                yield return _commandFactory.Get<ShowModalDialogCommand<SoftUpdateRoot>>().ExecuteAsync();
            }
        }

        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public ConfigService _configService { private get; set; }

        [Inject]
        public ITrackingService _trackingService { private get; set; }
    }
}
