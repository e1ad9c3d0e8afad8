/*
 * Connects three signals to gameplay commands. A grid node entering the screen runs its command
 * between the begin and end state-change commands. Each update counts down every falling bubble's
 * timer and explodes all expired bubbles in one batch. A gameplay state change is checked for the
 * moment the active shot bubble disappears. _explodingBubbles is one list reused every frame
 * instead of a new one.
 */
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class BubblesController : BaseCommandController
    {
        private readonly List<GridNodeData> _explodingBubbles = new List<GridNodeData>();

        [Inject]
        public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

        [Inject]
        public GameplayStateModel _gameplayStateModel { private get; set; }

        [Inject]
        public GameplaySignals _gameplaySignals { private get; set; }

        [Inject]
        public IGridNodeOnScreenSensorEngine _gridNodeOnScreenSensorEngine { private get; set; }

        [Inject]
        public IUpdateEngine _updateEngine { private get; set; }

        private bool _hasActiveShotBubble = false;

        protected override void OnPostConstruct()
        {
            _gridNodeOnScreenSensorEngine.GridNodeEnteredScreenSignal.AddListener(HandleGridNodeEnteredScreen);
            _updateEngine.UpdateSignal.AddListener(HandleUpdate);
            _gameplaySignals.gameplayStateChangedSignal.AddListener(HandleGameplayStateChanged);
        }

        protected override void OnDeconstruct()
        {
            _gridNodeOnScreenSensorEngine.GridNodeEnteredScreenSignal.RemoveListener(HandleGridNodeEnteredScreen);
            _updateEngine.UpdateSignal.RemoveListener(HandleUpdate);
            _gameplaySignals.gameplayStateChangedSignal.RemoveListener(HandleGameplayStateChanged);
        }

        private void HandleGridNodeEnteredScreen(GridNodeData gridNode)
        {
            // The entered-screen command runs between the begin and end state-change commands;
            // keep these three in this order.
            _gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();
            _commandFactory.Get<GridNodeEnteredScreenCommand>()
                .Execute(gridNode);
            _gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
        }

        private void HandleUpdate(float dt)
        {
            // Clearing at the start of each frame means the list holds only the nodes that expired
            // in this frame.
            _explodingBubbles.Clear();
            for (var i = 0; i < _gameplayStateModel.fallingBubbles.Count; i++)
            {
                var bubble = _gameplayStateModel.fallingBubbles[i];
                if (bubble.state != BubbleState.Falling)
                {
                    // Every entry in fallingBubbles must be in the Falling state; any other state
                    // stops the update with an exception.
                    throw new UnityException("Gameplay state invalid: found non-falling bubble in falling bubbles");
                }

                // Example: a timer of 0.05 with dt of 0.016 reaches 0.034, 0.018, 0.002 and then
                // -0.014, so the bubble is added on the fourth frame.
                bubble.fallingTimeLeft -= dt;
                if (bubble.fallingTimeLeft <= 0)
                {
                    _explodingBubbles.Add(bubble.GridNodeData);
                }
            }

            // With nothing expired, no command runs, so a frame with only counting down costs no
            // command call.
            if (_explodingBubbles.Count > 0)
            {
                _gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute(
                    new ExplodeGridNodesEffectData(
                        _explodingBubbles,
                        GridNodesExplosionReason.FallingBubbleExpired
                    )
                );
            }
        }

        private void HandleGameplayStateChanged()
        {
            // This acts on a transition. The finished command runs only when the previous state
            // had a shot bubble and the current one has none. For example, true then null fires
            // once; the flag then becomes false, so the next change does not fire again. Because
            // the flag starts false, a first state change with no shot bubble does nothing.
            if (_hasActiveShotBubble && _gameplayStateModel.activeShotBubble == null)
            {
                _commandFactory.Get<ShootingStateCommands.ShotBubbleFinishedCommand>().Execute();
            }
            _hasActiveShotBubble = (_gameplayStateModel.activeShotBubble != null);
        }
    }
}
