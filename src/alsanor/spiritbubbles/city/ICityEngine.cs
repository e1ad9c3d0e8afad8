/*
 * Declares the city map engine on top of IBaseEngine: it takes a CityModel to load or refresh
 * visuals, adds a background, and addresses level and building nodes by NodePath. Two signals
 * carry a selected NodePath, and the building one also carries a BuildingSelectionType. Focus,
 * construction and reveal calls return Unity Coroutines, so a caller can yield until each one
 * finishes before taking its next step.
 */
namespace alsanor.spiritbubbles.city
{
    using System.Collections.Generic;
    using UnityEngine;

    public interface ICityEngine : foundation.IBaseEngine
    {
        // Signals
        Alsanor.Signals.Signal<NodePath> LevelSelectedSignal { get; }
        Alsanor.Signals.Signal<NodePath, BuildingSelectionType> BuildingSelectedSignal { get; }

        void LoadVisuals(CityModel cityModel);
        void UpdateCity(CityModel cityModel);
        void AddBackground(CityBackgroundRoot backgroundRoot, application.IResourceDescriptionConfig resourceDescriptionConfig);
        void SetPinchZoomEnabled(bool isEnabled);

        Coroutine FocusOnLevelNode(NodePath nodePath, float duration);
        Coroutine FocusOnBuildingNode(NodePath nodePath, float duration);
        Coroutine FocusOnSeriesOfLevelNodes(List<NodePath> nodePaths, float timePer);

        Rect ScreenRectOfLevelNode(NodePath nodePath);
        Rect ScreenRectOfBuildingNode(NodePath nodePath);

        void SetLevelLock(NodePath nodePath, bool locked, bool isCurrent);
        void ShowInfoLabel(string text, float duration, NodePath buildingPath);

        void UpdateFactorySprite(NodePath nodePath, Resource.Type resourceType);

        Coroutine PlayBuildingConstructionAnimation(NodePath nodePath);

        /// <summary>
        /// PrepNodeForReveal returns nothing to wait on; only PlayRevealNodeAnimation, given the
        /// same NodePath, returns a Coroutine to yield on.
        /// </summary>
        void PrepNodeForReveal(NodePath nodePath);
        Coroutine PlayRevealNodeAnimation(NodePath nodePath);
        void RegisterRoadObstructionState(bool needsConstruction, NodePath nodePath);
    }
}
