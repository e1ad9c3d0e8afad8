/*
 * Shows the single extended-lives offer, or a disabled label in place of the scroll list when the
 * feature flag is off, the product is missing or there is no connection. The feature flag is
 * checked first in both SetUpProducts and DisplayNoConnectionMessage: when it is off, both show
 * the coming-soon text. Clicks on the row's buy button reach onBuyExtendedLivesSignal through the
 * binding made in Awake.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Alsanor.Services.InAppPurchase;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay;

namespace alsanor.spiritbubbles.application {
    public class ExtrasShopTab : ShopTab {
        /// <summary>
        /// Input for SetUpProducts; the two lives counts fill in the description text.
        /// </summary>
        public class ExtendedLivesShopListElementData {
            public Product product;
            public bool alreadyBought;
            public int normalMaxLives;
            public int extendedMaxLives;
        }

        public ScrollRect scrollRect;
        public TextMeshProUGUI disabledLabel;
        public ExtrasShopListElement extendedLivesElement;

        public ButtonSignal onBuyExtendedLivesSignal = new ButtonSignal();

        void Awake() {
            onBuyExtendedLivesSignal.BindToButton(extendedLivesElement.buyButton);
        }

        /// <summary>
        /// Passing true shows the label and hides the scroll list; passing false restores the list.
        /// </summary>
        public void ShowDisabledLabel(bool isEnabled) {
            scrollRect.gameObject.SetActive(!isEnabled);
            disabledLabel.gameObject.SetActive(isEnabled);
        }

        public void DisplayNoConnectionMessage() {
            if (FeatureFlagsContainer.Instance.purchaseExtendedLives == false) {
                DisplayComingSoonMessage();
                return;
            }

            ShowDisabledLabel(true);
            disabledLabel.text = L.Format(LocaKeys.SHOP_coin_shop_no_connection);
        }

        public void DisplayComingSoonMessage() {
            ShowDisabledLabel(true);
            disabledLabel.text = L.Format(LocaKeys.SHOP_coming_soon);
        }

        public void SetUpProducts(ExtendedLivesShopListElementData data) {
            if (FeatureFlagsContainer.Instance.purchaseExtendedLives == false) {
                DisplayComingSoonMessage();
                return;
            }
            
            // A null product means there is no extended-lives offer, which shows the coming-soon
            // text rather than an empty row.
            if (data.product != null) {
                ShowDisabledLabel(false);

                extendedLivesElement.ConfigureWithProduct(data.product);
                extendedLivesElement.productNameLabel.text = L.Format(LocaKeys.SHOP_extended_lives_product);
                extendedLivesElement.descriptionLabel.text = L.Format(LocaKeys.SHOP_extended_lives_in_shop, data.normalMaxLives, data.extendedMaxLives);

                // An owned offer stays listed, showing its marker instead of the buy button.
                if (data.alreadyBought) {
                    extendedLivesElement.MarkAsAlreadyBought();
                }
            } else {
                DisplayComingSoonMessage();
            }
        }
    }
}
