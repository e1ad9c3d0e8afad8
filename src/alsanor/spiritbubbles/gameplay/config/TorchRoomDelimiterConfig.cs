/*
 * Transformable config with nothing beyond the inherited id and transform.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
    [System.Serializable]
    public class TorchRoomDelimiterConfig : BaseTransformableConfig
    {
    }
}
