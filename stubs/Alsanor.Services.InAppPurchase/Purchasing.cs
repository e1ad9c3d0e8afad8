// Stand-in for Alsanor's in-app purchase library (Alsanor.Services.InAppPurchase, over Unity IAP): always unpaid.
// Initialising fails (PurchasingUnavailable) and buying fails, unless a test calls StoreStandIn.TestSetPurchasesSucceed(true).
using System;
using System.Collections.Generic;
using Alsanor.Services.InAppPurchase.Configuration;
using UnityEngine.StandIn;

namespace Alsanor.Services.InAppPurchase
{
    public class Product
    {
        public string productId, priceText, currencyCode;
        public override string ToString() => productId;
    }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseProcessingResult { Complete, Pending }

    public class PurchaseEventArgs
    {
        public readonly Product purchasedProduct;
        public PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public class PurchaseFailedEventArgs
    {
        public readonly Product purchasedProduct;
        public readonly PurchaseFailureReason reason;
        public readonly string message;
        public PurchaseFailedEventArgs(Product product, PurchaseFailureReason reason, string message) { purchasedProduct = product; this.reason = reason; this.message = message; }
    }

    public interface IStoreController
    {
        List<Product> Products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller);
        void OnInitializedFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(PurchaseFailedEventArgs e);
    }

    public static class AlsanorPurchasingLoggingUtil
    {
        public static bool VerboseLogging { get; set; }
    }

    /// <summary>Not part of the library: the switch by which a test (and only a test) lets purchases go through.</summary>
    public static class StoreStandIn
    {
        public static bool PurchasesSucceed { get; private set; }
        public static void TestSetPurchasesSucceed(bool succeed) { PurchasesSucceed = succeed; }
    }

    public static class AlsanorPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (!StoreStandIn.PurchasesSucceed) { listener.OnInitializedFailed(InitializationFailureReason.PurchasingUnavailable); return; }
            var products = new List<Product>(builder.stubProducts);
            foreach (var id in builder.productIds)
                if (!products.Exists(p => p.productId == id)) products.Add(new Product { productId = id, priceText = "0.99", currencyCode = "USD" });
            if (products.Count == 0) { listener.OnInitializedFailed(InitializationFailureReason.NoProductsAvailable); return; }
            listener.OnInitialized(new Controller { listener = listener, Products = products });
        }

        class Controller : IStoreController
        {
            public IStoreListener listener;
            public List<Product> Products { get; set; }

            // Answers on the next frame, as a store does.
            public void InitiatePurchase(string productId)
            {
                var product = Products.Find(p => p.productId == productId);
                Action answer = () =>
                {
                    if (!StoreStandIn.PurchasesSucceed) listener.OnPurchaseFailed(new PurchaseFailedEventArgs(product, PurchaseFailureReason.PurchasingUnavailable, "Purchasing unavailable"));
                    else if (product == null) listener.OnPurchaseFailed(new PurchaseFailedEventArgs(null, PurchaseFailureReason.ProductUnavailable, "Unknown product " + productId));
                    else listener.ProcessPurchase(new PurchaseEventArgs(product));
                };
                Action once = null;
                once = () => { EngineLoop.FrameUpdate -= once; answer(); };
                EngineLoop.FrameUpdate += once;
            }
        }
    }
}

namespace Alsanor.Services.InAppPurchase.Configuration
{
    public interface IStubStoreConfiguration { void SetProducts(List<Product> products); }
    public interface IGooglePlayConfiguration { void SetPublicKey(string key); }
    public interface IAppleStoreConfiguration { }

    public class ConfigurationBuilder : IStubStoreConfiguration, IGooglePlayConfiguration, IAppleStoreConfiguration
    {
        internal readonly List<string> productIds = new List<string>();
        internal readonly List<Product> stubProducts = new List<Product>();
        public string PublicKey { get; private set; }

        public ConfigurationBuilder AddConsumableProducts(IEnumerable<string> ids) { productIds.AddRange(ids); return this; }
        public T Configure<T>() => (T)(object)this;
        void IStubStoreConfiguration.SetProducts(List<Product> products) { stubProducts.AddRange(products); }
        void IGooglePlayConfiguration.SetPublicKey(string key) { PublicKey = key; }
    }
}
