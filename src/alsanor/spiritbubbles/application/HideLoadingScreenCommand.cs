/*
 * Hides the loading screen while input is blocked. LoadingRoot.Hide lowers the display count and
 * returns the animator only when the count reaches zero; that animator is then detached, animated
 * out and destroyed.
 */
using System.Collections;
using UnityEngine;
using Alsanor.SignalAlsanor.Patterns;
using Alsanor.Signals;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
	public class HideLoadingScreenCommand : AsyncCommand
	{
		[Inject]
		public IBlockInputEngine _blockInputEngine { private get; set; }

		protected override IEnumerator Run()
		{
			var blockToken = _blockInputEngine.LockInput("HideLoadingScreenCommand");

			var art = LoadingRoot.Hide();
			if (art != null) 
			{
				// Detaching keeps the animator alive while it animates, because LoadingRoot
				// destroys its own object on its next Update once the count is zero.
				art.Unparent();
				yield return art.PlayHideAnimation();
				art.Destroy();
			}

			_blockInputEngine.UnlockInput(blockToken);
		}
	}
}
