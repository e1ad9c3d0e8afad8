/*
 * Declares an empty MonoBehaviour component in the game namespace.
 */
using UnityEngine;

namespace alsanor.spiritbubbles
{
    public class AutoTest : MonoBehaviour
    {
    }
}
