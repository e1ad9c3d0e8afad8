/*
 * Completion dialog for the daily challenge. OnPostConstruct fills the finished objective and the
 * reward from the model and config, shows the objective panel with the reward panel hidden,
 * disables the claim button and starts a timed crossfade. After one second the objective fades out
 * while the reward fades in over one second, and at the two-second mark the claim button becomes
 * usable; pressing it only dismisses the dialog.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city {

    public class DailyChallengeRewardDialogRoot : AnimatedModalSceneRoot {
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

        public Button claimButton;
        public TextMeshProUGUI claimText;
        public CanvasGroup objectivePanel;
        public TextMeshProUGUI objectiveCountLabel;
        public Image objectiveIcon;
        public CanvasGroup rewardPanel;
        public TextMeshProUGUI rewardCountLabel;
        public Image rewardIcon;
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI rewardLabel;
        public TextMeshProUGUI confuziusSaysLabel;
        public TextMeshProUGUI confuziusQuoteLabel;

        private DailyChallengeModel _dailyChallengeModel;
        private DailyChallengeConfig _dailyChallengeConfig;
        /// <summary>
        /// The description is looked up once and used for both the objective icon and the quote
        /// key.
        /// </summary>
        private DailyChallengeItemDescription _itemDescription;

        public override void OnPostConstruct() {
            _dailyChallengeModel = _userDataModel.GetInventory().GetDailyChallengeModel();
            _dailyChallengeConfig = _configService.GetConfig<DailyChallengeConfig>();
            _itemDescription = _dailyChallengeItemDescriptionConfig.GetDescriptionByIndex(_dailyChallengeModel.objective);

            // Both numbers are levelsRequired, so the label always reads as complete, whatever the
            // model's remaining nodes hold.
            objectiveCountLabel.text = L.Format(LocaKeys.GENERAL_x_of_y_label,
                _dailyChallengeConfig.levelsRequired, _dailyChallengeConfig.levelsRequired);
            objectiveIcon.sprite = _itemDescription.dailyChallengeDialogIcon;
            objectivePanel.alpha = 1f;
            objectivePanel.gameObject.SetActive(true);

            rewardCountLabel.text = L.Format(LocaKeys.GENERAL_x_label, _dailyChallengeModel.reward.count);
            rewardIcon.sprite = _boostDescriptionConfig.GetDescriptionForType(_dailyChallengeModel.reward.type).icon;
            // The reward panel starts transparent and inactive so the sequence can fade it in.
            rewardPanel.alpha = 0f;
            rewardPanel.gameObject.SetActive(false);

            titleLabel.text = L.Format(LocaKeys.DAILY_CHALLENGE_title);
            confuziusSaysLabel.text = L.Format(LocaKeys.DAILY_CHALLENGE_confuzius_says);
            // The quote key is the item's name key with "_quote" appended, so each objective needs
            // a matching localisation entry.
            confuziusQuoteLabel.text = L.Format(_itemDescription.nameKey + "_quote");
            rewardLabel.text = L.Format(LocaKeys.DAILY_CHALLENGE_reward);
            claimText.text = L.Format(LocaKeys.DAILY_CHALLENGE_claim_button);

            claimButton.AddClickListener(HandleClaimButtonClicked);
            // Claiming stays disabled until the sequence callback at the two-second mark.
            claimButton.interactable = false;

            // The returned sequence is not stored; it plays on its own once created.
            CreateTransitionSequence();
        }

        private Sequence CreateTransitionSequence() {
            // Timeline: nothing happens for the first second; at 1 s both fades start, each
            // lasting 1 s, and the reward panel is activated; at 2 s the objective panel is
            // deactivated and claiming is enabled.
            Sequence sequence = DOTween.Sequence()
                .Insert(1f,
                    objectivePanel.DOFade(0f, 1f))
                .Insert(1f,
                    rewardPanel.DOFade(1f, 1f))
                .InsertCallback(1f, () => {
                    rewardPanel.gameObject.SetActive(true);
                })
                .InsertCallback(2f, () => {
                    objectivePanel.gameObject.SetActive(false);
                    claimButton.interactable = true;
                });
            return sequence;
        }

        private void HandleClaimButtonClicked() {
            Dismiss();
        }
    }
}
