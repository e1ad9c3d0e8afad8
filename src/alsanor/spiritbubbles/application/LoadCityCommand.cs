/*
 * Loads the City scene. It selects content for the player's current city and shows the loading
 * screen. It then refreshes config, payments and user data, applies queued commands and shared
 * inventory, loads the scene, and starts CityRoot with any gameplay results.
 */
using System.Collections;
using UnityEngine.SceneManagement;
using alsanor.spiritbubbles;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public class LoadCityCommand : BaseAsyncCommand
    {
        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public IPaymentService _paymentService { private get; set; }

        [Inject]
        public UserDataModel _userDataModel { private get; set; }

        [Inject]
        public ContentService _contentService { private get; set; }

        public UnityEngine.Coroutine ExecuteAsync(GameplayResultsParameters gameplayResultsParameters, bool isApplicationLaunch = false)
        {
            return StartCoroutine(Run(gameplayResultsParameters, isApplicationLaunch));
        }

        IEnumerator Run(GameplayResultsParameters gameplayResultsParameters, bool isApplicationLaunch)
        {
            SBDebug.AddBreadcrumb("Load City");

            // currentCity is an index into the world city list; its config supplies the cityId
            // whose content is selected before the loading screen appears.
            int currentCity = _userDataModel.progress.worldProgress.currentCity;
            WorldCitiesContentHelper worldCities = _contentService.GetWorldCities();
            WorldCityConfig currentCityConfig = worldCities.GetCityContentForIndex(currentCity).GetWorldCityConfig();
            string cityId = currentCityConfig.cityId;
            yield return _contentService.SelectCity(cityId);

            ApplicationController.SetTimeScaleToOne();
            yield return _commandFactory.Get<ShowLoadingScreenCommand>().ExecuteAsync();
            if (isApplicationLaunch)
            {
                LoadingRoot.Hide();
            }

            SbsService.AuthenticateSBS();
            // The config fetch and force-update check run again here, so they repeat on every City
            // load, including right after ApplicationController ran them at launch.
            yield return _commandFactory.Get<ConfigServiceSwitchAndFetchCommand>().ExecuteAsync();
            yield return _commandFactory.Get<CheckForForceUpdateCommand>().ExecuteAsync();

            _paymentService.TryInitialize();

            // User data is synced before the command bucket is consumed and the shared inventory
            // applied, so both work on the synced data.
            yield return _commandFactory.Get<SyncUserDataCommand>().ExecuteAsync();

            _commandFactory.Get<ConsumeCommandBucketCommand>().Execute();

            _commandFactory.Get<ApplySharedInventoryCommand>().Execute();

            // The nested routine is awaited, so Run ends only after the scene has loaded and
            // CityRoot.Startup has finished.
            yield return StartCoroutine(LoadCityRoutine(gameplayResultsParameters));
        }

        IEnumerator LoadCityRoutine(GameplayResultsParameters gameplayResultsParameters)
        {
            yield return SceneManager.LoadSceneAsync("City");
            // gameplayResultsParameters is null on application launch.
            yield return SceneRoot.GetInstance<CityRoot>().Startup(gameplayResultsParameters);
        }
    }
}
