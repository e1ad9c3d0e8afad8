using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Signals;
using System;

namespace alsanor.spiritbubbles.city
{
    using application;
    using config;

    /// <summary>
    /// Defines behaviour of any map in the city game.
    /// </summary>
    public class CityMapBehaviour : MonoBehaviour
    {
        public readonly Signal<NodePath> levelSelectedSignal = new Signal<NodePath>();
        public readonly Signal<NodePath, BuildingSelectionType> buildingSelectedSignal = new Signal<NodePath, BuildingSelectionType>();

        /// <summary>
        /// Prefab used for creating button which represents a node on this map.
        /// </summary>
        public LevelNodeButton levelNodeButtonPrefab;
        public BuildingInfoLabel buildingInfoLabelPrefab;
        public BuildingElementsConfig buildingElementsConfig;

        public Transform nodesContainer;

        public BuilderDescriptionsConfig builderDescriptions;
        public ResourceDescriptionConfig resourceDescription;
        public FactoryDescriptionConfig factoryDescription;
        public DailyChallengeItemDescriptionsConfig dailyChallengeItemDescription;

        public BuildingConstructionAnimation buildingConstructionAnimationPrefab;

        private Dictionary<NodePath, LevelNodeButton> _levelNodeButtons = new Dictionary<NodePath, LevelNodeButton>();
        private Dictionary<NodePath, BaseBuildingNodeButton> _buildingButtons = new Dictionary<NodePath, BaseBuildingNodeButton>();

        //saves away the NodePath for the building blocking the main branch visibility.
        private NodePath _mainBranchVisibilityBlocker;

        /// <summary>
        /// Creates <see cref="LevelNodeButton"/> instances for level nodes gotten from given <paramref name="cityModel"/>.
        /// </summary>
        public void CreateNodes(CityModel cityModel)
        {
            // The order matters because UpdateNodes reads both button dictionaries, so both must
            // be filled before the first update runs.
            CreateLevelButtons(cityModel);
            SetupBuildingButtons(cityModel);
            UpdateNodes(cityModel);
        }

        /// <summary>
        /// Updates properties of the existing level node buttons instances to match state of the given <paramref name="cityModel"/>.
        /// </summary>
        public void UpdateNodes(CityModel cityModel)
        {
            // This must run before the two button updates. They read the cached blocker through
            // IsBeforeVisibilityBlocker, and this step can mark nodes as hidden in the model for
            // the same pass.
            CacheMainBranchVisibilityBlocker(cityModel);
            UpdateLevelButtons(cityModel);
            UpdateBuildingButtons(cityModel);

            // The daily challenge objective is used directly as the index into the descriptions.
            // All challenge nodes share this one icon.
            Sprite dailyChallengeIcon = dailyChallengeItemDescription.GetDescriptionByIndex(cityModel.GetDailyChallengeItemType()).mapIcon;
            foreach (NodePath nodePath in cityModel.GetDailyChallengeLevels())
            {
                SetPartOfDailyChallenge(nodePath, dailyChallengeIcon);
            }
        }

        public void ShowInfoLabel(string text, float duration, NodePath buildingPath)
        {
            // The path must have a building button. The dictionary indexer throws for an unknown
            // path before the null check is reached.
            BaseBuildingNodeButton buildingButton = _buildingButtons[buildingPath];
            if (buildingButton != null)
            {
                buildingButton.ShowInfoLabel(text, duration);
            }
        }

        /// <summary>
        /// Instantiates <see cref="LevelNodeButton"/>, setups it based on data from <paramref name="cityModel"/>, and then puts it as
        /// a child to <see cref="nodesContainer"/>. 
        /// </summary>
        private void CreateLevelButtons(CityModel cityModel)
        {
            CityConfig cityConfig = cityModel.cityConfig;
            CityBackgroundRoot cityBackgroundRoot = CityBackgroundRoot.GetInstance<CityBackgroundRoot>();

            foreach (LevelNodeConfig levelNodeConfig in cityConfig.levelNodes)
            {
                NodePath nodePath = levelNodeConfig.path;
                CityBranchRootConfig branchConfig = cityModel.GetBranchRootConfig(nodePath.branch);

                LevelNodeButtonGizmo buttonGizmo = cityBackgroundRoot.GetLevelNodeButtonGizmo(branchConfig.branchName, nodePath.level);

                LevelNodeButton nodeButton = Instantiate(levelNodeButtonPrefab);
                // Passing false keeps the prefab's local transform, so the localPosition set below
                // is relative to nodesContainer.
                nodeButton.transform.SetParent(nodesContainer, false);
                nodeButton.transform.localPosition = buttonGizmo.transform.localPosition;

                nodeButton.path = nodePath;
                nodeButton.SetText(LevelNodeNameHelper.GetNumber(nodePath, cityConfig));

                nodeButton.gameObject.name = "Node " + nodePath.ToString();
                nodeButton.buttonPressed.AddListener(HandleLevelNodeButtonPressed);

                // If a path appears twice in levelNodes, the later button replaces the earlier
                // entry, but both stay listening.
                _levelNodeButtons[nodePath] = nodeButton;

                // locking is handled here since that circumstance only happens on the main map
                bool isUnlocked = cityModel.IsLevelUnlocked(nodePath);
                // Interactability is only set here at creation. UpdateLevelButtons does not change
                // it.
                nodeButton.button.interactable = isUnlocked;

                // the gizmo only marks the position of the button, so it gets hidden
                buttonGizmo.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Dispatches <see cref="levelSelectedSignal"/> on <see cref="LevelNodeButton"/>'s press event.
        /// This method is called directly from <see cref="LevelNodeButton"/>.
        /// </summary>
        private void HandleLevelNodeButtonPressed(NodePath nodePath)
        {
            levelSelectedSignal.Dispatch(nodePath);
        }

        /// <summary>
        /// Updates <see cref="LevelNodeButton"/> instances using data from <paramref name="cityModel"/>.
        /// </summary>
        private void UpdateLevelButtons(CityModel cityModel)
        {
            // Determine if this is the highest level that you're working on so that it can be highlighted with an animation
            NodePath currentLevelPath = cityModel.GetLastUnlockedMainBranchLevelPath();

            foreach (KeyValuePair<NodePath, LevelNodeButton> pair in _levelNodeButtons)
            {
                NodePath nodePath = pair.Key;
                LevelNodeButton button = pair.Value;

                LevelNodeButton.Data data = new LevelNodeButton.Data();
                // A node is shown only if it is at or before the main-branch blocker and the model
                // has not marked it hidden.
                data.isVisible = IsBeforeVisibilityBlocker(cityModel, nodePath) && !cityModel.IsHidden(nodePath);

                // Invisible nodes keep the default Data values, so they are reported as locked
                // with no tiers and no builder.
                if (data.isVisible)
                {
                    data.isUnlocked = cityModel.IsLevelUnlocked(nodePath);
                    if (data.isUnlocked)
                    {
                        data.tiersTotal = cityModel.cityConfig.GetLevelNodeConfig(nodePath).tiers.Count;
                        data.tiersBeaten = cityModel.GetTiersBeaten(nodePath);
                        // If no main-branch level is unlocked, currentLevelPath is an empty
                        // NodePath and no button is marked current.
                        data.isCurrentLevel = (currentLevelPath == nodePath);
                        BuilderTierConfig collectBuilderConfig = cityModel.GetUncollectedBuilder(nodePath);
                        // The builder icon needs both the TIERS tutorial feature and the
                        // beaversOnLevelNodes flag. Either one alone leaves it off.
                        bool isFeatureUnlocked = cityModel.IsFeatureUnlocked(UnlockableFeatures.TIERS) && FeatureFlagsContainer.Instance.beaversOnLevelNodes;
                        if (collectBuilderConfig != null && isFeatureUnlocked)
                        {
                            data.isShowingBuilder = true;
                            data.builderSpriteToUse = builderDescriptions.GetDescriptionForType(collectBuilderConfig.type).mapIcon;
                        }
                    }
                }

                button.UpdateVisuals(data);
            }
        }

        /// <summary>
        /// Sets visual for a lock, or lack of a lock, on a <see cref="LevelNodeButton"/> with given <paramref name="nodePath"/>.
        /// </summary>
        public void SetButtonLockState(NodePath nodePath, bool isUnlocked, bool isCurrentNode)
        {
            if (!_levelNodeButtons.ContainsKey(nodePath))
            {
                SBDebug.LogError("No level button for node path", nodePath.ToString());
                return;
            }

            _levelNodeButtons[nodePath].ToggleLock(isUnlocked, isCurrentNode);
        }

        /// <summary>
        /// Returns world bounds of a collider attached to a <see cref="LevelNodeButton"/> with given <paramref name="nodePath"/>.
        /// </summary>
        public Bounds GetLevelNodeBounds(NodePath nodePath)
        {
            if (!_levelNodeButtons.ContainsKey(nodePath))
            {
                SBDebug.LogError("No level button for node path", nodePath.ToString());
                // An unknown path gives an empty Bounds (zero size at the origin) after logging,
                // not an exception.
                return new Bounds();
            }

            LevelNodeButton levelNodeButton = _levelNodeButtons[nodePath];
            return levelNodeButton.button.targetGraphic.bounds;
        }

        /// <summary>
        /// Sets indicator on given node, indicating it's a part of current <see cref="DailyChallengeEvent"/>.
        /// </summary>
        public void SetPartOfDailyChallenge(NodePath nodePath, Sprite icon)
        {
            LevelNodeButton nodeButton;
            if (_levelNodeButtons.TryGetValue(nodePath, out nodeButton))
            {
                nodeButton.SetDailyChallenge(icon);
            }
        }

        //building configuration

        /// <summary>
        /// Creates instance of <see cref="BaseBuildingNodeButton"/> subclass based on <c>Type</c> of building <paramref name="cityModel"/>.
        /// </summary>
        private void SetupBuildingButtons(CityModel cityModel)
        {
            CityBackgroundRoot cityBackgroundRoot = CityBackgroundRoot.GetInstance<CityBackgroundRoot>();
            List<NodePath> buildingPaths = cityModel.GetBuildingsPaths();

            foreach (NodePath nodePath in buildingPaths)
            {
                CityBranchRootConfig branchConfig = cityModel.GetBranchRootConfig(nodePath.branch);
                BuildingNodeSetupBehaviour backgroundBuildingSetup = cityBackgroundRoot.GetBuildingSetupBehaviour(branchConfig.branchName, nodePath.level);
                BuildingType type = cityModel.GetBuildingType(nodePath);
                BaseBuildingNodeButton nodeButton = BuildingNodeButtonBuilder.Build(new BuildingNodeButtonBuilder.Data()
                {
                    type = type,
                    path = nodePath,
                    setupBehaviour = backgroundBuildingSetup,
                    buildingElementsConfig = buildingElementsConfig,
                    buildingInfoLabelPrefab = buildingInfoLabelPrefab
                });

                // Both press events go through buildingSelectedSignal. The second argument tells
                // the two apart.
                nodeButton.buttonPressed.AddListener(HandleBuildingButtonPressed);
                nodeButton.upgradeButtonPressed.AddListener(HandleBuildingUpgradeButtonPressed);
                // A path listed under more than one building type gets one button per list. Only
                // the last one is kept here.
                _buildingButtons[nodePath] = nodeButton;
            }
        }

        private void HandleBuildingButtonPressed(NodePath nodePath)
        {
            buildingSelectedSignal.Dispatch(nodePath, BuildingSelectionType.Building);
        }
        private void HandleBuildingUpgradeButtonPressed(NodePath nodePath)
        {
            buildingSelectedSignal.Dispatch(nodePath, BuildingSelectionType.UpgradeButton);
        }

        /// <summary>
        /// Updates <see cref="BaseBuildingNodeButton"/> instances using data from <paramref name="cityModel"/>.
        /// </summary>
        private void UpdateBuildingButtons(CityModel cityModel)
        {
            foreach (KeyValuePair<NodePath, BaseBuildingNodeButton> pair in _buildingButtons)
            {
                NodePath nodePath = pair.Key;
                BaseBuildingNodeButton nodeButton = pair.Value;

                BaseBuildingNodeButton.UpdateData buildingData = new BaseBuildingNodeButton.UpdateData();
                buildingData.isVisible = IsBeforeVisibilityBlocker(cityModel, nodePath) && !cityModel.IsHidden(nodePath);
                buildingData.isUnlocked = cityModel.IsBuildingUnlocked(nodePath);
                buildingData.isBuilt = cityModel.IsBuildingBuilt(nodePath);

                // if it's builderDependent, put the number of collected builders
                if (cityModel.GetBuildersDependentNodeAt(nodePath) != null)
                {
                    // These calls throw if the node has no builder-dependent config, so they only
                    // run inside this check.
                    buildingData.buildable.buildersCollected = cityModel.GetAmountOfBuildersCollectedForBuilding(nodePath);
                    buildingData.buildable.buildersNeeded = cityModel.GetAmountOfBuildersNeededForBuilding(nodePath);
                    buildingData.buildable.builderType = cityModel.GetBuilderDependentConfig(nodePath).GetBuilderType();
                    if (!cityModel.IsFeatureUnlocked(UnlockableFeatures.CONSTRUCTION_SITES))
                    {
                        // While CONSTRUCTION_SITES is locked, builder-dependent buildings stay
                        // hidden even if the blocker and hidden-state rules would show them.
                        buildingData.isVisible = false;
                    }
                    else if (!buildingData.isVisible && buildingData.buildable.buildersCollected > 0)
                    {
                        // Once the feature is unlocked, collecting even one builder shows the
                        // building, even past the blocker or while it is marked hidden.
                        buildingData.isVisible = true;
                    }
                }

                if (buildingData.isBuilt && nodeButton.type == BuildingType.Factory)
                {
                    // This only runs for built factories, because GetFactoryData throws when the
                    // factory progress is missing.
                    buildingData.factory = GetFactoryData(cityModel, nodePath);
                }

                if (!buildingData.isBuilt && nodeButton.type == BuildingType.Monument)
                {
                    // Monument affordability only matters while the monument is still unbuilt.
                    buildingData.monument = GetMonumentData(cityModel, nodePath);
                }

                nodeButton.UpdateVisualState(buildingData);
            }
        }

        private BaseBuildingNodeButton.UpdateData.Factory GetFactoryData(CityModel cityModel, NodePath nodePath)
        {
            BaseBuildingNodeButton.UpdateData.Factory factory = new BaseBuildingNodeButton.UpdateData.Factory();

            FactoryNodeConfig factoryConfig = cityModel.cityConfig.GetFactoryNodeConfig(nodePath);
            BuildingProgress buildingProgress = cityModel.GetBuildingProgress(nodePath);

            if (factoryConfig == null)
            {
                throw new UnityException("No factory found! At " + nodePath);
            }
            if (buildingProgress == null || buildingProgress.factoryProgress == null)
            {
                throw new UnityException("Factory progress is not set! " + nodePath);
            }

            factory.producedResource = buildingProgress.factoryProgress.resourceType;
            factory.upgradeTiers = cityModel.GetFactoryUpgradeTiers(factory.producedResource);
            factory.currentTierIndex = buildingProgress.factoryProgress.upgradeTierIndex;

            factory.lastTimeUsed = buildingProgress.factoryProgress.lastTimeUsed;

            factory.resourceDescription = resourceDescription;
            factory.factoryDescription = factoryDescription;

            return factory;
        }

        private BaseBuildingNodeButton.UpdateData.Monument GetMonumentData(CityModel cityModel, NodePath nodePath)
        {
            BaseBuildingNodeButton.UpdateData.Monument monument = new BaseBuildingNodeButton.UpdateData.Monument();

            MonumentNodeConfig monumentConfig = cityModel.cityConfig.GetMonumentNodeConfig(nodePath);
            ResourceCollection price = monumentConfig.GetBuildPrice();
            ResourceCollection inventory = cityModel.GetResources();

            // canBuy is true only if the inventory covers the whole build price.
            monument.canBuy = inventory.ContainsResourceCollection(price);

            return monument;
        }

        /// <summary>
        /// Returns bounds of a <see cref="BaseBuildingNodeButton"/> with given <paramref name="nodePath"/>.
        /// </summary>
        public Bounds GetBuildingNodeBounds(NodePath nodePath)
        {
            if (!_buildingButtons.ContainsKey(nodePath))
            {
                SBDebug.LogError("No building button for node path", nodePath.ToString());
                return new Bounds();
            }

            BaseBuildingNodeButton buildingNodeButton = _buildingButtons[nodePath];
            return buildingNodeButton.GetBounds();
        }

        /// <summary>
        /// Searches for a visibility blocker and caches it. 
        /// A blocker is the first uncollected <see cref="BuilderDependentNodeConfig"/>
        /// in the main branch, or a <see cref="TraderNodeConfig"/> for example.
        /// </summary>
        private void CacheMainBranchVisibilityBlocker(CityModel cityModel)
        {
            // The previous blocker is kept so a change (meaning it was just built) can be
            // detected.
            NodePath removedBlocker = _mainBranchVisibilityBlocker;
            // Branch 1 is the main branch. Side branches are gated through their root's level on
            // it.
            _mainBranchVisibilityBlocker = FindFirstUnbuiltBlocker(cityModel, 1);

            // The nodes past a blocker built just now stay hidden until RevealLevelNodesInHoodCommand reveals them one by one.
            if (removedBlocker.IsValid() && removedBlocker != _mainBranchVisibilityBlocker)
            {
                foreach (NodePath nodePath in _levelNodeButtons.Keys)
                {
                    // A side-branch node is judged by the main-branch level of its branch root.
                    NodePath mainPath = nodePath.branch != 1 ? cityModel.cityConfig.GetRootPathOfBranch(nodePath.branch) : nodePath;
                    // These are nodes that were past the old blocker and are now within reach. For
                    // example, with the old blocker at level 5 and the new one at level 9, main
                    // levels 6 to 9 and side branches rooted there are hidden. If no blocker
                    // remains, every node past level 5 is hidden.
                    if (mainPath.level > removedBlocker.level && IsBeforeVisibilityBlocker(cityModel, nodePath))
                    {
                        // The hidden flag is stored in the model, so later updates keep these
                        // nodes invisible until their hidden state is cleared.
                        cityModel.SetHiddenState(nodePath, true);
                        PrepNodeForReveal(nodePath);
                    }
                }
            }
        }

        /// <summary>
        /// Find and returns the first of the blocking configs for the given branch.
        /// A blocking config is the one that is collected via a citizen interaction,
        /// and blocks progression into the rest of the branch until collected.
        /// </summary>
        /// <param name="cityModel">The model containing the blocker configs</param>
        /// <param name="branch">The branch to search for a blocker on</param>
        /// <returns>The path of the first unbuilt blocker on the given branch. If there 
        /// is no unbuilt blocker, then it returns an invalid path.</returns>
        private NodePath FindFirstUnbuiltBlocker(CityModel cityModel, int branch)
        {
            List<BaseCityNodeConfig> blockingConfigs = cityModel.cityConfig.GetBlockingConfigs();

            // find the lowest level one that isn't built yet
            blockingConfigs.Sort((b1, b2) => b1.path.level.CompareTo(b2.path.level));
            // After sorting by level, the first unbuilt match on the branch is the lowest one.
            foreach (BaseCityNodeConfig blockingConfig in blockingConfigs)
            {
                if (blockingConfig.path.branch == branch && !cityModel.IsBuildingBuilt(blockingConfig.path))
                {
                    return blockingConfig.path;
                }
            }

            // A default path means no blocker is left, and IsBeforeVisibilityBlocker then shows
            // every level.
            return default(NodePath);
        }

        /// <summary>
        /// Determines if a given NodePath should be visible or not
        /// based on visibility blockers.
        /// </summary>
        /// <param name="cityModel">The model used for configs etc.</param>
        /// <param name="nodePath">The node to check for visibility</param>
        /// <returns>true if the node should be visible</returns>
        private bool IsBeforeVisibilityBlocker(CityModel cityModel, NodePath nodePath)
        {
            // Use the root node path if this is a side branch.
            if (nodePath.branch != 1)
            {
                nodePath = cityModel.cityConfig.GetRootPathOfBranch(nodePath.branch);
            }

            // The comparison is inclusive, so the blocker's own level stays visible. With the
            // blocker at level 5, levels 1 to 5 are shown and 6 and up are not.
            return (!_mainBranchVisibilityBlocker.IsValid() || nodePath.level <= _mainBranchVisibilityBlocker.level);
        }

        /// <summary>
        /// Triggers the building construction animation for the given node
        /// </summary>
        public Coroutine PlayBuildingConstructionAnimation(NodePath nodePath)
        {
            // The returned Coroutine can be yielded by the caller to wait for the animation to
            // finish.
            return StartCoroutine(PlayBuildingConstructionAnimationRoutine(nodePath));
        }

        /// <summary>
        /// Coroutine for starting the construction animation. Traders are not animated. 
        /// </summary>
        /// <param name="nodePath">target node that for which to play the construction animation</param>
        /// <returns>An Enumerator</returns>
        private IEnumerator PlayBuildingConstructionAnimationRoutine(NodePath nodePath)
        {
            // The path must have a building button. For traders the routine ends at once without
            // playing anything.
            BaseBuildingNodeButton button = _buildingButtons[nodePath];
            //Traders construction is not animated
            if (button.type != BuildingType.Trader)
            {
                BuildingConstructionAnimation animation = Instantiate(buildingConstructionAnimationPrefab);
                yield return animation.PlayOnBuilding(button);
            }
        }

        /// <summary>
        /// This is a hack to show the newly built factory's sprite, which will only be correct at that time.
        /// This will eventually be part of a larger set of view updates. This method is here in place of waiting for that.
        /// </summary>
        public void UpdateFactorySprite(NodePath nodePath, Resource.Type resourceType)
        {
            // The sprite is written straight onto the renderer, outside UpdateVisualState.
            Sprite sprite = factoryDescription.GetDescriptionForType(resourceType).buildingSprite;
            BaseBuildingNodeButton button = _buildingButtons[nodePath];
            button.buildingRenderer.sprite = sprite;
        }

        public void PrepNodeForReveal(NodePath nodePath)
        {
            // A path may have a level button, a building button, both or neither. Each one is
            // prepared only if it exists.
            LevelNodeButton levelButton = null;
            if (_levelNodeButtons.TryGetValue(nodePath, out levelButton))
            {
                levelButton.PrepareNodeForRevealAnimation();
            }

            BaseBuildingNodeButton buildingButton = null;
            if (_buildingButtons.TryGetValue(nodePath, out buildingButton))
            {
                buildingButton.PrepareNodeForRevealAnimation();
            }
        }

        public Coroutine PlayRevealNodeAnimation(NodePath nodePath)
        {
            return StartCoroutine(PlayRevealNodeAnimationRoutine(nodePath));
        }

        private IEnumerator PlayRevealNodeAnimationRoutine(NodePath nodePath)
        {
            // play the appearance animation of the building and level button
            BaseBuildingNodeButton buildingButton = null;
            if (_buildingButtons.TryGetValue(nodePath, out buildingButton))
            {
                // The building reveal is started without waiting for it. The routine's length is
                // set only by the level button reveal, and it ends at once if there is no level
                // button.
                buildingButton.PlayRevealAnimation();
            }

            LevelNodeButton levelButton = null;
            if (_levelNodeButtons.TryGetValue(nodePath, out levelButton))
            {
                yield return levelButton.PlayRevealAnimation();
            }
        }
    }
}
