/*
 * Stores one daily challenge's state and reports whether the challenge can still be played.
 */
using System;
using System.Collections.Generic;
using alsanor.spiritbubbles.city;

namespace alsanor.spiritbubbles.application
{

    [Serializable]
    public class DailyChallengeModel
    {
        public string uuid = string.Empty;
        public DateTime refreshTime;
        public DateTime creationTime;
        public List<NodePath> remainingNodes = new List<NodePath>();
        public int objective;
        public Reward reward = new Reward();
        public List<int> pastObjectives = new List<int>();
        public bool collected;
        public int city;
        public bool valid;

        /// <summary>
        /// Compares local DateTime.Now with refreshTime; at exactly refreshTime the challenge still
        /// counts as running.
        /// </summary>
        public bool TimeUp()
        {
            return DateTime.Now > refreshTime;
        }

        public bool IsActive()
        {
            return valid && !collected && !TimeUp();
        }

    }
}
