/*
 * Spends coins like the base command, but first builds new tracking data from the given one plus
 * the current level's tier path, or an empty string when that path is invalid.
 */
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay;

namespace alsanor.spiritbubbles.application
{
    public class SpendCoinsInGameplayCommand : SpendCoinsCommand
    {
        [Inject]
        public LevelModel _levelModel { private get; set; }

        public override UnityEngine.Coroutine ExecuteAsync(int amount, SpendHardCurrencyTrackingData trackingData)
        {
            string tierPathLocation = string.Empty;
            if (_levelModel.gameplayParameters.tierPath.IsValid())
            {
                tierPathLocation = _levelModel.gameplayParameters.tierPath.ToString();
            }
            var gameplayTrackingData = new SpendHardCurrencyTrackingData(trackingData, tierPathLocation);
            return base.ExecuteAsync(amount, gameplayTrackingData);
        }
    }
}
