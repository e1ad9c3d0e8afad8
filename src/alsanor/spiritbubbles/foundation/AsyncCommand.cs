/*
 * Subclasses supply a Run coroutine, which ExecuteAsync starts on the injected runner.
 */
using System.Collections;
using UnityEngine;

namespace alsanor.spiritbubbles.foundation
{
	public abstract class AsyncCommand : BaseAsyncCommand
	{
		protected abstract IEnumerator Run();

		public Coroutine ExecuteAsync()
		{
			return StartCoroutine(Run());
		}
	}
}
