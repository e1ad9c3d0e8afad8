/*
 * Runs the gameplay results modal. Configure hands the compiled result to the title, tier, rewards
 * and social panels, toggles the highscore badge and keeps the score. The open sequence plays one
 * timeline for the banner, score count-up, rewards, highscore, paws and buttons, and then fades
 * the music. It reads _score and the chosen rewards panel, so Configure must run before that
 * sequence is built. The close sequence stops and clears the particle systems that the open
 * sequence may have started.
 */
using Assets.Scripts.Application.Social.Facebook;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay;

namespace alsanor.spiritbubbles.city
{
    public class GameplayResultsRoot : AnimatedModalSceneRoot
    {
        public GameplayResultsTitlePanel titlePanel;
        public GameplayResultsTierPanel tierPanel;
        public GameplayResultsRewardsPanel rewardsPanel;
        /// <summary>
        /// Three layouts of the same component; ShowRewards activates at most one of them.
        /// </summary>
        public GameplayResultsRewardsPanel rewardsPanelOnlyResources;
        public GameplayResultsRewardsPanel rewardsPanelOnlyBuildersCoinsAndDailyItem;
        public Button quitButton;
        public FacebookPanel facebookPanel;
        public RectTransform newHighscorePanel;
        public TextMeshProUGUI scoreLabel;
        public Camera uiCamera;

        [Header("Animation")]
        public CanvasGroup headerCanvasGroup;
        public CanvasGroup bannerCanvasGroup;
        public CanvasGroup rewardsCanvasGroup;
        public CanvasGroup buttonCanvasGroup;
        public CanvasGroup highscoreCanvasGroup;
        [Space] public ParticleSystem highscoreParticleSystem;
        public ParticleSystem headerParticleSystem;

        [Inject] public IFacebookService _facebookService { private get; set; }
        [Inject] public FacebookModel _facebookModel { private get; set; }
        [Inject] public UserDataModel _userDataModel { private get; set; }
        [Inject] public CommandFactory _commandFactory { private get; set; }
        
        private int _score;
        /// <summary>
        /// The layout chosen by ShowRewards, or null when the result has neither kind of reward;
        /// the open and close sequences skip it when it is null.
        /// </summary>
        private GameplayResultsRewardsPanel _activeRewardsPanel;

        public override void SetZIndex(int zIndex)
        {
            base.SetZIndex(zIndex);
            // Keeps the UI camera's draw order in step with the modal's z index, shifted by the
            // same canvas offset.
            uiCamera.depth = zIndex + CANVAS_Z_INDEX_OFFSET;
        }

        public override void OnPostConstruct()
        {
            quitButton.AddClickListener(HandleQuitButtonPressed);
        }

        public void Configure(GameplayResultsParameters data)
        {
           
            titlePanel.ConfigureTitleToLevel(data);
            tierPanel.Configure(data);
            ShowRewards(data);
            
            facebookPanel.Configure(new FacebookUIDataProvider(_facebookService, _facebookModel, _userDataModel, new FacebookUIScoreData
            {
                nodePath = data.startParameters.tierPath.nodePath,
                score = data.score
            }));
            
            newHighscorePanel.gameObject.SetActive(data.isNewHighscore);
            _score = data.score;
        }

        protected override Sequence CreateOpenSequence()
        {           
            Sequence sequence = base.CreateOpenSequence();

            sequence
                .Insert(0.2f, bannerCanvasGroup.DOFade(0f, 0.1f).From())
                .Insert(0.2f, bannerCanvasGroup.transform.DOScaleX(0.1f, 0.5f).From().SetEase(Ease.OutBack))
                .Insert(0.3f, rewardsCanvasGroup.DOFade(0f, 0.3f).From())
                .Insert(0.3f, rewardsCanvasGroup.transform.DOLocalMoveY(200f, 0.5f).From(true).SetEase(Ease.OutBack))
                .Insert(0.2f, DOTween.To(() => _score, s => scoreLabel.text = L.FormatNumber(s), 0, 0.5f).From().SetEase(Ease.Linear))
                .Insert(0.7f, highscoreCanvasGroup.DOFade(0f, 0.1f).From())
                .Insert(0.7f, highscoreCanvasGroup.transform.DOScale(2f, 0.5f).From().SetEase(Ease.OutBack))
                .InsertCallback(0.6f, () =>
                {
                    highscoreParticleSystem.Play(true);
                })
                .Insert(1.5f, tierPanel.CreatePawAnimation())
                .Insert(1.5f, buttonCanvasGroup.DOFade(0f, 0.3f).From())
                .Insert(1.5f, buttonCanvasGroup.transform.DOLocalMoveY(-100f, 0.3f).From(true))
                .InsertCallback(2.5f, () =>
                {
                    _commandFactory.Get<FadeGameplayBackgroundMusicCommand>().Execute(Sounds.Music.GAMEPLAY_MUSIC_VOLUME);
                });

            if (_activeRewardsPanel)
            {
                sequence.Insert(0.6f, _activeRewardsPanel.CreateShowAnimation());
            }
            
            return sequence;
        }

        protected override Sequence CreateCloseSequence()
        {
            return base.CreateCloseSequence()
                .InsertCallback(0.0f, () =>
                {
                    headerParticleSystem.Stop(true);
                    highscoreParticleSystem.Stop(true);
                })
                .InsertCallback(0.1f, () =>
                {
                    headerParticleSystem.Clear(true);
                    highscoreParticleSystem.Clear(true);
                    if (_activeRewardsPanel)
                    {
                        _activeRewardsPanel.ClearParticles();
                    }
                });
        }

        private void ShowRewards(GameplayResultsParameters data)
        {
            // All three layouts are hidden first, so only the chosen one ends up active.
            rewardsPanel.gameObject.SetActive(false);
            rewardsPanelOnlyBuildersCoinsAndDailyItem.gameObject.SetActive(false);
            rewardsPanelOnlyResources.gameObject.SetActive(false);
            
            // Choosing the layout: both kinds of reward use the full panel, only a builder, coins
            // or daily item uses the tiles-only panel, only resources uses the resources-only
            // panel, and neither kind leaves all three hidden.
            bool hasBuildersCoinsOrDailyReward = data.collectedBuilder != null || data.oneTimeRewards != null || data.dailyChallengeItemCollected.wasItemFound;
            bool hasResources = data.gatheredResources != null && !data.gatheredResources.IsEmpty();
            
            if (hasBuildersCoinsOrDailyReward && hasResources)
            {
                _activeRewardsPanel = rewardsPanel;
            }
            else if (hasBuildersCoinsOrDailyReward)
            {
                _activeRewardsPanel = rewardsPanelOnlyBuildersCoinsAndDailyItem;
            }
            else if (hasResources)
            {
                _activeRewardsPanel = rewardsPanelOnlyResources;
            }

            if (_activeRewardsPanel)
            {
                _activeRewardsPanel.gameObject.SetActive(true);
                _activeRewardsPanel.ShowRewards(data);
            }
        }

        private void HandleQuitButtonPressed()
        {
            Dismiss();
        }

        protected override bool HandleBackButton()
        {
            return false;
        }
    }
}
