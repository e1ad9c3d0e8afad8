// Stand-in for Alsanor's in-app purchase integration (Alsanor.Services.InAppPurchase.Integration): a store listener that validates each transaction before applying it.
using System;
using System.Collections.Generic;

namespace Alsanor.Services.InAppPurchase.Integration
{
    public enum StoreId { UnknownStore, AppleStore, GooglePlayStore }
    public enum TransactionState { Validating, Valid, Invalid, Applied }
    public enum TransactionValidationResult { VALID, REVALIDATED, INVALID, UNKNOWN }

    public class Transaction
    {
        public string productId, transactionId, receiptInBase64, signature;
        public StoreId storeId;
        public Dictionary<string, object> trackingData = new Dictionary<string, object>();
    }

    public class ValidatingStoreListener : IStoreListener
    {
        static int lastTransaction;
        readonly IStoreListener inner;
        readonly Func<Transaction, TransactionValidationResult> validate;
        readonly Func<Transaction, bool> apply;
        readonly Action<TransactionState, Transaction> track;

        public ValidatingStoreListener(IStoreListener inner, Func<Transaction, TransactionValidationResult> validate, Func<Transaction, bool> apply,
            Action<TransactionState, Transaction> track, bool verbose)
        {
            this.inner = inner; this.validate = validate; this.apply = apply; this.track = track;
        }

        public void OnInitialized(IStoreController controller) => inner.OnInitialized(controller);
        public void OnInitializedFailed(InitializationFailureReason error) => inner.OnInitializedFailed(error);
        public void OnPurchaseFailed(PurchaseFailedEventArgs e) => inner.OnPurchaseFailed(e);

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            // Fixed here: ids run T1, T2… per run, the store is always Google Play and the receipt
            // empty; a real store purchase supplies its own.
            var t = new Transaction { productId = e.purchasedProduct.productId, transactionId = "T" + ++lastTransaction, storeId = StoreId.GooglePlayStore, receiptInBase64 = "", signature = "" };
            track(TransactionState.Validating, t);
            var result = validate(t);
            if (result == TransactionValidationResult.VALID || result == TransactionValidationResult.REVALIDATED)
            {
                track(TransactionState.Valid, t);
                if (apply(t)) track(TransactionState.Applied, t);
                return PurchaseProcessingResult.Complete;
            }
            track(TransactionState.Invalid, t);
            inner.OnPurchaseFailed(new PurchaseFailedEventArgs(e.purchasedProduct, PurchaseFailureReason.SignatureInvalid, "Validation: " + result));
            return result == TransactionValidationResult.UNKNOWN ? PurchaseProcessingResult.Pending : PurchaseProcessingResult.Complete;
        }
    }
}
