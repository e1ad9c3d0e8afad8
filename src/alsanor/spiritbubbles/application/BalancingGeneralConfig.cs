/*
 * Holds balancing values read from configuration: one-time coin rewards per level tier, a boost
 * setting, and a separate list of factory upgrade tiers for each of three resource rarities.
 * Reward lookups take a 1-based tier, while factory lookups take a 0-based tier index together
 * with a resource type that selects the list. The list-returning methods hand out new lists, so
 * callers can add or remove entries without changing the config's own lists.
 */
using System.Collections.Generic;
using UnityEngine;


namespace alsanor.spiritbubbles.application
{
    [System.Serializable]
    public class LevelTierRewards
    {
        public int coins;
    }

    [System.Serializable]
    public class BalancingBoostConfig
    {
        public int bombRushBombCount;
    }

    [System.Serializable]
    public class FactoryUpgradeTier
    {
        public int priceCoins;
        public float resourcesPerMinute;
        public int capacity;
    }

    [System.Serializable]
    public class BalancingGeneralConfig : IConfig
    {
        public List<LevelTierRewards> oneTimeRewards;
        public BalancingBoostConfig boosts;
        public List<FactoryUpgradeTier> commonFactoryUpgradeTiers;
        public List<FactoryUpgradeTier> rareFactoryUpgradeTiers;
        public List<FactoryUpgradeTier> epicFactoryUpgradeTiers;


        // public 

        public LevelTierRewards GetOneTimeRewardsByTier(int tier)
        {
            // Reward tiers are 1-based: tier 1 reads index 0, and tier 0, a negative tier or any
            // tier past the list's end returns null instead of throwing.
            int arrayIndex = tier - 1;

            if (arrayIndex >= 0 && arrayIndex < oneTimeRewards.Count)
            {
                return oneTimeRewards[arrayIndex];
            }

            return null;
        }

        public List<LevelTierRewards> GetAllRewards()
        {
            return new List<LevelTierRewards>(oneTimeRewards);
        }

        /// <summary>
        /// Picks the upgrade list for a rarity; any Resource.Type other than Common, Rare and Epic
        /// throws a UnityException, and so does every public factory method below that calls this.
        /// </summary>
        List<FactoryUpgradeTier> GetTierList(Resource.Type type)
        {
            switch (type)
            {
                case Resource.Type.Common: return commonFactoryUpgradeTiers;
                case Resource.Type.Rare: return rareFactoryUpgradeTiers;
                case Resource.Type.Epic: return epicFactoryUpgradeTiers;
                default: throw new UnityException("Resource type not found: " + type);
            }
        }

        public bool IsValidFactoryUpgradeTier(int tierIndex, Resource.Type type)
        {
            // Compares the index against the chosen list's length, so with three tiers the indices
            // 0 to 2 pass and 3 does not.
            return (tierIndex < GetTierList(type).Count);
        }

        public FactoryUpgradeTier GetFactoryUpgradeTier(int tierIndex, Resource.Type type)
        {
            List<FactoryUpgradeTier> tiers = GetTierList(type);
            // Indexes the list directly, so an index outside it throws instead of returning null
            // as GetOneTimeRewardsByTier does.
            return tiers[tierIndex];
        }

        public List<FactoryUpgradeTier> GetFactoryUpgradeTiers(Resource.Type type)
        {
            return new List<FactoryUpgradeTier>(GetTierList(type));
        }
    }
}
