/*
 * Drives one boost button on the gameplay bar: lock state, active or inactive sprites, and a count
 * that a coroutine reads from the inventory every frame. Nothing is counted until
 * SetupWithUserInventory supplies an inventory. SetupIsUnlocked sets the visibility, and SetAmount
 * then picks between the plus icon and the number, redrawing only when the count changes.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.gameplay
{
	public class GameplayBoostButton : MonoBehaviour
	{
		public Sprite inactiveBackgroundSprite;
		public Sprite inactiveIcon;
		public Sprite activeBackgroundSprite;
		public Sprite activeIcon;

		public GameObject plusIcon;
		public TextMeshProUGUI amountText;
		public Image backgroundImage;
		public Image iconImage;

		public GameObject lockIcon;
		public Button button;

		public BoostType boostType;
		private application.IUserInventoryReadonly _inventory;
		private bool _isUnlocked;

		// Caching variables
		private int _cachedAmount = -1;

		public void SetupWithUserInventory(application.IUserInventoryReadonly inventory)
		{
			_inventory = inventory;
		}

		public void SetupIsUnlocked(bool isUnlocked)
		{
			// Unlocking turns on both the plus icon and the number below, so the cache is cleared
			// to make the next poll redraw and hide whichever of the two does not fit the count.
			_cachedAmount = -1;
			iconImage.gameObject.SetActive(isUnlocked);
			plusIcon.SetActive(isUnlocked);
			amountText.gameObject.SetActive(isUnlocked);
			button.interactable = isUnlocked;
			// A locked button is also put back to the inactive sprites.
			if (!isUnlocked) {
				SetActiveMode(false);
			}
			lockIcon.SetActive(!isUnlocked);

			_isUnlocked = isUnlocked;
		}

		public void OnEnable()
		{
			// Starts the per-frame poll; until an inventory is set each pass does nothing but wait
			// a frame.
			StartCoroutine(UpdateAmountRoutine());
		}

		private IEnumerator UpdateAmountRoutine()
		{
			while (true) {
				if (_inventory != null) {
					SetAmount(_inventory.GetBoostAmount(boostType));
				}
				yield return null;
			}
		}

		public void SetActiveMode(bool isEnabled)
		{
			// Only the two sprites change; visibility and interactability stay as SetupIsUnlocked
			// left them.
			iconImage.sprite = !isEnabled ? inactiveIcon : activeIcon;
			backgroundImage.sprite = !isEnabled ? inactiveBackgroundSprite : activeBackgroundSprite;
		}

		private void SetAmount(int amount)
		{
			// For an unlocked button, 0 shows the plus and hides the text, while 3 hides the plus
			// and shows "3". A locked button hides both whatever the count.
			if (amount != _cachedAmount) {
				var hasAmount = amount > 0;
				plusIcon.SetActive(!hasAmount && _isUnlocked);
				amountText.gameObject.SetActive(hasAmount && _isUnlocked);

				amountText.text = amount.ToString();
				_cachedAmount = amount;
			}
		}

		/// <summary>
		/// The background's rect serves as the area to highlight on this button.
		/// </summary>
		public RectTransform GetHighlightArea()
		{
			return backgroundImage.rectTransform;
		}
	}
}
