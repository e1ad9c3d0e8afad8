/*
 * Holds one of the two text panels of the city-art loading screen; the hint label may be absent,
 * and in that case setting hint text is ignored.
 */
using TMPro;
using UnityEngine;

namespace alsanor.spiritbubbles.application
{
	public class CityArtLoadingScreenAnimatorTextPanel : MonoBehaviour 
	{
		public TextMeshProUGUI hintLabel;
		public TextMeshProUGUI loadingLabel;

		public void SetHintText(string localizedText) 
		{
			if (hintLabel != null)
			{
				hintLabel.text = localizedText;
			}
		}
	}
}
