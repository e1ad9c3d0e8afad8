/*
 * Connects cannon engine requests, drag and tap input, gameplay state changes and frame updates to
 * commands or cannon engine calls. OnPostConstruct subscribes the six handlers, and OnDeconstruct
 * removes exactly the same six. Handlers only forward to the engine or run commands, so the game
 * logic lives in those.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay {

    public class CannonController : BaseCommandController {

        [Inject]
        public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

        [Inject]
        public GameplaySignals _gameplaySignals { private get; set; }

        [Inject]
        public ICannonEngine _cannonEngine { private get; set; }

        [Inject]
        public IGameplayInputEngine _gameplayInputEngine { private get; set; }

        [Inject]
        public IUpdateEngine _updateEngine { private get; set; }

        protected override void OnPostConstruct() {
            _cannonEngine.RequestShootBubble.AddListener(HandleShotBubble);
            _cannonEngine.RequestSwapBubbles.AddListener(HandleSwapBubbles);

            _gameplayInputEngine.DragSignal.AddListener(HandleDrag);
            _gameplayInputEngine.TapSignal.AddListener(HandleTap);

            _gameplaySignals.gameplayStateChangedSignal.AddListener(HandleGameplayStateChanged);

            _updateEngine.UpdateSignal.AddListener(HandleUpdate);
        }

        protected override void OnDeconstruct() {
            _cannonEngine.RequestShootBubble.RemoveListener(HandleShotBubble);
            _cannonEngine.RequestSwapBubbles.RemoveListener(HandleSwapBubbles);

            _gameplayInputEngine.DragSignal.RemoveListener(HandleDrag);
            _gameplayInputEngine.TapSignal.RemoveListener(HandleTap);

            _gameplaySignals.gameplayStateChangedSignal.RemoveListener(HandleGameplayStateChanged);

            _updateEngine.UpdateSignal.RemoveListener(HandleUpdate);
        }

        private void HandleShotBubble(CannonEngine.ShootBubbleVO shootBubbleVO) {
            // The shot is wrapped in begin and end state-change commands. LoadCannonCommand runs
            // after the shot because it only drops the front bubble if that bubble is marked as
            // shot.
            _gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();

            _gameplayNoAllocCommands.ShootBubbleCommand.Execute(shootBubbleVO);
            _gameplayNoAllocCommands.UpdateScoreOnShotCommand.Execute(shootBubbleVO.isFireworkBubble);
            _gameplayNoAllocCommands.LoadCannonCommand.Execute();

            _gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
        }

        private void HandleSwapBubbles() {
            // The swap command is fetched from the factory on each request.
            _commandFactory.Get<SwapCannonBubblesCommand>().Execute();
        }

        private void HandleDrag(Vector2 position, GameplayInputEngine.DragInputState state) {
            _cannonEngine.HandleDragInput(position, state);
        }

        private void HandleTap(Vector2 position) {
            _cannonEngine.HandleTapInput(position);
        }


        private void HandleGameplayStateChanged() {
            // Every gameplay state change checks again whether the cannon bubbles still match the
            // colours on screen.
            MakeCannonBubblesUsefulCommand command = _commandFactory.Get<MakeCannonBubblesUsefulCommand>();
            command.Execute();
        }

        private void HandleUpdate(float dt) {
            _cannonEngine.HandleUpdate(dt);
        }

    }
}
