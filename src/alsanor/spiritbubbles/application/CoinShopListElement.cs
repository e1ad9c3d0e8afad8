/*
 * Fills one coins package row from a store product with its config entry and a package
 * description: icon, coin count, price, and the optional extra coins and best offer badges. The
 * price text comes from the base class's SanitizePrice using the product.
 */
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public class CoinShopListElement : ShopListElement
    {
        public Image icon;
        public TMPro.TextMeshProUGUI coinsLabel;
        public TMPro.TextMeshProUGUI extraCoinsLabel;
        public GameObject bestOfferPanel;
        public TMPro.TextMeshProUGUI bestOfferLabel;

        public void ConfigureWithProductConfigEntry(CoinsProductAndConfigEntry productAndConfigEntry, CoinsPackageDescription description)
        {
            icon.sprite = description.icon;
            coinsLabel.text = L.FormatNumber(productAndConfigEntry.configEntry.coins);
            priceLabel.text = SanitizePrice(productAndConfigEntry.product, priceLabel);

            // The extra coins label only appears for a positive bonus; zero or less hides it
            // without rewriting its text.
            bool hasExtraCoins = productAndConfigEntry.configEntry.extraCoins > 0;
            extraCoinsLabel.gameObject.SetActive(hasExtraCoins);
            if (hasExtraCoins)
            {
                extraCoinsLabel.text = L.Format(LocaKeys.SHOP_extra_label, productAndConfigEntry.configEntry.extraCoins);
            }

            // The badge is shown only for entries flagged as best offer, and its text is set only
            // then.
            bestOfferPanel.SetActive(productAndConfigEntry.configEntry.isBestOffer);
            if (productAndConfigEntry.configEntry.isBestOffer)
            {
                bestOfferLabel.text = L.Format(LocaKeys.SHOP_best_offer);
            }
        }
    }
}
