/*
 * Hands the injected payment service the injected listener. Until this runs,
 * ApplyTransactionToUserState in PaymentService returns false.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application {
    public class ApplicationReadyForPaymentsCommand : BaseCommand
    {
        [Inject]
        public IPaymentService _paymentService { private get; set; }

        [Inject]
        public PaymentServiceListener _paymentServiceListener { private get; set; }

        public void Execute()
        {
            _paymentService.SetListener(_paymentServiceListener);
        }
    }
}
