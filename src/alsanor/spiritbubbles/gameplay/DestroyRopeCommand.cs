using strange.extensions.command.api;
using strange.extensions.command.impl;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class DestroyRopeCommand : BaseCommand
    {
        [Inject]
        public IRopesEngine _ropesEngine { private get; set; }

        /// <summary>
        /// Unlinks each node on the rope from the rope and from every other node on it, then hands
        /// the rope to the engine to tear down.
        /// </summary>
        public void Execute(RopeData rope)
        {
            foreach (GridNodeData connectedGridNode in rope.connectedGridNodes)
            {
                GridNodeData connectedNode = connectedGridNode;

                // Make the node not have reference to this rope anymore
                connectedNode.attachedRopes.Remove(rope);

                // Make it not connected to other nodes since the connection is destroyed
                foreach (GridNodeData otherConnectedNodes in rope.connectedGridNodes)
                {
                    // A node is never in its own connection list, so skip it.
                    if (otherConnectedNodes == connectedNode)
                        continue;

                    connectedNode.ropeConnectedNodes.Remove(otherConnectedNodes);
                }
            }

            _ropesEngine.DestroyRope(rope);
        }
    }
}
