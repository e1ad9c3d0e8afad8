/*
 * Holds the best tier and best score reached on one level, and merges two records by keeping the
 * larger of each.
 */
using System;
using UnityEngine;

namespace alsanor.spiritbubbles.application
{
    [Serializable]
    public class LevelProgress
    {
        public int highestBeatenTier = 0;
        public int highscore = 0;

        public LevelProgress()
        {
        }

        public LevelProgress(int highestBeatenTier, int highscore)
        {
            this.highestBeatenTier = highestBeatenTier;
            this.highscore = highscore;
        }

        public override string ToString()
        {
            return string.Format("[LevelProgress] highestBeatenTier={0}, highscore={1}", highestBeatenTier, highscore);
        }

        /// <summary>
        /// The two fields are maximised separately, so (tier 2, score 500) and (tier 3, score 400)
        /// give (tier 3, score 500).
        /// </summary>
        public static LevelProgress Merge(LevelProgress progress1, LevelProgress progress2)
        {
            int highestBeatenTier = Math.Max(progress1.highestBeatenTier, progress2.highestBeatenTier);
            int highscore = Math.Max(progress1.highscore, progress2.highscore);
            LevelProgress res = new LevelProgress(highestBeatenTier, highscore);
            return res;
        }
    }
}
