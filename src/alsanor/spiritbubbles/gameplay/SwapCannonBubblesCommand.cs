/*
 * Swaps the current and next cannon bubbles unless the level disables swapping. It shows the
 * result on the engine and plays a swap sound with a random value between 0.5 and 1. It then
 * checks whether the cannon bubbles still match the colours on screen.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay {

    public class SwapCannonBubblesCommand : BaseCommand {

        [Inject]
        public CannonModel _cannonModel { private get; set; }

        [Inject]
        public ICannonEngine _cannonEngine { private get; set; }

        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public LevelModel _levelModel { private get; set; }

        [Inject]
        public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

        public void Execute() {
            // With the override set, the command does nothing, including the usefulness check.
            if (_levelModel.levelFeatureOverrides.IsSet(LevelFeatureOverride.DisableSwapBubbles)) {
                return;
            }

            // A swap needs two loaded bubbles, so a single bubble left is neither swapped nor
            // sounded.
            if (_cannonModel.CurrentBubble != null && _cannonModel.NextBubble != null) {
                _cannonModel.SwapIfPossible();
                // The engine gets whatever the model holds after SwapIfPossible, whether or not a
                // swap happened.
                _cannonEngine.Swap(_cannonModel.CurrentBubble, _cannonModel.NextBubble);

                PlaySoundCommand.Data soundData = new PlaySoundCommand.Data().ConfigureAsSFX(Sounds.Gameplay.CANNON_SWAP,
                                                                                        Random.Range(0.5f, 1f), 
                                                                                        variations: Sounds.Gameplay.CANNON_SWAP_VARIATIONS);
                _gameplayNoAllocCommands.PlaySoundCommand.Execute(soundData);
            }
            // Runs whenever swapping is allowed, even if no swap took place.
            _commandFactory.Get<MakeCannonBubblesUsefulCommand>().Execute();
        }

    }
}
