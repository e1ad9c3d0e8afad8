/*
 * Holds one city's level progress and building progress, keyed by the NodePath string form, plus
 * per-device gathered resources, and derives the city's resource balance from them. GetResources
 * caches gathered resources minus spent plus earned across all buildings. That cache is not
 * rebuilt until InvalidateCachedResources is called, so callers that change buildings or gathered
 * resources must invalidate it. Merge combines two progress snapshots entry by entry, then tops up
 * any resource whose merged balance is negative.
 */
using System;
using System.Collections.Generic;
using alsanor.spiritbubbles.city;
using UnityEngine;

namespace alsanor.spiritbubbles.application
{
    /// <summary>
    /// Stores the static map data, i.e. "progress" of all levels in this city.
    /// Stores the levels progress and gathered resources of a specific city
    /// </summary>
    [Serializable]
    public class CityProgress : ICityProgressReadonly
    {
        /// <summary>
        /// Keys are NodePath.ToString() values such as "001-001-080", written and read through
        /// NodePathToKey.
        /// </summary>
        public Dictionary<string, LevelProgress> levelsProgress = new Dictionary<string, LevelProgress>();
        public Dictionary<string, BuildingProgress> buildingsProgress = new Dictionary<string, BuildingProgress>();

        /// Resources gathered by playing the first two tiers of the level.
        public DeviceBasedResourceCollection gatheredResources = new DeviceBasedResourceCollection();

        public CityProgress()
        {
        }

        /// <summary>
        /// Null means the balance must be rebuilt; otherwise it holds the last computed balance.
        /// </summary>
        private ResourceCollection _cachedResources;


        /// <summary>
        /// Returns all resources that were collected, earned or spent.
        /// </summary>
        public ResourceCollection GetResources()
        {
            // The balance starts from the gathered resources, then each building subtracts its
            // resourcesSpent and adds its resourcesEarned. The caller gets a new collection built
            // from the cache rather than the cache object itself.
            if (_cachedResources == null)
            {
                ResourceCollection resources = new ResourceCollection();
                resources.AddResourceCollection(gatheredResources.GetResources());
                foreach (var buildingProgress in buildingsProgress)
                {
                    resources.SubtractCollection(buildingProgress.Value.resourcesSpent);
                    resources.AddResourceCollection(buildingProgress.Value.resourcesEarned);
                }

                _cachedResources = resources;
            }

            return new ResourceCollection(_cachedResources);
        }

        public void InvalidateCachedResources()
        {
            _cachedResources = null;
        }

        public LevelProgress GetLevelProgress(NodePath path)
        {
            string key = NodePathToKey(path);
            if (levelsProgress.ContainsKey(key))
            {
                return levelsProgress[key];
            }
            else
            {
                return null;
            }
        }

        private static string NodePathToKey(NodePath nodePath)
        {
            return nodePath.ToString();
        }

        public void SetLevelProgress(NodePath path, LevelProgress progress)
        {
            string key = NodePathToKey(path);
            this.levelsProgress[key] = progress;
        }

        public BuildingProgress GetBuildingProgress(NodePath path)
        {
            string key = NodePathToKey(path);
            if (buildingsProgress.ContainsKey(key))
            {
                return buildingsProgress[key];
            }
            else
            {
                return null;
            }
        }

        public void SetBuildingProgress(NodePath path, BuildingProgress progress)
        {
            string key = NodePathToKey(path);
            // Passing null removes the key instead of storing a null value, so GetBuildingProgress
            // then returns null for that path.
            if (progress == null)
            {
                buildingsProgress.Remove(key);
            }
            else
            {
                buildingsProgress[key] = progress;
            }
        }

        public int CountMasteredLevels()
        {
            int mastered = 0;
            foreach (KeyValuePair<string, LevelProgress> keyValuePair in levelsProgress)
            {
                // Only levels whose highestBeatenTier equals exactly 3 are counted.
                if (keyValuePair.Value.highestBeatenTier == 3)
                {
                    mastered++;
                }
            }

            return mastered;
        }

        public static CityProgress Merge(CityProgress city1, CityProgress city2)
        {
            CityProgress result = new CityProgress();
            // Levels and buildings present in both inputs are combined with their own Merge
            // methods. Entries found in only one input are taken over as the same objects.
            result.levelsProgress = CollectionsMergeHelper.MergeWithoutConflictHandling(city1.levelsProgress, city2.levelsProgress,
                LevelProgress.Merge);
            result.buildingsProgress = CollectionsMergeHelper.MergeWithoutConflictHandling(city1.buildingsProgress, city2.buildingsProgress,
                BuildingProgress.Merge);
            result.gatheredResources = DeviceBasedResourceCollection.Merge(city1.gatheredResources, city2.gatheredResources);

            // Computing the merged balance here fills the cache, and each top-up below invalidates
            // it. Example: a merged Common balance of -20 adds 20 Common to this device's gathered
            // entry, bringing that balance to 0.
            ResourceCollection resources = result.GetResources();
            foreach (Resource res in resources)
            {
                if (res.amount < 0)
                {
                    result.gatheredResources.AddResource(new Resource(res.type, -1 * res.amount));
                    result.InvalidateCachedResources();
                    SBDebug.LogWarning("Player overspent, setting resource to zero", res.ToString());
                }
            }

            return result;
        }

        public override string ToString()
        {
            string s = string.Empty;
            s += "Levels progress:\n";
            foreach (KeyValuePair<string, LevelProgress> levelPair in levelsProgress)
            {
                s += string.Format("{0} {1}\n", levelPair.Key, levelPair.Value);
            }
            s += "Buildings progress:\n";
            foreach (KeyValuePair<string, BuildingProgress> buildingPair in buildingsProgress)
            {
                s += string.Format("{0} {1}\n", buildingPair.Key, buildingPair.Value);
            }
            return s;
        }

    }
}
