/*
 * A button that, while held, dispatches isDownSignal at most once per 0.1 seconds, so holding it
 * repeats about ten times a second instead of firing every frame.
 */
using System.Collections;
using Alsanor.Signals;
using UnityEngine;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.gameplay
{
	public class GameplayBottomSkipButton : Button
	{
		private bool isBlocked;

		public Signal isDownSignal = new Signal();

		private void Update()
		{
			if (IsPressed() && !isBlocked)
			{
				isDownSignal.Dispatch();
				StartCoroutine(BlockButtonAShortTime());
			}
		}

		private IEnumerator BlockButtonAShortTime()
		{
			isBlocked = true;
			yield return new WaitForSeconds(0.1f);
			isBlocked = false;
		}

	}
}
