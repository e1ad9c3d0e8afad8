/*
 * Shows or hides its whole game object by toggling its active state.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
	public class GameplayHingeRemovalView : MonoBehaviour
	{
		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
