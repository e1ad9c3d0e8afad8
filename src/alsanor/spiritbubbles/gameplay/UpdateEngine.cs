/*
 * Unity-driven tick source for gameplay. While running, it relays Update and LateUpdate deltas
 * through signals, plus an unscaled delta, and it always forwards application pause events. The
 * running and slow-motion flags together set Time.timeScale, which is global, so OnDestroy
 * restores normal time scale and the fixed step captured in Awake.
 */
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;
using Alsanor.Signals;

namespace alsanor.spiritbubbles.gameplay
{
	public class UpdateEngine : BaseEngine, IUpdateEngine
	{
		bool _isRunning;
		bool _isSlowMo;

		public Signal<float> UpdateSignal { get; private set; }
		public Signal<float> UnscaledUpdateSignal { get; private set; }
		public Signal<float> LateUpdateSignal { get; private set; }
		public Signal<bool> ApplicationPauseSignal { get; private set; }

		public UpdateEngine()
		{
			UpdateSignal = new global::Alsanor.Signals.Signal<float>();
			UnscaledUpdateSignal = new global::Alsanor.Signals.Signal<float>();
			LateUpdateSignal = new global::Alsanor.Signals.Signal<float>();
			ApplicationPauseSignal = new global::Alsanor.Signals.Signal<bool>();
		}

		/// <summary>
		/// Captured in Awake before any change here, then restored when stopping or on destroy.
		/// </summary>
		private float _defaultFixedTimescale;
		void Awake()
		{
			_defaultFixedTimescale = Time.fixedDeltaTime;
		}

		public void SetRunningState(bool runningState)
		{
			_isRunning = runningState;
			UpdateTimeScale ();
		}

		public void SetSlowMoState(bool slowMoState)
		{
			_isSlowMo = slowMoState;
			UpdateTimeScale ();
		}

		/// <summary>
		/// Running with slow-mo gives 0.1, running alone gives 1, and stopped gives 0 whatever the
		/// slow-mo flag; the fixed step is reset only on the stopped branch.
		/// </summary>
		void UpdateTimeScale()
		{
            if (_isRunning)
            {
                if (_isSlowMo)
                {
                    Time.timeScale = 0.1f;
                }
                else
                {
                    Time.timeScale = 1f;
                }
            }
            else
			{
                Time.fixedDeltaTime = _defaultFixedTimescale;
                Time.timeScale = 0;
            }
        }

		void LateUpdate()
		{
		    if (_isRunning)
				LateUpdateSignal.Dispatch(Time.deltaTime);
		}

		void Update()
		{
		    // The signals stay silent while stopped even though Unity keeps calling Update, so the
		    // unscaled update is gated too.
		    if (_isRunning)
			{
		        UpdateSignal.Dispatch(Time.deltaTime);
		        UnscaledUpdateSignal.Dispatch(Time.unscaledDeltaTime);
		    }
		}

		void OnDestroy()
		{
			Time.timeScale = 1f;
            Time.fixedDeltaTime = _defaultFixedTimescale;
        }

		void OnApplicationPause(bool pauseStatus)
		{
			ApplicationPauseSignal.Dispatch(pauseStatus);
		}
	}
}
