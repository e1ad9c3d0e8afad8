namespace alsanor.spiritbubbles.gameplay.config
{
    [System.Serializable]
    public class IronBubbleConfig : BaseGridConfig
    {
        /// <summary>
        /// Same flag as BubbleConfig, without colour groups or hinge.
        /// </summary>
        public bool isWeakConnecting;
    }
}
