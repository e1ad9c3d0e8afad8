/*
 * Base for modal shop screens. On construction it wires the dismiss button and coin label,
 * initializes the payment service, then tells subclasses to show either a no-connection state or a
 * ready state, retrying until the service reports setup. A purchase runs as a coroutine that polls
 * the payment operation. On success it records the spend, plays a subclass animation with input
 * locked, calls DismissOnResume and shows a success dialog. On any failure except user
 * cancellation it shows a failure dialog. Closing by button or back key reports a "cancelled"
 * funnel event only when flow tracking data was configured.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Services.InAppPurchase;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public abstract class BaseShopRoot : AnimatedModalSceneRoot
    {
        [Inject] public IPaymentService _paymentService { protected get; set; }
        [Inject] public CommandFactory _commandFactory { protected get; set; }
        [Inject] public UserDataModel _userDataModel { protected get; set; }
        [Inject] public ITrackingService _trackingService { private get; set; }
        
        public Camera uiCamera;
        
        public Button dismissButton;
        public CoinsLabel coinsLabel;

        protected PaymentFlowTrackingData _flowTrackingData;

        public override void OnPostConstruct()
        {
            dismissButton.AddClickListener(HandleDismissButtonPressed);
            coinsLabel.SetupWithUserInventory(_userDataModel.GetInventory());
            _paymentService.TryInitialize();
            TrySetupPurchases();
        }

        public void ConfigureFlowTrackingData(PaymentFlowTrackingData flowTrackingData)
        {
            _flowTrackingData = flowTrackingData;
        }

        public override void SetZIndex(int zIndex)
        {
            base.SetZIndex(zIndex);
            // The camera depth follows the modal's z index plus a fixed offset, so a shop stacked
            // above other modals also renders above them.
            uiCamera.depth = zIndex + CANVAS_Z_INDEX_OFFSET;
        }

        private void TrySetupPurchases()
        {
            var productAndConfigObjects = _paymentService.GetCoinProducts();
            
            // An empty product list counts as no connection even once setup is done. A retry is
            // scheduled only when the service is not set up, so an empty list after setup leaves
            // the no-connection state in place.
            if (productAndConfigObjects.Count == 0 || !_paymentService.IsSetup)
            {
                OnNoConnection();
                if (!_paymentService.IsSetup)
                {
                    StartCoroutine(TrySetupDelayedRoutine());
                }
                    
            }
            else
            {
                OnSetupComplete();
            }
        }

        /// <summary>
        /// Checks IsSetup every 0.3 seconds, then re-runs TrySetupPurchases. If the product list is
        /// still empty on that pass, no further retry is started.
        /// </summary>
        private IEnumerator TrySetupDelayedRoutine()
        {
            OnNoConnection();
            while (!_paymentService.IsSetup)
            {
                yield return new WaitForSeconds(.3f);
            }
            TrySetupPurchases();
        }

        protected void BuyShopItem(string productId)
        {
            StartCoroutine(BuyShopItemRoutine(productId));
        }

        private IEnumerator BuyShopItemRoutine(string productId)
        {
            var operation = _paymentService.BuyProduct(productId, _flowTrackingData);
            // Checks the operation once per frame until the payment service marks it finished.
            while (!operation.hasFinished)
            {
                yield return null;
            }

            if (operation.wasSuccessful)
            {
                var priceAmount = _paymentService.GetPriceAmount(productId);
                _commandFactory.Get<RecordSpendDollarsCommand>().Execute(priceAmount);

                // The token returned by LockInput must be passed back to UnlockInput. Input stays
                // blocked only while the purchase animation plays.
                var blockToken = _blockInputEngine.LockInput("coins animation");
                yield return OnPurchaseWasSuccessfulAnimation(productId);
                _blockInputEngine.UnlockInput(blockToken);
                
                DismissOnResume();
                
                yield return _commandFactory.Get<ShowModalDialogCommand<PurchaseSuccessfulRoot>>().ExecuteAsync();
            }
            else
            {
                switch (operation.failureReason)
                {
                    // A cancellation by the user ends the routine silently, with no dialog.
                    case PurchaseFailureReason.UserCancelled:
                        yield break;
                    default:
                        yield return _commandFactory.Get<ShowModalDialogCommand<PurchaseFailedRoot>>()
                            .ExecuteAsync();
                        break;
                }
            }
        }

        private Coroutine OnPurchaseWasSuccessfulAnimation(string productId)
        {
            return StartCoroutine(OnPurchaseWasSuccessfulAnimationRoutine(productId));
        }
        
        /// <summary>
        /// By default this waits a single frame. Subclasses override it to animate the purchased
        /// item, and the caller waits for it to finish.
        /// </summary>
        protected virtual IEnumerator OnPurchaseWasSuccessfulAnimationRoutine(string productId)
        {
            yield return null;
        }
        
        protected abstract void OnNoConnection();
        protected abstract void OnSetupComplete();

        private void HandleDismissButtonPressed()
        {
            if (_flowTrackingData != null)
            {
                _trackingService.TrackPaymentFunnel(_flowTrackingData, "cancelled");
            }
            Dismiss();
        }

        /// <summary>
        /// Reports and dismisses exactly like the dismiss button, then returns true.
        /// </summary>
        protected override bool HandleBackButton()
        {
            if (_flowTrackingData != null)
            {
                _trackingService.TrackPaymentFunnel(_flowTrackingData, "cancelled");
            }
            Dismiss();
            return true;
        }
    }
}
