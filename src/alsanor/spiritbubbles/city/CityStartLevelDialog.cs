/*
 * Drives the modal shown before a city level starts. Configure fills the title, objective icon,
 * reward panels and a score panel from a Data value, and the close and play buttons dismiss the
 * dialog with Close or Start. Configure reads injected user data, feature flags and the city
 * model, so it needs injection to have finished. When the tiers feature is locked,
 * SetupForTutorial runs after the full reward setup and overwrites it with a reduced view. The
 * camera depth follows the dialog's z-index so stacked dialogs keep their draw order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

using alsanor.spiritbubbles.gameplay;
using alsanor.spiritbubbles.gameplay.config;

using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city.config;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city {
	/// <summary>
	/// Adds no members of its own; it only gives the same dialog behavior a separate type.
	/// </summary>
	public class CityStartLevelDialogNoTiersRoot : CityStartLevelDialogRoot {}
    
	/// <summary>
	/// The generic argument is the type of result passed to Dismiss, here one of the two UserAction
	/// values.
	/// </summary>
	public class CityStartLevelDialogRoot : AnimatedModalSceneRoot<CityStartLevelDialogRoot.UserAction> {
		public enum UserAction {
			Close,
			Start
		}

		/// <summary>
		/// Input for Configure. resourceRewardTypes is read through Count, so it must not be null,
		/// and oneTimeRewards needs at least one entry whenever the TIERS feature is locked,
		/// because SetupForTutorial reads index 0.
		/// </summary>
		public struct Data {
			public NodePath nodePath;
			public ObjectiveType objective;
			public int currentTier;
			public bool areAllTiersBeaten;
			public List<LevelTierRewards> oneTimeRewards;
			public List<Resource.Type> resourceRewardTypes;
			public Dictionary<int, BuilderTierConfig> buildersPresence;
			public string CI_levelToLaunchName;
		}
		
		[Inject]
		public CityModel _cityModel { private get; set; }
        
        [Inject]
        public IResourceDescriptionConfig _resourceDescriptionConfig { private get; set; }
		
		[Inject]
		public application.UserDataModel _userDataModel { private get; set; }
		
		[Inject]
		public application.IFacebookService _facebookService { private get; set; }

		[Inject]
		public application.FacebookModel _facebookModel { private get; set; }

		[Inject]
		public FeatureFlags _featureFlags { private get; set; }

		public TextMeshProUGUI titleLabel;
		public TextMeshProUGUI CI_levelToLaunchLabel;

		public ObjectiveDescriptionsConfig objectiveDescriptionsConfig;
        public Image objectiveIcon;

		public Button closeButton;
        public Button playButton;
        
        public EpisodeRewardsPanel rewardsPanel;

        public GameObject resourceRewardsPanel;
        public ResourceListPanel resourceRewardsList;
        
        public Camera uiCamera;
        public FacebookPanel facebookPanel;

		public override void OnPostConstruct() {
			closeButton.AddClickListener(HandleCloseButtonClicked);
			playButton.AddClickListener(HandlePlayButtonClicked);
		}

		void HandleCloseButtonClicked() {
			Dismiss(UserAction.Close);
		}

		void HandlePlayButtonClicked() {
			Dismiss(UserAction.Start);
		}

		public void Configure(Data data) {

			DailyChallengeModel dailyChallenge = _userDataModel.GetInventory().GetDailyChallengeModel();
			// The challenge only counts as active when all three hold: the feature flag is on, the
			// player has unlocked the feature, and the model reports it as active.
			bool challengeActive = _featureFlags.dailyChallenge && _userDataModel.progress.IsFeatureUnlocked(UnlockableFeatures.DAILY_CHALLENGE) && dailyChallenge.IsActive();
			// The bonus marker also needs this node to still be among the challenge's remaining
			// nodes. For example, with an active challenge whose node list no longer contains this
			// path, the flag is false.
			bool challengeIsBonus = challengeActive && dailyChallenge.remainingNodes.Contains( data.nodePath );

			titleLabel.text = L.Format(LocaKeys.CITY_start_level_level_label, LevelNodeNameHelper.GetNumber(data.nodePath, _cityModel.cityConfig));
			objectiveIcon.sprite = objectiveDescriptionsConfig.GetConfig(data.objective).menuIcon;

			// The challenge objective is passed even when no challenge is active; challengeIsBonus
			// is the value that tells the two cases apart.
			rewardsPanel.Configure(
				data.oneTimeRewards, 
				data.buildersPresence, 
				data.currentTier, 
				data.areAllTiersBeaten,
				challengeIsBonus,
				dailyChallenge.objective
			);
            
			// With an empty reward type list the panel is hidden, but the list is still updated
			// with that empty list.
			resourceRewardsPanel.SetActive(data.resourceRewardTypes.Count > 0);
			resourceRewardsList.UpdateWithResourceTypes(data.resourceRewardTypes, _resourceDescriptionConfig);

			ConfigureFacebookPanels(data);
			// This must come after the reward and resource setup above, because when features are
			// locked it overrides both.
			SetupForTutorial(data);
			
			// for CI, do not remove
			CI_levelToLaunchLabel.gameObject.SetActive(false);
		}
		
		void ConfigureFacebookPanels(Data data) {
			int highscore = 0;
            // highscore stays 0 when the path is invalid, the city has no progress entry, or the
            // level has no progress entry, so a level never played reports 0.
            if(data.nodePath.IsValid()) {
                alsanor.spiritbubbles.application.CityProgress city = _userDataModel.progress.GetCityProgress(data.nodePath.city);
                if(city != null) {
                    alsanor.spiritbubbles.application.LevelProgress level = city.GetLevelProgress(data.nodePath);
                    if(level != null)
                        highscore = level.highscore;
                }
            }
            facebookPanel.Configure(new application.FacebookUIDataProvider( _facebookService, _facebookModel, _userDataModel, new Assets.Scripts.Application.Social.Facebook.FacebookUIScoreData( data.nodePath, highscore) ) );
        }

		void SetupForTutorial(Data data) {
			// With tiers locked, the panel is reconfigured with only the first one-time reward, no
			// builders, tier 1 and no challenge arguments. currentTier > 1 fills the all-beaten
			// slot, so with currentTier 2 the single tier shows as beaten.
			if(!_userDataModel.progress.IsFeatureUnlocked(UnlockableFeatures.TIERS)) {
				List<LevelTierRewards> rewards = new List<LevelTierRewards>();
				rewards.Add(data.oneTimeRewards[0]);
				
				Dictionary<int, BuilderTierConfig> builders = new Dictionary<int, BuilderTierConfig>();
				
				rewardsPanel.Configure(rewards, builders, 1, data.currentTier > 1);
			}
			// Hides the resource rewards whatever their count, even though Configure may have just
			// shown them.
			if(!_userDataModel.progress.IsFeatureUnlocked(UnlockableFeatures.RESOURCES)) {
				resourceRewardsPanel.gameObject.SetActive(false);
			}
		}


		/// <summary>
		/// Because of [Conditional], calls to this method are left out of builds that do not define
		/// the SPIRIT_BUBBLES_CI symbol.
		/// </summary>
		[Conditional("SPIRIT_BUBBLES_CI")]
		void CI_ShowLevelToLaunchName(string levelName) {
			CI_levelToLaunchLabel.gameObject.SetActive(true);
			CI_levelToLaunchLabel.text = string.Format("Will launch: {0}", levelName);
		}

		/// <summary>
		/// The back button acts like close; returning true marks it as handled, unlike the
		/// end-of-content dialog, which returns false.
		/// </summary>
		protected override bool HandleBackButton() {
			HandleCloseButtonClicked();
			return true;
		}
		
		public override  void SetZIndex(int index) {
			base.SetZIndex(index);
			// The camera depth is offset from the z-index, so index 3 gives depth 3 +
			// CANVAS_Z_INDEX_OFFSET and higher dialogs draw their camera on top.
			uiCamera.depth = index + CANVAS_Z_INDEX_OFFSET;
		}
	}
}
