/*
 * Makes the lowest pigeon house throw a hinge onto a random on-screen bubble. The command picks a
 * bubble that has no hinge, no house and no power-up and is connected to other nodes. It resets
 * that house's penalty, plays the throw animation and waits frame by frame until the engine's
 * ThrowHingeSignal brings the release point. The hinge flight and the building of the hinge each
 * happen only if the bubble is still in the grid when it is checked. Otherwise a disappointed
 * sound plays.
 */
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class SpawnHingeFromPigeonHouseCommand : AsyncCommand
    {
        [Inject]
        public PigeonHouseModel _pigeonHouseModel { private get; set; }

        [Inject]
        public GameplayStateModel _gameplayStateModel { private get; set; }

        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public IPigeonHouseEngine _pigeonHouseEngine { private get; set; }

        [Inject]
        public IOverlayEffectsEngine _overlayEffectsEngine { private get; set; }

        [Inject]
        public IBubblesEngine _bubblesEngine { private get; set; }

        [Inject]
        public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

        /// <summary>
        /// Set before the animation starts and cleared by HandleThrowSignal. The wait loop in Run
        /// polls this flag.
        /// </summary>
        private bool _isWaitingForThrowSignal;
        private Vector2 _throwOrigin;

        protected override System.Collections.IEnumerator Run()
        {
            if (_pigeonHouseModel.LowestPigeonHouse != null)
            {
                var spawnCandidates =
                    _gameplayStateModel.onScreenBubbles.FindAll(b =>
                        b.hinge == null && b.pigeonHouse == null && b.GridNodeData.IsConnectedToOtherNodes &&
                        b.powerUp == null);

                if (spawnCandidates.Count > 0)
                {
                    // The candidate is chosen by Any() from the filtered list, which is known to
                    // be non-empty.
                    BubbleData candidate = spawnCandidates.Any();

                    var candidatePosition = _bubblesEngine.GetBubblePosition(candidate);
                    var housePosition = _pigeonHouseEngine.GetHousePosition(_pigeonHouseModel.LowestPigeonHouse);

                    // The penalty resets only when a throw really happens. With no candidates, the
                    // counter stays where it is.
                    _pigeonHouseModel.LowestPigeonHouse.penaltyCounter = 0;

                    _isWaitingForThrowSignal = true;
                    // The listener is added before the throw animation starts, so the animation
                    // event cannot fire before anyone is listening.
                    _pigeonHouseEngine.ThrowHingeSignal.AddListener(HandleThrowSignal);

                    // This is true when the target bubble is left of the house, and the engine
                    // turns it into the pigeon's facing.
                    _pigeonHouseEngine.PlayThrowHingeAnimation(candidatePosition.x < housePosition.x);

                    var throwData =
                        (new PlaySoundCommand.Data()).ConfigureAsSFX(Sounds.Gameplay.PIGEON_HOUSE_HINGE_THROW, 1f, 1f, 1);
                    _gameplayNoAllocCommands.PlaySoundCommand.Execute(throwData);

                    while (_isWaitingForThrowSignal)
                    {
                        yield return null;
                    }

                    // The listener is removed once the signal has arrived, so later throws do not
                    // call into this finished command.
                    _pigeonHouseEngine.ThrowHingeSignal.RemoveListener(HandleThrowSignal);

                    // The bubble may have left the grid while the animation played, and again
                    // during the flight, so its state is checked before each step.
                    if (candidate.state == BubbleState.Grid)
                    {
                        var flightData =
                            (new PlaySoundCommand.Data()).ConfigureAsSFX(Sounds.Gameplay.PIGEON_HOUSE_HINGE_FLIGHT, 1f, 1f, 1);
                        _gameplayNoAllocCommands.PlaySoundCommand.Execute(flightData);

                        yield return _overlayEffectsEngine.ThrowHinge(_throwOrigin, candidate);
                    }

                    if (candidate.state == BubbleState.Grid)
                    {
                        var attachData =
                            (new PlaySoundCommand.Data()).ConfigureAsSFX(Sounds.Gameplay.PIGEON_HOUSE_HINGE_ATTACH, 1f, 1f, 1);
                        _gameplayNoAllocCommands.PlaySoundCommand.Execute(attachData);

                        _commandFactory.Get<BuildHingeForBubbleCommand>().Execute(HingeType.Normal, candidate);
                    }
                    else
                    {
                        var disappointedData =
                            (new PlaySoundCommand.Data()).ConfigureAsSFX(Sounds.Gameplay.PIGEON_DISAPPOINTED, 1, 1,
                                Sounds.Gameplay.PIGEON_DISAPPOINTED_VARIATIONS);
                        _gameplayNoAllocCommands.PlaySoundCommand.Execute(disappointedData);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the release point for the flight and ends the wait loop in Run.
        /// </summary>
        private void HandleThrowSignal(Vector2 position)
        {
            _throwOrigin = position;
            _isWaitingForThrowSignal = false;
        }
    }
}
