/*
 * After a level result, opens the next level's selection flow on its own, but only on a first win,
 * when the next node is valid, the autoOpenLevels flag is on and the node lies early on the first
 * city's first branch. ExecuteAsync wraps the check in a coroutine, so callers can yield until the
 * opened level flow finishes.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
    public class AutoOpenNextLevelCommand : BaseAsyncCommand
    {
        /// <summary>
        /// Highest level number, inclusive, that can still be opened automatically. With 9, level 9
        /// of city 1 branch 1 opens but level 10 does not.
        /// </summary>
        public static int MAX_FORWARD_TO_LEVEL = 9;

        [Inject]
        public CommandFactory _commandFactory { private get; set; }
        [Inject]
        public IBlockInputEngine _blockInputEngine { private get; set; }
        [Inject]
        public FeatureFlags _featureFlags { private get; set; }
        [Inject]
        public CityModel _cityModel { private get; set; }

        public Coroutine ExecuteAsync(GameplayResultsParameters results)
        {
            return StartCoroutine(AutoOpenNextLevel(results));
        }

        IEnumerator AutoOpenNextLevel(GameplayResultsParameters results)
        {
            // A null result set ends the coroutine without opening anything.
            if (results != null)
            {
                NodePath nextPath = _cityModel.GetNextLevelNode(results.startParameters.tierPath.nodePath);

                // The conditions short-circuit left to right, so ShouldAutoOpen only runs for a
                // valid path on a first win with the flag set.
                if (results.isFirstWin && nextPath.IsValid() && _featureFlags.autoOpenLevels && ShouldAutoOpen(nextPath))
                {
                    yield return _commandFactory.Get<HandleLevelSelectedCommand>().ExecuteAsync(nextPath);
                }
            }
        }

        /// <summary>
        /// True only for city 1, branch 1 and a level no higher than MAX_FORWARD_TO_LEVEL. For
        /// example, (1,1,5) passes, while (1,2,5) and (2,1,1) fail.
        /// </summary>
        private bool ShouldAutoOpen(NodePath nextNodePath)
        {
            return nextNodePath.city == 1 
                && nextNodePath.branch == 1 
                && nextNodePath.level <= MAX_FORWARD_TO_LEVEL;
        }
    }
}
