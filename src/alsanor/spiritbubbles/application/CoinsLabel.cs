/*
 * Keeps a text label showing the inventory's coin count, polling it every frame once
 * SetupWithUserInventory supplies the inventory. CountUpCoins replaces the polling with an
 * animation that starts amount coins below the real balance and climbs to it, then restarts
 * polling. FreezeDisplayLabel and UnfreezeDisplayLabel let other code stop and resume the polling,
 * and unfreezing does nothing while a count-up runs.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public class CoinsLabel : MonoBehaviour
    {
        private TMPro.TextMeshProUGUI _label;
        private IUserInventoryReadonly _inventory;
        private Coroutine _updateCoroutine;
        private bool _countingUp;
        /// <summary>
        /// Starts at -1 so that the first real value, such as 0, differs and is written to the
        /// label.
        /// </summary>
        private int _coinsDisplayed = -1;

        private void Awake()
        {
            _label = GetComponent<TMPro.TextMeshProUGUI>();
        }

        private void UpdateCoinsInternal(int coins)
        {
            if (coins != _coinsDisplayed)
            {
                _label.text = L.FormatNumber(coins);
                _coinsDisplayed = coins;
            }
        }

        /// <summary>
        /// The inventory is kept because both the poller and any later count-up read the real
        /// balance from it every frame.
        /// </summary>
        public void SetupWithUserInventory(IUserInventoryReadonly inventory)
        {
            _inventory = inventory;
            _updateCoroutine = StartCoroutine(UpdateCoinsRoutine());
        }

        private IEnumerator UpdateCoinsRoutine()
        {
            while (true)
            {
                UpdateCoinsInternal(_inventory.GetCoins());
                yield return null;
            }
        }

        private void StopUpdateCoroutine()
        {
            if (_updateCoroutine != null)
            {
                StopCoroutine(_updateCoroutine);
                _updateCoroutine = null;
            }
        }

        private void StartUpdateCoroutine()
        {
            StopUpdateCoroutine();
            _updateCoroutine = StartCoroutine(UpdateCoinsRoutine());
        }

        public Coroutine CountUpCoins(int amount, float duration)
        {
            return StartCoroutine(CountUpCoinsRoutine(amount, duration));
        }

        private IEnumerator CountUpCoinsRoutine(int amount, float duration)
        {
            // Polling is stopped first so it cannot overwrite the animated value.
            StopUpdateCoroutine();

            if (_countingUp)
            {
                SBDebug.LogWarning("Already counting up coins", null);
            }

            _countingUp = true;
            float delta = 0f;
            while (delta < duration)
            {
                // Unscaled time keeps the count-up moving when the time scale is changed,
                // including when it is 0.
                delta += Time.unscaledDeltaTime;
                float t = Mathf.Clamp01(delta / duration);

                int actualCoins = _inventory.GetCoins();
                // Shows the real balance minus the part not yet counted: with amount 100 and t
                // 0.25 the label shows the balance minus 75, and at t 1 the full balance.
                int displayedCoins = actualCoins - Mathf.RoundToInt(Mathf.Lerp(amount, 0, t));
                UpdateCoinsInternal(displayedCoins);
                yield return null;
            }

            _countingUp = false;
            // After the last animated frame, per-frame polling of the real balance takes over
            // again.
            StartUpdateCoroutine();
        }

        /// <summary>
        /// Stops updating the label with the actual coin amount in inventory. Can be used if other code sets the label to do some animation and needs full control.
        /// </summary>
        public void FreezeDisplayLabel()
        {
            StopUpdateCoroutine();
        }

        /// <summary>
        /// Restarts updating the label with the actual coin amount in inventory.
        /// </summary>
        public void UnfreezeDisplayLabel()
        {
            // Skipped during a count-up, which restarts polling itself when it ends.
            if (!_countingUp)
            {
                StartUpdateCoroutine();
            }
        }
    }
}
