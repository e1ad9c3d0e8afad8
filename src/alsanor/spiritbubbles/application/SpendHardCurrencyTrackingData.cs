/*
 * An immutable record of one hard-currency spend for tracking: item type, name and amount, coins
 * spent, location and an optional building identifier.
 */
namespace alsanor.spiritbubbles.application
{
    public class SpendHardCurrencyTrackingData
    {
        public readonly string type;
        public readonly int amountBought;
        public readonly string itemName;
        public readonly int coinsSpent;
        public readonly string location;
        public readonly string buildingIdentifier;

        /// <summary>
        /// buildingIdentifier defaults to an empty string when omitted.
        /// </summary>
        public SpendHardCurrencyTrackingData(string type, int amountBought, string itemName, int coinsSpent, string location, string buildingIdentifier = "")
        {
#pragma warning disable
            this.type = type;
            this.amountBought = amountBought;
            this.itemName = itemName;
            this.coinsSpent = coinsSpent;
            this.location = location;
            this.buildingIdentifier = buildingIdentifier;
        }

        /// <summary>
        /// Copies every field from trackingData except location, which takes the given value; the
        /// source object is left unchanged.
        /// </summary>
        public SpendHardCurrencyTrackingData(SpendHardCurrencyTrackingData trackingData, string location)
        {
            this.type = trackingData.type;
            this.amountBought = trackingData.amountBought;
            this.itemName = trackingData.itemName;
            this.coinsSpent = trackingData.coinsSpent;
            this.buildingIdentifier = trackingData.buildingIdentifier;
            this.location = location;
        }
#pragma warning restore
    }
}
