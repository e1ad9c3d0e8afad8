/*
 * Waits until a polled operation reports full progress or a timeout passes; ExecuteAsync starts
 * the loop as a coroutine that callers can yield on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Signals;
using Alsanor.SignalAlsanor.Patterns;
using Substance.Collections.Immutable;
using Alsanor.ThreadSafe;
using Time = UnityEngine.Time;
using Alsanor.Wagas.Lambda;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
	public class WaitWhileLoadingCommand : BaseAsyncCommand
	{
		public Coroutine ExecuteAsync(float timeout, string message, OperationProgressDelegate progressDelegate)
		{
			return StartCoroutine(Run(timeout, message, progressDelegate));
		}

		private IEnumerator Run(float timeout, string message, OperationProgressDelegate progressDelegate)
		{
			var startTime = Time.realtimeSinceStartup;

			// Progress is read once before the loop, so an operation already at 1 ends without
			// waiting a frame.
			var progress = progressDelegate();
			// The timeout is in unscaled real seconds: for example, a start at 10.0 with a timeout
			// of 5 ends at 15.0 even if progress stays at 0.5. A timeout ends the wait without an
			// error.
			while (progress < 1f && Time.realtimeSinceStartup < startTime + timeout) 
			{
				yield return null;
				progress = progressDelegate();
			}
		}

		/// <summary>
		/// Returns the progress, where 1 or more means the operation is done.
		/// </summary>
		public delegate float OperationProgressDelegate();
	}
}
