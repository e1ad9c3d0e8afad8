using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace alsanor.spiritbubbles.application
{
    // This class is needed to restart the application after the ApplicationContext has been destroyed
    // strange apparently just destroys the singleton instance when it is destroyed (not the whole context)
    // so we cant just reload the Application Scene (which would be done in ApplicationController.Reset) and have to create another gameObject
    public class RestartApplication : MonoBehaviour
    {        
        /// <summary>
        /// A fresh object performs the reload because Reset has already destroyed the application
        /// roots. DontDestroyOnLoad keeps it alive through the load so Start can finish.
        /// </summary>
        public static void Restart()
        {
            var go = new UnityEngine.GameObject("RestartApplication");
            DontDestroyOnLoad(go);

            LoadingRoot.Show();
            go.AddComponent<RestartApplication>();
        }

        private IEnumerator Start()
        {
            // Single-mode loading replaces all current scenes with the Application scene. The
            // helper then removes itself.
            yield return SceneManager.LoadSceneAsync("Application");

            Destroy(gameObject);
        }
    }
}
