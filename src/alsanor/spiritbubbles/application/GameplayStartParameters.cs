/*
 * Describes which level to start and how: name, label, tier path, overrides, possible rewards,
 * builder reward, background and companion ids. Only overrides and resourceRewards start non-null.
 */
using alsanor.spiritbubbles.gameplay;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.gameplay.config;
using alsanor.spiritbubbles.city.config;

namespace alsanor.spiritbubbles.application {
    public class GameplayStartParameters {
        public string levelName;
        public string levelNumberText;
        public TierPath tierPath;
        public LevelTierOverrides overrides = new LevelTierOverrides();
        public LevelTierRewards potentialOneTimeRewards;
        public ResourceRewards resourceRewards = new ResourceRewards();
        public BuilderTierConfig builderReward;
        public string backgroundId;
        public string companionId;
    }
}
