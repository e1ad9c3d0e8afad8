/*
 * Stands in for the city engine with no behavior, and the bootstrap binds it as ICityEngine. Void
 * methods do nothing and coroutine-returning methods return null. The two rect queries return an
 * all-zero Rect, and each signal property builds a new signal on every read.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Signals;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city;

namespace alsanor.spiritbubbles.listofscreens
{
    public class MockCityEngine : ICityEngine
    {
        public void LoadVisuals(CityModel cityModel)
        {
        }

        public void UpdateCity(CityModel cityModel)
        {
        }

        public void AddBackground(CityBackgroundRoot backgroundRoot, IResourceDescriptionConfig resourceDescriptionConfig)
        {
        }

        public void SetPinchZoomEnabled(bool isEnabled)
        {
        }

        /// <summary>
        /// A null Coroutine yielded from a Unity coroutine waits one frame. Callers that yield on
        /// these focus and animation methods continue on the next frame.
        /// </summary>
        public Coroutine FocusOnLevelNode(NodePath nodePath, float duration)
        {
            return null;
        }

        public Coroutine FocusOnBuildingNode(NodePath nodePath, float duration)
        {
            return null;
        }

        public Coroutine FocusOnSeriesOfLevelNodes(List<NodePath> nodePaths, float timePer)
        {
            return null;
        }

        public Rect ScreenRectOfLevelNode(NodePath nodePath)
        {
            // A default Rect has zero position and zero size.
            return new Rect();
        }

        public Rect ScreenRectOfBuildingNode(NodePath nodePath)
        {
            return new Rect();
        }

        public void SetLevelLock(NodePath nodePath, bool locked, bool isCurrent)
        {
        }

        public void ShowInfoLabel(string text, float duration, NodePath buildingPath)
        {
        }

        public void UpdateFactorySprite(NodePath nodePath, Resource.Type resourceType)
        {
        }

        public Coroutine PlayBuildingConstructionAnimation(NodePath nodePath)
        {
            return null;
        }

        public Coroutine PlayRevealNodeAnimation(NodePath nodePath)
        {
            return null;
        }

        public void PrepNodeForReveal(NodePath nodePath)
        {
            
        }

        public void RegisterRoadObstructionState(bool needsConstruction, NodePath nodePath)
        {
        }

        public void MarkDailyChallengeLevelNodes(List<NodePath> nodePaths, Sprite icon)
        {

        }

        /// <summary>
        /// A new signal is returned on every get. A listener added through one read sits on an
        /// instance that is never read again and never dispatched here.
        /// </summary>
        public Signal<NodePath> LevelSelectedSignal
        {
            get { return new Signal<NodePath>(); }
        }

        public Signal<NodePath, BuildingSelectionType> BuildingSelectedSignal
        {
            get { return new Signal<NodePath, BuildingSelectionType>(); }
        }
    }
}
