/*
 * A one-shot on/off switch: SetupSwitchBase resolves the on and off receivers from config and
 * listens to both, and subclasses supply the two actions. Each action runs at most once, and the
 * off action only ever runs after the on action.
 */
using System;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
	public abstract class BaseLogicSwitchBlock
	{
		private bool _wasOnTriggered;
		private bool _wasOffTriggered;

		private float _fixedTimeFirstOffWasTriggered = -1f;

		private LogicReceiver _on;
		private LogicReceiver _off;

		protected void SetupSwitchBase(config.BaseLogicSwitchConfig config, LogicLineDeserializer deserializer)
		{
			_on = deserializer.ResolveReceiverLines(config.switchOnRef);
			_off = deserializer.ResolveReceiverLines(config.switchOffRef);

			_on.onTriggered.AddListener(HandleOn);
			_off.onTriggered.AddListener(HandleOff);
		}

		private void HandleOn()
		{
			if (!_wasOnTriggered)
			{
				// If off has already fired, on is still accepted in the same fixed step as that
				// first off, and the block then runs on and then off at once. An on that arrives
				// in a later step is dropped.
				if (!_wasOffTriggered || _fixedTimeFirstOffWasTriggered.Equals(Time.fixedTime))
				{
					_wasOnTriggered = true;
					HandleOnInternal();

					if (_wasOffTriggered)
					{
						HandleOffInternal();
					}
				}
			}
		}

		private void HandleOff()
		{
			if (!_wasOffTriggered)
			{
				_wasOffTriggered = true;
				_fixedTimeFirstOffWasTriggered = Time.fixedTime;

				if (_wasOnTriggered)
				{
					HandleOffInternal();
				}
			}
		}

		protected abstract void HandleOnInternal();

		protected abstract void HandleOffInternal();
	}
}
