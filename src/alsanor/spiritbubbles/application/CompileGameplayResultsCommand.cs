/*
 * Builds a GameplayResultsParameters snapshot at the end of a level from the level, score, cannon,
 * objective, companion and statistics models, saved user progress and the level scroll engine.
 * Execute always fills the tracking data, but attaches rewards only when the objective is
 * complete. It takes shot counts from the pre-fireworks values on a win and from the running
 * totals on a loss. Two helpers derive flags: GetIsNewHighscore compares the score against saved
 * progress, and IsFirstWin reads fields already set on the result, so it has to be the last step.
 */
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay;

namespace alsanor.spiritbubbles.application
{
    public class CompileGameplayResultsCommand : BaseCommand
    {
        [Inject] public CommandFactory _commandFactory { private get; set; }
        [Inject] public ObjectivesModel _objectivesModel { private get; set; }
        [Inject] public CannonModel _cannonModel { private get; set; }
        [Inject] public LevelModel _levelModel { private get; set; }
        [Inject] public ScoreModel _scoreModel { private get; set; }
        [Inject] public CompanionModel _companionModel { private get; set; }
        [Inject] public GameStatisticsModel _gameStatisticsModel { private get; set; }
        [Inject] public UserDataModel _userDataModel { private get; set; }
        [Inject] public ILevelScrollEngine _levelScrollEngine { private get; set; }

        public GameplayResultsParameters Execute()
        {
            var data = new GameplayResultsParameters();

            data.startParameters = _levelModel.gameplayParameters;
            data.score = _scoreModel.score;
            data.isNewHighscore = GetIsNewHighscore();

            // results for builders, coins and at last the daily challengeITem
            GameplayResultsParameters.DailyChallengeItem calandar = _commandFactory.Get<GetIfLevelInDailyChallengeCommand>().Execute(_levelModel.gameplayParameters.tierPath.nodePath);
            data.resultIndependentTrackingData.isInDailyChallenge = calandar.wasItemFound;
            data.resultIndependentTrackingData.hasBuilder = _levelModel.gameplayParameters.builderReward != null;
            
            bool isObjectiveComplete = _objectivesModel.IsComplete;
            data.isObjectiveComplete = isObjectiveComplete;
            // One-time rewards, gathered resources, the builder and the daily item are filled only
            // on a win; on a loss they keep whatever defaults GameplayResultsParameters gives
            // them.
            if (isObjectiveComplete)
            {
                data.oneTimeRewards = _levelModel.gameplayParameters.potentialOneTimeRewards;
                data.gatheredResources = _commandFactory.Get<CalculateGatheredResourcesCommand>().Execute();

                data.collectedBuilder = _levelModel.gameplayParameters.builderReward;              
                data.dailyChallengeItemCollected = calandar;
                
                data.cannonResults.shotsFired = _cannonModel.shotsFiredBeforeFireworks;
                data.cannonResults.shotsLeft = _cannonModel.shotsLeftBeforeFireworks;
            }
            else
            {
                data.cannonResults.shotsFired = _cannonModel.shotsFired;
                data.cannonResults.shotsLeft = _cannonModel.shotsLeft;
            }
            
            // Shots given and extra shots bought are recorded the same way whether the level was
            // won or lost.
            data.cannonResults.shotsGiven = _cannonModel.numberOfShotsFromLevelConfig;
            data.cannonResults.extraShotsBought = _cannonModel.extraShotsBought;
            
            data.objectiveResults.objectiveType = _objectivesModel.objectiveType;
            data.objectiveResults.goal = _objectivesModel.goal;
            data.objectiveResults.progress = _objectivesModel.progress;
            
            data.companionResults.powerUpType = _companionModel.powerUpType;
            data.percentComplete = _levelScrollEngine.GetLevelCompletionPercent();
            data.gameStatistics = _gameStatisticsModel.statistics;
            // Must stay after startParameters, isObjectiveComplete and oneTimeRewards are
            // assigned, because IsFirstWin reads them from data.
            data.isFirstWin = IsFirstWin(data);
            
            return data;
        }

        private bool GetIsNewHighscore()
        {
            bool isNewHighscore = false;
            TierPath tierPathOfLevelStarted = _levelModel.gameplayParameters.tierPath;
            if (tierPathOfLevelStarted.IsValid())
            {
                LevelProgress levelProgress = _userDataModel.progress.GetCurrentCityProgress().GetLevelProgress(tierPathOfLevelStarted.nodePath);
                // Having no saved progress counts as a new highscore; otherwise the score must be
                // strictly higher. For example, a saved 1000 with a score of 1000 gives false, and
                // 1001 gives true. An invalid tier path always yields false.
                if (levelProgress == null || levelProgress.highscore < _scoreModel.score)
                {
                    isNewHighscore = true;
                }
            }

            return isNewHighscore;
        }

        private bool IsFirstWin(GameplayResultsParameters results)
        {
            // A first win needs a completed objective on tier one with one-time rewards present.
            return results.isObjectiveComplete && results.startParameters.tierPath.tier == (int) Tier.One && results.oneTimeRewards != null;
        }

    }
}
