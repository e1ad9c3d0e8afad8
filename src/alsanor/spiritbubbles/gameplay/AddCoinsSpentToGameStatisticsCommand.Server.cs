/*
 * Adds a coin amount to the running total of coins spent in the shared game statistics model; a
 * negative amount lowers that total.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class AddCoinsSpentToGameStatisticsCommand : BaseCommand
    {
        [Inject]
        public GameStatisticsModel _gameStatisticsModel { private get; set; }

        public void Execute(int coinsSpent)
        {
            _gameStatisticsModel.statistics.coinsStatistics.coinsSpent += coinsSpent;
        }
    }
}
