/*
 * Loads a scene additively inside a coroutine, then finds the TSceneRoot instance, injects it and
 * calls its OnPostConstruct. Callers yield on the returned Coroutine before reading
 * LoadedSceneRoot. A missing root throws inside the routine.
 */
using System.Collections;
using strange.extensions.injector.api;
using UnityEngine.SceneManagement;

namespace alsanor.spiritbubbles.foundation {
	public class LoadSceneAdditiveCommand<TSceneRoot> : BaseAsyncCommand where TSceneRoot : SceneRoot {

		const string SCENE_ROOT_SUFFIX = "Root";

    [Inject]
    public IInjectionBinder _injectionBinder { private get; set; }

		public TSceneRoot LoadedSceneRoot { get; private set; }

		public UnityEngine.Coroutine ExecuteAsync(string sceneName = null) {
			return StartCoroutine(LoadRoutine(sceneName));
		}

		protected IEnumerator LoadRoutine(string sceneName) {
			if (sceneName == null) {
				var rootName = typeof(TSceneRoot).Name;
				// Without a name, the type name loses its last four characters: MapRoot gives Map.
				// The suffix text itself is not checked, and names shorter than four characters
				// make Substring throw.
				sceneName = rootName.Substring(0, rootName.Length - SCENE_ROOT_SUFFIX.Length);
			}

			yield return SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);

			LoadedSceneRoot = SceneRoot.GetInstance<TSceneRoot>();

			if (LoadedSceneRoot == null) {
				throw new UnityEngine.UnityException("LoadedSceneRoot was null for " + typeof(TSceneRoot));
			}

			_injectionBinder.injector.Inject(LoadedSceneRoot);
			LoadedSceneRoot.OnPostConstruct();
		}
	}
}
