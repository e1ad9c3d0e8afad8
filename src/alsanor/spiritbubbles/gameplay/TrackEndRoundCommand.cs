/*
 * Sends an end-of-round tracking event only when the round's tier is valid; otherwise nothing is
 * tracked. The outcome is won or lost depending on the objective result, and becomes quit or
 * canceled when the caller says so. A dictionary is filled with shot, objective, companion,
 * progress, daily challenge and builder values from the results. Game statistics, net resources
 * and coins, and Facebook friend data are then added before everything goes to TrackEndOfRound.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city;
using Alsanor.Tracking;

namespace alsanor.spiritbubbles.gameplay
{
    public class TrackEndRoundCommand : foundation.BaseCommand
    {
        [Inject]
        public ITrackingService _trackingService { private get; set; }

        [Inject]
        public FacebookModel _facebookModel { private get; set; }

        [Inject]
        public UserDataModel _userDataModel { private get; set; }

        public void Execute(GameplayResultsParameters gameplayResultsParameters, bool wasCanceled)
        {
            var levelName = gameplayResultsParameters.startParameters.levelName;

            var tier = gameplayResultsParameters.startParameters.tierPath;
            if (tier.IsValid())
            {
                var outcome = gameplayResultsParameters.isObjectiveComplete
                                  ? RoundTracker.RoundOutcome.RoundWon
                                  : RoundTracker.RoundOutcome.RoundLost;

                // Cancellation overrides the objective result, so a canceled round is never
                // reported as won or lost.
                if (wasCanceled)
                {
                    outcome = RoundTracker.RoundOutcome.RoundQuitOrCanceled;
                }

                var score = gameplayResultsParameters.score;

                var data = new Dictionary<string, object>();
                data["mmove"] = gameplayResultsParameters.cannonResults.shotsGiven;
                data["move"] = gameplayResultsParameters.cannonResults.shotsFired;
                data["mvsleft"] = gameplayResultsParameters.cannonResults.shotsLeft;
                data["mvs_xtra"] = gameplayResultsParameters.cannonResults.extraShotsBought;

                data["obj_t"] = (int)gameplayResultsParameters.objectiveResults.objectiveType;
                data["mobj"] = gameplayResultsParameters.objectiveResults.goal;
                data["obj"] = gameplayResultsParameters.objectiveResults.progress;

                data["comp_t"] = (int)gameplayResultsParameters.companionResults.powerUpType;

                data["s_y"] = gameplayResultsParameters.percentComplete;

                // Booleans are sent as 1 or 0.
                data["in_dc"] = gameplayResultsParameters.resultIndependentTrackingData.isInDailyChallenge ? 1 : 0;
                data["bldr"] = gameplayResultsParameters.resultIndependentTrackingData.hasBuilder ? 1 : 0;

                gameplayResultsParameters.gameStatistics.AddToTrackingParameters(data);

                TrackingService.AddNetResourcesToParameters(gameplayResultsParameters.gatheredResources, data);
                // Missing one-time rewards count as zero coins, so the net coin parameters are
                // still written.
                var coinDelta = gameplayResultsParameters.oneTimeRewards == null ? 0 : gameplayResultsParameters.oneTimeRewards.coins;
                TrackingService.AddNetCoinsToParameters(coinDelta, data);

                AddFacebookData(tier, data);

                _trackingService.TrackEndOfRound(tier, levelName, score, outcome, data);
            }
        }

        /// <summary>
        /// Adds friend counts and the player's rank on this level, but only when the player's
        /// Facebook data exists. The rank starts at 1 and rises by one for each friend with a
        /// strictly higher highscore, so ties share the player's rank. Example: friends with 500,
        /// 300 and 300 on a level where the player has 300 give rank 2, with three friends counted.
        /// </summary>
        private void AddFacebookData(TierPath tierPath, Dictionary<string, object> data)
        {
            if (_facebookModel.PlayerData != null)
            {
                var ranking = 1;
                var friendNum = 0;
                var levelProgress =
                    _userDataModel.progress.GetCityProgress(tierPath.City).GetLevelProgress(tierPath.nodePath);
                // If the player has no progress on this level, no friends are counted, which
                // leaves rank 1 and zero friends.
                if (levelProgress != null)
                {
                    foreach (var friendProgressData in _facebookModel.friendProgressDataList)
                    {
                        var levelOfFriendProgress =
                            friendProgressData.Progress.GetCityProgress(tierPath.City)
                                              .GetLevelProgress(tierPath.nodePath);
                        if (levelOfFriendProgress != null)
                        {
                            friendNum++;
                            if (levelOfFriendProgress.highscore > levelProgress.highscore)
                                ranking++;
                        }
                    }
                }

                // pfbf counts all friends, while pfbf_lvl counts only those with progress on this
                // level.
                data["pfbf"] = _facebookModel.friendDataList.Count;
                data["pfbf_lvl"] = friendNum;
                data["fbf_r"] = ranking;
            }
        }
    }
}
