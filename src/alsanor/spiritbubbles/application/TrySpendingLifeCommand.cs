/*
 * Tries to use one life for a gameplay start and reports the result in WasSuccessful. A debug
 * option skips the cost, a positive lives count uses one life stamped with the current UTC time,
 * and zero lives plays a sound and waits on the lives shop. The shop case always ends as a
 * failure.
 */
using System.Collections;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public class TrySpendingLifeCommand : BaseAsyncCommand
    {
        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public UserDataModel _userDataModel { private get; set; }

        public bool WasSuccessful { get; private set; }

        public UnityEngine.Coroutine ExecuteAsync(GameplayStartParameters dataForTracking)
        {
            return StartCoroutine(Run(dataForTracking));
        }

        private IEnumerator Run(GameplayStartParameters dataForTracking)
        {
            // With the debug option on, no life is used and the attempt counts as successful.
            if (DebugOptions.Instance.dontUseLives)
            {
                WasSuccessful = true;
            }
            else if (_userDataModel.inventory.livesModel.lives > 0)
            {
                _commandFactory.Get<UseLiveCommand>().Execute(System.DateTime.UtcNow);
                WasSuccessful = true;
            }
            else
            {
                _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.OUT_OF_LIVES, true);
                yield return _commandFactory.Get<ShowLivesShopCommand>().ExecuteAsync(
                    dataForTracking.tierPath.ToString(), dataForTracking.tierPath.ToFormattedId());
                // Reported as failed whatever happened in the shop, so the caller decides whether
                // to try again.
                WasSuccessful = false;
            }
        }
    }
}
