/*
 * Modal shown after a coin spend fails, offering to close it or to open the coins shop. Configure
 * stores the failed spend's tracking data, which the shop button turns into payment flow tracking
 * before opening a tabless coins shop.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public class OutOfCoinsRoot : AnimatedModalSceneRoot
    {
        public Button dismissButton;
        public Button shopButton;

        [Inject]
        public CoroutineRunner _coroutineRunner { private get; set; }

        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        /// <summary>
        /// Set by Configure; the shop routine reads its fields, so it has to be set before the shop
        /// button is pressed.
        /// </summary>
        private SpendHardCurrencyTrackingData _attemptedSpendingTrackingData;

        public override void OnPostConstruct()
        {
            dismissButton.AddClickListener(HandleDismissButtonPressed);
            shopButton.AddClickListener(HandleShopButtonPressed);
        }

        public void Configure(SpendHardCurrencyTrackingData trackingData)
        {
            _attemptedSpendingTrackingData = trackingData;
        }

        private void HandleDismissButtonPressed()
        {
            Dismiss();
        }

        private void HandleShopButtonPressed()
        {
            _coroutineRunner.StartRoutine(ShowCoinsShopRoutine());
        }

        private IEnumerator ShowCoinsShopRoutine()
        {
            // The flow is the spend type and item name joined by a colon, and the attempted spend
            // amount becomes the coins required.
            string flow = _attemptedSpendingTrackingData.type + ":" + _attemptedSpendingTrackingData.itemName;
            int coinsRequired = _attemptedSpendingTrackingData.coinsSpent;
            string location = _attemptedSpendingTrackingData.location;
            PaymentFlowTrackingData flowTrackingData = new PaymentFlowTrackingData(flow, location, coinsRequired, false);

            // Set before the shop opens, so this dialog closes once it resumes after the coins
            // shop.
            DismissOnResume();
            yield return _commandFactory.Get<ShowCoinsShopCommand>().ExecuteAsync(flowTrackingData, hideTabs: true);
        }
    }
}
