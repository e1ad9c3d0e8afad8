/*
 * Carries the outcome of a gameplay session into the City: score, gathered resources, rewards,
 * statistics and several result structs. The start parameters are kept alongside.
 */
#pragma warning disable 0649
using alsanor.spiritbubbles.city.config;
using alsanor.spiritbubbles.gameplay;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.application
{
    public class GameplayResultsParameters
    {
        public GameplayStartParameters startParameters;
        public bool isObjectiveComplete;
        public int score;
        /// <summary>
        /// gatheredResources starts as an empty collection, while the reward, builder and
        /// statistics references default to null until they are assigned.
        /// </summary>
        public ResourceCollection gatheredResources = new ResourceCollection();

        public LevelTierRewards oneTimeRewards;
        public BuilderTierConfig collectedBuilder;
        public int percentComplete;

        public GameStatistics gameStatistics;

        public bool isFirstWin;
        public bool isNewHighscore;

        public CannonResults cannonResults;
        public ObjectiveResults objectiveResults;
        public CompanionResults companionResults;

        public DailyChallengeItem dailyChallengeItemCollected;
        public ResultIndependentTrackingData resultIndependentTrackingData;

        #region Result structs

        /// <summary>
        /// The result types are structs, so reading one of these fields returns a copy. Changing
        /// that copy leaves the stored result unchanged unless it is assigned back.
        /// </summary>
        public struct CannonResults
        {
            public int shotsGiven;
            public int shotsFired;
            public int shotsLeft;
            public int extraShotsBought;
        }

        public struct ObjectiveResults
        {
            public ObjectiveType objectiveType;
            public int progress;
            public int goal;
        }

        public struct CompanionResults
        {
            public PowerUpType powerUpType;
        }

        public struct DailyChallengeItem
        {
            public bool wasItemFound;
            public int objectiveIndex;
        }

        public struct ResultIndependentTrackingData
        {
            public bool hasBuilder;
            public bool isInDailyChallenge;
        }

        #endregion
    }
}
