/*
 * Plays the reveal sequence after a blocking node on a branch is removed. With input locked, it
 * unhides the main-branch levels up to the next blocker, then every branch rooted on those levels,
 * then the branches rooted on children of the branch's last node, focusing the camera on each node
 * in turn. It then registers the road obstruction state for the removed blocker, focuses on the
 * next blocker or the branch end, refreshes the city view and unlocks input. Each reveal step is a
 * nested coroutine awaited with yield return, so nodes appear one after another.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.city.config;

namespace alsanor.spiritbubbles.city
{

    public class RevealLevelNodesInHoodCommand : BaseAsyncCommand
    {
        [Inject]
        public IBlockInputEngine _blockInputEngine { private get; set; }

        [Inject]
        public ICityEngine _cityEngine { private get; set; }

        [Inject]
        public CityModel _cityModel { private get; set; }

        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        public Coroutine ExecuteAsync(NodePath removedBlocker)
        {
            return StartCoroutine(RevealLevelNodesInHoodRoutine(removedBlocker));
        }

        private IEnumerator RevealLevelNodesInHoodRoutine(NodePath removedBlocker)
        {
            // Input stays locked for the whole sequence, so the player cannot act while nodes are
            // being revealed and the camera is moving.
            var blockInputToken = _blockInputEngine.LockInput(GetType().ToString());

            List<NodePath> revealedNodePaths = GetMainRevealedNodes(removedBlocker);
            Dictionary<NodePath, List<NodePath>> revealedBranchesByRootNodes = GetAllBranchRevealedNodes(revealedNodePaths);

            yield return RevealBranch(revealedNodePaths);
            foreach (KeyValuePair<NodePath, List<NodePath>> branch in revealedBranchesByRootNodes)
            {
                yield return RevealBranch(branch.Value);
            }

            yield return new WaitForSeconds(0.25f);

            bool needsConstruction = true;
            _cityEngine.RegisterRoadObstructionState(needsConstruction, removedBlocker);


            var lastNodeInBranch = _cityModel.GetLastNodeInBranch(removedBlocker.branch);
            foreach (NodePath children in _cityModel.GetChildren(lastNodeInBranch))
            {
                var revealedNodes = new List<NodePath>();
                // Children that are not branch roots leave the list empty, and RevealBranch on an
                // empty list ends at once.
                if (_cityModel.IsNodePathBranchRoot(children, out int branch))
                {
                    revealedNodes.AddRange(GetBranchNodes(branch));
                }
                yield return RevealBranch(revealedNodes);
            }

            NodePath nextBlockerNodePath = GetNextBlocker(removedBlocker);
            NodePath target = nextBlockerNodePath.IsValid() ? nextBlockerNodePath : _cityModel.GetLastNodeInBranch(removedBlocker.branch);
            yield return _commandFactory.Get<FocusOnCityNodeCommand>().ExecuteAsync(target);

            _cityEngine.UpdateCity(_cityModel);
            _blockInputEngine.UnlockInput(blockInputToken);
        }

        private Coroutine RevealBranch(List<NodePath> nodePaths)
        {
            return StartCoroutine(RevealBranchRoutine(nodePaths));
        }

        private IEnumerator RevealBranchRoutine(List<NodePath> nodePaths)
        {
            // Each node is unhidden and the city view refreshed before the camera focuses on it,
            // so the node is already visible when the camera arrives.
            foreach (NodePath nodePath in nodePaths)
            {
                _cityModel.SetHiddenState(nodePath, false);
                _cityEngine.UpdateCity(_cityModel);
                yield return _commandFactory.Get<FocusOnCityNodeCommand>().ExecuteAsync(nodePath);
            }
        }

        private List<NodePath> GetMainRevealedNodes(NodePath removedBlocker)
        {
            NodePath nextBlocker = GetNextBlocker(removedBlocker);

            var revealedNodePaths = new List<NodePath>();
            // Levels run from just after the removed blocker up to and including the next blocker;
            // for example, a blocker removed at level 3 with the next at level 7 reveals levels 4,
            // 5, 6 and 7.
            for (int level = removedBlocker.level + 1; level < nextBlocker.level + 1; level++)
            {
                NodePath nodePath = new NodePath(removedBlocker.city, removedBlocker.branch, level);
                revealedNodePaths.Add(nodePath);
            }

            return revealedNodePaths;
        }

        private Dictionary<NodePath, List<NodePath>> GetAllBranchRevealedNodes(List<NodePath> mainNodePaths)
        {
            var revealedBranchesByRootNodes = new Dictionary<NodePath, List<NodePath>>();

            mainNodePaths.ForEach(nodePath =>
            {
                if (_cityModel.IsNodePathBranchRoot(nodePath, out int branch))
                {
                    revealedBranchesByRootNodes.Add(nodePath, GetBranchNodes(branch));
                }
            });

            return revealedBranchesByRootNodes;
        }

        private List<NodePath> GetBranchNodes(int branch)
        {
            var branchNodesPath = new List<NodePath>();
            NodePath lastNodePathInBranch = _cityModel.GetLastNodeInBranch(branch);

            // Levels start at 1 and stop before the last node, which is then added itself; a
            // branch whose last node is at level 4 yields levels 1, 2 and 3, then that node.
            for (int level = 1; level < lastNodePathInBranch.level; level++)
            {
                var nodePath = new NodePath(lastNodePathInBranch.city, lastNodePathInBranch.branch, level);
                branchNodesPath.Add(nodePath);
            }

            branchNodesPath.Add(lastNodePathInBranch);
            return branchNodesPath;
        }

        private NodePath GetNextBlocker(NodePath removedBlocker)
        {
            NodePath nextBlocker = default(NodePath);
            var blockingConfigsOnSameBranch = _cityModel.cityConfig.GetBlockingConfigs();

            // Sorting by level makes the first match in the loop below the nearest blocker above
            // the removed one on the same branch.
            blockingConfigsOnSameBranch.Sort((BaseCityNodeConfig b1, BaseCityNodeConfig b2) =>
            {
                return b1.path.level.CompareTo(b2.path.level);
            });

            foreach (BaseCityNodeConfig config in blockingConfigsOnSameBranch)
            {
                if (config.path.branch == removedBlocker.branch && config.path.level > removedBlocker.level)
                {
                    nextBlocker = config.path;
                    break;
                }
            }
            // If there is no later blocker on the branch, the branch's last node marks the end of
            // the reveal range.
            return nextBlocker.IsValid() ? nextBlocker : _cityModel.GetLastNodeInBranch(removedBlocker.branch);
        }
    }

}
