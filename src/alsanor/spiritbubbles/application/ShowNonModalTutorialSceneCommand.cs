/*
 * Runs the full life of a non-modal tutorial scene: load it additively, hide it, let the caller
 * configure it, open it, wait for completion, then close and destroy it. Input is locked during
 * loading, opening and closing, and unlocked while waiting, so the player can interact with the
 * tutorial. The coroutine returned by ExecuteAsync ends only after the root is destroyed.
 */
using System;
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
	/// <summary>
	/// A specialized route that supports non-modal tutorial scene roots but doesn't support things that are not really applicable for them, such as dynamic slides, loading asset bundles, etc.
	/// </summary>
	public class ShowNonModalTutorialSceneCommand<TRoot> : BaseAsyncCommand where TRoot : NonModalTutorialSceneRoot
	{
		[Inject]
		public IBlockInputEngine _blockInputEngine {private get; set;}

		[Inject]
		public CommandFactory _commandFactory {private get; set;}

		public Coroutine ExecuteAsync (Action<TRoot> beforeShowCallback = null)
		{
			return StartCoroutine(Run(beforeShowCallback));
		}

		private IEnumerator Run (Action<TRoot> beforeShowCallback = null)
		{
			Type sceneRootType = typeof(TRoot);
			string debugMessage = "Show root: " + sceneRootType.Name;
			SBDebug.AddBreadcrumb (debugMessage);
			BlockInputToken blockToken = _blockInputEngine.LockInput(debugMessage);

			LoadSceneAdditiveCommand<TRoot> loadSceneCommand = this._commandFactory.Get<LoadSceneAdditiveCommand<TRoot>>();
			yield return loadSceneCommand.ExecuteAsync();

			TRoot loadedRoot = loadSceneCommand.LoadedSceneRoot;
			// Alpha 0 hides the freshly loaded root until it has been configured and opened.
			loadedRoot.canvasGroup.alpha = 0;

			// Waits one frame after loading before calling the callback.
			yield return null;

			if (beforeShowCallback != null)
			{
				beforeShowCallback(loadedRoot);
			}

			yield return loadedRoot.Open();

			_blockInputEngine.UnlockInput(blockToken);

			// A root completed during opening skips the wait.
			if (!loadedRoot.IsCompleted)
			{
				yield return loadedRoot.WaitForCompletion();
			}

			blockToken = _blockInputEngine.LockInput("close " + debugMessage);
			yield return loadedRoot.Close();

			// The whole root object is destroyed after closing, so each show loads a fresh scene.
			UnityEngine.Object.Destroy(loadedRoot.gameObject);

			_blockInputEngine.UnlockInput(blockToken);

			SBDebug.AddBreadcrumb ("Hide root: " + sceneRootType.Name);
		}
	}
}
