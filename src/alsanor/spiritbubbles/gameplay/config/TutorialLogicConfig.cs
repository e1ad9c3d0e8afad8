/*
 * Names a tutorial, with a float delay and a receiver id that starts at -1.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
    [System.Serializable]
    public class TutorialLogicConfig : BaseTransformableConfig
    {
        public TutorialName tutorialName;
        public float delay;
        public int receiverRef = -1;
    }
}
