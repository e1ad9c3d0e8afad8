/*
 * Opens the coins shop as a modal dialog after logging an open_shop step in the payment funnel.
 * hideTabs picks the tabless shop over the tabbed one; either way the same flow tracking data is
 * passed to the shop, and the returned coroutine lasts until the dialog command finishes.
 */
using System.Collections;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public class ShowCoinsShopCommand : BaseAsyncCommand
    {
        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public ITrackingService _trackingService { private get; set; }

        public UnityEngine.Coroutine ExecuteAsync(PaymentFlowTrackingData flowTrackingData, bool hideTabs = false)
        {
            return StartCoroutine(Run(flowTrackingData, hideTabs));
        }

        private IEnumerator Run(PaymentFlowTrackingData flowTrackingData, bool hideTabs)
        {
            // Logged before the dialog opens, so the funnel records the open even if the shop is
            // closed without a purchase.
            _trackingService.TrackPaymentFunnel(flowTrackingData, "open_shop", string.Empty, string.Empty, string.Empty);

            if (hideTabs)
            {
                yield return _commandFactory.Get<ShowModalDialogCommand<CoinsShopNoTabsRoot>>().ExecuteAsync(
                (CoinsShopNoTabsRoot shopRoot) => {
                    shopRoot.ConfigureFlowTrackingData(flowTrackingData);
                });
            }
            else
            {
                yield return _commandFactory.Get<ShowModalDialogCommand<TabbedShopRoot>>().ExecuteAsync(
                (TabbedShopRoot shopRoot) => {
                    shopRoot.ConfigureFlowTrackingData(flowTrackingData);
                });
            }
        }
    }
}
