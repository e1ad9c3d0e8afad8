/*
 * Holds the cannon's bubble queue, where index 0 is the loaded bubble and index 1 the next one. It
 * also keeps shot counters and a stack of spawning rules, in which the most recently stacked rule
 * is the current one.
 */
using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay
{
    public class CannonModel
    {
        public List<CannonBubbleData> queue = new List<CannonBubbleData>();
        public int numberOfShotsFromLevelConfig;
        public int shotsLeft;
        public int shotsFired;
        public int extraShotsBought;
        public int shotsFiredBeforeFireworks;
        public int shotsLeftBeforeFireworks;

        /// <summary>
        /// Used as a stack: CurrentCannonRule reads the last entry, so a stacked rule overrides
        /// earlier ones until it is removed.
        /// </summary>
        private readonly List<CannonRule> _cannonRules = new List<CannonRule>();

        public bool IsOutOfShots => shotsLeft <= 0;

        public void StackCannonRule (CannonRule cannonRule)
        {
            _cannonRules.Add(cannonRule);
        }

        public void RemoveCannonRule (CannonRule cannonRule)
        {
            _cannonRules.Remove(cannonRule);
        }

        /// <summary>
        /// Throws when no rule is stacked, since index Count - 1 is then -1.
        /// </summary>
        public CannonRule CurrentCannonRule => _cannonRules[_cannonRules.Count - 1];

        public CannonBubbleData CurrentBubble => queue.Count < 1 ? null : queue[0];

        public CannonBubbleData NextBubble => queue.Count < 2 ? null : queue[1];

        public void PutInFront (CannonBubbleData bubble)
        {
            queue.Insert(0, bubble);
        }

        /// <summary>
        /// Exchanges the loaded and next bubble; with fewer than two bubbles it does nothing.
        /// </summary>
        public void SwapIfPossible ()
        {
            if (queue.Count >= 2)
            {
                CannonBubbleData temp = queue[1];
                queue[1] = queue[0];
                queue[0] = temp;
            }
        }

        public void SnapshotStateBeforeFireworks()
        {
            shotsLeftBeforeFireworks = shotsLeft;
            shotsFiredBeforeFireworks = shotsFired;
        }
    }
}
