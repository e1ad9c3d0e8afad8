/*
 * After a gameplay result, moves the view to the level after the one just played if it was a first
 * win. If the level-unlock feature flag is on, it then plays the unlock on that next level. Input
 * is blocked for the whole routine, even when nothing qualifies, and released at the end.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
	public class FocusOnNextLevelCommand : BaseAsyncCommand
	{
		public FocusOnNextLevelCommand ()
		{
		}

		[Inject]
		public CommandFactory _commandFactory {private get; set;}

		[Inject]
		public CityModel _cityModel{private get; set;}

		[Inject]
		public ICityEngine _cityEngine{private get; set;}

		[Inject]
		public FeatureFlags _featureFlags{private get; set;}

		[Inject]
		public IBlockInputEngine _blockInputEngine {private get; set;}

		public Coroutine ExecuteAsync(GameplayResultsParameters gameplayResultsParameters)
		{
			return StartCoroutine(FocusOnNextNodeRoutine(gameplayResultsParameters));
		}

		private IEnumerator FocusOnNextNodeRoutine(GameplayResultsParameters gameplayResultsParameters)
		{
			BlockInputToken blockToken = _blockInputEngine.LockInput("Lock for focus on next");
			// A null result, an invalid tier path or a repeat win goes straight to unlocking
			// input.
			if (gameplayResultsParameters != null 
				&& gameplayResultsParameters.startParameters.tierPath.IsValid()
				&& gameplayResultsParameters.isFirstWin)
			{
				//zoom in on the next level node if one exists
				NodePath justPlayedNodePath = gameplayResultsParameters.startParameters.tierPath.nodePath;
				NodePath nextNodePath = _cityModel.GetNextLevelNode(justPlayedNodePath);
				if (nextNodePath.IsValid())
				{
					const float focusDuration = 0.7f;
					yield return _commandFactory.Get<FocusOnLevelNodeCommand>().ExecuteAsync(nextNodePath, focusDuration);

					if(_featureFlags.showLevelUnlock)
					{
						// Runs only after the focus coroutine has completed.
						_cityEngine.SetLevelLock(nextNodePath, false, true);
					}
				}
			}
			_blockInputEngine.UnlockInput(blockToken);
		}
	}
}
