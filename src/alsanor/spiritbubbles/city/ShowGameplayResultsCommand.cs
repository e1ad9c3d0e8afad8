/*
 * Plays the city-side sequence after a level while input is locked. It moves the camera to the
 * played node, or to the last unlocked main-branch level when there is no usable result. On a
 * completed objective it counts up coins, gathered resources and the daily challenge item from the
 * node. When a builder was collected, it pans to that building and flies the builder icon there.
 * Each step is awaited in turn.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.gameplay;

namespace alsanor.spiritbubbles.city {
	public class ShowGameplayResultsCommand : BaseAsyncCommand {
		[Inject]
		public CommandFactory _commandFactory { private get; set; }
		[Inject]
		public IBuilderDescriptionsConfig _builderDescriptionsConfig { private get; set; }
		[Inject]
		public IBlockInputEngine _blockInputEngine { private get; set; }
		[Inject]
		public CityModel _cityModel { private get; set; }
		[Inject]
		public ICityEngine _cityEngine { private get; set; }
		[Inject]
		public AuxEnginesHolder _auxScenesHolder { private get; set; }

		public ShowGameplayResultsCommand() {
		}

		public Coroutine ExecuteAsync(GameplayResultsParameters gameplayResultsParameters) {
			return StartCoroutine(ShowGameplayResultsRoutine(gameplayResultsParameters));
		}

		IEnumerator ShowGameplayResultsRoutine(GameplayResultsParameters gameplayResultsParameters) {
			// The token from LockInput is handed back at the end of the coroutine, after every
			// awaited step.
			BlockInputToken blockToken = _blockInputEngine.LockInput("ShowGameplayResults");

			// Null parameters or an invalid tier path send the camera to the main branch instead
			// of a played node.
			if(gameplayResultsParameters == null || !gameplayResultsParameters.startParameters.tierPath.IsValid()) {
				NodePath currentLevelPath = _cityModel.GetLastUnlockedMainBranchLevelPath();
				yield return _commandFactory.Get<FocusOnLevelNodeCommand>().ExecuteAsync(currentLevelPath);
			} else {
				NodePath justPlayedNodePath = gameplayResultsParameters.startParameters.tierPath.nodePath;
				yield return _commandFactory.Get<FocusOnLevelNodeCommand>().ExecuteAsync(justPlayedNodePath);
				if (gameplayResultsParameters.isObjectiveComplete)
				{
					var nodeRect = _cityEngine.ScreenRectOfLevelNode(gameplayResultsParameters.startParameters.tierPath.nodePath);
					// Coins default to 0 when there are no one-time rewards; resources and the
					// challenge item are still counted.
					int coins = gameplayResultsParameters.oneTimeRewards != null ? gameplayResultsParameters.oneTimeRewards.coins : 0;

					yield return
						_auxScenesHolder.resourceBarEngine.CountUpCoinsResourcesAndDailyChallengeItem(coins,
							gameplayResultsParameters.gatheredResources,
							gameplayResultsParameters.dailyChallengeItemCollected,
							nodeRect.center);
				}
				
				if(gameplayResultsParameters.collectedBuilder != null) {
					Rect justPlayedNodeRect = _cityEngine.ScreenRectOfLevelNode(gameplayResultsParameters.startParameters.tierPath.nodePath);
					NodePath buildingPath = gameplayResultsParameters.collectedBuilder.buildingPath;
					Rect buildingRect = _cityEngine.ScreenRectOfBuildingNode(buildingPath);

					// Travel time is the on-screen distance as a fraction of screen width,
					// clamped. On a 1080 px wide screen, 270 px gives 0.25, raised to 0.5; 810 px
					// gives 0.75; 1620 px gives 1.5, lowered to 1.0. The same duration drives both
					// the camera move and the flying icon.
					float duration = Vector2.Distance(justPlayedNodeRect.center, buildingRect.center)/Screen.width;
					duration = Mathf.Clamp(duration, 0.5f, 1.0f);

					yield return _commandFactory.Get<FocusOnBuildingNodeCommand>().ExecuteAsync(buildingPath, duration);
					//we have to get rect (position of level node) after focus on building, because in the previous focuscommand the level is already tweening away
					justPlayedNodeRect = _cityEngine.ScreenRectOfLevelNode(gameplayResultsParameters.startParameters.tierPath.nodePath);

					Sprite builderSpriteToUse = _builderDescriptionsConfig.GetDescriptionForType(gameplayResultsParameters.collectedBuilder.type).icon;
					// The building rect is read again as well, since the focus move has also
					// shifted it on screen.
					buildingRect = _cityEngine.ScreenRectOfBuildingNode(buildingPath);
					_commandFactory.Get<PlaySoundCommand>().Execute(Sounds.City.BEAVER_WALK);
					yield return _auxScenesHolder.flyingIconOverlayEngine.AnimateFlyingIcon(FlyingIconOverlayRoot.SingleIconAnimationType.DirectFly, builderSpriteToUse, justPlayedNodeRect.center, buildingRect.center, Quaternion.identity, duration);
				}
			}
			// Reached on both branches, so input is released whenever the coroutine runs to
			// completion.
			_blockInputEngine.UnlockInput(blockToken);
		}
	}
}
