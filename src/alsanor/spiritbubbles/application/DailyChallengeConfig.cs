/*
 * Settings for the daily challenge: how many levels it needs, the hour and minute at which it
 * refreshes, and a list of possible boost rewards, each with a chance and a count.
 */
using System;
using System.Collections.Generic;
using alsanor.spiritbubbles.gameplay;

namespace alsanor.spiritbubbles.application {

    [System.Serializable]
    public class RewardPossibility {
        public int chance;
        public BoostType boostType;
        public int count;
    }

    [System.Serializable]
    public class Reward {
        public BoostType type;
        public int count;

        /// <summary>
        /// The parameterless form gives an empty reward: type None, count 0.
        /// </summary>
        public Reward() {
            type = BoostType.None;
            count = 0;
        }

        public Reward(BoostType type, int count) {
            this.type = type;
            this.count = count;
        }
    }

    [System.Serializable]
    public class DailyChallengeConfig : IConfig {

        public int levelsRequired;
        public int refreshTimeHour;
        public int refreshTimeMinute;
        public List<RewardPossibility> possibleRewards = new List<RewardPossibility>();
    }
}
