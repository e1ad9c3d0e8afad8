/*
 * Adds a real-money price to the local spending history, saves that history, then runs the
 * device-based player spending update.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public class RecordSpendDollarsCommand : BaseCommand
    {
        [Inject]
        public CommandFactory _commandFactory { protected get; set; }

        public void Execute(float priceAmount)
        {
            LocalHistory.Instance.AddAmountOfDollarsSpent(priceAmount);
            LocalHistory.Save();

            _commandFactory.Get<UpdateDeviceBasedPlayerSpendingCommand>().Execute();
        }
    }
}
