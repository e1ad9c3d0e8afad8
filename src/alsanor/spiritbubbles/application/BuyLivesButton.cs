/*
 * Shows the player's lives count and a countdown to the next life, refreshed every frame by a
 * coroutine that SetupWithUserInventory starts. The button only reacts when no lives are left: at
 * zero the plus icon and the button are enabled, and a press then dispatches buyButtonPressed.
 * Each label's last text is cached, so labels are only written when their text changes.
 */
using System;
using alsanor.spiritbubbles.foundation;

using UnityEngine;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.application
{
    public class BuyLivesButton : MonoBehaviour
    {
        public Image plusButtonImage;
        public Button buyButton;
        public TMPro.TextMeshProUGUI amountLabel;
        public TMPro.TextMeshProUGUI timerLabel;

        public ButtonSignal buyButtonPressed = new ButtonSignal();

        /// <summary>
        /// Recomputed every frame from the lives count; the click handler checks it in addition to
        /// the button's enabled state.
        /// </summary>
        private bool _isOutOfLives;
        /// <summary>
        /// Last text written to each label; comparing against it skips assignments on frames where
        /// nothing changed.
        /// </summary>
        private string _amountTextDisplayed = string.Empty;
        private string _timerTextDisplayed = string.Empty;

        private void Awake()
        {
            buyButton.onClick.AddListener(HandleBuyButtonPressed);
        }

        private void HandleBuyButtonPressed()
        {
            if (_isOutOfLives)
            {
                buyButtonPressed.Dispatch();
            }
        }

        private void UpdateLivesInternal(IUserInventoryReadonly userInventory, LivesConfig livesConfig)
        {
            UpdateAmountLabel(userInventory);
            UpdateTimerLabel(userInventory, livesConfig);
        }

        private void UpdateAmountLabel(IUserInventoryReadonly userInventory)
        {
            int lives = userInventory.GetLivesModel().GetLives();
            string livesAsText = lives.ToString();
            if (livesAsText != _amountTextDisplayed)
            {
                amountLabel.text = livesAsText;
                _amountTextDisplayed = livesAsText;
            }
        }

        private void UpdateTimerLabel(IUserInventoryReadonly userInventory, LivesConfig livesConfig)
        {
            ILivesModelReadonly livesModel = userInventory.GetLivesModel();
            int lives = livesModel.GetLives();
            // Zero lives turns on the plus icon and the button; any other count hides the icon and
            // disables the button.
            _isOutOfLives = lives == 0;

            plusButtonImage.gameObject.SetActive(_isOutOfLives);
            buyButton.enabled = _isOutOfLives;

            string timerText = null;
            if (!livesConfig.IsFull(livesModel))
            {
                // Time left is the model's next increment time minus the current UTC time; for
                // example 4 minutes 7 seconds left is shown as 04:07.
                TimeSpan timeUntilDeposit = livesModel.GetNextIncrementTime().Subtract(DateTime.UtcNow);
                timerText = string.Format("{0:D2}:{1:D2}", timeUntilDeposit.Minutes, timeUntilDeposit.Seconds);
            }
            else
            {
                // With full lives there is no countdown, so the full-lives text is shown instead.
                timerText = L.Format(LocaKeys.SHOP_shop_lives_full);
            }

            if (timerText != _timerTextDisplayed)
            {
                timerLabel.text = timerText;
                _timerTextDisplayed = timerText;
            }
        }

        public void SetupWithUserInventory(IUserInventoryReadonly inventory, LivesConfig livesConfig)
        {
            // Starts a per-frame updater on this component; Unity stops it when the component's
            // GameObject is deactivated or destroyed.
            StartCoroutine(UpdateLivesRoutine(inventory, livesConfig));
        }

        private System.Collections.IEnumerator UpdateLivesRoutine(IUserInventoryReadonly inventory, LivesConfig livesConfig)
        {
            while (true)
            {
                UpdateLivesInternal(inventory, livesConfig);
                yield return null;
            }
        }
    }
}
