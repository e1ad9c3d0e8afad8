/*
 * Runs the modal dialog shown when a level is lost, offering replay, quit and a lives purchase.
 * OnPostConstruct wires the buttons and sets up the lives button from the user inventory and the
 * lives config. Configure then fills the tier header and stores the results parameters that the
 * replay path reads later. Replay dismisses with Restart only after a life was spent successfully,
 * quit dismisses toward the city, and buying lives opens the shop without dismissing.
 */
using System.Collections;
using UnityEngine.UI;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class GameplayLostDialogRoot : AnimatedModalSceneRoot<GameplayLostDialogRoot.UserAction>
    {
        public enum UserAction
        {
            GoToCity,
            Restart,
            /// <summary>
            /// Close shares GoToCity's value, so a close result is handled as a go-to-city result.
            /// </summary>
            Close = GoToCity
        }

        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public UserDataModel _userDataModel { private get; set; }

        [Inject]
        public ConfigService _configService { private get; set; }

        [Inject]
        public LevelModel _levelModel { private get; set; }

        [Inject]
        public FeatureFlags _featureFlags { protected get; set; }

        public Button replayButton;

        public Button quitButton;

        public BuyLivesButton buyLivesButton;

        private GameplayResultsParameters _gameplayResultsParameters;
        public GameplayTierTitelPanel titlePanel;

        protected override bool HandleBackButton()
        {
            return false;
        }

        public override void OnPostConstruct()
        {
            base.OnPostConstruct();

            replayButton.AddClickListener(HandleReplayButtonPressed);
            quitButton.AddClickListener(HandleQuitButtonPressed);

            buyLivesButton.SetupWithUserInventory(_userDataModel.GetInventory(), _configService.GetConfig<LivesConfig>());
            buyLivesButton.buyButtonPressed.AddListener(HandleBuyLivesButtonPressed);
        }

        public void Configure(GameplayResultsParameters data)
        {
            var tierPath = data.startParameters.tierPath;
            // The header is filled only for a valid tier path; otherwise the panel is left as it
            // was.
            if (tierPath.IsValid())
            {
                var intermediateRewardAvailable = _userDataModel.progress.IsFeatureUnlocked(UnlockableFeatures.TIERS);
                titlePanel.SetupHeader(tierPath, data.startParameters.levelNumberText, intermediateRewardAvailable);
            }

            _gameplayResultsParameters = data;
        }

        private void HandleQuitButtonPressed()
        {
            Dismiss(UserAction.GoToCity);
        }

        private void HandleReplayButtonPressed()
        {
            StartCoroutine(RestartLevelRoutine());
        }

        /// <summary>
        /// Must run after Configure, since it reads the stored start parameters. If spending a life
        /// fails, the dialog stays open.
        /// </summary>
        private IEnumerator RestartLevelRoutine()
        {
            TrySpendingLifeCommand command = _commandFactory.Get<TrySpendingLifeCommand>();
            yield return command.ExecuteAsync(_gameplayResultsParameters.startParameters);
            if (command.WasSuccessful)
            {
                Dismiss(UserAction.Restart);
            }
        }

        private void HandleBuyLivesButtonPressed()
        {
            // An empty id and -1 are passed to the shop when the level has no valid tier path. The
            // shop command is started without waiting for it.
            var tierId = string.Empty;
            var tierIdFormatted = -1;

            if (_levelModel.gameplayParameters.tierPath.IsValid())
            {
                tierId = _levelModel.gameplayParameters.tierPath.ToString();
                tierIdFormatted = _levelModel.gameplayParameters.tierPath.ToFormattedId();
            }

            _commandFactory.Get<ShowLivesShopCommand>().ExecuteAsync(tierId, tierIdFormatted);
        }
    }
}
