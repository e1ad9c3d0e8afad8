/*
 * The out-of-lives dialog, built on BaseShopRoot, offers three ways back to lives. The first is a
 * coin refill that spends the configured cost and adds one life for each slot of the current
 * maximum. The second is a one-time extended-lives purchase, and the third is a rewarded video
 * when ads are enabled for this player. OnPostConstruct wires the refill, coins and video buttons
 * and starts polling the video service. OnSetupComplete decides whether the extended-lives panel
 * shows, and OnNoConnection hides it. Tracking uses the values from ConfigureLocationForTracking;
 * until that is called, they are an empty location and level -1.
 */
using System;
using System.Collections;
using DG.Tweening;
using TMPro;
using Alsanor.Services.InAppPurchase;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.foundation;
using UnityEngine;
using UnityEngine.UI;
using AlsanorCore;

namespace alsanor.spiritbubbles.application {
    public class OutOfLivesRoot : BaseShopRoot {
        [Inject]
        public ConfigService _configService { private get; set; }
        [Inject]
        public FeatureFlags _featureFlags { private get; set; }
        [Inject]
        public IVideoAdsService _videoAdsService { private get; set; }

        public BuyCoinsButton buyCoinsButton;
        public TextMeshProUGUI refillPriceLabel;
        public Button refillLivesButton;
        public TextMeshProUGUI numberOfHeartsLabel;
        public GameObject livesBGPanel;

        [Header("Extend Lives")]
        public GameObject buyExtendedLivesPanel;
        public Button buyExtendedLivesButton;
        public TextMeshProUGUI extendedLivesButtonLabel;
        public TextMeshProUGUI extendedLivesButtonPriceLabel;

        [Header("Watch Video")]
        public GameObject watchVideoPanel;
        public Button watchVideoButton;
        public GameObject videosAvailablePanel;
        public GameObject videosAvailableButtonLabel;
        public GameObject videosNotAvailablePanel;

        /// <summary>
        /// Read once in OnPostConstruct from LivesShopConfig, and used both for the price label and
        /// for the actual spend.
        /// </summary>
        private int _refillCost;
        private string _locationForTracking = string.Empty;
        private int _levelId = -1;

        /// <summary>
        /// Handle of the running video-button poll, kept so it can be stopped before restarting and
        /// while a video plays.
        /// </summary>
        private Coroutine _updateWatchVideoButtonRoutine;

        public OutOfLivesRoot() { }

        public void ConfigureLocationForTracking(string locationForTracking, int levelId) {
            _locationForTracking = locationForTracking;
            _levelId = levelId;
        }

        private int GetLivesMax() {
            var livesModel = _userDataModel.GetInventory().GetLivesModel();
            var livesMax = _configService.GetConfig<LivesConfig>().GetLivesMax(livesModel);
            return livesMax;
        }

        private bool GetHasBoughtExtendedLives() {
            var livesModel = _userDataModel.GetInventory().GetLivesModel();
            return livesModel.GetHasBoughtExtendedLives();
        }

        public override void OnPostConstruct() {
            base.OnPostConstruct();
            var livesConfig = _configService.GetConfig<LivesShopConfig>();
            _refillCost = livesConfig.refillCost;
            var livesMax = GetLivesMax();

            refillLivesButton.AddClickListener(HandleRefillLivesButtonPressed);

            // The coins label is bound to the inventory, and pressing the coins button opens the
            // coins shop with refill tracking data.
            buyCoinsButton.coinsLabel.SetupWithUserInventory(_userDataModel.GetInventory());
            buyCoinsButton.buyButtonPressedSignal.AddListener(() => HandleCoinsButtonPressed());
            refillPriceLabel.text = L.FormatNumber(_refillCost);
            numberOfHeartsLabel.text = L.Format(LocaKeys.GENERAL_x_label, livesMax);

            buyExtendedLivesButton.AddClickListener(HandleExtendedLivesButtonPressed);

            watchVideoButton.AddClickListener(HandleWatchVideoButtonPressed);
            SetupWatchVideoPanel();
        }

        protected override void OnNoConnection() {
            SetExtendedLivesPanelActive(false);
        }

        protected override void OnSetupComplete() {
            SetupExtendedLivesPanel();
        }

        private void HandleRefillLivesButtonPressed() {
            StartCoroutine(RefillLivesRoutine());
        }

        /// <summary>
        /// livesMax is read before the spend. If the spend fails, nothing else happens and the
        /// dialog stays open. Example: with a maximum of 5, a successful spend runs five
        /// AddLiveCommands stamped with the current UTC time and then dismisses the dialog.
        /// </summary>
        private IEnumerator RefillLivesRoutine() {
            var trackingData = new SpendHardCurrencyTrackingData("refill_lives", 1, "refill_lives",
                _refillCost, _locationForTracking);
            var livesMax = GetLivesMax();

            var spendCoinsCommand = _commandFactory.Get<SpendCoinsCommand>();
            yield return spendCoinsCommand.ExecuteAsync(_refillCost, trackingData);

            if (spendCoinsCommand.WasSuccessful) {
                _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.LIVES_REFILLED);
                for (int i = 0; i < livesMax; i++) {
                    _commandFactory.Get<AddLiveCommand>().Execute(DateTime.UtcNow);
                }

                Dismiss();
            }
        }

        private void HandleCoinsButtonPressed() {
            // The coins shop flow is tracked with the refill cost as its amount and the false
            // flag.
            var trackingData = new PaymentFlowTrackingData("refill_lives",
                _locationForTracking, _refillCost, false);
            _commandFactory.Get<ShowCoinsShopCommand>().ExecuteAsync(trackingData);
        }

        private void SetupExtendedLivesPanel() {
            var product = _paymentService.GetExtendedLivesProduct();
            // The panel needs a store product, the feature flag and no earlier purchase. If any
            // condition is missing, the panel is hidden and the lives background shows instead.
            if (product != null &&
                _featureFlags.purchaseExtendedLives &&
                GetHasBoughtExtendedLives() == false) {

                SetExtendedLivesPanelActive(true);
                int livesMaxExtended = _configService.GetConfig<LivesConfig>().extendedLivesMax;
                extendedLivesButtonLabel.text = L.Format(LocaKeys.SHOP_extended_lives_in_out_of_lives, livesMaxExtended);
                extendedLivesButtonPriceLabel.text = ShopListElement.SanitizePrice(product, extendedLivesButtonPriceLabel);
            } else {
                SetExtendedLivesPanelActive(false);
            }
        }

        /// <summary>
        /// The extended-lives panel and the lives background panel are kept mutually exclusive.
        /// </summary>
        private void SetExtendedLivesPanelActive(bool active) {
            buyExtendedLivesPanel.SetActive(active);
            livesBGPanel.SetActive(!active);
        }

        private void HandleExtendedLivesButtonPressed() {
            // Tracking for this flow uses cost 0 and the true flag, and it is set before
            // BuyShopItem starts the purchase.
            var flowTrackingData = new PaymentFlowTrackingData("refill_lives",
                _locationForTracking, 0, true);
            ConfigureFlowTrackingData(flowTrackingData);

            var extendedLivesProduct = _paymentService.GetExtendedLivesProduct();
            // The button is only shown when SetupExtendedLivesPanel found a product, and this
            // lookup relies on that.
            BuyShopItem(extendedLivesProduct.productId);
        }

        private void SetupWatchVideoPanel() {
            var config = _configService.GetConfig<VideoAdsConfig>();
            var tierPath = _userDataModel.progress.GetMaxTierPath();
            // Example: with requiredLevelsBeaten at 10, City 1 with Level 9 hides the panel and
            // Level 10 shows it. Any City above 1 shows it whatever the Level.
            var isPremiumUser = tierPath.City > 1 || (tierPath.Level >= config.livesRefill.requiredLevelsBeaten);
            if (_featureFlags.videoAds && config.livesRefill.isEnabled && isPremiumUser) {
                watchVideoPanel.SetActive(true);
                UpdateWatchVideoButton();
            } else {
                watchVideoPanel.SetActive(false);
            }
        }

        /// <summary>
        /// Stopping the previous handle first keeps only one poll loop alive. The routine calls
        /// back here itself, so this also schedules each following poll.
        /// </summary>
        private void UpdateWatchVideoButton() {
            if (_updateWatchVideoButtonRoutine != null) {
                StopCoroutine(_updateWatchVideoButtonRoutine);
            }
            _updateWatchVideoButtonRoutine = StartCoroutine(UpdateWatchVideoButtonRoutine());
        }

        /// <summary>
        /// Resets both panels, then shows the available panel with an interactable button only in
        /// the OffersAvailable state; every other state disables the button. It polls again after
        /// 0.3 s of real time, so it keeps updating while the game's time scale is zero.
        /// </summary>
        private IEnumerator UpdateWatchVideoButtonRoutine() {
            videosAvailablePanel.SetActive(false);
            videosNotAvailablePanel.SetActive(false);

            var serviceState = _videoAdsService.GetState();
            switch (serviceState) {
                case VideoAdsService.State.OffersAvailable:
                    watchVideoButton.interactable = true;
                    videosAvailableButtonLabel.SetActive(true);
                    videosAvailablePanel.SetActive(true);
                    break;
                default:
                    watchVideoButton.interactable = false;
                    videosNotAvailablePanel.SetActive(true);
                    break;
            }
            yield return new WaitForSecondsRealtime(0.3f);
            UpdateWatchVideoButton();
        }

        private void HandleWatchVideoButtonPressed() {
            StartCoroutine(HandleWatchVideoButtonRoutine());
        }

        /// <summary>
        /// On success the poll stays stopped, the dialog is set to DismissOnResume and a success
        /// dialog is shown. Any other result restarts polling, which restores the button state.
        /// </summary>
        private IEnumerator HandleWatchVideoButtonRoutine() {
            if (_updateWatchVideoButtonRoutine != null) {
                StopCoroutine(_updateWatchVideoButtonRoutine); // if this is not stopped, buttons will get disabled and enabled by the routine
            }

            watchVideoButton.interactable = false;
            videosAvailableButtonLabel.SetActive(false);

            var showVideoAdCommand = _commandFactory.Get<ShowVideoAdCommand>();
            yield return showVideoAdCommand.ExecuteAsync("out_of_lives", _levelId);
            var result = showVideoAdCommand.Result;

            switch (result) {
                case ShowVideoAdCommand.ShowResult.Success:
                    DismissOnResume();
                    yield return _commandFactory.Get<ShowModalDialogCommand<VideoAdSuccessfulRoot>>().ExecuteAsync(delegate (VideoAdSuccessfulRoot root) {
                        root.Configure(L.Format(LocaKeys.SHOP_video_ad_successful_life_refilled));
                    });
                    yield break;
                default:
                    UpdateWatchVideoButton();
                    break;
            }
        }
    }
}
