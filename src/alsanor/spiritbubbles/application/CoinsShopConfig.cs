/*
 * Describes the coin packages sold for real money plus one extra product for extended lives. The
 * product id list is built from the display order with the extended-lives id added at the end,
 * lookups by product id treat that extra item separately, and dollar prices come from their own
 * id-to-price map.
 */
using System.Collections.Generic;
using UnityObject = UnityEngine.Object;

namespace alsanor.spiritbubbles.application
{
    [System.Serializable]
    public class CoinsPackageConfigEntry
    {
        public string productId;
        public int coins;
        public int extraCoins;
        public bool isBestOffer;


        /// <summary>
        /// For example 1000 coins with 200 extra coins gives 1200.
        /// </summary>
        public int CalculateTotalCoins()
        {
            return this.coins + this.extraCoins;
        }
    }

    [System.Serializable]
    public class ExtraShopConfig
    {
        public string extendedLivesProductId;
    }

    [System.Serializable]
    public class CoinsShopConfig : IConfig
    {
        public Dictionary<string, CoinsPackageConfigEntry> entries = new Dictionary<string, CoinsPackageConfigEntry>();
        public Dictionary<string, float> productIdToUSDollar = new Dictionary<string, float>();
        public List<string> displayOrder = new List<string>();
        public ExtraShopConfig extraShopConfig = new ExtraShopConfig();

        // public

        public CoinsPackageConfigEntry GetEntryForId(string id)
        {
            // The extended-lives product has no coin package, so it gets an empty entry with zero
            // coins instead of the exception thrown for unknown ids.
            if (IsExtraShopItem(id))
            {
                return new CoinsPackageConfigEntry();
            }

            foreach (var entry in entries)
            {
                if (entry.Value.productId == id)
                {
                    return entry.Value;
                }
            }

            throw new UnityEngine.UnityException("No entry for product id" + id);
        }

        /// <summary>
        /// Display order comes first, followed by the extended-lives id when it is set; ids
        /// appearing in both are not filtered out.
        /// </summary>
        public List<string> GetAllProductIds()
        {
            var productIds = new List<string>();
            productIds.AddRange(displayOrder);

            if (!string.IsNullOrEmpty(extraShopConfig.extendedLivesProductId)) {
                productIds.Add(extraShopConfig.extendedLivesProductId);
            }

            return productIds;
        }

        public bool IsExtraShopItem(string productId) {
            return productId == extraShopConfig.extendedLivesProductId;
        }

        public float GetUSDollarPriceForId(string productId)
        {
            // A missing price is logged and reported as 0 instead of throwing.
            if(!productIdToUSDollar.ContainsKey(productId)) {
                SBDebug.LogError("No dollar price found for product ID", productId);
                return 0f;
            }

            return productIdToUSDollar[productId];
        }
    }
}
