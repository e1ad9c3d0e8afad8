/*
 * Combines one city's layout config with the player's progress, tutorial state, balancing tables
 * and inventory. From these it answers questions about the city: which levels are unlocked, tier
 * status and one-time rewards, what building sits on a node, and how many builders a building
 * still needs. Setup must run before any query, since the other members read the references it
 * stores. Changes go through ModifyCity, which runs a transaction and then clears the cached
 * resource totals. Hidden-node flags live only in this object's set and are not written to
 * progress.
 */
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city.config;


namespace alsanor.spiritbubbles.city
{
	public class CityModel
	{
		public int city;

		CityProgress _cityProgress;
		TutorialsProgress _tutorialsProgress;
		BalancingGeneralConfig _balancingGeneralConfig;
		UserInventory _userInventory;
		/// <summary>
		/// Because this is a set, hiding a node twice, or showing one that was never hidden, has no
		/// further effect.
		/// </summary>
		HashSet<NodePath> _hiddenNodes = new HashSet<NodePath>();
		public CityConfig cityConfig { get; private set; }


		public void Setup(CityConfig cityConfig, CityProgress cityProgress, TutorialsProgress tutorialsProgress, BalancingGeneralConfig balancingGeneralConfig, UserInventory userInventory)
		{
			this.cityConfig = cityConfig;
			_cityProgress = cityProgress;
			_tutorialsProgress = tutorialsProgress;
			_balancingGeneralConfig = balancingGeneralConfig;
			_userInventory = userInventory;
		}

		/// <summary>
		/// The cache is invalidated after the transaction, so the next GetResources call reflects
		/// the change.
		/// </summary>
		public void ModifyCity(BaseCityTransaction transaction, Dictionary<string, object> trackingData)
		{
			transaction.Execute(cityConfig, _cityProgress, trackingData);
			_cityProgress.InvalidateCachedResources();
		}

		public ResourceCollection GetResources()
		{
			return _cityProgress.GetResources();
		}

		public CityBranchRootConfig GetBranchRootConfig(int branch)
		{
			// A missing branch root throws instead of returning null.
			CityBranchRootConfig branchRootConfig = cityConfig.branchRoots.Find(rootConfig => rootConfig.branch == branch);
			if(branchRootConfig == null)
			{
				throw new UnityException("Could not find rootConfig for branch: " + branch);
			}
			
			return branchRootConfig;
		}

		public bool IsNodePathBranchRoot(NodePath nodePath, out int branch)
		{
			CityBranchRootConfig branchRootConfig = cityConfig.branchRoots.Find(rootConfig => rootConfig.root == nodePath);
			if(branchRootConfig == null)
			{
				// branch is 0 whenever the path is not a root, so callers must check the return
				// value first.
				branch = 0;
				return false;
			}

			branch = branchRootConfig.branch;
			return true;
		}

		public bool IsLevelUnlocked(NodePath nodePath)
		{
			// Main-branch level 1 has no parent and is always open.
			if(nodePath.IsOnTheMainBranch() && nodePath.level == 1)
			{
				return true;
			}

			// For any other level the parent decides. If the parent holds a monument or a
			// roadblock, that building must be built, and the parent must also have level
			// progress. E.g. a roadblock parent that was played but not built keeps the child
			// locked.
			NodePath parentPath = cityConfig.GetParentToNode(nodePath);
			var blockingNodeConfig = GetBlockingNodeAt(parentPath);
			if (blockingNodeConfig != null)
			{
				var isBuildingBuilt = IsBuildingBuilt(parentPath);
				if (!isBuildingBuilt)
				{
					return false;
				}
			}

			return _cityProgress.GetLevelProgress(parentPath) != null;
		}
		
		public int GetTiersBeaten(NodePath nodePath)
		{
			LevelProgress levelProgress = _cityProgress.GetLevelProgress(nodePath);
			// A level that was never played counts as 0 beaten tiers.
			return levelProgress == null ? 0 : levelProgress.highestBeatenTier;
		}

		public int GetCurrentTier(NodePath nodePath)
		{
			LevelNodeConfig levelNodeConfig = cityConfig.GetLevelNodeConfig(nodePath);
			LevelProgress levelProgress = _cityProgress.GetLevelProgress(nodePath);
			int tiersCount = levelNodeConfig.tiers.Count;
			
			if (levelProgress == null)
			{
				return 1; // this is UNLOCKED && NOT STARTED
			}
			
			// Gives the next tier to play, capped at the tier count: with 3 tiers, 2 beaten gives
			// 3 and 3 beaten still gives 3.
			return Mathf.Min(levelProgress.highestBeatenTier + 1, tiersCount);
		}

		public bool GetIfAllTiersAreBeaten(NodePath nodePath)
		{
			LevelNodeConfig levelNodeConfig = cityConfig.GetLevelNodeConfig(nodePath);
			LevelProgress levelProgress = _cityProgress.GetLevelProgress(nodePath);
			int tiersCount = levelNodeConfig.tiers.Count;
			
			if (levelProgress == null)
			{
				return false; // this is UNLOCKED && NOT STARTED
			}

			// Uses exact equality with the tier count, so 3 of 3 is true and 2 of 3 is false.
			return levelProgress.highestBeatenTier == tiersCount;
		}

		/// <summary>
		/// Returns the rewards for the next tier to beat, or null when nothing is offered. An
		/// unstarted level offers tier 1. A fully beaten level offers nothing. A level with tier 1
		/// beaten offers nothing while TIERS is still locked. E.g. 2 of 4 tiers beaten with TIERS
		/// unlocked gives tier 3's rewards.
		/// </summary>
		public LevelTierRewards GetPotentialOneTimeRewards(NodePath nodePath)
		{
			LevelProgress levelProgress = _cityProgress.GetLevelProgress(nodePath);
			bool tiersUnlocked = IsFeatureUnlocked(UnlockableFeatures.TIERS);
			bool allTiersAreBeaten = GetIfAllTiersAreBeaten(nodePath);

			// levelProgress will be null if level is unlocked but not started yet
			if (levelProgress == null)
			{
				return _balancingGeneralConfig.GetOneTimeRewardsByTier(1);
			}
			
			// Level is unlocked & started & has all tiers beaten
			if (allTiersAreBeaten)
			{
				return null;
			}
			
			// Level is unlocked & started & we don't have the feature TIERS unlocked; so we have been in the first tier, just completed the tutorial
			if (!tiersUnlocked && levelProgress.highestBeatenTier == 1)
			{
				return null;
			}
			
			return _balancingGeneralConfig.GetOneTimeRewardsByTier(levelProgress.highestBeatenTier + 1);
		}

		public NodePath GetLastUnlockedMainBranchLevelPath()
		{
			// Stays the default path if no main-branch level is unlocked; otherwise the highest
			// unlocked level number wins.
			NodePath pathToMax = new NodePath();
			foreach (LevelNodeConfig levelNodeConfig in cityConfig.levelNodes)
			{
				bool isOnMainBranchAndIsUnlocked = levelNodeConfig.path.IsOnTheMainBranch() && IsLevelUnlocked(levelNodeConfig.path);
				if (isOnMainBranchAndIsUnlocked && levelNodeConfig.path.level > pathToMax.level)
				{
					pathToMax = levelNodeConfig.path;
				}
			}
			return pathToMax;
		}

		public NodePath GetNextLevelNode(NodePath previousPath)
		{
			// Looks only one level ahead on the same branch; a gap or the end of the branch yields
			// a default NodePath.
			NodePath nextLevelNode = new NodePath(previousPath.city, previousPath.branch, previousPath.level+1);

			if (cityConfig.GetLevelNodeConfig(nextLevelNode) != null)
			{
				return nextLevelNode;
			}

			return new NodePath();
		}

		public List<NodePath> GetDailyChallengeLevels()
		{
			// Challenge nodes apply only when the challenge's city matches the city of the main
			// branch root and the challenge is active. The inventory's own list is returned, not a
			// copy.
			if(_userInventory.dailyChallengeModel.city == GetBranchRootConfig(BranchConstants.MAIN_BRANCH).root.city && _userInventory.dailyChallengeModel.IsActive())
				return _userInventory.dailyChallengeModel.remainingNodes;
			return new List<NodePath>();
		}

		public int GetDailyChallengeItemType()
		{
			return _userInventory.dailyChallengeModel.objective;
		}

		public NodePath GetLastNodeInBranch(int branch)
		{
			// Finds the highest level number among the config nodes on the branch, whether
			// unlocked or not.
			NodePath pathToMax = new NodePath();
			foreach (LevelNodeConfig levelNodeConfig in cityConfig.levelNodes)
			{
				if (levelNodeConfig.path.branch == branch && levelNodeConfig.path.level > pathToMax.level)
				{
					pathToMax = levelNodeConfig.path;
				}
			}
			return pathToMax;
		}

		public List<NodePath> GetChildren(NodePath nodePath)
		{
			var children = new List<NodePath>();
			foreach (LevelNodeConfig levelNodeConfig in cityConfig.levelNodes)
			{
				NodePath path = levelNodeConfig.path;
				// The main root is skipped so that GetParentToNode is never asked for its parent.
				bool isMainRoot = path.IsOnTheMainBranch() && path.level == 1;
				if (!isMainRoot && cityConfig.GetParentToNode(path) == nodePath)
				{
					children.Add(path);
				}
			}
			return children;
		}

		public void SetHiddenState(NodePath nodePath, bool isHidden)
		{
			if (isHidden)
			{
				_hiddenNodes.Add(nodePath);
			}
			else
			{
				_hiddenNodes.Remove(nodePath);
			}
		}

		public bool IsHidden(NodePath nodePath)
		{
			return _hiddenNodes.Contains(nodePath);
		}

		public BuildingProgress GetBuildingProgress(NodePath nodePath)
		{
			return _cityProgress.GetBuildingProgress(nodePath);
		}

		public bool IsBuildingUnlocked(NodePath nodePath)
		{
			// Applies the same test the unlock check uses on a parent: any level progress on this
			// node.
			return _cityProgress.GetLevelProgress(nodePath) != null;
		}
		
		public bool IsBuildingBuilt(NodePath nodePath)
		{
			BuildingProgress buildingProgress = _cityProgress.GetBuildingProgress(nodePath);
			// A building counts as built when any building progress exists for the node.
			return buildingProgress != null;
		}

		public bool IsBuildingEndOfCity(NodePath nodePath)
		{
			// True only for a main-branch node that has a monument and no monument on a higher
			// level. E.g. with monuments at levels 10 and 20, level 20 is the end and level 10 is
			// not.
			if(nodePath.branch != BranchConstants.MAIN_BRANCH)
			{
				return false;
			}
			
			var monumentNodeConfigs = cityConfig.monuments;
			foreach(var monumentNodeConfig in monumentNodeConfigs) 
			{
				if(monumentNodeConfig.path.level > nodePath.level)
				{
					return false;
				}
			}
			var foundConfig = cityConfig.GetMonumentNodeConfig(nodePath);
			return foundConfig != null;
		}

		public BaseCityNodeConfig GetBlockingNodeAt(NodePath nodePath)
		{
			// A monument wins when the node also has a roadblock.
			var monumentConfig = cityConfig.GetMonumentNodeConfig(nodePath);
			if (monumentConfig != null)
			{
				return monumentConfig;
			}
			else
			{
				return cityConfig.GetRoadblockNodeConfig(nodePath);
			}
		}

		public IBuildersDependentConfig GetBuildersDependentNodeAt(NodePath nodePath)
		{
			// Checks restaurant, then roadblock, then factory, and returns the first match or
			// whatever the factory lookup gives.
			var restaurant = cityConfig.GetRestaurantNodeConfig(nodePath);
			if (restaurant != null)
			{
				return restaurant;
			}
			var roadblock = cityConfig.GetRoadblockNodeConfig(nodePath);
			if (roadblock != null)
			{
				return roadblock;
			}
			return cityConfig.GetFactoryNodeConfig(nodePath);
		}

		public BuildingType GetBuildingType(NodePath nodePath)
		{
			// Checks run in a fixed order, so a node listed under several types reports the first
			// match.
			if (cityConfig.GetMonumentNodeConfig(nodePath) != null)
			{
				return BuildingType.Monument;
			}
			if (cityConfig.GetRestaurantNodeConfig(nodePath) != null)
			{
				return BuildingType.Restaurant;
			}
			if (cityConfig.GetRoadblockNodeConfig(nodePath) != null)
			{
				return BuildingType.Roadblock;
			}
			if (cityConfig.GetTraderNodeConfig(nodePath) != null)
			{
				return BuildingType.Trader;
			}
			if (cityConfig.GetFactoryNodeConfig(nodePath) != null)
			{
				return BuildingType.Factory;
			}
			return BuildingType.None;
		}

		public List<NodePath> GetBuildingsPaths()
		{
			var paths = new List<NodePath>();
			// Paths are grouped by building type in this order, not sorted.
			paths.AddRange(cityConfig.monuments.ConvertAll(config => config.path));
			paths.AddRange(cityConfig.restaurants.ConvertAll(config => config.path));
			paths.AddRange(cityConfig.roadblocks.ConvertAll(config => config.path));
			paths.AddRange(cityConfig.traders.ConvertAll(config => config.path));
			paths.AddRange(cityConfig.factories.ConvertAll(config => config.path));
			return paths;
		}

		public string GetBuildingIdentifier(NodePath nodePath)
		{
			BuildingType buildingType = GetBuildingType(nodePath);
			switch (buildingType)
			{
				case BuildingType.Monument:
					return cityConfig.GetMonumentNodeConfig(nodePath).name;
				case BuildingType.Roadblock:
					return cityConfig.GetRoadblockNodeConfig(nodePath).name;
				case BuildingType.Restaurant:
					return cityConfig.GetRestaurantNodeConfig(nodePath).name;
				case BuildingType.Factory:
					return cityConfig.GetFactoryNodeConfig(nodePath).name;
				case BuildingType.Trader:
					// Traders use a fixed identifier instead of a config name.
					return "trader";
				default:
					// Other types are logged and give an empty identifier.
					SBDebug.LogError("Trying to get name/identifier of building for " + buildingType + " in nodepath: " + nodePath);
					return string.Empty;
			}
		}

		public bool IsValidFactoryUpgradeTier(int tierIndex, Resource.Type type)
		{
			return _balancingGeneralConfig.IsValidFactoryUpgradeTier(tierIndex, type);
		}

		public FactoryUpgradeTier GetFactoryUpgradeTier(int tierIndex, Resource.Type type)
		{
			return _balancingGeneralConfig.GetFactoryUpgradeTier(tierIndex, type);
		}

		public List<FactoryUpgradeTier> GetFactoryUpgradeTiers(Resource.Type type)
		{
			return _balancingGeneralConfig.GetFactoryUpgradeTiers(type);
		}

		public Resource.Type GetFactoryResourceType(NodePath path)
		{
			var building = _cityProgress.GetBuildingProgress(path);
			// Throws unless a factory is built at this node.
			if (building == null || building.factoryProgress == null)
			{
				throw new UnityException("Factory is not built, cannot get resource type");
			}

			return building.factoryProgress.resourceType;
		}

		public BuilderTierConfig GetUncollectedBuilder(NodePath nodePath)
		{
			LevelNodeConfig levelConfig = cityConfig.GetLevelNodeConfig(nodePath);
			// Scans tiers from 1 upward, so the lowest uncollected builder is returned.
			for (int tier = 1; tier <= levelConfig.tiers.Count; tier++)
			{
				TierPath tierPath = new TierPath(nodePath, tier);
				BuilderTierConfig builder = GetUncollectedBuilderAtTier(tierPath);
				if (builder != null) return builder;
			}

			return null;
		}

		public BuilderTierConfig GetUncollectedBuilderAtTier(TierPath tierPath)
		{
			int tiersBeaten = GetTiersBeaten(tierPath.nodePath);
			LevelNodeConfig levelConfig = cityConfig.GetLevelNodeConfig(tierPath.nodePath);

			// Tier numbers are 1-based, hence the -1 index. A builder counts as uncollected until
			// its tier is beaten: with 1 tier beaten, a builder on tier 2 is returned and one on
			// tier 1 is not.
			BuilderTierConfig builder = levelConfig.tiers[tierPath.tier - 1].builder;
			if (builder != null && builder.type != BuildingType.None &&
				tierPath.tier > tiersBeaten)
			{
				return builder;
			}

			return null;
		}

		public int GetAmountOfBuildersCollectedForBuilding(NodePath nodePath)
		{
			int collected = 0;
			var buildersConfig = GetBuilderDependentConfig(nodePath);
			if (buildersConfig != null)
			{
				foreach (var builderLocation in buildersConfig.GetBuilders())
				{
					// Rebuilds the path with the building's own city and branch but the builder's
					// level and tier.
					TierPath builderTierPath = new TierPath(nodePath.city, nodePath.branch, builderLocation.tierPath.Level, builderLocation.tierPath.tier);
					if (GetUncollectedBuilderAtTier(builderTierPath) == null)
					{
						collected++;
					}
				}
			}
			else
			{
				// Nodes without a builder-dependent config throw, just as in the needed count.
				throw new UnityException("There's no building at " + nodePath + " which requires builders!");
			}
			return collected;
		}

		public int GetAmountOfBuildersNeededForBuilding(NodePath nodePath)
		{
			var buildersConfig = GetBuilderDependentConfig(nodePath);
			if (buildersConfig != null)
			{
				return buildersConfig.GetBuilders().Count;
			}

			throw new UnityException("There's no building at " + nodePath + " which requires builders!");
		}

		public bool HasEnoughBuildersForBuilding(NodePath nodePath)
		{
			int collected = GetAmountOfBuildersCollectedForBuilding(nodePath);
			int needed = GetAmountOfBuildersNeededForBuilding(nodePath);
			// Throws for any node without a builder-dependent config, since both helpers do.
			return collected >= needed;
		}

		public IBuildersDependentConfig GetBuilderDependentConfig(NodePath nodePath)
		{
			// Linear search that returns null when no config has this path.
			return cityConfig.GetBuilderDependentConfigs().Find(config => config.GetPath() == nodePath);
		}

		public bool IsFeatureUnlocked(string feature)
		{
			return _tutorialsProgress.featuresUnlocked.Contains(feature);
		}

		public bool IsTutorialCompleted(string tutorial)
		{
			return _tutorialsProgress.tutorialsCompleted.Contains(tutorial);
		}
	}
}
