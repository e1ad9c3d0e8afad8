/*
 * Holds the button and label that the general settings panel drives for social login.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

namespace alsanor.spiritbubbles.city {
	public class MapSettingsSocialLoginButton : MonoBehaviour
    {
		public Button button;
		public TextMeshProUGUI label;
    }
}
