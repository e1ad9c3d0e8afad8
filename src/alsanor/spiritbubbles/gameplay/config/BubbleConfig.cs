/*
 * Grid-placed bubble config; the color group mask has one flag per ColorGroup name, sized from the
 * enum.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
    [System.Serializable]
    public class BubbleConfig : BaseGridConfig
    {
        public bool isWeakConnecting;
        public bool[] colorGroupsMask = new bool[System.Enum.GetNames(typeof(ColorGroup)).Length];
        public HingeConfig hinge = new HingeConfig();
    }
}
