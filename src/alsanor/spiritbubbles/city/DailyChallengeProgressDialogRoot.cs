/*
 * Modal dialog that shows progress on the current daily challenge. OnPostConstruct reads the
 * challenge model and config once to fill the labels, icons and timer, subscribes to the city's
 * tick and time-up signals, and wires both buttons. Ticks refresh the timer while the dialog is
 * open, time-up closes it, and OnDestroy removes both listeners. The go-to-level button either
 * closes the dialog and runs FocusOnLevelNodeCommand on the first remaining node, or, if the
 * challenge is in another city, opens a different-city dialog.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city {
    public class DailyChallengeProgressDialogRoot : AnimatedModalSceneRoot {
        /// <summary>
        /// Injected dependencies have public setters so they can be filled in, and private getters
        /// so only this class reads them.
        /// </summary>
        [Inject]
        public UserDataModel _userDataModel { private get; set; }

        [Inject]
        public IDailyChallengeItemDescriptionsConfig _dailyChallengeItemDescriptionConfig { private get; set; }

        [Inject]
        public IBoostDescriptionConfig _boostDescriptionConfig { private get; set; }

        [Inject]
        public ConfigService _configService { private get; set; }

        [Inject]
        public CommandFactory _commandFactory { private get;  set; }

        [Inject]
        public CitySignals _citySignals { private get; set; }

        public Button closeButton;
        public Button goToLevelButton;
        public TextMeshProUGUI goToLevelText;
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI objectiveCountLabel;
        public TextMeshProUGUI objectiveTitleLabel;
        public Image objectiveIcon;
        public TextMeshProUGUI rewardCountLabel;
        public TextMeshProUGUI rewardTitleLabel;
        public Image rewardIcon;
        public TextMeshProUGUI infoLabel;
        public DailyChallengeTimerPanel dailyChallengeTimerPanel;

        /// <summary>
        /// Both are cached in OnPostConstruct and reused by the button handler.
        /// </summary>
        private DailyChallengeModel _dailyChallengeModel;
        private DailyChallengeConfig _dailyChallengeConfig;

        public override void OnPostConstruct() {
            _dailyChallengeModel = _userDataModel.GetInventory().GetDailyChallengeModel();
            _dailyChallengeConfig = _configService.GetConfig<DailyChallengeConfig>();

            // Progress is the number required minus the nodes still remaining: with 5 required and
            // 2 remaining, the label gets 3 and 5.
            int collected = _dailyChallengeConfig.levelsRequired - _dailyChallengeModel.remainingNodes.Count;
            objectiveCountLabel.text = L.Format(LocaKeys.GENERAL_x_of_y_label, collected, _dailyChallengeConfig.levelsRequired);
            // The objective value is used as an index into the item descriptions.
            objectiveIcon.sprite = _dailyChallengeItemDescriptionConfig.GetDescriptionByIndex(_dailyChallengeModel.objective).dailyChallengeDialogIcon;

            // These listeners must be removed in OnDestroy; otherwise the signals keep calling
            // into a destroyed dialog.
            _citySignals.dailyChallengeSignals.tickDailyChallenge.AddListener(UpdateTimer);
            _citySignals.dailyChallengeSignals.timeUpDailyChallenge.AddListener(OnTimesUp);
            // Setup draws the initial time, so the label is filled before the first tick arrives.
            dailyChallengeTimerPanel.Setup(_dailyChallengeModel.refreshTime);

            titleLabel.text = L.Format(LocaKeys.DAILY_CHALLENGE_title);
            infoLabel.text = L.Format(LocaKeys.DAILY_CHALLENGE_collect_for);
            rewardTitleLabel.text = L.Format(LocaKeys.DAILY_CHALLENGE_rewards_to_win);
            objectiveTitleLabel.text = L.Format(LocaKeys.DAILY_CHALLENGE_requirements);
            rewardCountLabel.text = L.Format(LocaKeys.GENERAL_x_label, _dailyChallengeModel.reward.count);
            rewardIcon.sprite = _boostDescriptionConfig.GetDescriptionForType(_dailyChallengeModel.reward.type).icon;
            goToLevelText.text = L.Format(LocaKeys.DAILY_CHALLENGE_show_me_button);

            closeButton.AddClickListener(HandleCloseButtonClicked);
            goToLevelButton.AddClickListener(HandleGoToLevelButtonClicked);
        }

        public void OnDestroy() {
            _citySignals.dailyChallengeSignals.tickDailyChallenge.RemoveListener(UpdateTimer);
            _citySignals.dailyChallengeSignals.timeUpDailyChallenge.RemoveListener(OnTimesUp);
        }

        private void HandleCloseButtonClicked() {
            Dismiss();
        }

        private void HandleGoToLevelButtonClicked() {
            StartCoroutine(GoToLevelRoutine());
        }

        private IEnumerator GoToLevelRoutine() {
            // Comparing with the player's current city decides between focusing a node here and
            // showing the different-city dialog.
            if (_dailyChallengeModel.city == _userDataModel.progress.worldProgress.currentCity) {
                Dismiss();
                // An empty list means the challenge is already complete; only a warning is logged
                // and nothing is focused.
                if (_dailyChallengeModel.remainingNodes.Count > 0) {
                    _commandFactory.Get<FocusOnLevelNodeCommand>().ExecuteAsync(_dailyChallengeModel.remainingNodes[0], 0.5f);
                } else {
                    SBDebug.LogWarning("GoToLevelRoutine called on an already completed daily challenge");
                }
            } else {
                // The dialog is marked with DismissOnResume instead of closing at once, and the
                // routine yields on the result of the different-city dialog command.
                DismissOnResume();
                yield return _commandFactory.Get<ShowModalDialogCommand<DailyChallengeDifferentCityDialogRoot>>().ExecuteAsync(null);
            }
        }

        private void UpdateTimer(TimeSpan timeRemaining) {
            // Signals can still fire after dismissal until the object is destroyed, so updates are
            // skipped once it is dismissed.
            if (!IsDismissed()) {
                dailyChallengeTimerPanel.UpdateTimerLabel(timeRemaining);
            }
        }

        /// <summary>
        /// The uuid is ignored: any time-up signal closes an open dialog.
        /// </summary>
        private void OnTimesUp(string uuid) {
            if (!IsDismissed()) {
                Dismiss();
            }
        }
    }
}
