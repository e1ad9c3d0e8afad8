/*
 * Groups the gameplay UI's signals into two shared sets. FromUI carries button presses the UI
 * reports to gameplay code. ToUI carries values gameplay code pushes to the UI, such as score,
 * combo, objective progress, boost state and companion state.
 */
using UnityEngine;
using Alsanor.Signals;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class GameplayUISignals {
        /// <summary>
        /// Both sets are created once with the object, so listeners and dispatchers reach the same
        /// signals through the single bound instance.
        /// </summary>
        public readonly FromUI fromUI = new FromUI();
        public readonly ToUI toUI = new ToUI();

        public class FromUI {
            /// <summary>
            /// One button signal per button; boostButtonPressed also carries which boost was
            /// pressed.
            /// </summary>
            public readonly ButtonSignal pauseButtonPressed = new ButtonSignal();
            public readonly ButtonSignal<BoostType> boostButtonPressed = new ButtonSignal<BoostType>();
            public readonly ButtonSignal skipButtonDown = new ButtonSignal();
            public readonly ButtonSignal beatLevel = new ButtonSignal();
            public readonly ButtonSignal loseLevel = new ButtonSignal();
        }

        public class ToUI {
            /// <summary>
            /// Each ToUI signal carries its values as its type arguments; for example, updateScore
            /// passes an int and setCompanionGaugeProgress passes a float.
            /// </summary>
            public readonly Signal<ObjectiveType, int, int> updateObjectiveProgress = new Signal<ObjectiveType, int, int>();
            public readonly Signal<int> updateScore = new Signal<int>();
            public readonly Signal<float> updateScoreCombo = new Signal<float>();
            public readonly Signal<int> updateScoreChain = new Signal<int>();
            public readonly Signal<BoostType, bool> setBoostButtonActiveMode = new Signal<BoostType, bool>();
            public readonly Signal<BoostType> unlockBoostButton = new Signal<BoostType>();
            public readonly Signal<bool> setCompanionGaugeEnabled = new Signal<bool>();
            public readonly Signal<PowerUpType> setCompanionPowerUpType = new Signal<PowerUpType>();
            public readonly Signal<float> setCompanionGaugeProgress = new Signal<float>();
            public readonly Signal<bool> setPauseButtonEnabled = new Signal <bool>();
            public readonly Signal<ResourceCollection> updateGatheredResources = new Signal<ResourceCollection>();
        }
    }
}
