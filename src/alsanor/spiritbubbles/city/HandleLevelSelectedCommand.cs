/*
 * Handles a tap on a level node. It plays a click and fills the start-level dialog with the node's
 * objective, current tier, builders, rewards and tier status. It then shows either the tier dialog
 * or the no-tiers dialog, depending on whether tiers are unlocked. If the player picks Start, it
 * builds a tier path, creates gameplay parameters, tries to spend a life and dispatches the
 * gameplay-load signal only if that succeeds. Funnel tracking fires along the way for a fixed set
 * of early node and tier paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.city.config;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
	public class HandleLevelSelectedCommand : BaseAsyncCommand
	{
		[Inject]
		public CityModel _cityModel {private get; set;}

		[Inject]
		public CommandFactory _commandFactory {private get; set;}

		[Inject]
		public ConfigService _configService {private get; set;}

		[Inject]
		public UserDataModel _userDataModel {private get; set;}

		[Inject]
		public ApplicationSignals _applicationSignals {private get; set;}

		public Coroutine ExecuteAsync(NodePath nodePath)
		{
			SBDebug.AddBreadcrumb("HandleLevelSelected " + nodePath.ToString());
			return StartCoroutine(Run(nodePath));
		}

		/// <summary>
		/// Keyed by NodePath.ToString. Only these node paths send a selected funnel step, and only
		/// while the current tier is 1.
		/// </summary>
		static Dictionary<string, FunnelStep> NODE_PATH_TO_FUNNEL_STEP_SELECTED = new Dictionary<string, FunnelStep>{
			{ "001-001-001", FunnelStep.level1_tapped_level },
			{ "001-001-002", FunnelStep.level2_tapped },
			{ "001-001-003", FunnelStep.level3_tapped },
		};

		/// <summary>
		/// Keys must match TierPath.ToString for the tier path built on Start; any other path sends
		/// no funnel step.
		/// </summary>
		static Dictionary<string, FunnelStep> TIER_PATH_TO_FUNNEL_STEP_TAP_PLAY = new Dictionary<string, FunnelStep> {
			{ "001-001-001-1", FunnelStep.level1_tapped_play },
			{ "001-001-002-1", FunnelStep.level2_tapped_play },
			{ "001-001-003-1", FunnelStep.level3_tapped_play },
			{ "001-001-004-1", FunnelStep.level4_tapped_play },
			{ "001-001-005-1", FunnelStep.level5_tapped_play },
			{ "001-001-006-1", FunnelStep.level6_tapped_play },
			{ "001-001-007-1", FunnelStep.level7_tapped_play },
			{ "001-001-008-1", FunnelStep.level8_tapped_play },
			{ "001-001-009-1", FunnelStep.level9_tapped_play },
			{ "001-001-010-1", FunnelStep.level10_tapped_play },
			{ "001-001-011-1", FunnelStep.level11_tapped_play },
			{ "001-001-012-1", FunnelStep.level12_tapped_play },
		};

		private IEnumerator Run(NodePath nodePath)
		{
			CityConfig cityConfig = _cityModel.cityConfig;
			LevelNodeConfig levelNode = cityConfig.GetLevelNodeConfig(nodePath);

			// A node with no level config gives null, and the routine ends without showing
			// anything.
			if(levelNode != null)
			{
				yield return _coroutineRunner.StartRoutine(ShowStartLevelDialogRoutine(nodePath, levelNode));
			}
		}
		
		private IEnumerator ShowStartLevelDialogRoutine(NodePath nodePath, LevelNodeConfig levelNode)
		{
			_commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.SMALL_BUTTON_CLICK, true);
			CityConfig cityConfig = _cityModel.cityConfig;
			var dialogData = new CityStartLevelDialogRoot.Data();
			dialogData.nodePath = nodePath;
			dialogData.objective = cityConfig.GetFirstTierObjective(nodePath);
			dialogData.currentTier = _cityModel.GetCurrentTier(nodePath);
			dialogData.areAllTiersBeaten = _cityModel.GetIfAllTiersAreBeaten(nodePath);

			Dictionary<int, BuilderTierConfig> buildersPresence = new Dictionary<int, BuilderTierConfig>();
			// Tiers are 1-based, so tier t reads tiers[t-1]. Only tiers whose builder is set and
			// not None get an entry; for example, a builder on just the second of three tiers
			// gives {2: builder}.
			for(int tier = 1; tier <= levelNode.tiers.Count; tier++)
			{
				BuilderTierConfig builder = levelNode.tiers[tier - 1].builder;
				if(builder != null && builder.type != BuildingType.None)
				{
					buildersPresence[tier] = builder;
				}
			}
			dialogData.buildersPresence = buildersPresence;
			dialogData.oneTimeRewards = _configService.GetConfig<BalancingGeneralConfig>().GetAllRewards();
			// The dialog lists resource types taken from tier 1 alone.
			var resourceRewardTypes = levelNode.tiers[0].resourceRewards.mappings.ConvertAll<Resource.Type>(mapping => mapping.resourceType);
			dialogData.resourceRewardTypes = resourceRewardTypes;
			// currentTier is 1-based, so tier 2 launches tiers[1].
			dialogData.CI_levelToLaunchName = levelNode.tiers[dialogData.currentTier-1].levelDefinitionName;

			// The selected funnel step is tracked only while the level is still on its first tier.
			if(dialogData.currentTier == 1)
			{
				TrackFunnelLevelSelected(nodePath);
			}

			CityStartLevelDialogRoot.UserAction userAction;

			// Both branches wait for the dialog and read back the player's action; they differ
			// only in the dialog root type.
			if(_userDataModel.progress.IsFeatureUnlocked(UnlockableFeatures.TIERS))
			{
				var dialogCommand = _commandFactory.Get<ShowModalDialogCommand<CityStartLevelDialogRoot, CityStartLevelDialogRoot.UserAction>>();
				yield return dialogCommand.ExecuteAsync((CityStartLevelDialogRoot root) => { root.Configure(dialogData); });
				userAction = dialogCommand.UserAction;
			}
			else
			{
				//don't show the difficulty section when tiers are locked
				var dialogCommand = _commandFactory.Get<ShowModalDialogCommand<CityStartLevelDialogNoTiersRoot, CityStartLevelDialogRoot.UserAction>>();
				yield return dialogCommand.ExecuteAsync((CityStartLevelDialogNoTiersRoot root) => { root.Configure(dialogData); });
				userAction = dialogCommand.UserAction;
			}
			
			if(userAction == CityStartLevelDialogRoot.UserAction.Start)
			{
				TierPath tierPath = new TierPath(nodePath, dialogData.currentTier);
				// With tiers locked, the game always starts tier 1, whatever the model reports as
				// the current tier.
				if(!_userDataModel.progress.IsFeatureUnlocked(UnlockableFeatures.TIERS))
				{
					tierPath.tier = 1;
				}
				
				TrackFunnelTapPlay(tierPath);

				GameplayStartParameters gameplayParameters = _commandFactory.Get<CreateGameplayParametersCommand>().Execute(tierPath);
				TrySpendingLifeCommand trySpendingLifeCommand = _commandFactory.Get<TrySpendingLifeCommand>();
				// Gameplay loads only if the life is spent; otherwise nothing more happens.
				yield return trySpendingLifeCommand.ExecuteAsync(gameplayParameters);

				if(trySpendingLifeCommand.WasSuccessful)
				{
					_applicationSignals.loadGameplaySignal.Dispatch(gameplayParameters);
				}
			}
		}

		void TrackFunnelLevelSelected(NodePath nodePath)
		{
			string nodePathString = nodePath.ToString();
			if (NODE_PATH_TO_FUNNEL_STEP_SELECTED.ContainsKey(nodePathString))
			{
				FunnelStep step = NODE_PATH_TO_FUNNEL_STEP_SELECTED[nodePathString];
				_commandFactory.Get<TrackFunnelCommand>().Execute(step);
			}
		}

		void TrackFunnelTapPlay(TierPath tierPath)
		{
			string key = tierPath.ToString();
			if(TIER_PATH_TO_FUNNEL_STEP_TAP_PLAY.ContainsKey(key))
			{
				FunnelStep step = TIER_PATH_TO_FUNNEL_STEP_TAP_PLAY[key];
				_commandFactory.Get<TrackFunnelCommand>().Execute(step);	
			}
		}
	}
}
