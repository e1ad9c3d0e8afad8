/*
 * Fills the pause dialog's header with a localized level label. It then shows either the tier
 * panel or the no-tier panel, and on the tier panel lights one paw icon per reached tier.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.city;

namespace alsanor.spiritbubbles.gameplay
{
	public class GameplayTierTitelPanel : MonoBehaviour
	{
		const int NUM_TIERS = 3;

		public TextMeshProUGUI levelNumberText;
		public GameObject tierPanel;
		public GameObject tierPanelNoTiers;

		[Space]
		public GameObject[] tierPawIconsOn;
		public GameObject[] tierPawIconsOff;

		public void SetupHeader(TierPath path, string levelNumberText, bool showTiers)
		{
			this.levelNumberText.text = L.Format(LocaKeys.GAMEPLAY_pause_dialog_level_header, levelNumberText);

			tierPanel.gameObject.SetActive(showTiers);
			tierPanelNoTiers.gameObject.SetActive(!showTiers);

			if (showTiers)
			{
				for (var i = 0; i < NUM_TIERS; i++)
				{
					// For tier 2, paws 0 and 1 are on and paw 2 is off; both icon arrays need at
					// least NUM_TIERS entries.
					var tierIsActive = i < path.tier;
					tierPawIconsOn[i].SetActive(tierIsActive);
					tierPawIconsOff[i].SetActive(!tierIsActive);
				}
			}
		}
	}
}
