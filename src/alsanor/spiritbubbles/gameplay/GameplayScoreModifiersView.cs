/*
 * Holds the combo and chain labels and hides both on Awake, so they start invisible.
 */
using TMPro;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
	public class GameplayScoreModifiersView : MonoBehaviour
	{
		public TextMeshProUGUI comboLabel;
		public TextMeshProUGUI chainLabel;

		void Awake()
		{
			comboLabel.gameObject.SetActive(false);
			chainLabel.gameObject.SetActive(false);
		}

		public void UpdateCombo(float multiplier)
		{
		}

		public void UpdateChain(int chainIndex)
		{
		}
	}
}
