/*
 * Gives commands a StartCoroutine that delegates to the injected CoroutineRunner, so injection
 * must happen before any routine starts.
 */
using System.Collections;
using UnityEngine;
using strange.extensions.command.impl;
using Object = UnityEngine.Object;

namespace alsanor.spiritbubbles.foundation
{
	public abstract class BaseAsyncCommand : BaseCommand
	{
		[Inject] public CoroutineRunner _coroutineRunner { get; set; }

		protected Coroutine StartCoroutine(IEnumerator routine)
		{
			return _coroutineRunner.StartRoutine(routine);
		}
	}
}
