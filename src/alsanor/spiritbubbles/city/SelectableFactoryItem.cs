/*
 * One selectable factory entry. Configure fills in its price, icons and name and stores the
 * resource type. A click on its button, wired in Awake, dispatches that type through onBuildSignal
 * to any listener.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
	public class SelectableFactoryItem : MonoBehaviour
	{
		public TextMeshProUGUI priceLabel;
		public TextMeshProUGUI nameLabel;
		public Button button;

		public Image factoryIcon;
		public Image resourceIcon;

		/// <summary>
		/// Stored by Configure so the click reports which factory this entry stands for.
		/// </summary>
		private Resource.Type _resourceType;

		public ButtonSignal<Resource.Type> onBuildSignal = new ButtonSignal<Resource.Type>();

		public void Awake()
		{
			button.AddClickListener(OnBuildButtonClick);
		}

		public void Configure(int price, Sprite resourceSprite, Sprite factorySprite, Resource.Type resourceType)
		{
			priceLabel.text = L.FormatNumber(price);
			resourceIcon.sprite = resourceSprite;
			factoryIcon.sprite = factorySprite;
			_resourceType = resourceType;
			nameLabel.text = LocalizationHelpers.GetFactoryName(resourceType); 
		}

		private void OnBuildButtonClick()
		{
			if (onBuildSignal != null)
			{
				onBuildSignal.Dispatch(_resourceType);
			}
		}

	}
}
