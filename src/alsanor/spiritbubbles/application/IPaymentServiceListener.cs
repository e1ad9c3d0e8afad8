/*
 * Declares a callback that receives the id of a product bought successfully.
 */
namespace alsanor.spiritbubbles.application {
    public interface IPaymentServiceListener
    {
        void OnBuyProductWasSuccessful(string productId);
    }
}
