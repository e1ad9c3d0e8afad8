namespace alsanor.spiritbubbles.gameplay.config
{
    public static class HingeTypeHelper
    {
        /// <summary>
        /// Only Golden and GoldenHelicopter count. Any other type, None included, gives false.
        /// </summary>
        public static bool IsHingeTypeGolden(HingeType hingeType)
        {
            return hingeType == HingeType.Golden || hingeType == HingeType.GoldenHelicopter;
        }
    }

    [System.Serializable]
    public class HingeConfig
    {
        public HingeType type = HingeType.None;
    }
}
