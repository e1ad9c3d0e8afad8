/*
 * Tracks the name of the context that finished loading. A null or empty name means no valid
 * context, and ApplicationController then refuses further loads.
 */
using System;

namespace alsanor.spiritbubbles.application {
	public class ContextModel {
		private string _currentContextName;

		public void HandleContextFinishedLoading(string contextName)
		{
			if (IsCurrentContextValid())
			{
				SBDebug.LogWarning("Current context is already valid", "Context: " + _currentContextName);
			}
			_currentContextName = contextName;
		}

		public void InvalidateCurrentContext()
		{
			_currentContextName = null;
		}

		public bool IsCurrentContextValid()
		{
			return !String.IsNullOrEmpty(_currentContextName);
		}
	}
}
