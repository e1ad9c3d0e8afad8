/*
 * Runs the city scene's startup as one coroutine. It loads config and repairs progress, builds the
 * UI, loads the resource bar and flying icon scenes additively, starts map music, loads the
 * background, sets up the engine and hides the loading screen. Afterwards it shows the last game's
 * results, handles safe mode and the daily challenge, offers a rate-me dialog or social sign-in,
 * and ends with city tutorials or with focusing and auto-opening the next level. Each yield return
 * waits for the step before it, so the order is fixed.
 */
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.application;
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.gameplay;

namespace alsanor.spiritbubbles.city
{
    public class CityStartupCommand : BaseAsyncCommand
    {
        [Inject]
        public ApplicationSignals _applicationSignals { private get; set; }
        [Inject]
        public UserDataModel _userDataModel { private get; set; }
        [Inject]
        public ConfigService _configService { private get; set; }
        [Inject]
        public CommandFactory _commandFactory { private get; set; }
        [Inject]
        public CityModel _cityModel { private get; set; }
        [Inject]
        public AuxEnginesHolder _auxScenesHolder { private get; set; }

        public Coroutine ExecuteAsync(GameplayResultsParameters gameplayResultsParameters)
        {
            return StartCoroutine(Run(gameplayResultsParameters));
        }

        IEnumerator Run(GameplayResultsParameters gameplayResultsParameters)
        {
            _commandFactory.Get<LoadCityConfigAndSetupMetagameCommand>().Execute();

            // Integrity repair runs right after config setup, before the UI and the city engine
            // are set up.
            _commandFactory.Get<CityProgressEnsureIntegrityCommand>().Execute();

            _commandFactory.Get<AwardPendingCoinsFromMigrationCommand>().Execute();

            _commandFactory.Get<SetupCityUICommand>().Execute();

            _commandFactory.Get<RefreshDailyChallengeModelCommand>().Execute();

            LoadSceneAdditiveCommand<ResourceBarRoot> loadResourceBarCommand = _commandFactory.Get<LoadSceneAdditiveCommand<ResourceBarRoot>>();
            yield return loadResourceBarCommand.ExecuteAsync();
            // Loaded scene roots are stored in the shared holder; SelectFactoryCommand later reads
            // resourceBarEngine from it to count up collected resources.
            _auxScenesHolder.resourceBarEngine = loadResourceBarCommand.LoadedSceneRoot;

            LoadSceneAdditiveCommand<FlyingIconOverlayRoot> loadFlyingIconCommand = _commandFactory.Get<LoadSceneAdditiveCommand<FlyingIconOverlayRoot>>();
            yield return loadFlyingIconCommand.ExecuteAsync();
            _auxScenesHolder.flyingIconOverlayEngine = loadFlyingIconCommand.LoadedSceneRoot;

            PlaySoundCommand.Data musicData = new PlaySoundCommand.Data().ConfigureAsMusic(Sounds.Music.MAIN_THEME, Sounds.Music.MAP_MUSIC_VOLUME, 1f);
            _commandFactory.Get<PlaySoundCommand>().Execute(musicData);

            yield return _commandFactory.Get<LoadCityBackgroundCommand>().ExecuteAsync();

            _commandFactory.Get<SetupCityEngineCommand>().Execute();

            // The tutorial command is fetched early because whether a tutorial will show decides
            // if the recent unlock is hidden; the same instance runs near the end.
            TryShowingCityTutorialsCommand tryShowingCityTutorialsCommand = _commandFactory.Get<TryShowingCityTutorialsCommand>();
            bool willShowTutorial = tryShowingCityTutorialsCommand.WillShowTutorial();
            if (!willShowTutorial)
            {
                _commandFactory.Get<HideRecentUnlockCommand>().Execute(gameplayResultsParameters);
            }

            // Not yielded, so startup carries on while the loading screen hides.
            _commandFactory.Get<HideLoadingScreenCommand>().ExecuteAsync();
            _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.loading_100);
            _applicationSignals.contextFinishedLoading.Dispatch("City");

            yield return _commandFactory.Get<ShowGameplayResultsCommand>().ExecuteAsync(gameplayResultsParameters);

            // When the safe-mode flag is set, a soft update check runs, then the flag is cleared
            // and saved so it is not handled again on the next start.
            if (LocalHistory.Instance.isInSafeModeAfterError)
            {
                SBDebug.AddBreadcrumb("In safe mode");
                yield return _commandFactory.Get<CheckSoftUpdateCommand>().ExecuteAsync();
                LocalHistory.Instance.isInSafeModeAfterError = false;
                LocalHistory.Save();
            }

            yield return _commandFactory.Get<DailyChallengeHandleIfCompleteCommand>().ExecuteAsync();

            bool shouldShowRateMeDialog = false;
            // Rate-me is considered only after a game whose objective was completed; null results
            // skip it.
            if (gameplayResultsParameters != null && gameplayResultsParameters.isObjectiveComplete)
            {
                RateMeConditions rateMeConfig = _configService.GetConfig<GeneralConfig>().rateMe;
                LocalHistorySerialized localHistory = LocalHistory.Instance;
                RateMeConditionsCalculator rateMeConditionsCalculator = new RateMeConditionsCalculator(rateMeConfig, localHistory, _userDataModel.progress);
                shouldShowRateMeDialog = rateMeConditionsCalculator.AreConditionsSatisfied;
                if (shouldShowRateMeDialog)
                {
                    yield return _commandFactory.Get<ShowRateMeDialogCommand>().ExecuteAsync();
                }
            }

            NodePath lastUnlockedNode = _cityModel.GetLastUnlockedMainBranchLevelPath();
            // Social sign-in is skipped whenever the rate-me dialog was shown. Otherwise it runs
            // past city 1 or past the configured level: with socialLoginOnlyAfterLevel 5, level 6
            // of city 1 triggers it and level 5 does not.
            if (!shouldShowRateMeDialog)
            {
                if (lastUnlockedNode.city > 1 || lastUnlockedNode.level > _configService.GetConfig<GeneralConfig>().socialLoginOnlyAfterLevel)
                {
                    _commandFactory.Get<TryIdentityFirstLoginOrSilentResignInCommand>().Execute();
                }
            }

            yield return tryShowingCityTutorialsCommand.ExecuteAsync();

            // Focusing and auto-open run only if no tutorial was shown, so a shown tutorial is
            // never followed by an auto-opened level.
            if (!tryShowingCityTutorialsCommand.DidShowTutorial)
            {
                yield return _commandFactory.Get<FocusOnNextLevelCommand>().ExecuteAsync(gameplayResultsParameters);
                yield return _commandFactory.Get<AutoOpenNextLevelCommand>().ExecuteAsync(gameplayResultsParameters);
            }
        }
    }
}
