/*
 * Measures frame timing for one operation. Run creates a GameObject carrying the tracker and
 * starts the clock. Update then records the longest unscaled frame and sums the time spent in
 * frames slower than FRAME_TIME_THRESHOLD. StopTracker turns these into a PerformanceTrackerResult
 * and destroys the object, so each tracker gives exactly one measurement, and Run must come first.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.application
{
	public class PerformanceTracker : MonoBehaviour
	{
		// frames slower than 30 fps count as above the threshold
		const float FRAME_TIME_THRESHOLD = 1f / 30f;

		string _operation;
		string _parameter;
		float _startTime;
		float _highestFrameTime;
		float _timeAboveThreshold;

		public static PerformanceTracker Run (string operation, string parameter)
		{
			var trackerObject = new GameObject ("PerformanceTracker_" + operation);
			// Keeps the tracker alive through scene loads, so an operation that loads scenes is
			// measured to the end.
			DontDestroyOnLoad (trackerObject);
			var tracker = trackerObject.AddComponent<PerformanceTracker> ();
			tracker._operation = operation;
			tracker._parameter = parameter;
			tracker._startTime = Time.realtimeSinceStartup;
			return tracker;
		}

		void Update ()
		{
			float frameTime = Time.unscaledDeltaTime;
			if (frameTime > _highestFrameTime)
			{
				_highestFrameTime = frameTime;
			}
			if (frameTime > FRAME_TIME_THRESHOLD)
			{
				_timeAboveThreshold += frameTime;
			}
		}

		public PerformanceTrackerResult StopTracker ()
		{
			var result = new PerformanceTrackerResult ();
			result.operation = _operation;
			result.parameter = _parameter;
			result.duration = Time.realtimeSinceStartup - _startTime;
			result.highestFrameTime = _highestFrameTime;
			// For example, a duration of 2 s with 0.5 s spent in slow frames gives 0.25. A zero
			// duration yields 0 instead of dividing by zero, and the clamp caps the ratio at 1.
			result.aboveThresholdRatio = result.duration > 0f ? Mathf.Clamp01 (_timeAboveThreshold / result.duration) : 0f;
			Destroy (gameObject);
			return result;
		}
	}
}
