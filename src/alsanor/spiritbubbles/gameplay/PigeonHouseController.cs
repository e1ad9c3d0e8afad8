/*
 * Reacts to every gameplay state change by checking each pigeon house's bubbles. A bubble that has
 * left the Grid state loses its joints and its slot, and a house with no valid bubble left is
 * removed from the model. For each removed house, a coroutine one frame later counts the
 * objective, destroys the house through the engine, and then flies the pigeon to the new lowest
 * house or off the screen. When any house falls, the camera shakes once and bubbles below one
 * height explode.
 */
using System.Collections;
using System.Collections.Generic;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class PigeonHouseController : BaseController
    {
        [Inject]
        public GameplaySignals _gameplaySignals { private get; set; }

        [Inject]
        public PigeonHouseModel _pigeonHouseModel { private get; set; }

        [Inject]
        public IPigeonHouseEngine _pigeonHouseEngine { private get; set; }

        [Inject]
        public ICameraShakeEngine _cameraShakeEngine { private get; set; }

        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public CoroutineRunner _coroutineRunner { private get; set; }

        [Inject]
        public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

        protected override void OnPostConstruct()
        {
            // The listener is added here and removed in OnDeconstruct, so the pair must stay
            // together.
            _gameplaySignals.gameplayStateChangedSignal.AddListener(OnGameplayStateChange);
        }

        protected override void OnDeconstruct()
        {
            _gameplaySignals.gameplayStateChangedSignal.RemoveListener(OnGameplayStateChange);
        }

        private void OnGameplayStateChange()
        {
            // Houses are gathered first and removed later, so the model list is not changed while
            // the loop walks it.
            var housesToRemove = new List<PigeonHouseData>(1);

            // Find houses to remove.
            for (int i = 0; i < _pigeonHouseModel.pigeonHouses.Count; i++)
            {
                var pigeonHouse = _pigeonHouseModel.pigeonHouses[i];

                ValidateBubblesOfHouse(pigeonHouse);

                if (!pigeonHouse.HasValidBubble)
                {
                    housesToRemove.Add(pigeonHouse);
                }
            }

            // Remove houses.
            var lowestYPosition = 0f;
            for (int i = 0; i < housesToRemove.Count; i++)
            {
                PigeonHouseData houseToRemove = housesToRemove[i];
                var housePosition = _pigeonHouseEngine.GetHousePosition(houseToRemove).y + houseToRemove.cameraScrollOffset;
                if (housePosition > lowestYPosition)
                {
                    lowestYPosition = housePosition;
                }
                // The house leaves the model before its routine runs, so LowestPigeonHouse inside
                // the routine already looks only at the houses that remain.
                _pigeonHouseModel.pigeonHouses.Remove(houseToRemove);

                _coroutineRunner.StartRoutine(DestroyHouseRoutine(houseToRemove));
            }

            // However many houses fall in one change, the shake and the explosion run only once.
            if (housesToRemove.Count > 0)
            {
                _cameraShakeEngine.ShakeForPigeonHouse();

                _commandFactory.Get<ExplodeAllBubblesBelowHeightCommand>().Execute(lowestYPosition);
            }
        }

        /// <summary>
        /// The routine waits one frame, then adds 1 to the pigeon-house objective. It waits for the
        /// destruction to finish before it moves the pigeon, so the pigeon leaves only after the
        /// house is gone.
        /// </summary>
        private IEnumerator DestroyHouseRoutine(PigeonHouseData house)
        {
            yield return null;

            _commandFactory.Get<UpdateObjectiveCommand>().Execute(ObjectiveType.PigeonHouse, 1);

            yield return _pigeonHouseEngine.DestroyHouse(house);

            if (_pigeonHouseModel.LowestPigeonHouse != null)
            {
                yield return _pigeonHouseEngine.FlyPigeonToNextHouse(_pigeonHouseModel.LowestPigeonHouse);
                _pigeonHouseEngine.ActivatePigeonIdleAnimations(_pigeonHouseModel.LowestPigeonHouse);

                var lowestPigeonHouseData = (new PlaySoundCommand.Data()).ConfigureAsSFX(Sounds.Gameplay.PIGEON_ENTER_HOUSE, 1f, 1f, 1);
                _gameplayNoAllocCommands.PlaySoundCommand.Execute(lowestPigeonHouseData);
            }
            else
            {
                _pigeonHouseEngine.FlyPigeonOutOfTheScreen();
            }
        }

        private void ValidateBubblesOfHouse(PigeonHouseData pigeonHousedata)
        {
            ValidateBubble(PigeonHouseBubblePosition.TopLeft, ref pigeonHousedata);
            ValidateBubble(PigeonHouseBubblePosition.TopRight, ref pigeonHousedata);
            ValidateBubble(PigeonHouseBubblePosition.BottomRight, ref pigeonHousedata);
            ValidateBubble(PigeonHouseBubblePosition.BottomLeft, ref pigeonHousedata);
            ValidateBubble(PigeonHouseBubblePosition.Bottom, ref pigeonHousedata);
        }

        /// <summary>
        /// The position's enum value is used as the index into connectedBubbles. Only a bubble that
        /// is present and no longer in the Grid state is disconnected; empty slots are skipped.
        /// </summary>
        private void ValidateBubble(PigeonHouseBubblePosition position, ref PigeonHouseData pigeonHousedata)
        {
            var index = (int) position;
            if (pigeonHousedata.connectedBubbles[index] != null &&
                pigeonHousedata.connectedBubbles[index].state != BubbleState.Grid)
            {
                // destroy the joint 
                _pigeonHouseEngine.DestroyJoints(pigeonHousedata, position);

                // setting the connection to null
                pigeonHousedata.SetBubble(position, null);
            }
        }
    }
}
