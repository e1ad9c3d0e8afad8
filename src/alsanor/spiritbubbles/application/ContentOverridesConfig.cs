/*
 * Holds per-level-tier overrides of level name, shot count, objective goal and resource rewards,
 * keyed by the string form of a tier path. Each override value carries its own isEnabled flag, and
 * tiers without an entry get a fresh object whose wrappers are all disabled.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.city.config;


namespace alsanor.spiritbubbles.application
{
    [System.Serializable]
    public abstract class BaseOverrideWrapper
    {
        /// <summary>
        /// Defaults to false, so a wrapper created without config data overrides nothing.
        /// </summary>
        public bool isEnabled;
    }

    [System.Serializable]
    public class IntOverrideWrapper: BaseOverrideWrapper
    {
        public int value;
    }

    [System.Serializable]
    public class StringOverrideWrapper : BaseOverrideWrapper
    {
        public string value;
    }

    [System.Serializable]
    public class LevelTierOverrides
    {
        public StringOverrideWrapper levelName = new StringOverrideWrapper();
        public IntOverrideWrapper numberOfShots = new IntOverrideWrapper();
        public IntOverrideWrapper objectiveGoal = new IntOverrideWrapper();
        /// <summary>
        /// Unlike the wrappers it has no default instance, so it is null unless the config data
        /// sets it.
        /// </summary>
        public ResourceRewards resourceRewards;
    }

    [System.Serializable]
    public class ContentOverridesConfig : IConfig
    {
        public Dictionary<string, LevelTierOverrides> levelTierOverrides = new Dictionary<string, LevelTierOverrides>();

        /// <summary>
        /// Config keys must equal TierPath.ToString exactly for their overrides to be found.
        /// </summary>
        public static string TierPathToKey(TierPath tierPath)
        {
            return tierPath.ToString();
        }

        public LevelTierOverrides GetLevelTierOverridesAtPath(TierPath tierPath)
        {
            string key = TierPathToKey(tierPath);
            LevelTierOverrides result;
            // A tier without overrides gets a new object on each call, so changes to it are not
            // kept in the config.
            if (!levelTierOverrides.TryGetValue(key, out result)) {
                result = new LevelTierOverrides();
            }
            return result;
        }
    }
}
