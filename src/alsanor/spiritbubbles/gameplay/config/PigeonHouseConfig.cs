/*
 * Grid-placed config with five bubble counts by default and a camera scroll offset.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
    [System.Serializable]
    public class PigeonHouseConfig : BaseGridConfig
    {
        // per PowerUp
        public int[] bubbles = new int[5];
        public float cameraScrollOffset;
    }
}
