/*
 * Holds one PerformanceTracker measurement; highestFrameTime is an unscaled frame time in seconds.
 */
namespace alsanor.spiritbubbles.application
{
    public class PerformanceTrackerResult
    {
        public string operation;
        public string parameter;
        // seconds
        public float duration;
        public float highestFrameTime;
        // 0..1
        public float aboveThresholdRatio;
    }
}
