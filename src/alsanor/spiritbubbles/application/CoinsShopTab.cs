/*
 * Builds the coin package list from products paired with their descriptions and keeps a map from
 * product id to row, so a bought row's screen position can be found later. It switches between the
 * list and a disabled label for the no-connection case. Buy clicks dispatch the product id on
 * onBuyCoinsSignal, and AnimateCoins counts up the coin label over the length of a tween sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Alsanor.Services.InAppPurchase;
using alsanor.spiritbubbles.foundation;
using TMPro;

namespace alsanor.spiritbubbles.application {
    public class CoinsShopTab : ShopTab {
        public Camera uiCamera;
        public BuyCoinsButton buyCoinsButton;
        public Sprite coinSprite;
        public TextMeshProUGUI disabledLabel;
        public VerticalLayoutGroup contentPanel;
        public CoinShopListElement elementPrefab;

        public ButtonSignal<string> onBuyCoinsSignal = new ButtonSignal<string>();

        /// <summary>
        /// Filled by SetUpCoinProducts. Add throws ArgumentException when a product id is already
        /// present, for example when the same id appears twice in the product list.
        /// </summary>
        private Dictionary<string, CoinShopListElement> productIdToListElement = new Dictionary<string, CoinShopListElement>();

        public void Awake() {
            elementPrefab.gameObject.SetActive(false);
        }

        /// <summary>
        /// Passing true shows the label and hides the list; passing false does the opposite, so
        /// exactly one of the two is visible.
        /// </summary>
        public void ShowDisabledLabel(bool active) {
            disabledLabel.gameObject.SetActive(active);
            contentPanel.gameObject.SetActive(!active);
        }

        public void SetUpCoinProducts(List<CoinsProductAndConfigEntry> products, ICoinsShopDescriptionsConfig coinShopDescription) {
            foreach (var productConfigPair in products) {
                var product = productConfigPair.product;
                var productDescription = coinShopDescription.GetDescriptionForId(product.productId);
                // A product without a description gets no row and no map entry, so a later
                // position lookup for that id throws.
                if (productDescription == null) {
                    SBDebug.LogError("No coin package description for id.", product.productId);
                    continue;
                }

                var coinsElement = Instantiate(elementPrefab);

                coinsElement.transform.SetParent(contentPanel.transform, false);
                coinsElement.gameObject.SetActive(true);

                coinsElement.ConfigureWithProductConfigEntry(productConfigPair, productDescription);

                coinsElement.buyButton.onClick.AddListener(() => {
                    onBuyCoinsSignal.Dispatch(product.productId);
                });

                productIdToListElement.Add(product.productId, coinsElement);
            }
        }

        public void DisplayNoConnectionMessage() {
            ShowDisabledLabel(true);
            disabledLabel.text = L.Format(LocaKeys.SHOP_coin_shop_no_connection);
        }
        
        public Coroutine AnimateCoins(string productId, int coinsAmount, Sequence sequence) {
            return StartCoroutine(AnimateCoinsRoutine(productId, coinsAmount, sequence));
        }

        private IEnumerator AnimateCoinsRoutine(string productId, int coinsAmount, Sequence sequence) {
            // Duration(true) includes loops, so the count-up runs for the sequence's full play
            // time and ends together with the flying coins.
            buyCoinsButton.coinsLabel.CountUpCoins(coinsAmount, sequence.Duration(true));
            yield return sequence.WaitForCompletion();
        }

        public Vector2 GetPositionOfCoinShopEntry(string productId) {
            // The indexer throws KeyNotFoundException for an id that has no row. The icon's world
            // position is converted to screen pixels with the UI camera.
            var coinsListElementPosition = productIdToListElement[productId].icon.transform.position;
            return uiCamera.WorldToScreenPoint(coinsListElementPosition);
        }

        public Vector2 GetCoinButtonScreenPosition() {
            return uiCamera.WorldToScreenPoint(buyCoinsButton.transform.position);
        }
    }
}
