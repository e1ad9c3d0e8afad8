/*
 * Describes the boost shop for three boost types, each with a dictionary of purchasable items
 * giving id, price and amount, and a separate list giving the order in which they are shown. The
 * boost type selects the dictionary or the order list through switch statements that throw a
 * UnityException for any other type. A single item is found by scanning the chosen dictionary for
 * a matching id field.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.gameplay;
using UnityObject = UnityEngine.Object;

namespace alsanor.spiritbubbles.application
{
    [System.Serializable]
    public class BoostShopItemConfig
    {
        public string id;
        public int price;
        public int amount;
    }

    [System.Serializable]
    public class BoostShopConfig : IConfig
    {
        /// <summary>
        /// Dictionary keys and the items' id fields are separate values;
        /// GetBoostShopItemConfigForId matches on the id field, not on the key.
        /// </summary>
        public Dictionary<string, BoostShopItemConfig> removeHingeBoosts = new Dictionary<string, BoostShopItemConfig>();
        public List<string> removeHingeBoostsDisplayOrder = new List<string>();
        public Dictionary<string, BoostShopItemConfig> fireballBoosts = new Dictionary<string, BoostShopItemConfig>();
        public List<string> fireballBoostsDisplayOrder = new List<string>();
        public Dictionary<string, BoostShopItemConfig> bombRushBoosts = new Dictionary<string, BoostShopItemConfig>();
        public List<string> bombRushBoostsDisplayOrder = new List<string>();


        /// <summary>
        /// Linear search over the chosen dictionary's values: the first item whose id equals the
        /// argument is returned, and no match throws instead of returning null.
        /// </summary>
        public BoostShopItemConfig GetBoostShopItemConfigForId(BoostType boostType, string id)
        {
            var boostConfigs = GetBoostConfigs(boostType);
            foreach (var entry in boostConfigs)
            {
                if (entry.Value.id == id)
                {
                    return entry.Value;
                }
            }

            throw new UnityEngine.UnityException("No entry for id" + id);
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, so a caller that edits it changes the
        /// config.
        /// </summary>
        public List<string> GetDisplayOrder(BoostType boostType)
        {
            switch (boostType)
            {
                case BoostType.RemoveHinge: return removeHingeBoostsDisplayOrder;
                case BoostType.Fireball: return fireballBoostsDisplayOrder;
                case BoostType.BombRush: return bombRushBoostsDisplayOrder;
                default: throw new UnityEngine.UnityException("Invalid boost type: " + boostType);
            }
        }


        // private

        Dictionary<string, BoostShopItemConfig> GetBoostConfigs(BoostType boostType)
        {
            switch (boostType)
            {
                case BoostType.RemoveHinge: return removeHingeBoosts;
                case BoostType.Fireball: return fireballBoosts;
                case BoostType.BombRush: return bombRushBoosts;
                default: throw new UnityEngine.UnityException("Invalid boost type: " + boostType);
            }
        }
    }
}
