/*
 * Moves the city view to a building node over an optional duration while player input is blocked,
 * and releases the block once the city engine's focus coroutine finishes. An invalid node path
 * does nothing and ends at once.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
	public class FocusOnBuildingNodeCommand : BaseAsyncCommand
	{
		public FocusOnBuildingNodeCommand ()
		{
		}
		
		[Inject]
		public IBlockInputEngine _blockInputEngine {private get; set;}

		[Inject]
		public ICityEngine _cityEngine {private get; set;}

		public Coroutine ExecuteAsync(NodePath nodePath, float duration = 0f)
		{
			return  StartCoroutine(FocusOnBuildingRoutine(nodePath, duration));
		}

		private IEnumerator FocusOnBuildingRoutine(NodePath nodePath, float duration)
		{	
			if (nodePath.IsValid())
			{
				BlockInputToken blockToken = _blockInputEngine.LockInput("FocusOnBuildingNodeCommand " + nodePath);
				// The unlock below runs only after this yield returns.
				yield return _cityEngine.FocusOnBuildingNode(nodePath, duration);
				_blockInputEngine.UnlockInput(blockToken);
			}
		}
	}
}
