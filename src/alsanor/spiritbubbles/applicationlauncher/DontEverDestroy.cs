/*
 * Keeps its game object alive across scene loads from Awake onward.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.applicationlauncher {

    public class DontEverDestroy : MonoBehaviour {
        
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
