/*
 * Fills and animates one layout of reward tiles on the results screen. ShowRewards decides which
 * of the builder, coins and daily-challenge tiles are shown, fills their icon and label, and
 * stores that choice in three flags. CreateShowAnimation and ClearParticles read only those flags,
 * so ShowRewards has to run first. Any tile slot left empty in the scene is skipped, which lets
 * the same component serve layouts that hold only some of the tiles.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
    public class GameplayResultsRewardsPanel : MonoBehaviour
    {
        [Space] public GameplayResultsRewardItem builderPanel;
        public Image builderImage;
        public TextMeshProUGUI builderLabel;
        public BuilderDescriptionsConfig builderDescriptionsConfig;
        
        [Space] public GameplayResultsRewardItem coinsPanel;
        public TextMeshProUGUI coinsLabel;

        [Space] public GameplayResultsRewardItem dailyChallengePanel;
        public Image dailyChallengeImage;
        public TextMeshProUGUI dailyChallengeLabel;
        public DailyChallengeItemDescriptionsConfig dailyChallengeDescriptionsConfig;
        
        [Space] public ResourceListPanel resourceListPanel;
        public ResourceDescriptionConfig resourceDescriptionConfig;

        /// <summary>
        /// These stay false when the matching tile slot is null, so the later animation and
        /// particle cleanup ignore that tile.
        /// </summary>
        private bool _hasBuilder;
        private bool _hasCoins;
        private bool _hasDailyChallengeReward;

        public void ShowRewards(GameplayResultsParameters data)
        {
            if (builderPanel != null)
            {
                _hasBuilder = data.collectedBuilder != null;
                builderPanel.gameObject.SetActive(_hasBuilder);
                if (_hasBuilder)
                {
                    builderImage.sprite = builderDescriptionsConfig.GetDescriptionForType(data.collectedBuilder.type).icon;
                    // A builder reward is always labelled with a count of one.
                    builderLabel.text = L.Format(LocaKeys.GENERAL_x_label, 1);
                }
            }

            if (coinsPanel != null)
            {
                _hasCoins = data.oneTimeRewards != null;
                coinsPanel.gameObject.SetActive(_hasCoins);
                if (_hasCoins)
                {
                    coinsLabel.text = L.FormatNumber(data.oneTimeRewards.coins);
                }
            }
            
            if (dailyChallengePanel != null)
            {
                _hasDailyChallengeReward = data.dailyChallengeItemCollected.wasItemFound;
                dailyChallengePanel.gameObject.SetActive(_hasDailyChallengeReward);
                if (_hasDailyChallengeReward)
                {
                    dailyChallengeImage.sprite = dailyChallengeDescriptionsConfig.GetDescriptionByIndex(data.dailyChallengeItemCollected.objectiveIndex).gameplayRewardIcon;
                    dailyChallengeLabel.text = L.Format(LocaKeys.GENERAL_x_label, 1);

                }
            }

            // Resources are written to the list only when there is at least one; otherwise the
            // list keeps its scene state.
            if (data.gatheredResources != null && !data.gatheredResources.IsEmpty())
            {
                resourceListPanel.UpdateWithResources(data.gatheredResources, resourceDescriptionConfig);
            }
        }

        public Sequence CreateShowAnimation()
        {
            Sequence sequence = DOTween.Sequence();

            // Each visible tile starts 0.1 s after the previous one. For example, with only a
            // builder and a daily item, they start at 0 and 0.1 s and the resource list at 0.2 s.
            float delay = 0;

            if (_hasBuilder)
            {
                sequence.Insert(delay, builderPanel.CreateShowAnimation());
                delay += 0.1f;
            }
            
            if (_hasCoins)
            {
                sequence.Insert(delay, coinsPanel.CreateShowAnimation());
                delay += 0.1f;
            }
            
            if (_hasDailyChallengeReward)
            {
                sequence.Insert(delay, dailyChallengePanel.CreateShowAnimation());
                delay += 0.1f;
            }
            
            // Unlike the tiles, the resource list is animated whenever the component is assigned,
            // even if ShowRewards wrote no resources to it.
            if (resourceListPanel)
            {
                sequence.Insert(delay, resourceListPanel.CreateShowAnimation());
            }

            return sequence;
        }

        public void ClearParticles()
        {
            // Stop followed by Clear removes the particles already emitted, not just future
            // emission; only the tiles shown by ShowRewards are touched.
            if (_hasBuilder)
            {
                builderPanel.whiteParticles.Stop(true);
                builderPanel.whiteParticles.Clear(true);
            }

            if (_hasCoins)
            {
                coinsPanel.whiteParticles.Stop(true);
                coinsPanel.whiteParticles.Clear(true);
            }
            
            if (_hasDailyChallengeReward)
            {
                dailyChallengePanel.whiteParticles.Stop(true);
                dailyChallengePanel.whiteParticles.Clear(true);
            }
        }
    }
}
