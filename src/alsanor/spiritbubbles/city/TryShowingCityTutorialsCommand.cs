/*
 * Finds city tutorials whose trigger conditions hold in the current city and plays them one after
 * another. Each pass rebuilds the candidate list and runs its first entry, unlocking that
 * tutorial's features before it plays and completing it afterwards. The loop stops when nothing
 * qualifies or the current context is no longer valid. The isTutorialRunning flag in the shared
 * tutorials model blocks a second run while a tutorial is playing. WillShowTutorial applies the
 * same filter without running anything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
    public class TryShowingCityTutorialsCommand : AsyncCommand
    {
        /// <summary>
        /// Set after the first tutorial finishes in Run; it stays false when Run exits at the guard
        /// or finds nothing to play.
        /// </summary>
        public bool DidShowTutorial { get; private set; }

        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public CityModel _cityModel { private get; set; }

        [Inject]
        public UserDataModel _userDataModel { private get; set; }

        [Inject]
        public CityTutorialsModel _tutorialsModel { private get; set; }

        [Inject]
        public ContextModel _contextModel { private get; set; }

        public bool WillShowTutorial()
        {
            return GetValidTutorials().Count > 0;
        }

        protected override IEnumerator Run()
        {
            if (_tutorialsModel.isTutorialRunning)
            {
                yield break;
            }

            bool tryShowingNext = true;
            while (tryShowingNext)
            {
                // The list is rebuilt every pass because the previous tutorial's completion and
                // unlocks can change which tutorials qualify.
                List<CityTutorial> nextTutorials = GetValidTutorials();
                if (nextTutorials.Count > 0)
                {
                    CityTutorial tutorial = nextTutorials[0];
                    yield return StartCoroutine(TutorialRoutine(tutorial));
                    DidShowTutorial = true;
                    // When the context is no longer valid after a tutorial, the loop ends instead
                    // of starting the next tutorial in it.
                    if (!_contextModel.IsCurrentContextValid())
                    {
                        tryShowingNext = false;
                    }
                }
                else
                {
                    tryShowingNext = false;
                }
            }
        }

        /// <summary>
        /// Keeps the order of Tutorials.GetCityTutorials, so Run picks the earliest listed tutorial
        /// that is triggered and not yet completed. For example, if two tutorials of the current
        /// city both have their level unlocked and one is already completed, only the other is
        /// returned.
        /// </summary>
        private List<CityTutorial> GetValidTutorials()
        {
            List<CityTutorial> validTutorials = new List<CityTutorial>();

            int city = _cityModel.city;
            foreach (CityTutorial ctut in Tutorials.GetCityTutorials())
            {
                if (ctut.path.city != city)
                {
                    continue;
                }

                bool isValidTutorial = false;
                switch (ctut.trigger)
                {
                    case CityTutorial.Trigger.LevelUnlocked:
                        isValidTutorial = _cityModel.IsLevelUnlocked(ctut.path);
                        break;
                    case CityTutorial.Trigger.BuildingUnlocked:
                        isValidTutorial = _cityModel.IsBuildingUnlocked(ctut.path);
                        break;
                    case CityTutorial.Trigger.BuildingHasEnoughBuilders:
                        isValidTutorial = _cityModel.HasEnoughBuildersForBuilding(ctut.path);
                        break;
                    default:
                        // A Trigger value without a case here throws, so a new trigger type needs
                        // its own check before any tutorial uses it.
                        throw new UnityException("Unsupported trigger type: " + ctut.trigger);
                }

                if (isValidTutorial && !_cityModel.IsTutorialCompleted(ctut.tutorialId))
                {
                    validTutorials.Add(ctut);
                }
            }

            return validTutorials;
        }

        private IEnumerator TutorialRoutine(CityTutorial tutorial)
        {
            SBDebug.AddBreadcrumb("Starting tutorial: " + tutorial.tutorialId);

            // The flag is set before the command runs and cleared only after completion, so a Run
            // started in the meantime exits at its guard.
            _tutorialsModel.isTutorialRunning = true;
            BaseTutorialCommand tutorialCommand = _commandFactory.Get(tutorial.commandType) as BaseTutorialCommand;
            UnlockFeatures(tutorialCommand.FeatureUnlocks);
            yield return tutorialCommand.ExecuteAsync();
            _commandFactory.Get<CompleteTutorialCommand>().Execute(tutorial.tutorialId);
            _tutorialsModel.isTutorialRunning = false;

            SBDebug.AddBreadcrumb("Completed tutorial: " + tutorial.tutorialId);
        }

        private void UnlockFeatures(List<string> features)
        {
            foreach (var feature in features)
                _commandFactory.Get<UnlockFeatureCommand>().Execute(feature);
        }

        /// <summary>
        /// The Conditional attribute removes calls to this method unless SPIRIT_BUBBLES_CI is
        /// defined. When calls are kept, it completes every city tutorial listed in DebugOptions
        /// tutorialsToIgnore, along with its feature unlocks.
        /// </summary>
        [System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
        private void CI_SkipCityTutorials()
        {
            foreach (var tutorial in Tutorials.GetCityTutorials())
            {
                if (DebugOptions.Instance.tutorialsToIgnore.Contains(tutorial.tutorialId))
                    _commandFactory.Get<CompleteCityTutorialWithFeaturesCommand>().Execute(tutorial);
            }
        }
    }
}
