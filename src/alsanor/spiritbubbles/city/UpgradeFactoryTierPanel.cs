/*
 * Draws one factory upgrade tier from a Data value. The current tier, neither locked nor
 * purchased, gets a fully opaque background and the normal label colour. Every other tier gets a
 * background at 0.35 alpha and the locked colour. Purchased tiers show a checkmark, locked tiers
 * show a lock, and every tier shows its capacity and tier number as text.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace alsanor.spiritbubbles.city
{

	public class UpgradeFactoryTierPanel : MonoBehaviour
	{
		public struct Data
		{
			public bool isLocked;
			public bool isPurchased;
			public application.ResourceDescriptionConfigEntry resourceDescription;
			public int capacity;
			public int tier;
		}

		public Image backgroundImage;
		public Image resourceIcon;
		public TextMeshProUGUI capacityLabel;
		public TextMeshProUGUI tierLabel;
		public Color tierLabelColor_normal;
		public Color tierLabelColor_locked;

		public GameObject checkmark;
		public GameObject lockIcon;

		public void Configure(Data data)
		{
			Color backgroundColor = new Color(1.0f, 1.0f, 1.0f, data.isLocked == false && data.isPurchased == false ? 1.0f : 0.35f);
			backgroundImage.color = backgroundColor;

			tierLabel.color = data.isLocked == false && data.isPurchased == false ? tierLabelColor_normal : tierLabelColor_locked;

			resourceIcon.sprite = data.resourceDescription.icon;

			checkmark.SetActive(data.isPurchased);
			lockIcon.SetActive(data.isLocked);

			capacityLabel.text = L.FormatNumber(data.capacity);
			tierLabel.text = L.Format(LocaKeys.CITY_factory_tier_label, data.tier);
		}
	}

}
