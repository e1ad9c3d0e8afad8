/*
 * Keeps pause reasons in a stack-like list. The newest push decides the current reason, while a
 * pop removes the oldest matching entry wherever it sits, so duplicates need as many pops as
 * pushes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
	public class PauseModel
	{
        public bool isChainReactionEffectDisabledByFireworks = false;
        readonly List<PauseReason> _pauseStates = new List<PauseReason>(64);

		public PauseReason CurrentPauseReason
		{
			get
			{
				return _pauseStates.Count == 0 ? PauseReason.None : _pauseStates[_pauseStates.Count - 1];
			}
		}

		public void PushPauseReason(PauseReason reason)
		{
			_pauseStates.Add(reason);
		}

		public void PopPauseReason(PauseReason reason)
		{
			var index = _pauseStates.FindIndex(r => r == reason);
			if (index == -1)
			{
				// Popping a reason that was never pushed throws instead of being ignored.
				throw new UnityException("Cannon pop pause stated " + reason + " because there's none such in the list.");
			}
			_pauseStates.RemoveAt(index);
		}
	}
}
