/*
 * A shop row with name and description labels. Once marked as bought, it swaps its buy button for
 * the alreadyBought marker; the price label and buy button come from ShopListElement.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Alsanor.Services.InAppPurchase;

namespace alsanor.spiritbubbles.application {
    public class ExtrasShopListElement : ShopListElement {
        [SerializeField]
        public TextMeshProUGUI productNameLabel;
        [SerializeField]
        public TextMeshProUGUI descriptionLabel;
        [SerializeField]
        public RectTransform alreadyBought;

        public void MarkAsAlreadyBought() {
            alreadyBought.gameObject.SetActive(true);
            buyButton.gameObject.SetActive(false);
        }
    }
}
