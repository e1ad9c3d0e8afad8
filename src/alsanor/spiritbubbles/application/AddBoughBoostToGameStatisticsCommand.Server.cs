/*
 * Adds a bought boost to the shared game statistics model, counting its amount under its boost
 * type and adding its coin price to the running total of coins spent.
 */
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay;

namespace alsanor.spiritbubbles.application
{
    public class AddBoughBoostToGameStatisticsCommand : BaseCommand
    {
        [Inject]
        public GameStatisticsModel _gameStatisticsModel { private get; set; }

        public void Execute(BoostType boostType, int amount, int priceInCoins)
        {
            _gameStatisticsModel.statistics.boostStatistics.AddBoughtBoost(boostType, amount);
            _gameStatisticsModel.statistics.coinsStatistics.coinsSpent += priceInCoins;
        }
    }
}
