/*
 * Marks a level node's position, keyed by branch name and level.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.city
{
    public class LevelNodeButtonGizmo : MonoBehaviour
    {
        public string branchName;
        public int level = 1;
    }
}
