/*
 * Tracks a boost use during a round with a valid tier. It reads live values from the cannon,
 * objectives, companion, scroll engine and inventory rather than from round results. Tier and
 * round tracker parameters come first, then shot, objective, companion and scroll values under the
 * same keys the end-of-round event uses, then the boost type and the remaining amount.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city;
using Alsanor.Tracking;

namespace alsanor.spiritbubbles.gameplay
{
    public class TrackUseBoostCommand : foundation.BaseCommand
    {
        [Inject]
        public LevelModel _levelModel { private get; set; }

        [Inject]
        public CannonModel _cannonModel { private get; set; }

        [Inject]
        public ObjectivesModel _objectivesModel { private get; set; }

        [Inject]
        public CompanionModel _companionModel { private get; set; }

        [Inject]
        public UserDataModel _userDataModel { private get; set; }

        [Inject]
        public ILevelScrollEngine _levelScrollEngine { private get; set; }

        [Inject]
        public ITrackingService _trackingService { private get; set; }

        public void Execute(BoostType boostType)
        {
            var data = new Dictionary<string, object>();

            var tier = _levelModel.gameplayParameters.tierPath;
            if (tier.IsValid())
            {
                tier.AddParametersToTrackingCall(data);
                Tracking.roundTracker.AddParameters(data);

                // Here mmove is the level's configured shot count, while mvs_xtra holds the bought
                // extra shots separately.
                data["mmove"] = _cannonModel.numberOfShotsFromLevelConfig;
                data["move"] = _cannonModel.shotsFired;
                data["mvsleft"] = _cannonModel.shotsLeft;
                data["mvs_xtra"] = _cannonModel.extraShotsBought;

                data["obj_t"] = (int)_objectivesModel.objectiveType;
                data["mobj"] = _objectivesModel.goal;
                data["obj"] = _objectivesModel.progress;

                data["comp_t"] = (int)_companionModel.powerUpType;

                data["s_y"] = _levelScrollEngine.GetLevelCompletionPercent();

                data["boost_type"] = (int)boostType;
                // The amount is read from the inventory at call time, so whether it already
                // reflects this use depends on when the caller deducts it.
                data["boosts_left"] = _userDataModel.GetInventory().GetBoostAmount(boostType);

                _trackingService.TrackUseBoost(data);
            }
        }
    }
}
