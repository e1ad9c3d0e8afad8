using UnityEngine;
using Alsanor.Signals;
using System.Collections.Generic;
using System;

namespace alsanor.spiritbubbles.city
{
    using application;
    using foundation;

    /// <summary>
    /// Engine that controls all basic functionality with the Knight's Journey map. 
    /// Contains all setup setups needed for correct functionality.
    /// Also responsible for camera transform movement, which is needed so the first 
    /// thing player sees in single instance of CityMapScene is its background.
    /// </summary>
    public class CityEngine : BaseEngine, ICityEngine
    {
        public PinchZoomBehaviour pinchZoom;
        public Transform backgroundContainer;
        public CityMapBehaviour cityMap;

        /// <summary>
        /// Both signals exist from construction, so listeners can subscribe before LoadVisuals
        /// runs.
        /// </summary>
        public CityEngine()
        {
            LevelSelectedSignal = new Signal<NodePath>();
            BuildingSelectedSignal = new Signal<NodePath, BuildingSelectionType>();
        }

        public Signal<NodePath> LevelSelectedSignal { get; private set; }
        public Signal<NodePath, BuildingSelectionType> BuildingSelectedSignal { get; private set; }

        /// <summary>
        /// Creates nodes based on <paramref name="cityModel"/>, which fill be floating above currently set city background.
        /// </summary>
        public void LoadVisuals(CityModel cityModel)
        {
            cityMap.CreateNodes(cityModel);
            // Call this once per map, since each call adds another listener pair and a selection
            // would then be forwarded once per pair.
            cityMap.levelSelectedSignal.AddListener(HandleLevelSelected);
            cityMap.buildingSelectedSignal.AddListener(HandleBuildingSelected);
        }

        /// <summary>
        /// Updates properties of the existing level nodes to match state of the given <paramref name="cityModel"/>.
        /// </summary>
        public void UpdateCity(CityModel cityModel)
        {
            cityMap.UpdateNodes(cityModel);
        }

        /// <summary>
        /// Instantiates new city background as a child of current <see cref="CityMapBehaviour"/>, and prepares it for use.
        /// </summary>
        public void AddBackground(CityBackgroundRoot backgroundRoot, IResourceDescriptionConfig resourceDescriptionConfig)
        {
            backgroundRoot.PrepareLevelNodeSetupBehaviours();
            backgroundRoot.PrepareBuildingSetupBehaviours(resourceDescriptionConfig);
            // SetParent keeps the world position, so the next line is needed to put the background
            // at the container's origin.
            backgroundRoot.transform.SetParent(backgroundContainer);
            backgroundRoot.transform.localPosition = Vector3.zero;

            // The collider is used only for its size, which sets the pinch-zoom area. Disabled, it
            // takes no physics hits.
            BoxCollider2D planeCollider = backgroundRoot.GetPlaneCollider();
            planeCollider.enabled = false;
            pinchZoom.Setup(planeCollider.size);
        }

        /// <summary>
        /// Enables or disables work of <see cref="PinchZoomBehaviour"/> used for controlling camera transform.
        /// </summary>
        public void SetPinchZoomEnabled(bool isEnabled)
        {
            pinchZoom.enabled = isEnabled;
        }

        /// <summary>
        /// Focus on node given by <c>path</c> using <see cref="CityMapBehaviour"/>.
        /// </summary>
        public Coroutine FocusOnLevelNode(NodePath nodePath, float duration)
        {
            return pinchZoom.FocusOnPosition(cityMap.GetLevelNodeBounds(nodePath).center, duration);
        }

        /// <summary>
        /// Focus on node given by <c>path</c> using <see cref="CityMapBehaviour"/>.
        /// </summary>
        public Coroutine FocusOnBuildingNode(NodePath nodePath, float duration)
        {
            return pinchZoom.FocusOnPosition(cityMap.GetBuildingNodeBounds(nodePath).center, duration);
        }

        /// <summary>
        /// Focus on a series of nodes given by <c>nodePath</c> using <see cref="CityMapBehaviour"/>.
        /// </summary>
        public Coroutine FocusOnSeriesOfLevelNodes(List<NodePath> nodePaths, float timePer)
        {
            // ConvertAll keeps list order, so the camera visits the node centres in the given
            // sequence, spending timePer on each.
            List<Vector3> positions = nodePaths.ConvertAll((x) => cityMap.GetLevelNodeBounds(x).center);

            return pinchZoom.MoveCameraAlongPath(positions, timePer, true);
        }

        /// <summary>
        /// Returns Rect containing position of the <c>nodePath</c> in screen space pixel coordinates.
        /// </summary>
        public Rect ScreenRectOfLevelNode(NodePath nodePath)
        {
            Bounds bounds = cityMap.GetLevelNodeBounds(nodePath);
            return WorldBoundsToScreen(bounds);
        }

        /// <summary>
        /// Returns Rect containing position of the <c>nodePath</c> in screen space pixel coordinates.
        /// </summary>
        public Rect ScreenRectOfBuildingNode(NodePath nodePath)
        {
            Bounds bounds = cityMap.GetBuildingNodeBounds(nodePath);
            return WorldBoundsToScreen(bounds);
        }

        private Rect WorldBoundsToScreen(Bounds bounds)
        {
            Vector3 min = pinchZoom.targetCamera.WorldToScreenPoint(bounds.min);
            Vector3 max = pinchZoom.targetCamera.WorldToScreenPoint(bounds.max);

            // Corners are projected separately. A min of (100, 200) and a max of (300, 260) give x
            // 100, y 200, width 200, height 60.
            return new Rect(min, max - min);
        }

        /// <summary>
        /// Opens or closes padlock on node given by <c>path</c> using <see cref="CityMapBehaviour"/>.
        /// </summary>
        public void SetLevelLock(NodePath nodePath, bool locked, bool isCurrent)
        {
            // The map call takes the negation of locked, so keep the ! when changing either side.
            cityMap.SetButtonLockState(nodePath, !locked, isCurrent);
        }

        public void ShowInfoLabel(string text, float duration, NodePath buildingPath)
        {
            cityMap.ShowInfoLabel(text, duration, buildingPath);
        }

        /// <summary>
        /// Dispatches <see cref="LevelSelectedSignal"/>, which later triggers some command.
        /// </summary>
        private void HandleLevelSelected(NodePath nodePath)
        {
            LevelSelectedSignal.Dispatch(nodePath);
        }

        /// <summary>
        /// Dispatches <see cref="BuildingSelectedSignal"/>, which later triggers some command.
        /// </summary>
        private void HandleBuildingSelected(NodePath nodePath, BuildingSelectionType selectionType)
        {
            BuildingSelectedSignal.Dispatch(nodePath, selectionType);
        }

        /// <summary>
        /// Plays the animation of a building construction
        /// </summary>
        public Coroutine PlayBuildingConstructionAnimation(NodePath nodePath)
        {
            return cityMap.PlayBuildingConstructionAnimation(nodePath);
        }

        /// <summary>
        /// This is a hack to show the newly built factory's sprite, which will only be correct at that time.
        /// This will eventually be part of a larger set of view updates. This method is here in place of waiting for that.
        /// </summary>
        public void UpdateFactorySprite(NodePath nodePath, Resource.Type resourceType)
        {
            cityMap.UpdateFactorySprite(nodePath, resourceType);
        }

        public void PrepNodeForReveal(NodePath nodePath)
        {
            cityMap.PrepNodeForReveal(nodePath);
        }

        public Coroutine PlayRevealNodeAnimation(NodePath nodePath)
        {
            return cityMap.PlayRevealNodeAnimation(nodePath);
        }

        /// <summary>
        /// The map derives the road obstructions from the blockers' built state (<see cref="CityMapBehaviour"/>),
        /// so there is no state to register here.
        /// </summary>
        public void RegisterRoadObstructionState(bool needsConstruction, NodePath nodePath)
        {
        }
    }
}
