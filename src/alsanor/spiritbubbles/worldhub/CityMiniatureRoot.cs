/*
 * Fills in a city miniature's name label and mastered-levels label. For a locked city it shows the
 * lock icon and makes the select button unclickable.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.worldhub
{
	/// <summary>
	/// Root of a city's miniature scene, shown in the world hub.
	/// </summary>
	public class CityMiniatureRoot : SceneRoot
	{
		public Button selectButton;
		public GameObject lockedIcon;
		public TextMeshProUGUI cityNameLabel;
		public TextMeshProUGUI masteryLabel;

		public void Setup(WorldCityConfig worldCityConfig, bool isUnlocked, int masteryCount, int levelCount)
		{
			cityNameLabel.text = L.Format(worldCityConfig.cityLocaKey);
			// Example: 3 mastered levels out of 12 are passed as 3 and 12 to the x-of-y text.
			masteryLabel.text = L.Format(LocaKeys.GENERAL_x_of_y_label, masteryCount, levelCount);
			lockedIcon.SetActive(!isUnlocked);
			selectButton.interactable = isUnlocked;
		}
	}
}
