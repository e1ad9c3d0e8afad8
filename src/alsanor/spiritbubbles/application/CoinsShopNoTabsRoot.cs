/*
 * A coins-only shop screen built on BaseShopRoot. Once setup completes, it fills the coins tab
 * with the payment service's coin products; without a connection it shows a message instead. Buy
 * clicks become BuyShopItem calls for the clicked product id. After a successful purchase, coins
 * fly from the bought row to the coins button while the coin label counts up.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Alsanor.Services.InAppPurchase;
using UnityEngine;
using AlsanorCore;

namespace alsanor.spiritbubbles.application {
    public class CoinsShopNoTabsRoot : BaseShopRoot {
        [Inject]
        public ICoinsShopDescriptionsConfig _coinsShopDescriptionsConfig { private get; set; }
        [Inject]
        public AuxEnginesHolder _auxScenesHolder { private get; set; }

        public CoinsShopTab coinShopTab;

        public override void OnPostConstruct() {
            base.OnPostConstruct();
            coinShopTab.onBuyCoinsSignal.AddListener(HandleBuyCoinsButtonPressed);
        }

        private void HandleBuyCoinsButtonPressed(string productId) {
            this.BuyShopItem(productId);
        }

        /// <summary>
        /// Looks up the bought product by id to get its coin total. It turns the row icon and the
        /// coins button into screen points, then waits until the flying-coin sequence and the
        /// count-up have both finished.
        /// </summary>
        protected override IEnumerator OnPurchaseWasSuccessfulAnimationRoutine(string productId) {
            var coinProducts = _paymentService.GetCoinProducts();
            var coinProduct = coinProducts.Find(p => p.configEntry.productId == productId);
            var totalAmount = coinProduct.configEntry.CalculateTotalCoins();

            var coinShopEntryPosition = coinShopTab.GetPositionOfCoinShopEntry(productId);
            var coinsButtonPosition = coinShopTab.GetCoinButtonScreenPosition();
            var animationSequence = _auxScenesHolder.flyingIconOverlayEngine.AnimateCoinsSequence(
                totalAmount, coinShopEntryPosition, coinsButtonPosition, coinShopTab.coinSprite, true);

            yield return coinShopTab.AnimateCoins(productId, totalAmount, animationSequence);
        }

        protected override void OnSetupComplete() {
            coinShopTab.ShowDisabledLabel(false);

            var coinProducts = _paymentService.GetCoinProducts();
            coinShopTab.SetUpCoinProducts(coinProducts, _coinsShopDescriptionsConfig);
        }

        protected override void OnNoConnection() {
            coinShopTab.DisplayNoConnectionMessage();
        }
    }
}
