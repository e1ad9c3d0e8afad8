// Stand-in for Alsanor's SBS payment validation (Alsanor.Services.Payment): no backend, so receipts are never validated (unless a test let purchases succeed).
using System.Collections.Generic;
using Alsanor.Services.InAppPurchase;

namespace Alsanor.Services.Payment
{
    public enum PaymentValidationResult { Success, Failure, Error, AlreadyValidated }

    public class SbsPaymentValidation
    {
        static PaymentValidationResult Result => StoreStandIn.PurchasesSucceed ? PaymentValidationResult.Success : PaymentValidationResult.Failure;
        public PaymentValidationResult ValidateAppStoreReceipt(string receiptInBase64, Dictionary<string, object> trackingData, string transactionId, string productId) => Result;
        public PaymentValidationResult ValidateGooglePlayReceipt(string receiptInBase64, string signature, Dictionary<string, object> trackingData) => Result;
    }
}
