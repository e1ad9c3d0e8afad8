/*
 * Serializable city layout made of branch roots plus a list of node configs for each kind of node,
 * all looked up by node path. Node lookups are linear searches that return the first match or
 * null, while a missing branch root throws. Parent resolution steps one level back along a branch.
 * At level 1 of a side branch it jumps to that branch's configured root, and at level 1 of the
 * main branch it throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.city.config
{
	[Serializable]
	public class CityConfig 
	{
		public List<CityBranchRootConfig> branchRoots = new List<CityBranchRootConfig>();
		public List<LevelNodeConfig> levelNodes = new List<LevelNodeConfig>();
		public List<MonumentNodeConfig> monuments = new List<MonumentNodeConfig>();
		public List<RoadblockNodeConfig> roadblocks = new List<RoadblockNodeConfig>();
		public List<RestaurantNodeConfig> restaurants = new List<RestaurantNodeConfig>();
		public List<TraderNodeConfig> traders = new List<TraderNodeConfig>();
		public List<FactoryNodeConfig> factories = new List<FactoryNodeConfig>();

		public LevelNodeConfig GetLevelNodeConfig(NodePath nodePath)
		{
			return levelNodes.Find(node => node.path == nodePath);
		}

		public MonumentNodeConfig GetMonumentNodeConfig(NodePath nodePath)
		{
			return monuments.Find(node => node.path == nodePath);
		}

		public RoadblockNodeConfig GetRoadblockNodeConfig(NodePath nodePath)
		{
			return roadblocks.Find(node => node.path == nodePath);
		}

		public RestaurantNodeConfig GetRestaurantNodeConfig(NodePath nodePath)
		{
			return restaurants.Find(node => node.path == nodePath);
		}

		public TraderNodeConfig GetTraderNodeConfig(NodePath nodePath)
		{
			return traders.Find(node => node.path == nodePath);
		}

		public FactoryNodeConfig GetFactoryNodeConfig(NodePath nodePath)
		{
			return factories.Find(node => node.path == nodePath);
		}

		public List<BaseCityNodeConfig> GetBlockingConfigs()
		{
			// Lists monuments, then roadblocks, in a fresh list on each call, presized to the
			// combined count.
			var nodes = new List<BaseCityNodeConfig>(monuments.Count + roadblocks.Count);
			nodes.AddRange(monuments);
			nodes.AddRange(roadblocks);
			return nodes;
		}

		public List<IBuildersDependentConfig> GetBuilderDependentConfigs()
		{
			// Lists restaurants, roadblocks and factories in that order, through their shared
			// builder-dependent interface.
			var nodes = new List<IBuildersDependentConfig>(restaurants.Count + roadblocks.Count + factories.Count);
			nodes.AddRange(restaurants);
			nodes.AddRange(roadblocks);
			nodes.AddRange(factories);
			return nodes;
		}

		public NodePath GetRootPathOfBranch(int branch)
	    {
	        var rootConfig = branchRoots.Find(
	            branchRootConfig => branchRootConfig.branch == branch
	        );

	        if (rootConfig == null)
	        {
	            // A missing branch is an error here, not a null result.
	            throw new UnityException("Can't find root for branch " + branch + " in city config");
	        }

	        return rootConfig.root;
	    }

		public NodePath GetParentToNode(NodePath nodePath)
		{
			if (nodePath.level == 1)
			{
				if (nodePath.branch == BranchConstants.MAIN_BRANCH)
				{
					throw new UnityException("Tried to get parent node to root");
				}

				// For example, level 1 of branch 2 returns branch 2's root path, which throws if
				// that root is not configured.
				var branchRootNodePath = GetRootPathOfBranch(nodePath.branch);
				return branchRootNodePath;
			}

			// Keeps the same city and branch and goes one level back, so level 5 gives level 4.
			var parentNodePath = new NodePath(nodePath.city, nodePath.branch, nodePath.level - 1);
			return parentNodePath;
		}

		public ObjectiveType GetFirstTierObjective(NodePath nodePath)
		{
			// The lookup returns null when no level node has this path, so reading the objective
			// then throws.
			var config = GetLevelNodeConfig(nodePath);
			return config.objectiveType;
		}
	}
}
