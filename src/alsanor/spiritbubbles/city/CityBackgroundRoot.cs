using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace alsanor.spiritbubbles.city
{
    using application;
    using foundation;

    /// <summary>
    /// Root class of a city background prefab, which contains all setup needed for a single city background prefab.
    /// </summary>
    public class CityBackgroundRoot : SceneRoot
    {
        /// <summary>
        /// Collider of the background plane, returned as is by GetPlaneCollider.
        /// </summary>
        public BoxCollider2D planeCollider;
        public BuildingElementsPrefabsHolder buildingElementsPrefabsHolder;

        /// <summary>
        /// Both maps use GetKey and are filled only by the Prepare methods, so lookups throw until
        /// the matching Prepare method has run.
        /// </summary>
        private Dictionary<string, BuildingNodeSetupBehaviour> _buildingSetupBehaviours = new Dictionary<string, BuildingNodeSetupBehaviour>();
        private Dictionary<string, LevelNodeButtonGizmo> _levelNodeGizmos = new Dictionary<string, LevelNodeButtonGizmo>();

        /// <summary>
        /// Searches and store all <see cref="LevelNodeButtonGizmo"/> components contained in this <see cref="CityBackgroundRoot"/>.
        /// </summary>
        /// <exception cref="UnityException">Multiple <see cref="LevelNodeButtonGizmo"/> components have same key.</exception>
        public void PrepareLevelNodeSetupBehaviours()
        {
            // Without an argument this skips components on inactive objects, so gizmos under
            // disabled children are never registered.
            List<LevelNodeButtonGizmo> levelNodeButtonGizmos = GetComponentsInChildren<LevelNodeButtonGizmo>().ToList();
            foreach (LevelNodeButtonGizmo levelNodeButtonGizmo in levelNodeButtonGizmos)
            {
                string key = GetKey(levelNodeButtonGizmo.branchName, levelNodeButtonGizmo.level);
                // The map is never cleared, so a second call throws on the first gizmo. Gizmos
                // stored before a duplicate stay stored.
                if (_levelNodeGizmos.ContainsKey(key))
                {
                    throw new UnityException("City background has more than one node with key: " + key);
                }

                _levelNodeGizmos[key] = levelNodeButtonGizmo;
            }
        }

        /// <summary>
        /// Searches and store all <see cref="BuildingNodeSetupBehaviour"/> components contained in this <see cref="CityBackgroundRoot"/>.
        /// </summary>
        /// <exception cref="UnityException">Multiple <see cref="BuildingNodeSetupBehaviour"/> components have same key.</exception>
        public void PrepareBuildingSetupBehaviours(IResourceDescriptionConfig resourceDescriptionConfig)
        {
            // As with gizmos, only active children are found, and a second call throws.
            List<BuildingNodeSetupBehaviour> buildingNodeBehaviours = GetComponentsInChildren<BuildingNodeSetupBehaviour>().ToList();
            foreach (BuildingNodeSetupBehaviour buildingSetupBehaviour in buildingNodeBehaviours)
            {
                string key = GetKey(buildingSetupBehaviour.branchName, buildingSetupBehaviour.level);
                if (_buildingSetupBehaviours.ContainsKey(key))
                {
                    throw new UnityException("City background has more than one node with key: " + key);
                }

                _buildingSetupBehaviours[key] = buildingSetupBehaviour;
                // The config is set only after a successful registration. If a duplicate throws,
                // behaviours earlier in the loop are already configured.
                buildingSetupBehaviour.SetResourceDescriptionConfig(resourceDescriptionConfig);
            }
        }

        /// <summary>
        /// Returns <see cref="BuildingNodeSetupBehaviour"/> component for node created by given parameters.
        /// </summary>
        public BuildingNodeSetupBehaviour GetBuildingSetupBehaviour(string branchName, int level)
        {
            string key = GetKey(branchName, level);
            // A missing node is an error, never a null result.
            if (!_buildingSetupBehaviours.ContainsKey(key))
            {
                throw new UnityException("Can't find building with key: " + key);
            }

            return _buildingSetupBehaviours[key];
        }

        /// <summary>
        /// Returns <see cref="LevelNodeButtonGizmo"/> component for node created by given parameters.
        /// </summary>
        public LevelNodeButtonGizmo GetLevelNodeButtonGizmo(string branchName, int level)
        {
            string key = GetKey(branchName, level);
            if (!_levelNodeGizmos.ContainsKey(key))
            {
                throw new UnityException("Can't find level node with key: " + key);
            }

            return _levelNodeGizmos[key];
        }

        /// <summary>
        /// Returns <see cref="BoxCollider2D"/> component attached to this prefab.
        /// </summary>
        public BoxCollider2D GetPlaneCollider()
        {
            return planeCollider;
        }

        /// <summary>
        /// Example: branch "north", level 3 gives "north_3".
        /// </summary>
        private string GetKey(string branchName, int level)
        {
            return branchName + "_" + level;
        }
    }
}
