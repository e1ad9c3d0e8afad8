/*
 * The tabbed shop with coin, extras and boost tabs, built on BaseShopRoot. OnPostConstruct fills
 * the boost tab from unlocked features and subscribes to the buy signals of all three tabs.
 * OnSetupComplete fills the coin and extended-lives products; OnNoConnection makes both tabs show
 * a no-connection message instead. Coin and extended-lives clicks go to BuyShopItem, while a boost
 * click opens a boost dialog that can switch the view to the coins tab. Only coin purchases get
 * the flying-coins animation.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Alsanor.Services.InAppPurchase;
using UnityEngine;
using AlsanorCore;
using alsanor.spiritbubbles.gameplay;

namespace alsanor.spiritbubbles.application {
    public class TabbedShopRoot : BaseShopRoot {
        [Inject]
        public ICoinsShopDescriptionsConfig _coinsShopDescriptionsConfig { private get; set; }
        [Inject]
        public IBoostDescriptionConfig _boostDescriptionConfig { private get; set; }
        [Inject]
        public ConfigService _configService { private get; set; }
        [Inject]
        public AuxEnginesHolder _auxScenesHolder { private get; set; }

        public CoinsShopTab coinShopTab;
        public ExtrasShopTab extrasShopTab;
        public BoostsShopTab boostShopTab;
        public TabsPanel tabs;

        public override void OnPostConstruct() {
            base.OnPostConstruct();
            SetupBoostShop();
            AddListeners();
        }

        private void AddListeners() {
            coinShopTab.onBuyCoinsSignal.AddListener(HandleBuyCoinsButtonPressed);

            extrasShopTab.onBuyExtendedLivesSignal.AddListener(HandlePurchaseExtendedLivesPressed);

            boostShopTab.onBuyBoostSignal.AddListener(HandleBuyBoostButtonPressed);
        }

        /// <summary>
        /// A product id not found among the coin products yields nothing, so no animation plays for
        /// it.
        /// </summary>
        protected override IEnumerator OnPurchaseWasSuccessfulAnimationRoutine(string productId) {
            var coinProducts = _paymentService.GetCoinProducts();
            var coinProduct = coinProducts.Find(p => p.configEntry.productId == productId);
            if (coinProduct != null) {
                var totalCoins = coinProduct.configEntry.CalculateTotalCoins();

                var coinShopEntryPosition = coinShopTab.GetPositionOfCoinShopEntry(productId);
                var coinsButtonPosition = coinShopTab.GetCoinButtonScreenPosition();
                var animationSequence = _auxScenesHolder.flyingIconOverlayEngine.AnimateCoinsSequence(
                    totalCoins, coinShopEntryPosition, coinsButtonPosition, coinShopTab.coinSprite, true);

                yield return coinShopTab.AnimateCoins(productId, totalCoins, animationSequence);
            }
        }

        protected override void OnNoConnection() {
            coinShopTab.DisplayNoConnectionMessage();
            extrasShopTab.DisplayNoConnectionMessage();
        }

        protected override void OnSetupComplete() {
            // Both tabs switch back to their lists before being filled, which clears any
            // no-connection label.
            coinShopTab.ShowDisabledLabel(false);
            extrasShopTab.ShowDisabledLabel(false);

            var coinProducts = _paymentService.GetCoinProducts();
            coinShopTab.SetUpCoinProducts(coinProducts, _coinsShopDescriptionsConfig);

            var extendedLivesProduct = _paymentService.GetExtendedLivesProduct();
            var boughtExtendedLives = _userDataModel.GetInventory().GetLivesModel().GetHasBoughtExtendedLives();
            var livesConfig = _configService.GetConfig<LivesConfig>();
            // The extras tab needs both lives limits for its description text, and the ownership
            // flag to mark the row as bought.
            var extenedLivesElementData = new ExtrasShopTab.ExtendedLivesShopListElementData {
                product = extendedLivesProduct,
                alreadyBought = boughtExtendedLives,
                normalMaxLives = livesConfig.livesMax,
                extendedMaxLives = livesConfig.extendedLivesMax
            };
            extrasShopTab.SetUpProducts(extenedLivesElementData);
        }

        private void HandleBuyCoinsButtonPressed(string productId) {
            this.BuyShopItem(productId);
        }

        private void HandlePurchaseExtendedLivesPressed() {
            // When the offer is owned, MarkAsAlreadyBought hides the row's buy button, so reaching
            // this point only logs a warning and returns.
            if (_userDataModel.GetInventory().GetLivesModel().GetHasBoughtExtendedLives()) {
                SBDebug.LogWarning("Pressed extra lives button despite already owned");
                return;
            }

            // Keeps the flow and location of the current tracking data but sets cost 0 and the
            // true flag before BuyShopItem starts.
            var flowTrackingData = new PaymentFlowTrackingData(_flowTrackingData.flow,
                _flowTrackingData.location, 0, true);

            ConfigureFlowTrackingData(flowTrackingData);

            var extendedLivesProduct = _paymentService.GetExtendedLivesProduct();
            this.BuyShopItem(extendedLivesProduct.productId);
        }

        /// <summary>
        /// Lists only boosts whose unlock feature the player has unlocked, in BOOST_TYPES order. If
        /// none are unlocked, the tab is empty.
        /// </summary>
        private void SetupBoostShop() {
            var boostTypesForShop = new List<BoostType>();
            foreach (var boostType in BoostTypeHelper.BOOST_TYPES) {
                var featureName = UnlockableFeatures.GetFeatureForBoost(boostType);
                if (_userDataModel.progress.IsFeatureUnlocked(featureName)) {
                    boostTypesForShop.Add(boostType);
                }
            }

            boostShopTab.SetUpBoostProducts(boostTypesForShop, _boostDescriptionConfig);

        }

        private void HandleBuyBoostButtonPressed(BoostType boostType) {
            StartCoroutine(ShowPurchaseDialog(boostType));
        }

        /// <summary>
        /// Waits for the boost dialog to close. If the player chose to buy coins there, the coins
        /// tab is shown.
        /// </summary>
        private IEnumerator ShowPurchaseDialog(BoostType boostType) {
            var dialogCommand = _commandFactory.Get<ShowModalDialogCommand<BoostShopDialogRoot, BoostShopDialogRoot.UserAction>>();
            yield return dialogCommand.ExecuteAsync((BoostShopDialogRoot root) => {
                root.Setup(boostType, false);
            });
            if (dialogCommand.UserAction == BoostShopDialogRoot.UserAction.BuyCoins) {
                tabs.ShowCoinsTab();
            }
        }
    }
}
