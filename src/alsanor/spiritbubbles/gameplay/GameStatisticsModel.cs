/*
 * Holds per-round counters for boosts bought and used and for coins spent, kept in a model and
 * flattened into a tracking dictionary. GameStatistics.AddToTrackingParameters hands the same
 * dictionary to each nested class. Each class writes its counters under short fixed keys and
 * overwrites any value already stored there.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class GameStatisticsModel
    {
        public GameStatistics statistics = new GameStatistics();
    }

    public class GameStatistics
    {
        public BoostStatistics boostStatistics = new BoostStatistics();
        public CoinsStatistics coinsStatistics = new CoinsStatistics();

        public void AddToTrackingParameters(Dictionary<string, object> dict)
        {
            boostStatistics.AddToTrackingParameters(dict);
            coinsStatistics.AddToTrackingParameters(dict);
        }

        public class BoostStatistics
        {
            public int removeHingeBoostsBought;
            public int removeHingeBoostsUsed;
            public int fireballBoostsBought;
            public int fireballBoostsUsed;
            public int bombRushBoostsBought;
            public int bombRushBoostsUsed;

            /// <summary>
            /// Writes all six boost counters, zeros included, so every tracked event carries the
            /// same set of keys.
            /// </summary>
            public void AddToTrackingParameters(Dictionary<string, object> dict)
            {
                dict["bst_rm_hinge_bought"] = removeHingeBoostsBought;
                dict["bst_rm_hinge_used"] = removeHingeBoostsUsed;
                dict["bst_fireball_bought"] = fireballBoostsBought;
                dict["bst_fireball_used"] = fireballBoostsUsed;
                dict["bst_bmb_rsh_bought"] = bombRushBoostsBought;
                dict["bst_bmb_rsh_used"] = bombRushBoostsUsed;
            }

            /// <summary>
            /// Adds the amount to the bought counter for the matching boost type. The amount is not
            /// range-checked, so a negative value lowers the counter. A type without a case is only
            /// logged, and no counter changes. The used counters are never changed here.
            /// </summary>
            public void AddBoughtBoost(BoostType boostType, int amount)
            {
                switch (boostType)
                {
                    case BoostType.RemoveHinge:
                        removeHingeBoostsBought += amount;
                        break;
                    case BoostType.Fireball:
                        fireballBoostsBought += amount;
                        break;
                    case BoostType.BombRush:
                        bombRushBoostsBought += amount;
                        break;
                    default:
                        SBDebug.LogError("Invalid boost type", boostType.ToString());
                        break;
                }
            }
        }

        public class CoinsStatistics
        {
            public int coinsSpent;

            /// <summary>
            /// A single key, sp_coins, which holds the running total of coins spent.
            /// </summary>
            public void AddToTrackingParameters(Dictionary<string, object> dict)
            {
                dict["sp_coins"] = coinsSpent;
            }
        }
    }
}
