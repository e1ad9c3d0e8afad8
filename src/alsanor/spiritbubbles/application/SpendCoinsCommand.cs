/*
 * Spends coins when the inventory holds enough: deducts them, saves user data, marks success and
 * tracks the spend. Otherwise it waits on the out-of-coins dialog and WasSuccessful is left false,
 * so callers read it after the coroutine ends.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public class SpendCoinsCommand : BaseAsyncCommand
    {
        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public UserDataModel _userDataModel { private get; set; }

        [Inject]
        public ITrackingService _trackingService { private get; set; }

        public bool WasSuccessful { get; private set; }

        public virtual Coroutine ExecuteAsync(int amount, SpendHardCurrencyTrackingData trackingData)
        {
            return StartCoroutine(Run(amount, trackingData));
        }

        protected IEnumerator Run(int amount, SpendHardCurrencyTrackingData trackingData)
        {
            // An equal balance is enough; for example 50 coins covers a price of 50 and leaves 0.
            bool wouldPurchaseSucceed = _userDataModel.inventory.coins >= amount;
            if (wouldPurchaseSucceed)
            {
                _userDataModel.ModifyInventory(new CoinsTransaction(-1 * amount));
                // Saved right after the deduction, so the lower balance is persisted before
                // success is reported.
                _commandFactory.Get<SaveUserDataCommand>().Execute();
                WasSuccessful = true;
                _trackingService.TrackHardCurrencySpent(trackingData);
            }
            else
            {
                yield return _commandFactory.Get<ShowOutOfCoinsCommand>().ExecuteAsync(trackingData);
            }
        }
    }
}
