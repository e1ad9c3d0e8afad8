/*
 * Base for shop rows with a price label and a buy button. ConfigureWithProduct and the static
 * SanitizePrice both turn a store price into text that the label's font can draw.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Services.InAppPurchase;
using System.Collections.Generic;

namespace alsanor.spiritbubbles.application {
    public class ShopListElement : MonoBehaviour {
        [SerializeField]
        public TextMeshProUGUI priceLabel;

        [SerializeField]
        public Button buyButton;

        /// <summary>
        /// Sets priceLabel to the product's price in a form the label's font can display.
        /// </summary>
        public void ConfigureWithProduct(Product product) {
            string sanitizedValue = product.priceText;
            List<char> missingChars = new List<char>();
            if (priceLabel.font.HasCharacters(sanitizedValue, out missingChars) == false) {
                missingChars.ForEach(delegate(char c) {
                    sanitizedValue = sanitizedValue.Replace(new string(new char[] { c }), string.Empty);
                });
                sanitizedValue = product.currencyCode + " " + sanitizedValue;
            }
            priceLabel.text = sanitizedValue;

            priceLabel.text = SanitizePrice(product, priceLabel);
        }

        /// <summary>
        /// Sanitizes the Priceformat.
        /// Removes characters the label's font cannot display and prefixes the currency code instead.
        /// </summary>
        public static string SanitizePrice(Product product, TextMeshProUGUI label) {
            string sanitizedValue = product.priceText;
            List<char> missingChars = new List<char>();
            // Example: if the font lacks the euro sign, "€4.99" becomes "4.99" and then "EUR
            // 4.99". Replace removes every occurrence of a missing character, and the currency
            // prefix is only added when something was missing.
            if (label.font.HasCharacters(sanitizedValue, out missingChars) == false) {
                missingChars.ForEach(delegate(char c) {
                    sanitizedValue = sanitizedValue.Replace(new string(new char[] { c }), string.Empty);
                });
                sanitizedValue = product.currencyCode + " " + sanitizedValue;
            }
            return sanitizedValue;
        }
    }
}
