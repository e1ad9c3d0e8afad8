/*
 * Handles in-app purchasing for a Unity scene object: it initializes the store from the coins shop
 * config, lists the coin packages and the extended lives product, and starts purchases.
 * TryInitialize runs on Start and on every resume, and goes ahead only when config is ready and no
 * setup is running or done; the store answers through OnInitialized or OnInitializedFailed.
 * BuyProduct keeps one PaymentOperation as pending, and the callbacks later finish it:
 * OnPurchaseFailed on failure, or ApplyTransactionToUserState, which the validating store listener
 * receives together with ValidateTransaction. ValidateTransaction runs off the main thread and
 * switches to it for Unity calls and shared state. Each step is reported to the tracking service's
 * payment funnel.
 */
using System.Collections.Generic;
using Alsanor.Lambda.Control.Concurrent;
using Alsanor.Lambda.Data;
using Alsanor.Services;
using Alsanor.Services.InAppPurchase;
using Alsanor.Services.InAppPurchase.Configuration;
using Alsanor.Services.InAppPurchase.Integration;
using Alsanor.Services.Payment;
using Alsanor.ThreadSafe.Async;

using UnityEngine;

namespace alsanor.spiritbubbles.application {
    /// <summary>
    /// Result handle returned by BuyProduct and filled in later by the store callbacks.
    /// wasSuccessful and failureReason mean nothing until hasFinished is true. It is the same
    /// object the service keeps as _pendingOperation, so the caller sees the callbacks' updates on
    /// it.
    /// </summary>
    public class PaymentOperation
    {
        public string productId;
        public PaymentFlowTrackingData flowTrackingData;
        public bool wasSuccessful;
        public PurchaseFailureReason failureReason;
        public bool hasFinished;

        public PaymentOperation(string productId)
        {
            this.productId = productId;
        }
    }

    /// <summary>
    /// Pairs a store product with its coins shop config entry. GetCoinProducts creates one only
    /// when both exist.
    /// </summary>
    public class CoinsProductAndConfigEntry
    {
        public readonly Product product;
        public readonly CoinsPackageConfigEntry configEntry;

        public CoinsProductAndConfigEntry(Product product, CoinsPackageConfigEntry configEntry)
        {
            this.product = product;
            this.configEntry = configEntry;
        }
    }

    public class PaymentService : MonoBehaviour, IStoreListener, IPaymentService
    {
        /// <summary>
        /// At most one purchase is in flight. BuyProduct sets this, and OnPurchaseFailed or
        /// ApplyTransactionToUserState clears it once the purchase finishes. While it is set,
        /// further BuyProduct calls are refused.
        /// </summary>
        private PaymentOperation _pendingOperation;

        private IStoreController _storeController;

        /// <summary>
        /// _isSettingUp stops a second initialization from starting before the store has answered.
        /// OnInitialized or OnInitializedFailed settles both flags.
        /// </summary>
        private bool _isSettingUp;
        private bool _isSetup;

        private IPaymentServiceListener _paymentServiceListener;

        /// <summary>
        /// Resolved anew on every access, and null when no ApplicationServicesHolder instance is
        /// found.
        /// </summary>
        private ConfigService ConfigService {
            get {
                var services = ApplicationServicesHolder.FindInstance();
                if (services != null)
                    return services.ConfigService;
                return null;
            }
        }

        /// <summary>
        /// Uses the same lookup as ConfigService. The tracking helpers below fall back to a warning
        /// log when this is null.
        /// </summary>
        private ITrackingService TrackingService {
            get {
                var services = ApplicationServicesHolder.FindInstance();
                if (services != null)
                    return services.TrackingService;
                return null;
            }
        }

        /// <summary>
        /// An initialized store is not enough: the user must also be authenticated, and the config
        /// service must exist and report setup. GetCoinProducts and GetExtendedLivesProduct return
        /// empty results while this is false.
        /// </summary>
        public bool IsSetup {
            get {
                return _isSetup && SbsService.IsAuthenticated() && this.ConfigService != null && this.ConfigService.IsSetup();
            }
        }

        public void TryInitialize()
        {
            // Does nothing while setup is done or underway, or while config is not ready. Start
            // and every resume call this, so an initialization that failed or was postponed is
            // retried the next time the app returns to the foreground.
            if (_isSetup || _isSettingUp || this.ConfigService == null || !this.ConfigService.IsSetup())
                return;

            _isSettingUp = true;
            // The store reports back through the ValidatingStoreListener built by
            // GetStoreListener, which wraps this service. _isSettingUp stays true until
            // OnInitialized or OnInitializedFailed runs.
            AlsanorPurchasing.Initialize(GetStoreListener(), GetStoreConfig());
        }

        public void SetListener(IPaymentServiceListener listener)
        {
            _paymentServiceListener = listener;
        }

        /// <summary>
        /// Only drops the listener. After this, ApplyTransactionToUserState returns false for every
        /// transaction until SetListener is called again.
        /// </summary>
        public void Reset()
        {
            _paymentServiceListener = null;
        }

        public List<CoinsProductAndConfigEntry> GetCoinProducts()
        {
            // Returns an empty list, not null, when not ready.
            if (!IsSetup)
                return new List<CoinsProductAndConfigEntry>();

            SBDebug.AddBreadcrumb("PaymentService::GetProducts");


            var receivedProducts = _storeController.Products;
            var coinsShopConfig = ConfigService.GetConfig<CoinsShopConfig>();
            var productIds = coinsShopConfig.GetAllProductIds();
            var result = new List<CoinsProductAndConfigEntry>();

            // Config order decides result order. A product is kept only if the store returned it,
            // the config has an entry for it, and IsExtraShopItem is false for it. Example: config
            // ids a, b and c, store products a and c, and c an extra item gives just [a], plus an
            // error log for b's missing store product.
            foreach (var productId in productIds)
            {
                Product product = receivedProducts.Find(p => p.productId == productId);
                CoinsPackageConfigEntry configEntry = coinsShopConfig.GetEntryForId(productId);

                if (product != null && configEntry != null && !coinsShopConfig.IsExtraShopItem(productId))
                {
                    CoinsProductAndConfigEntry productEntry = new CoinsProductAndConfigEntry(product, configEntry);
                    result.Add(productEntry);
                }

                // The two missing cases are logged separately, so an id absent from both sides
                // produces two errors.
                if (product == null)
                    SBDebug.LogError("No store product for id", productId);

                if (configEntry == null)
                    SBDebug.LogError("No config entry for id", productId);
            }

            return result;
        }

        public Product GetExtendedLivesProduct()
        {
            if (!IsSetup)
                return null;

            var receivedProducts = _storeController.Products;
            var coinsShopConfig = ConfigService.GetConfig<CoinsShopConfig>();

            // The id comes from the config's extra shop section. The result is null when the store
            // returned no matching product.
            Product extendedLivesProduct = receivedProducts.Find(p => p.productId == coinsShopConfig.extraShopConfig.extendedLivesProductId);

            return extendedLivesProduct;
        }

        public PaymentOperation BuyProduct(string productId, PaymentFlowTrackingData flowTrackingData)
        {
            SBDebug.AddBreadcrumb("PaymentService::BuyProduct " + productId);

            // A second purchase is refused without reaching the store, and the operation already
            // pending is left untouched.
            if (_pendingOperation != null) {
                TrackPaymentFunnel(flowTrackingData, "buy_product_failed", string.Empty, "Previous operation pending", productId);
                return PreviousOperationIsPending(productId, flowTrackingData);
            }

            TrackPaymentFunnel(flowTrackingData, "buy_product", string.Empty, string.Empty, productId);

            PaymentOperation paymentOperation = new PaymentOperation(productId);
            paymentOperation.flowTrackingData = flowTrackingData;

            // _storeController is assigned only in OnInitialized, so this needs an initialized
            // store. The outcome does not come back here; it arrives later through the store
            // callbacks.
            _storeController.InitiatePurchase(productId);

            _pendingOperation = paymentOperation;

            return paymentOperation;
        }

        private PaymentOperation PreviousOperationIsPending(string productId, PaymentFlowTrackingData flowTrackingData)
        {
            // Returned already finished, so a caller watching hasFinished sees the refusal at
            // once.
            PaymentOperation paymentOperation = new PaymentOperation(productId);
            paymentOperation.wasSuccessful = false;
            paymentOperation.failureReason = PurchaseFailureReason.ExistingPurchasePending;
            paymentOperation.hasFinished = true;
            paymentOperation.flowTrackingData = flowTrackingData;

            return paymentOperation;
        }

        public float GetPriceAmount(string productId)
        {
            // The price is the config's US dollar value for the id, not the store's localized
            // price.
            var coinsShopConfig = ConfigService.GetConfig<CoinsShopConfig>();
            float priceInUSD = coinsShopConfig.GetUSDollarPriceForId(productId);
            return priceInUSD;
        }

        // IStoreListener

        private void Start()
        {
            AlsanorPurchasingLoggingUtil.VerboseLogging = true;
            TryInitialize();
        }

        private void OnApplicationPause(bool paused)
        {
            // Only resuming (paused is false) retries initialization.
            if (paused)
                return;

            TryInitialize();
        }

        public void OnInitialized(IStoreController controller)
        {
            _storeController = controller;
            SBDebug.AddBreadcrumb("PaymentService initialized");
            _isSettingUp = false;
            _isSetup = true;
        }

        public void OnInitializedFailed(InitializationFailureReason error)
        {
            _isSettingUp = false;
            // Clearing both flags lets the next TryInitialize start over.
            _isSetup = false;
            string message = "PaymentService FAILED initialisation: " + error;
            SBDebug.AddBreadcrumb(message);
            SBDebug.LogWarning(message);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            // Every purchase is reported back to the store as Complete immediately.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(PurchaseFailedEventArgs e)
        {
            PaymentFlowTrackingData trackingData = null;
            string errorMessage = "Payment failed " + e.message + " " + e.purchasedProduct + " " + e.reason;
            // With no pending operation, the funnel event is sent with an empty product id and
            // null tracking data.
            string productId = _pendingOperation == null ? string.Empty : _pendingOperation.productId;

            if (_pendingOperation == null) {
                SBDebug.AddBreadcrumb("OnPurchaseFailed with no _pendingOperation");
            } else {
                trackingData = _pendingOperation.flowTrackingData;
                _pendingOperation.failureReason = e.reason;
                _pendingOperation.wasSuccessful = false;
                _pendingOperation.hasFinished = true;
                _pendingOperation = null;
            }

            // A user cancellation is tracked as its own funnel step. Any other reason is tracked
            // as a failure, together with the reason and the store message.
            if (e.reason == PurchaseFailureReason.UserCancelled) {
                TrackPaymentFunnel(trackingData, "cancelled_during_buy", string.Empty, string.Empty, productId);
            } else {
                TrackPaymentFunnel(trackingData, "buy_product_failed", string.Empty, e.reason + " " + e.message, productId);
            }
        }


        public void OnPurchaseDeferred(string productId) { }

        public void OnLogNativeMessage(LogType type, string message) { }

        // private

        private bool ApplyTransactionToUserState(Transaction transaction)
        {
            // Without a listener nothing is granted, the pending operation stays open and false is
            // returned.
            if (_paymentServiceListener == null)
                return false;

            // The listener is told the transaction's product id before the pending operation is
            // marked successful.
            _paymentServiceListener.OnBuyProductWasSuccessful(transaction.productId);

            PaymentFlowTrackingData trackingData = null;
            // The tracked product id comes from the pending operation, not from the transaction. A
            // transaction with nothing pending is therefore tracked with an empty id.
            string productId = _pendingOperation == null ? string.Empty : _pendingOperation.productId;

            if (_pendingOperation != null) {
                trackingData = _pendingOperation.flowTrackingData;
                _pendingOperation.wasSuccessful = true;
                _pendingOperation.hasFinished = true;
                _pendingOperation = null;
            }

            TrackPaymentFunnel(trackingData, "buy_product_success", transaction.transactionId, string.Empty, productId);

            return true;
        }

        private void TrackTransactionState(TransactionState state, Transaction transaction)
        {
        }

        /// <summary>
        /// Writes into the dictionary it was given and returns that same dictionary, so the
        /// transaction's own tracking data changes. It adds the tracking service's external
        /// parameters, a quantity equal to the config entry's total coins including bonus, and an
        /// item of coins for every product.
        /// </summary>
        private Dictionary<string, object> AddTrackingParametersToTransactionTrackingData(Transaction transaction, Dictionary<string, object> trackingData)
        {
            if (this.TrackingService != null) {
                this.TrackingService.AddAllParametersToExternalTrackingCall(trackingData);
            } else {
                SBDebug.LogWarning("Tracking service not set up in AddTrackingParametersToTransactionTrackingData", transaction.productId);
            }

            if (this.ConfigService != null) {
                // add quantity
                string productId = transaction.productId as string;
                CoinsShopConfig coinsShopConfig = ConfigService.GetConfig<CoinsShopConfig>();
                CoinsPackageConfigEntry configEntry = coinsShopConfig.GetEntryForId(productId);

                int totalCoinsIncludingBonus = configEntry.CalculateTotalCoins();
                trackingData["quantity"] = totalCoinsIncludingBonus;
            } else {
                SBDebug.LogWarning("Config service not set up in AddTrackingParametersToTransactionTrackingData", transaction.productId);
            }

            trackingData["item"] = "coins";
            return trackingData;
        }

        /// <summary>
        /// Built fresh on each initialization. It wraps this service and receives the validation,
        /// apply and tracking callbacks defined here.
        /// </summary>
        private IStoreListener GetStoreListener()
        {
            return new ValidatingStoreListener(this,
                                               ValidateTransaction,
                                               ApplyTransactionToUserState,
                                               TrackTransactionState,
                                               false);
        }

        [System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
        private void CI_PopulateMockProducts(List<Product> products)
        {
            var mockProducts = new List<Product>()
            {
                new Product() {
                    productId = "coins_tiny",
                    priceText = "0.99€",
                    currencyCode = "EUR"
                },
                new Product() {
                    productId = "coins_small",
                    priceText = "$4.99",
                    currencyCode = "USD"
                },
                new Product() {
                    productId = "coins_medium",
                    priceText = "9.99¥",
                    currencyCode = "JPY"
                },
                new Product() {
                    productId = "coins_large",
                    priceText = "$24.99",
                    currencyCode = "USD"
                },
                new Product() {
                    productId = "coins_huge",
                    priceText = "$49.99",
                    currencyCode = "USD"
                },
                new Product() {
                    productId = "coins_gigantic",
                    priceText = "₱99.99",
                    currencyCode = "PHP"
                },
                new Product() {
                    productId = "extended_lives",
                    priceText = "5.99",
                    currencyCode = "XXX"
                }
            };

            products.AddRange(mockProducts);
        }

        private void ConfigureStubStore(ConfigurationBuilder configurationBuilder)
        {
            // The editor's stub store gets an empty product list.
            var mockProducts = new List<Product>();
            var stubStore = configurationBuilder.Configure<IStubStoreConfiguration>();
            stubStore.SetProducts(mockProducts);
        }

        private ConfigurationBuilder GetStoreConfig()
        {
            ConfigurationBuilder configurationBuilder = new ConfigurationBuilder();

            // Needs ConfigService, which TryInitialize has already checked. Every product id the
            // coins shop config returns is registered as consumable.
            var coinsShopConfig = ConfigService.GetConfig<CoinsShopConfig>();
            List<string> coinProductIds = coinsShopConfig.GetAllProductIds();
            configurationBuilder.AddConsumableProducts(coinProductIds);

            bool testing = false;
            // The editor always uses the stub store. Android gets the Google Play public key from
            // SbsEnvironment, iOS gets the Apple store configuration with no further settings, and
            // other platforms add nothing.
            if (Application.isEditor || testing) {
                ConfigureStubStore(configurationBuilder);
            } else if (Application.platform == RuntimePlatform.Android) {
                var googlePlay = configurationBuilder.Configure<IGooglePlayConfiguration>();
                googlePlay.SetPublicKey(SbsEnvironment.GooglePaymentPublicKey);
            } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
                configurationBuilder.Configure<IAppleStoreConfiguration>();
            }

            return configurationBuilder;
        }

        private void TrackPaymentFunnel(PaymentFlowTrackingData trackingData, string step, string transactionId, string message, string productId)
        {
            // Tracking is best effort: without a tracking service the step is only logged as a
            // warning.
            if (this.TrackingService != null) {
                TrackingService.TrackPaymentFunnel(trackingData, step, transactionId, message, productId);
            } else {
                SBDebug.LogWarning("Payment funnel without tracking service", "Step: " + step + " " + (trackingData == null ? "null" : trackingData.ToString()));
            }
        }

        // validation

        // WARNING: NOT ON MAIN THREAD HERE
        private TransactionValidationResult ValidateTransaction(Transaction transaction)
        {
            var paymentValidation = SBS.PaymentValidation;

            PaymentFlowTrackingData trackingData = null;
            // Starts empty. The main-thread block below replaces it with the transaction's own
            // tracking data after adding parameters to it.
            Dictionary<string, object> updatedTrackingData = new Dictionary<string, object>();
            string productId = transaction.productId;
            bool isStubStore = false;

            // Application.isEditor, _pendingOperation and the tracking calls are used only inside
            // this main-thread block. The locals it assigns are read after it returns.
            Async.RunSynchronously(new Async<Unit>(() =>
            {
                isStubStore = Application.isEditor;

                if (_pendingOperation != null) {
                    trackingData = _pendingOperation.flowTrackingData;
                }

                updatedTrackingData = AddTrackingParametersToTransactionTrackingData(transaction, transaction.trackingData);

                TrackPaymentFunnel(trackingData, "validate_product", transaction.transactionId, string.Empty, productId);

                return Unit.Default;
            }).OnMainThread());

            // Error stays for any store id the switch does not handle, and maps to UNKNOWN below.
            PaymentValidationResult validationResult = PaymentValidationResult.Error;

            switch(transaction.storeId)
            {
                case StoreId.AppleStore:
                    validationResult = paymentValidation.ValidateAppStoreReceipt(transaction.receiptInBase64,
                                                                                 updatedTrackingData,
                                                                                 transaction.transactionId,
                                                                                 transaction.productId);
                    break;
                case StoreId.GooglePlayStore:
                    validationResult = paymentValidation.ValidateGooglePlayReceipt(transaction.receiptInBase64,
                                                                                   transaction.signature,
                                                                                   updatedTrackingData);
                    break;
                case StoreId.UnknownStore:
                    // A transaction from an unknown store passes only in the editor, where the
                    // stub store is used, and fails everywhere else.
                    validationResult = isStubStore ? PaymentValidationResult.Success : PaymentValidationResult.Failure;
                    break;
            }

            // The validation result is tracked on the main thread before it is returned.
            Async.RunSynchronously(new Async<Unit>(() =>
            {
                TrackPaymentFunnel(trackingData, "validate_product_result", transaction.transactionId, validationResult.ToString(), productId);
                return Unit.Default;
            }).OnMainThread());

            // AlreadyValidated becomes REVALIDATED, Success becomes VALID, Failure becomes INVALID
            // and Error becomes UNKNOWN. Any other value also ends as UNKNOWN.
            switch (validationResult)
            {
                case PaymentValidationResult.AlreadyValidated:
                    return TransactionValidationResult.REVALIDATED;
                case PaymentValidationResult.Success:
                    return TransactionValidationResult.VALID;
                case PaymentValidationResult.Error:
                    return TransactionValidationResult.UNKNOWN;
                case PaymentValidationResult.Failure:
                    return TransactionValidationResult.INVALID;
            }

            return TransactionValidationResult.UNKNOWN;
        }
    }
}
