using System.Collections;
using UnityEngine;

using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
    /// <summary>
    /// Moves the camera to a node of the city (its level button, else its building) and plays the reveal animation of a node no longer hidden.
    /// </summary>
    public class FocusOnCityNodeCommand : BaseAsyncCommand
    {
        /// <summary>
        /// Camera travel time in seconds.
        /// </summary>
        private const float FOCUS_DURATION = 0.3f;

        [Inject]
        public ICityEngine _cityEngine { private get; set; }

        [Inject]
        public CityModel _cityModel { private get; set; }

        public Coroutine ExecuteAsync(NodePath nodePath)
        {
            return StartCoroutine(FocusOnCityNodeRoutine(nodePath));
        }

        private IEnumerator FocusOnCityNodeRoutine(NodePath nodePath)
        {
            // For an invalid path the command completes at once without moving the camera.
            if (!nodePath.IsValid())
            {
                yield break;
            }

            // A path with a level config is focused as a level node. Any other path is treated as
            // a building.
            if (_cityModel.cityConfig.GetLevelNodeConfig(nodePath) != null)
            {
                yield return _cityEngine.FocusOnLevelNode(nodePath, FOCUS_DURATION);
            }
            else
            {
                yield return _cityEngine.FocusOnBuildingNode(nodePath, FOCUS_DURATION);
            }

            // The reveal plays after the camera arrives, and only if the model no longer marks the
            // node hidden. Callers unhide the node before running this.
            if (!_cityModel.IsHidden(nodePath))
            {
                yield return _cityEngine.PlayRevealNodeAnimation(nodePath);
            }
        }
    }
}
