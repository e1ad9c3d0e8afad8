/*
 * Declares in-app purchases: initialization and its IsSetup flag, a listener for successful
 * purchases, and product and price lookups by id. BuyProduct returns a PaymentOperation and takes
 * tracking data for the payment flow.
 */
using System.Collections.Generic;
using Alsanor.Services.InAppPurchase;

namespace alsanor.spiritbubbles.application {
    public interface IPaymentService
    {
        bool IsSetup { get; }

        void TryInitialize();
        void SetListener(IPaymentServiceListener listener);
        void Reset();
        List<CoinsProductAndConfigEntry> GetCoinProducts();
        Product GetExtendedLivesProduct();
        PaymentOperation BuyProduct(string productId, PaymentFlowTrackingData flowTrackingData);
        float GetPriceAmount(string productId);
    }
}
