/*
 * Locks input until a scene root of the given type exists and reports that it has appeared,
 * checking once per frame. It exposes the found root for callers waiting on the coroutine.
 */
using UnityEngine;
using System.Collections;
using alsanor.spiritbubbles.foundation;
using System.Collections.Generic;
using strange.extensions.command.impl;
using strange.extensions.injector.api;

namespace alsanor.spiritbubbles.application
{
	public class WaitForAnimatedSceneToAppearCommand<T> : BaseAsyncCommand where T : SceneRoot, IAnimationStatusReporter
	{
		[Inject]
		public IBlockInputEngine _blockInputEngine {private get; set;}

		public T LoadedSceneRoot { get; private set;}

		public Coroutine ExecuteAsync()
		{
			return StartCoroutine(Run());
		}

		private IEnumerator Run()
		{
			BlockInputToken _blockToken = _blockInputEngine.LockInput(this.GetType().ToString());

			LoadedSceneRoot = null;

			while(LoadedSceneRoot == null)
			{
				// Polls every frame, so the root may load after this command starts.
				LoadedSceneRoot = SceneRoot.GetInstance<T>();
				yield return null;
			}

			T root = LoadedSceneRoot;
			while (!root.DidAppear)
			{
				yield return null;
			}

			// Input stays locked until the appear animation has finished.
			_blockInputEngine.UnlockInput(_blockToken);
		}
	}
}
