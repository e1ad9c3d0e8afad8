/*
 * Plays the on-screen feedback after a build dialog finishes. With input locked, a build or
 * upgrade result focuses the camera on the node and refreshes the factory sprite if the node holds
 * a factory. It then plays the construction animation and the resource, coin and boost count-ups,
 * in an order that depends on the building type. The city view is refreshed next, and a new build
 * of a blocking node continues into RevealLevelNodesInHoodCommand before input is unlocked. Each
 * step is a coroutine awaited in turn, so nothing overlaps.
 */
using System.Collections;
using UnityEngine;

using alsanor.spiritbubbles.city.config;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
    public class ShowBuildingBuiltAnimationCommand : BaseAsyncCommand
    {
        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public IBlockInputEngine _blockInputEngine { private get; set; }

        [Inject]
        public ICityEngine _cityEngine { private get; set; }

        [Inject]
        public CityModel _cityModel { private get; set; }

        [Inject]
        public alsanor.spiritbubbles.application.AuxEnginesHolder _auxScenesHolder { private get; set; }


        public Coroutine ExecuteAsync(BaseBuildDialogRoot.BuildResult buildResult, NodePath nodePath)
        {
            return StartCoroutine(Run(buildResult, nodePath));
        }

        private IEnumerator Run(BaseBuildDialogRoot.BuildResult buildResult, NodePath nodePath)
        {
            BlockInputToken blockToken = _blockInputEngine.LockInput(this.GetType().ToString());

            // Other result types skip the animation but still refresh the city and release the
            // input lock.
            if ((buildResult.buildResultType == BaseBuildDialogRoot.BuildResult.BuildResultType.WasBuilt) ||
                (buildResult.buildResultType == BaseBuildDialogRoot.BuildResult.BuildResultType.WasUpgraded))
            {
                SBDebug.AddBreadcrumb("Animating building " + buildResult.buildResultType + " at " + nodePath);
                yield return _commandFactory.Get<FocusOnBuildingNodeCommand>().ExecuteAsync(nodePath, 0.7f);

                alsanor.spiritbubbles.application.BuildingProgress buildingProgress = _cityModel.GetBuildingProgress(nodePath);
                if (buildingProgress.factoryProgress != null)
                {
                    var factoryResourceType = buildingProgress.factoryProgress.resourceType;
                    _cityEngine.UpdateFactorySprite(nodePath, factoryResourceType);
                }

                // The screen rect is read once, after the camera focus, and used as the origin of
                // every count-up animation.
                Rect buildingRect = _cityEngine.ScreenRectOfBuildingNode(nodePath);
                // Monuments show the trade first and then the construction; every other building
                // type is constructed before its trade is shown.
                if (_cityModel.GetBuildingType(nodePath) == BuildingType.Monument)
                {
                    yield return TradingAnimation(buildResult, buildingRect);
                    yield return _cityEngine.PlayBuildingConstructionAnimation(nodePath);
                }
                else
                {
                    yield return _cityEngine.PlayBuildingConstructionAnimation(nodePath);
                    yield return TradingAnimation(buildResult, buildingRect);
                }
            }

            _cityEngine.UpdateCity(_cityModel);
            if(buildResult.buildResultType == BaseBuildDialogRoot.BuildResult.BuildResultType.WasBuilt)
            {
                yield return UnblockingAreaAnimation(nodePath);
            }
            _blockInputEngine.UnlockInput(blockToken);
        }

        private Coroutine TradingAnimation(BaseBuildDialogRoot.BuildResult buildResult, Rect buildingRect)
        {
            return StartCoroutine(TradingAnimationRoutine(buildResult, buildingRect));
        }

        private IEnumerator TradingAnimationRoutine(BaseBuildDialogRoot.BuildResult buildResult, Rect buildingRect)
        {
            // Costs are shown before gains: spent resources, then spent coins, then earned
            // resources, then earned coins, and finally boosts. Each step is skipped when there is
            // nothing of that kind.
            ResourceCollection negativeResources = buildResult.netResources.GetNegativeResources();
            ResourceCollection positiveResources = buildResult.netResources.GetPositiveResources();
            alsanor.spiritbubbles.application.IResourceBarEngine resourceBarEngine = _auxScenesHolder.resourceBarEngine;
            if (!negativeResources.IsEmpty())
            {
                yield return resourceBarEngine.CountUpResources(negativeResources, buildingRect.center);
            }

            if (buildResult.netCoins < 0)
            {
                yield return resourceBarEngine.CountUpCoins(buildResult.netCoins, buildingRect.center);
            }

            if (!positiveResources.IsEmpty())
            {
                yield return resourceBarEngine.CountUpResources(positiveResources, buildingRect.center);
            }

            if (buildResult.netCoins > 0)
            {
                yield return resourceBarEngine.CountUpCoins(buildResult.netCoins, buildingRect.center);
            }

            if(buildResult.boosts.Count > 0)
            {
                // Boosts count up from the building's horizontal centre at its yMin edge, not from
                // its centre.
                yield return resourceBarEngine.CountUpBoosts(buildResult.boosts, new Vector2(buildingRect.center.x, buildingRect.yMin));
            }
            
        }

        private Coroutine UnblockingAreaAnimation(NodePath nodePath)
        {
           return StartCoroutine(UnblockingAreaAnimationRoutine(nodePath));
        }

        private IEnumerator UnblockingAreaAnimationRoutine(NodePath nodePath)
        {
            var fullListofBlockers = _cityModel.cityConfig.GetBlockingConfigs();
            // Only a node that matches a blocking config triggers the neighbourhood reveal; for
            // any other node the routine just waits one frame.
            BaseCityNodeConfig blockingConfig = fullListofBlockers.Find(x => x.path.Equals(nodePath));
            if (blockingConfig != null)
            {
                yield return _commandFactory.Get<RevealLevelNodesInHoodCommand>().ExecuteAsync(nodePath);
            }
            yield return null;
        }
    }
}
