/*
 * Keeps a single persistent event system and sets its drag threshold from a physical distance.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.application
{
	public class SpiritBubblesEventSystem : MonoBehaviour
	{
		const float DRAG_THRESHOLD_INCHES = 0.12f;
		public EventSystem eventSystem;

		void Awake()
		{
			SpiritBubblesEventSystem[] eventSystems = FindObjectsOfType<SpiritBubblesEventSystem>();
			if (eventSystems.Length > 1)
			{
				DestroyImmediate(gameObject);
				return;
			}

			transform.parent = null;
			DontDestroyOnLoad(gameObject);
			eventSystem.gameObject.SetActive(true);

			int defaultDpi = 240;
			// Screen.dpi is 0 when unknown, so 240 is used instead. At 240 dpi the threshold is
			// 0.12 * 240 = 28.8, which truncates to 28 pixels.
			float actualDpi = Screen.dpi != 0 ? Screen.dpi : defaultDpi;
			eventSystem.pixelDragThreshold = (int)(DRAG_THRESHOLD_INCHES * actualDpi);
		}
	}
}
