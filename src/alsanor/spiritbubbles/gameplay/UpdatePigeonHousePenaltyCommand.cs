/*
 * Each call adds one to the lowest house's penalty and starts a hinge throw once it reaches 3. The
 * throw command resets the counter only if it finds a target, so with no target every later call
 * tries again.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class UpdatePigeonHousePenaltyCommand : BaseCommand
    {
        private const int MAX_PENALTY = 3;

        [Inject]
        public PigeonHouseModel _pigeonHouseModel { private get; set; }

        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        public void Execute()
        {
            PigeonHouseData lowestHouse = _pigeonHouseModel.LowestPigeonHouse;

            if (lowestHouse != null)
            {
                lowestHouse.penaltyCounter++;

                if (lowestHouse.penaltyCounter >= MAX_PENALTY)
                {
                    _commandFactory.Get<SpawnHingeFromPigeonHouseCommand>().ExecuteAsync();
                }
            }
        }
    }
}
