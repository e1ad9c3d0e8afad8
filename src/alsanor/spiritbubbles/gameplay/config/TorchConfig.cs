/*
 * Transformable torch config whose lit flag starts as false.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
    [System.Serializable]
    public class TorchConfig : BaseTransformableConfig
    {
        public bool isLit;
    }
}
