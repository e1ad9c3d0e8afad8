/*
 * Handles a tap while the remove-hinge boost is active. The screen position is converted to world
 * space through the gameplay camera, and the nearest of the given on-screen hinges is found. If
 * that hinge is within 1 world unit, it is destroyed with sound and a drop effect, and the boost
 * is charged and recorded. Result reports whether a hinge was removed and which one.
 */
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class RemoveHingeBoostAtPositionCommand : BaseCommand
    {
        /// <summary>
        /// Measured in world units. The test below is strictly less than.
        /// </summary>
        private const float MAX_DISTANCE_TO_HINGE = 1f;

        public struct Result
        {
            public readonly bool didRemoveHinge;
            public readonly HingeData hingeData;

            public Result(HingeData hingeData)
            {
                this.hingeData = hingeData;
                didRemoveHinge = (hingeData != null);
            }
        }

        [Inject]
        public IGameplayCameraEngine _gameplayCameraEngine { private get; set; }

        [Inject]
        public IHingesEngine _hingesEngine { private get; set; }

        [Inject]
        public IOverlayEffectsEngine _overlayEffectsEngine { private get; set; }

        [Inject]
        public GameStatisticsModel _gameStatisticsModel { private get; set; }

        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

        public Result Execute(Vector2 position, List<HingeData> hingesOnScreen)
        {
            // Starting at float.MaxValue makes the first hinge the closest so far. An empty list
            // leaves closestHinge null, and the result then has didRemoveHinge false.
            var minDistance = float.MaxValue;

            var worldPosition = ScreenToWorld(position);
            HingeData closestHinge = null;
            HingeData removedHinge = null;

            foreach (var hingeData in hingesOnScreen)
            {
                var hingeWorldPosition = _hingesEngine.GetHingePosition(hingeData);
                var distance = (hingeWorldPosition - worldPosition).magnitude;
                if (distance < minDistance)
                {
                    minDistance = distance;
                    closestHinge = hingeData;
                }
            }

            // Example: hinges 0.6 and 2.3 units from the tap give 0.6, so that hinge is removed. A
            // nearest distance of exactly 1.0 removes nothing.
            if (closestHinge != null && minDistance < MAX_DISTANCE_TO_HINGE)
            {
                _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.REMOVE_HINGE_BOOST_UNHINGE, true);
                _gameplayNoAllocCommands.DestroyHingesCommand.Execute(closestHinge);
                _overlayEffectsEngine.DropHinge(_hingesEngine.GetHingePosition(closestHinge));
                _gameStatisticsModel.statistics.boostStatistics.removeHingeBoostsUsed++;
                // The boost is deducted, counted and tracked only after a successful removal, so a
                // tap that misses costs the player nothing.
                _commandFactory.Get<DeductBoostCommand>()
                    .Setup(BoostType.RemoveHinge)
                    .Execute();
                _commandFactory.Get<TrackUseBoostCommand>().Execute(BoostType.RemoveHinge);
                removedHinge = closestHinge;
            }

            return new Result(removedHinge);
        }

        private Vector2 ScreenToWorld(Vector2 screenPosition)
        {
            // The Vector2 becomes a Vector3 with z 0, and the cast back keeps only the world x and
            // y.
            var cameraPosition = (Vector2)_gameplayCameraEngine.GetCamera().ScreenToWorldPoint(screenPosition);
            return cameraPosition;
        }
    }
}
