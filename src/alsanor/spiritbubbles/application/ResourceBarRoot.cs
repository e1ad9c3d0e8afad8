/*
 * Top resource bar that shows coins, lives, city resources and an optional daily challenge panel,
 * and exposes them through IResourceBarEngine. OnPostConstruct binds each widget to the user's
 * inventory and progress, points the buy buttons at shop commands and subscribes to the daily
 * challenge tick and time-up signals; OnDestroy removes those signals. The CountUp methods fly
 * icons from a screen origin toward the bar while the labels count up, and they return Coroutines
 * that callers can yield on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.foundation;
using Random = UnityEngine.Random;
using Void = Substance.Game.Void;

namespace alsanor.spiritbubbles.application
{
    public class ResourceBarRoot : SceneRoot, IResourceBarEngine
    {
        [Inject] public UserDataModel _userDataModel { private get; set; }
        [Inject] public CommandFactory _commandFactory { private get; set; }
        [Inject] public ConfigService _configService { private get; set; }
        [Inject] public IDailyChallengeItemDescriptionsConfig _dailyChallengeItemDescriptionConfig { private get; set; }
        [Inject] public FeatureFlags _featureFlags { private get; set; }
        [Inject] public AuxEnginesHolder _auxScenesHolder { private get; set; }
        [Inject] public CitySignals _citySignals { private get; set; }


        public BuyLivesButton buyLivesButton;
        public BuyCoinsButton buyCoinsButton;
        public Sprite coinsSprite;
        
        public Camera uiCamera;

        public ResourceBarPanel resourceBarPanel;
        public ResourceDescriptionConfig resourceDescriptions;
        public DailyChallengePanel dailyChallengePanel;

        public override void OnPostConstruct()
        {
            var livesConfig = _configService.GetConfig<LivesConfig>();

            buyCoinsButton.coinsLabel.SetupWithUserInventory(_userDataModel.inventory);
            buyCoinsButton.buyButtonPressedSignal.AddListener(HandleBuyCoinsButtonPressed);

            buyLivesButton.SetupWithUserInventory(_userDataModel.GetInventory(), livesConfig);
            buyLivesButton.buyButtonPressed.AddListener(HandleBuyLivesButtonPressed);

            SetupDailyChallengePanel();
            resourceBarPanel.SetupWithCityProgress(_userDataModel.progress.GetCurrentCityProgress(),
                resourceDescriptions);
            uiCamera.depth = UICameraDepthHelper.GetUICameraDepthViaSceneRoot(this);
        }

        private void SetupDailyChallengePanel()
        {
            dailyChallengePanel.detailsButtonPressedSignal.AddListener(HandleDailyChallengeButtonPressed);

            // These listeners are added even when the panel ends up hidden. The tick handler
            // therefore checks whether the panel is active before updating it.
            _citySignals.dailyChallengeSignals.timeUpDailyChallenge.AddListener(DailyChallengeTimeIsUp);
            _citySignals.dailyChallengeSignals.tickDailyChallenge.AddListener(UpdateDailyChallengeTimer);

            // The panel is configured only when the feature flag is on and the user has unlocked
            // the feature. Otherwise the panel is deactivated.
            if (_featureFlags.dailyChallenge
                && _userDataModel.progress.IsFeatureUnlocked(UnlockableFeatures.DAILY_CHALLENGE))
            {
                dailyChallengePanel.Setup(
                    _userDataModel.inventory.dailyChallengeModel,
                    _configService.GetConfig<DailyChallengeConfig>(),
                    _dailyChallengeItemDescriptionConfig,
                    uiCamera);
            }
            else
            {
                dailyChallengePanel.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Removes the listeners added in SetupDailyChallengePanel, so the shared signals stop
        /// calling into this destroyed object.
        /// </summary>
        private void OnDestroy()
        {
            _citySignals.dailyChallengeSignals.timeUpDailyChallenge.RemoveListener(DailyChallengeTimeIsUp);
            _citySignals.dailyChallengeSignals.tickDailyChallenge.RemoveListener(UpdateDailyChallengeTimer);
        }

        public Camera GetCamera()
        {
            return uiCamera;
        }

        public ResourceBarPanel GetResourceBarPanel()
        {
            return resourceBarPanel;
        }

        public DailyChallengePanel GetDailyChallengePanel()
        {
            return dailyChallengePanel;
        }

        public void FreezeDisplayAmountLabels()
        {
            buyCoinsButton.coinsLabel.FreezeDisplayLabel();
            resourceBarPanel.FreezeDisplayLabels();
        }

        public void UnfreezeDisplayAmountLabels()
        {
            buyCoinsButton.coinsLabel.UnfreezeDisplayLabel();
            resourceBarPanel.UnfreezeDisplayLabels();
        }

        /// <summary>
        /// Applies the same check as SetupDailyChallengePanel but adds no listeners, so it can be
        /// called repeatedly without duplicating subscriptions.
        /// </summary>
        public void RefreshDailyChallengePanel()
        {
            if (_featureFlags.dailyChallenge
                && _userDataModel.progress.IsFeatureUnlocked(UnlockableFeatures.DAILY_CHALLENGE))
            {
                dailyChallengePanel.Setup(
                    _userDataModel.inventory.dailyChallengeModel,
                    _configService.GetConfig<DailyChallengeConfig>(),
                    _dailyChallengeItemDescriptionConfig,
                    uiCamera);
            }
            else
            {
                dailyChallengePanel.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Looks up the screen position of each resource type in the panel and builds the
        /// flying-icon sequence toward those positions. It then hands that sequence to the panel,
        /// which returns the coroutine that counts the labels up.
        /// </summary>
        public Coroutine CountUpResources(ResourceCollection collection, Vector2 origin)
        {
            var toPositions = resourceBarPanel.GetResourceTypeToScreenPosition();
            var animTweenSequence = _auxScenesHolder.flyingIconOverlayEngine.AnimateResourcesSequence(collection, origin, toPositions);
            return resourceBarPanel.CountUpResources(collection, origin, animTweenSequence);
        }

        public Coroutine CountUpDailyChallengeItem(
            GameplayResultsParameters.DailyChallengeItem dailyChallengeItem,
            Vector2 origin)
        {
            // Returns null when the item was not found. Yielding null inside a coroutine waits
            // just one frame, so the combined routine still works.
            return dailyChallengeItem.wasItemFound
                ? _auxScenesHolder.flyingIconOverlayEngine.AnimateDailyChallengeItem(
                    dailyChallengeItem,
                    origin,
                    dailyChallengePanel.GetItemLocation())
                : null;
        }

        public Coroutine CountUpCoins(int amount, Vector2 origin)
        {
            return StartCoroutine(CountUpCoinsRoutine(amount, origin));
        }

        private IEnumerator CountUpCoinsRoutine(int amount, Vector2 origin)
        {
            // Converts the coin label's world position to screen space through the UI camera,
            // giving the flying coins a screen-space target.
            var toPosition = uiCamera.WorldToScreenPoint(buyCoinsButton.coinsLabel.transform.position);
            var sequence = _auxScenesHolder.flyingIconOverlayEngine.AnimateCoinsSequence(amount, origin, toPosition, coinsSprite);
            // Duration(true) includes loops, so the label counts up over the whole flight and
            // finishes as the coins arrive.
            buyCoinsButton.coinsLabel.CountUpCoins(amount, sequence.Duration(true));
            // Resumes once the sequence has completed.
            yield return sequence.WaitForCompletion();
        }

        public Coroutine CountUpBoosts(List<Boost> boosts, Vector2 origin)
        {
            return StartCoroutine(CountUpBoostsRoutine(boosts, origin));
        }

        private IEnumerator CountUpBoostsRoutine(List<Boost> boosts, Vector2 origin)
        {
            yield return _auxScenesHolder.flyingIconOverlayEngine.AnimateBoostsSequence(boosts, origin);
        }

        public Coroutine CountUpCoinsResourcesAndDailyChallengeItem(int coinAmount,
            ResourceCollection resourceCollection, GameplayResultsParameters.DailyChallengeItem dailyChallengeItem,
            Vector2 origin)
        {
            return StartCoroutine(CountUpCoinsResourcesAndDailyChallengeItemRoutine(coinAmount,
                resourceCollection, dailyChallengeItem, origin));
        }

        private IEnumerator CountUpCoinsResourcesAndDailyChallengeItemRoutine(int coinAmount,
            ResourceCollection resourceCollection, GameplayResultsParameters.DailyChallengeItem dailyChallengeItem,
            Vector2 origin)
        {
            // All three animations start before any yield, so they run side by side. For example,
            // if coins take 1.2 s and resources 0.8 s, the routine ends after about 1.2 s, because
            // the later yields find their routines already done.
            var coinsRoutine = CountUpCoins(coinAmount, origin);
            var resourceRoutine = CountUpResources(resourceCollection, origin);
            var dailyChallengeRoutine = CountUpDailyChallengeItem(dailyChallengeItem, origin);
            yield return coinsRoutine;
            yield return resourceRoutine;
            yield return dailyChallengeRoutine;
        }

        private void HandleBuyCoinsButtonPressed()
        {
            var flowTrackingData = new PaymentFlowTrackingData("resource_bar", string.Empty, 0);
            _commandFactory.Get<ShowCoinsShopCommand>()
                .ExecuteAsync(flowTrackingData);
        }

        private void HandleBuyLivesButtonPressed()
        {
            _commandFactory.Get<ShowLivesShopCommand>()
                .ExecuteAsync("resource_bar", -1);
        }

        private void HandleDailyChallengeButtonPressed()
        {
            // The tracking command runs before the progress dialog opens.
            _commandFactory.Get<TrackDailyChallengeCommand>().Execute();
            _commandFactory.Get<ShowModalDialogCommand<DailyChallengeProgressDialogRoot>>().ExecuteAsync();
        }

        /// <summary>
        /// Ticks are ignored while the panel is hidden.
        /// </summary>
        private void UpdateDailyChallengeTimer(TimeSpan timeRemaining)
        {
            if (dailyChallengePanel.gameObject.activeSelf)
            {
                dailyChallengePanel.UpdateTimer(timeRemaining);
            }
        }

        /// <summary>
        /// The uuid is not checked, so any time-up signal hides the panel.
        /// </summary>
        private void DailyChallengeTimeIsUp(string uuid)
        {
            dailyChallengePanel.gameObject.SetActive(false);
        }
    }
}
