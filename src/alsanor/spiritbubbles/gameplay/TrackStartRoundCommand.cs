/*
 * Tracks a round start for a valid tier and records it in local history. It reads the level name
 * and tier from the level model and sends the builder and daily challenge flags as 1 or 0 with the
 * start event. It then logs the start under the tier's formatted id and saves local history.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city;

namespace alsanor.spiritbubbles.gameplay
{
    public class TrackStartRoundCommand : foundation.BaseCommand
    {
        [Inject]
        public LevelModel _levelModel { private get; set; }

        [Inject]
        public ITrackingService _trackingService { private get; set; }

        [Inject]
        public foundation.CommandFactory _commandFactory { private get; set; }

        public void Execute()
        {
            var levelName = _levelModel.gameplayParameters.levelName;

            var tier = _levelModel.gameplayParameters.tierPath;
            if (tier.IsValid())
            {
                var customData = new Dictionary<string, object>();

                var hasBuilder = _levelModel.gameplayParameters.builderReward != null;
                customData["bldr"] = hasBuilder ? 1 : 0;

                // Daily challenge membership is looked up by the tier's node path, and only the
                // found flag is used.
                var isInDailyChallenge = _commandFactory.Get<GetIfLevelInDailyChallengeCommand>()
                                                        .Execute(_levelModel.gameplayParameters.tierPath.nodePath).wasItemFound;
                customData["in_dc"] = isInDailyChallenge ? 1 : 0;

                _trackingService.TrackStartOfRound(tier, levelName, customData);

                LocalHistory.Instance.OnStartRound(tier.ToFormattedId());
                LocalHistory.Save();
            }
        }
    }
}
