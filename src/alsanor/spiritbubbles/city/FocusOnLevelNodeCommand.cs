/*
 * Moves the city view to a level node over an optional duration, blocking player input until the
 * city engine's focus coroutine completes. An invalid node path is skipped and the coroutine ends
 * immediately.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
	public class FocusOnLevelNodeCommand : BaseAsyncCommand
	{
		public FocusOnLevelNodeCommand ()
		{
		}
		
		[Inject]
		public IBlockInputEngine _blockInputEngine {private get; set;}

		[Inject]
		public ICityEngine _cityEngine {private get; set;}

		public Coroutine ExecuteAsync(NodePath nodePath, float duration = 0f)
		{
			return  StartCoroutine(FocusOnNodeRoutine(nodePath, duration));
		}

		private IEnumerator FocusOnNodeRoutine(NodePath nodePath, float duration)
		{	
			if (nodePath.IsValid())
			{
				BlockInputToken blockToken = _blockInputEngine.LockInput("FocusOnLevelNodeCommand " + nodePath);
				// Input stays locked for the whole focus, because the unlock follows this yield.
				yield return _cityEngine.FocusOnLevelNode(nodePath, duration);
				_blockInputEngine.UnlockInput(blockToken);
			}
		}
	}
}
