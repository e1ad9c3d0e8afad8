/*
 * Locks again the level after the one just played, when the level-unlock flag is on, that level
 * exists and the result was a first win. It returns whether it did so, and a null result returns
 * false. These are the same conditions under which FocusOnNextLevelCommand unlocks that level.
 */
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
	public class HideRecentUnlockCommand : foundation.BaseCommand
	{
		public HideRecentUnlockCommand ()
		{
		}

		[Inject]
		public CityModel _cityModel{private get; set;}

		[Inject]
		public ICityEngine _cityEngine{private get; set;}

		[Inject]
		public FeatureFlags _featureFlags{private get; set;}

		public bool Execute(GameplayResultsParameters results)
		{
			if (results != null) 
			{
				NodePath nextNodePath = _cityModel.GetNextLevelNode(results.startParameters.tierPath.nodePath);

				if (_featureFlags.showLevelUnlock && nextNodePath.IsValid() && results.isFirstWin)
				{
					_cityEngine.SetLevelLock(nextNodePath, true, true);
					return true;
				}
			}

			return false;
		}
	}
}
