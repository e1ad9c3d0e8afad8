/*
 * Finishes once the gameplay state model has no active power-ups, checking once per frame; it ends
 * at once if none are active.
 */
using System.Collections;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class WaitForBoostsAndPowerupsCommand : AsyncCommand
    {
        [Inject] public GameplayStateModel _gameplayStateModel { private get; set; }

        protected override IEnumerator Run()
        {
            while (_gameplayStateModel.activePowerUps.Count > 0)
                yield return null;
        }
    }
}
